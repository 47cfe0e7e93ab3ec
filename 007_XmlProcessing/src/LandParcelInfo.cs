/*
 * Holds one land parcel as read by XmlSerializer (cadastral code, land code and metric info) and
 * renders it as an in4 text record. ConverToIn4 first writes the parcel's own keys. It then looks
 * up the restrictions, leases and subleases of the parent ParcelInfo whose outline equals this
 * parcel's, and finally writes area, perimeter, accuracy and the outline itself. Records are
 * numbered from a static counter shared by every instance, read before and advanced after each
 * record. The geometry members pass straight through to MetricInfo.Externals and give null when
 * either is missing.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using RALTAZO.DataProcessing;

using System.Globalization;

/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    ///  Класс предназначен для разбора информации о земельных участках (элемент ParcelInfo/aggregateLand).
    ///  Атрибуты:
    ///  Элементы:
    ///  CadastralCode - (элемент ParcelInfo/aggregateLand/cadastralInformation/systemAccount) (элемент ParcelInfo/aggregateLand/aggregation/cadastralInformation/systemAccount)
    ///  LandCode - (элемент ParcelInfo/aggregateLand/description) (атрибут ParcelInfo/aggregateLand/aggregation/aggregateLand)
    ///  MetricInfo - (элемент ParcelInfo/aggregateLand/polygonOwnership)
    /// </summary>
    public class LandParcelInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        private LandParcelMetricInfo _metricInfo = null;
        private string _landCode = null;
        private string _cadastralCode = null;

        private static readonly string _dictionaryOfLandCodeName = "LandCode6ZemDictionary";
        private XmlDictionary _dictionaryOfLandCode = null;
        private XmlDictionaryItem _landCodeByDictionary = null;

        /// <summary>
        /// Being static, one counter is shared by all parcels; each record's CI value is read from
        /// it and ConverToIn4 advances it by one per call, so parcels get consecutive numbers in
        /// the order they are converted.
        /// </summary>
        [XmlIgnore]
        public static SequenceNumber SequenceNumber = new SequenceNumber();

        /// <summary>
        //  Кадастровый номер земельного участка
        /// </summary>
        /// <remarks>
        /// Passport/CadastralCode
        /// ParcelInfo/aggregateLand/cadastralInformation/systemAccount
        /// ParcelInfo/aggregateLand/aggregation/cadastralInformation/systemAccount
        /// </remarks>
        [XmlElement("CadastralCode")]
        public string CadastralCode
        {
            get { return _cadastralCode; }
            set { _cadastralCode = value; }
        }

        /// <summary>
        ///  Целевое назначение земельного участка
        /// </summary>
        /// <remarks>
        /// Passport/LandCode
        /// ParcelInfo/aggregateLand/description
        /// ParcelInfo/aggregateLand/aggregation/aggregateLand
        /// </remarks>
        [XmlElement("LandCode")]
        public string LandCode 
        {
            get { return _landCode; }
            set { _landCode = value; }
        }


        /// <summary>
        /// Описание количественных характеристик земельного участка
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/polygonOwnership
        /// </remarks>
        [XmlElement("MetricInfo")]
        public LandParcelMetricInfo MetricInfo
        {
            get { return _metricInfo; }
            set { _metricInfo = value; }
        }

        /// <summary>
        /// Метод преобразования содержимого элемента в in4 формат.
        /// </summary>
        public override string ConverToIn4(RALTAZO.DataProcessing.IProgressBar progressBar, ref System.Text.StringBuilder reportBuilder)
        {
            // The record is a run of KEY=value lines, each ending in a comma and newline and
            // opened by the CL marker; text values are quoted and passed through GetIn4String,
            // numbers are written bare.
            StringBuilder sb = new StringBuilder();
            
            sb.Append("CL,\n");
            // Read before the increment near the end of the method: if the counter holds 5, this
            // record gets CI=5 and the next parcel CI=6.
            sb.Append("CI=" + SequenceNumber.Number.ToString() + ",\n");
            if (CadastralCode != null)
            {
            sb.Append("LC=\"" + GetIn4String(CadastralCode) + "\",\n");
            }
            else
            {
                // LC is always written and a missing cadastral code becomes the placeholder "-",
                // whereas a missing land code drops the CN line entirely.
                sb.Append("LC=\"-\",\n");
            }
            if (LandCode != null)
            {
                sb.Append("CN=\"" + GetIn4String(LandCode) + "\",\n");
            }
            // Restrictions, leases and subleases are held by the parent ParcelInfo, not by the
            // parcel; if the parent is of another type or the parcel has no outline, none of them
            // are written.
            ParcelInfo pi = Parent as ParcelInfo;
            if ((pi != null) && (MetricInfo != null) && (MetricInfo.Externals != null))
            {
                if (pi.Restrictions != null)
                {
                    // Seven accumulators, one per field returned by GetAllStringsForIn4; each
                    // grows into a pipe-separated column holding that field for every matching LM
                    // restriction.
                    string LM1 = "";
                    string SN2 = "";
                    string RP3 = "";
                    string ND4 = "";
                    string NR5 = "";
                    string NB6 = "";
                    string NM7 = "";
                    int LMCount = 0;
                    for (int i2 = 0; i2 < pi.Restrictions.Count; i2++)
                    {
                        // A restriction belongs to this parcel when its outline compares equal to
                        // the parcel's outline through IsEquals; restrictions without an outline
                        // are skipped.
                        if ((pi.Restrictions[i2].Externals != null) && (pi.Restrictions[i2].Externals.IsEquals(MetricInfo.Externals)))
                        {
                            string izType = "";
                            string SN = "";
                            string RP = "";
                            string ND = "";
                            string NR = "";
                            string NB = "";
                            string NM = "";
                            string DT = "";
                            // Fills the type and the seven field strings of this restriction; only
                            // type "LM" is used in this pass, and the LS pass below fetches them
                            // again.
                            pi.Restrictions[i2].GetAllStringsForIn4(ref izType, ref SN, ref RP, ref ND, ref NR, ref NB, ref NM, ref DT);
                            if (izType == "LM")
                            {
                                // A pipe goes before every item but the first so all seven columns
                                // stay aligned by index; e.g. two matches with SN "a" and "b" give
                                // LM1 = "a|b".
                                if (LMCount > 0)
                                {
                                    LM1 += "|";
                                    SN2 += "|";
                                    RP3 += "|";
                                    ND4 += "|";
                                    NR5 += "|";
                                    NB6 += "|";
                                    NM7 += "|";
                                }
                                LM1 += SN;
                                SN2 += RP;
                                RP3 += ND;
                                ND4 += NR;
                                NR5 += NB;
                                NB6 += NM;
                                NM7 += DT;
                                LMCount++;
                            }
                        }
                    }
                    if (LMCount > 0)
                    {
                        // The columns are joined with commas into one quoted LM value; nothing is
                        // written when no LM restriction matched.
                        string restr3 = LM1 + "," + RP3 + "," + SN2 + "," + ND4 + "," + NR5 + "," + NB6 + "," + NM7;
                        sb.Append("LM=\"" + GetIn4String(restr3) + "\",\n");
                    }
                }
                if (pi.Restrictions != null)
                {
                    // Same aggregation as the LM pass, collecting restrictions of type "LS" into
                    // the LS line.
                    string LS1 = "";
                    string SN2 = "";
                    string RP3 = "";
                    string ND4 = "";
                    string NR5 = "";
                    string NB6 = "";
                    string NM7 = "";
                    int LSCount = 0;
                    for (int i2 = 0; i2 < pi.Restrictions.Count; i2++)
                    {
                        if ((pi.Restrictions[i2].Externals != null) && (pi.Restrictions[i2].Externals.IsEquals(MetricInfo.Externals)))
                        {
                            string izType = "";
                            string SN = "";
                            string RP = "";
                            string ND = "";
                            string NR = "";
                            string NB = "";
                            string NM = "";
                            string DT = "";
                            pi.Restrictions[i2].GetAllStringsForIn4(ref izType, ref SN, ref RP, ref ND, ref NR, ref NB, ref NM, ref DT);
                            if (izType == "LS")
                            {
                                if (LSCount > 0)
                                {
                                    LS1 += "|";
                                    SN2 += "|";
                                    RP3 += "|";
                                    ND4 += "|";
                                    NR5 += "|";
                                    NB6 += "|";
                                    NM7 += "|";
                                }
                                LS1 += SN;
                                SN2 += RP;
                                RP3 += ND;
                                ND4 += NR;
                                NR5 += NB;
                                NB6 += NM;
                                NM7 += DT;
                                LSCount++;
                            }
                        }
                    }
                    if (LSCount > 0)
                    {
                        string restr4 = LS1 + "," + SN2 + "," + RP3 + "," + ND4 + "," + NR5 + "," + NB6 + "," + NM7;
                        sb.Append("LS=\"" + GetIn4String(restr4) + "\",\n");
                    }
                }
                if (pi.Leases != null)
                {
                    // Only the first lease whose outline matches contributes: the loop stops at
                    // that match even when its GetIn4 text is empty.
                    for (int i2 = 0; i2 < pi.Leases.Count; i2++)
                    {
                        if ((pi.Leases[i2].Externals != null) && (pi.Leases[i2].Externals.IsEquals(MetricInfo.Externals)))
                        {
                            string s = pi.Leases[i2].GetIn4();
                            if ((s != null) && (s.Length > 0))
                            {
                                sb.Append(s);
                            }
                            break;
                        }
                    }
                }

                if (pi.Subleases != null)
                {
                    // Subleases follow the same first-match rule, so at most one lease line and
                    // one sublease line are added.
                    for (int i2 = 0; i2 < pi.Subleases.Count; i2++)
                    {
                        if ((pi.Subleases[i2].Externals != null) && (pi.Subleases[i2].Externals.IsEquals(MetricInfo.Externals)))
                        {
                            string s = pi.Subleases[i2].GetIn4();
                            if ((s != null) && (s.Length > 0))
                            {
                                sb.Append(s);
                            }
                            break;
                        }
                    }
                }
            }
            if ((MetricInfo != null) && (MetricInfo.Externals != null))
            {
                // The en-us culture makes the area use a dot as decimal separator whatever the
                // machine's regional settings.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-us");
                if ((MetricInfo.Area != null) && (MetricInfo.Area.Count > 0) && (MetricInfo.Area[0] != null) &&
                    (MetricInfo.Area[0].Size != null) && (MetricInfo.Area[0].Size != null))
                {
                    // Only the first Area entry is written, with four decimals: a size of 151.3458
                    // gives AL=151.3458, and 2.5 gives AL=2.5000.
                    string s = MetricInfo.Area[0].Size.Value.ToString("F04", provider);
                    sb.Append("AL=" + s + ",\n");
                }
                if ((MetricInfo.Perimeter != null) && (MetricInfo.Perimeter.Length > 0))
                {
                    // Perimeter and accuracy are held as strings and copied as they are.
                    sb.Append("PL=" + MetricInfo.Perimeter + ",\n");
                }
                if ((MetricInfo.Error != null) && (MetricInfo.Error.Length > 0))
                {
                    sb.Append("ML=" + MetricInfo.Error + ",\n");
                }
                // The outline writes its own in4 text; it gets no progress bar, because its nodes
                // are already counted by this method's progress step.
                sb.Append(MetricInfo.Externals.ConverToIn4(null, ref reportBuilder));
            }

            // Advanced once per converted parcel, including parcels without metric info.
            SequenceNumber.Number++;

            if (progressBar != null)
            {
                // Steps the bar once for every node in this parcel's subtree, itself included, so
                // the bar's total matches the node count.
                int count = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < count; i++)
                {
                    progressBar.ProcessStepIncrement();
                }
                while (progressBar.IsStopProcessing) { };
                // The empty loop above blocks while processing is paused; on cancellation a note
                // is added to the report, and the text built so far is returned either way.
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return sb.ToString();
                }
            }
            return sb.ToString();
        }

        #region IXmlPolygon
        [XmlIgnore]
        public string XmlPolygonPath
        {
            // Names the property that holds the geometry, so path-based lookups reach MetricInfo
            // rather than this object.
            get { return "MetricInfo"; }
        }

        /// <summary>
        /// Gives the outline's polygon, or null when there is no metric info or no outline; the
        /// projection and point-list members below follow the same null rule.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon Plg = null;
            if ((MetricInfo != null) && (MetricInfo.Externals != null))
            {
                Plg = MetricInfo.Externals.GetPolygon();
            }
            return Plg;
        }
        #endregion IXmlPolygon

        #region IXmlGeometry
        public DataProjection GetProjection()
        {
            if ((MetricInfo != null) && (MetricInfo.Externals != null))
            {
                return MetricInfo.Externals.GetProjection();
            }
            return null;
        }

        public List<XmlPoint> GetListPointsOfObject()
        {
            if ((MetricInfo != null) && (MetricInfo.Externals != null))
            {
                return MetricInfo.Externals.GetListPointsOfObject();
            }
            return null;
        }

        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            if ((MetricInfo != null) && (MetricInfo.Externals != null))
            {
                return MetricInfo.Externals.GetListPointsOfObjectWithoutTransform();
            }
            return null;
        }
        #endregion IXmlGeometry
    }
}
