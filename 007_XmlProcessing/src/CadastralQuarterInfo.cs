/*
 * Builds the In4 block for a cadastral quarter and forwards geometry requests to its external
 * boundary. ConverToIn4 writes a "BL," header and takes zone-level codes from the parent zone. It
 * then adds the quarter number, the measurement unit, the coordinate and height systems, and the
 * two heads' names from the regional contacts. Last come the Externals text and each parcel's
 * text, in list order. GetPolygon, GetProjection and the two point-list methods return whatever
 * Externals returns, or null when there is none.
 */
using RALTAZO.DataProcessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Кадастровый квартал
    /// </summary>
    public class CadastralQuarterInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        private List<ParcelInfo> _parcels;

        private Externals _externals;

        private RegionalContacts _regionalContacts;

        private string _cadastralQuarterNumber;

        /// <summary>
        /// Номер кадастрового квартала
        /// </summary>
        [XmlElement("CadastralQuarterNumber")]
        public string CadastralQuarterNumber
        {
            get { return _cadastralQuarterNumber; }
            set { _cadastralQuarterNumber = value; }
        }

        /// <summary>
        /// Контактная информация / Реквизиты
        /// </summary>
        [XmlElement("RegionalContacts")]
        public RegionalContacts RegionalContacts
        {
            get { return _regionalContacts; }
            set { _regionalContacts = value; }
        }

        /// <summary>
        /// Внешняя привязка
        /// </summary>
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }

        /// <summary>
        /// Земельные участки
        /// </summary>
        [XmlArray("Parcels")]
        public List<ParcelInfo> Parcels
        {
            get { return _parcels; }
            set { _parcels = value; }
        }

        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder builder = new StringBuilder();
            // Each field line has the form CODE="value", followed by a newline. Fields whose
            // source is null, or for some fields empty, are left out rather than written blank.
            // Example: quarter number 012 yields BC="012", on its own line.
            builder.Append("BL,\n");

            // DS and SD come from the parent only when the parent is a CadastralZoneInfo; a
            // quarter under any other parent gets neither field.
            CadastralZoneInfo parent = this.Parent as CadastralZoneInfo;
            if(parent != null)
            {
                if(parent.KOATUU != null)
                {
                    builder.Append("DS=\"" + parent.KOATUU + "\",\n");
                }
                if(parent.CadastralZoneNumber != null)
                {
                    builder.Append("SD=\"" + parent.CadastralZoneNumber + "\",\n");
                }
            }

            if(CadastralQuarterNumber != null)
            {
                builder.Append("BC=\"" + CadastralQuarterNumber + "\",\n");
            }


            MetricInfo metric = GetMetricInfo();
            if (metric != null)
            {
                // SZ is written only when the unit type is MeasurementUnitOther with OtherUnits
                // set; other unit types add nothing.
                if(metric.MeasurementUnit != null && metric.MeasurementUnit.MeasurementUnitType is MeasurementUnitOther)
                {
                    MeasurementUnitOther unitOther = (MeasurementUnitOther) metric.MeasurementUnit.MeasurementUnitType;
                    if (unitOther.OtherUnits != null)
                    {
                        builder.Append("SZ=\"" + unitOther.OtherUnits + "\",\n");
                    }
                }

                if(metric.CoordinateSystem != null)
                {
                    // The coordinate system code, for example "0,..." from an SC42 system, is
                    // passed through GetIn4String and quoted. An empty code writes no CS line.
                    string value = metric.CoordinateSystem.GetIn4();   
                    if(value != null && value.Length > 0)
                    {
                        builder.Append("CS="+ String.Format("\"{0}\",", GetIn4String(value))+"\n");
                    }
                }
                if(metric.HeightSystem != null)
                {
                    string value = metric.HeightSystem.GetIn4();
                    if (value != null && value.Length > 0)
                    {
                        builder.Append("HS=" + String.Format("\"{0}\",", GetIn4String(value)) + "\n");
                    }
                }
            }

            if(RegionalContacts != null)
            {
                // Each head's name is written only when the full name is non-empty: GL comes from
                // LocalAuthorityHead and ZM from DKZRHead.
                if(RegionalContacts.LocalAuthorityHead != null && RegionalContacts.LocalAuthorityHead.FullName != null && RegionalContacts.LocalAuthorityHead.FullName.Length > 0)
                {
                    builder.Append("GL=" + String.Format("\"{0}\",\n", GetIn4String(RegionalContacts.LocalAuthorityHead.FullName)));
                }
                if (RegionalContacts.DKZRHead != null && RegionalContacts.DKZRHead.FullName != null && RegionalContacts.DKZRHead.FullName.Length > 0)
                {
                    builder.Append("ZM=" + String.Format("\"{0}\",\n", GetIn4String(RegionalContacts.DKZRHead.FullName)));
                }
            }

            if(Externals != null)
            {
                // Externals and parcels get no progress bar, so they skip their own progress
                // handling. This node later advances the bar for its whole subtree at once.
                builder.Append(Externals.ConverToIn4(null, ref reportBuilder));
            }

            if(Parcels != null)
            {
                foreach(ParcelInfo parcel in Parcels)
                {
                    builder.Append(parcel.ConverToIn4(null, ref reportBuilder));
                }
            }

            if (progressBar != null)
            {
                // Steps are added after all the text is built, one step per node in the subtree.
                int numberStep = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < numberStep; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                // Spins while paused. On cancel the same text is returned, with a message added to
                // the report.
                while (progressBar.IsStopProcessing)
                {
                }

                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return builder.ToString();
                }
            }

            return builder.ToString();
        }

        [XmlIgnore]
        public string XmlPolygonPath
        {
            // Always the empty string.
            get { return "";}
        }

        public XmlPolygon GetPolygon()
        {
            XmlPolygon xmlPolygon = null;

            if(Externals != null)
            {
                xmlPolygon = Externals.GetPolygon();
            }

            return xmlPolygon;
        }

        public DataProjection GetProjection()
        {
            if(Externals != null)
            {
                return Externals.GetProjection();
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when Externals is absent, so callers must check for
        /// null.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject()
        {

            if (Externals != null)
            {
                return Externals.GetListPointsOfObject();
            }

            return null;
        }

        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {

            if (Externals != null)
            {
                return Externals.GetListPointsOfObjectWithoutTransform();
            }

            return null;
        }
    }
}
