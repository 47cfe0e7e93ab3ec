/*
 * Holds lease data as read by XmlSerializer (the approving decision, the lease agreements and the
 * leased area's outline) and renders it as one LE line of in4 text. GetIn4 reads the decision and
 * only the first agreement, filling thirteen comma-separated slots that default to "-". The
 * geometry members forward to Externals and give null when it is absent.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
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
    /// Информация об аренде объекта недвижимости  (элемент UO/Sublease)
    /// </summary>
    public class LeaseInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        private Externals _externals = null;
        private List<LeaseAgreement> _leaseAgreement = null;

        private ExecutivePowerDecision _executivePowerDecision = null;

        /// <summary>
        /// Информация о документе, разрешающем аренду земельного участка 
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease
        /// </remarks>
        [XmlElement("ExecutivePowerDecision")]
        public ExecutivePowerDecision ExecutivePowerDecision
        {
            get { return _executivePowerDecision; }
            set { _executivePowerDecision = value; }
        }

        /// <summary>
        /// Информация о договоре аренды
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease
        /// </remarks>
        [XmlElement("LeaseAgreement")]
        public List<LeaseAgreement> LeaseAgreement
        {
            get { return _leaseAgreement; }
            set { _leaseAgreement = value; }
        }


        /// <summary>
        /// Внешнее очертание объекта на земле
        /// </summary>
        /// <remarks>
        /// UO/Sublease/Polygon
        /// </remarks>
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }

        #region IN4
        /// <summary>
        /// Returns an empty string when every slot is still "-"; otherwise the slots are joined in
        /// fixed order and wrapped as LE="...",\n, so a lease with nothing filled adds no line to
        /// the record.
        /// </summary>
        internal override string GetIn4()
        {
            // en-us formatting gives the area a dot as decimal separator.
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-us");

            string s = "";
            string leasees = "-";
            string taxNumberOrEDRPOU = "-";
            string ApprovalDocument = "-";
            string ApprovalDate = "-";
            string ApprovalDocumentNumber = "-";
            string registrationDate = "-";
            string registrationNumber = "-";
            // Reserved slot that is never filled here; it stays "-" and only keeps the positions
            // of the later fields.
            string unusedField = "-"; //Зарезервировано
            string area = "-";
            string moneyRent = "-";
            string otherRent = "-";
            string notify = "-";
            string purpose = "-";

            // Leasee names and tax numbers are taken only when the first agreement has at least
            // one leasee; later agreements are not read.
            if ((LeaseAgreement != null) && (LeaseAgreement.Count > 0) &&
                (LeaseAgreement[0] != null) && (LeaseAgreement[0].Leasees != null) && (LeaseAgreement[0].Leasees.Count > 0))
            {
                // Both lists restart empty so the length check can put a pipe before every entry
                // but the first.
                leasees = "";
                taxNumberOrEDRPOU = "";
                for (int i = 0; i < LeaseAgreement[0].Leasees.Count; i++)
                {
                    string fn = LeaseAgreement[0].Leasees[i].GetFullName();
                    string taxNumberEdrpou = LeaseAgreement[0].Leasees[i].GetTaxNumberOrEDRPOU();
                    if (leasees.Length > 0)
                    {
                        leasees += "|";
                    }
                    // Every leasee adds an entry, "-" when the name is null or empty, so the name
                    // and tax-number columns always have equal counts: leasees A (tax 123) and B
                    // (no tax) give "A|B" and "123|-".
                    if ((fn != null) && (fn.Length > 0))
                    {
                        leasees += fn;
                    }
                    else
                    {
                        leasees += "-";
                    }
                    if (taxNumberOrEDRPOU.Length > 0)
                    {
                        taxNumberOrEDRPOU += "|";
                    }
                    if ((taxNumberEdrpou != null) && (taxNumberEdrpou.Length > 0))
                    {
                        taxNumberOrEDRPOU += taxNumberEdrpou;
                    }
                    else
                    {
                        taxNumberOrEDRPOU += "-";
                    }
                }
            }
            if (ExecutivePowerDecision != null)
            {
                // The approving document type is looked up in a dictionary; its in4 value is
                // preferred, the item key is the fallback, and a failed lookup leaves "-".
                XmlDictionaryItem xdi = ExecutivePowerDecision.GetApprovalDocumentInDictionary();
                if (xdi != null)
                {
                    if ((xdi.In4Value != null) && (xdi.In4Value.Length > 0))
                    {
                        ApprovalDocument = xdi.In4Value;
                    }
                    else
                    {
                        ApprovalDocument = xdi.Key;
                    }
                }
                // The date arrives already formatted by ApprovalDateIn4String; null or empty keeps
                // "-".
                string appDate = ExecutivePowerDecision.ApprovalDateIn4String;
                if ((appDate != null) && (appDate.Length > 0))
                {
                    ApprovalDate = appDate;
                }
                if ((ExecutivePowerDecision.ApprovalDocumentNumber != null) && (ExecutivePowerDecision.ApprovalDocumentNumber.Length > 0))
                {
                    ApprovalDocumentNumber = ExecutivePowerDecision.ApprovalDocumentNumber;
                }
            }
            if ((LeaseAgreement != null) && (LeaseAgreement.Count > 0) && (LeaseAgreement[0] != null))
            {
                string regDate = LeaseAgreement[0].RegistrationDateIn4String;
                if ((regDate != null) && (regDate.Length > 0))
                {
                    registrationDate = regDate;
                }
                if ((LeaseAgreement[0].RegistrationNumber != null) && (LeaseAgreement[0].RegistrationNumber.Length > 0))
                {
                    registrationNumber = LeaseAgreement[0].RegistrationNumber;
                }
                // A zero or negative area counts as absent and stays "-"; a positive one gets four
                // decimals, e.g. 151.3458 gives "151.3458" and 2.5 gives "2.5000".
                if ((LeaseAgreement[0].Area != null) && (LeaseAgreement[0].Area.Value > 0))
                {
                    area = LeaseAgreement[0].Area.Value.ToString("F04", provider);
                }
                if (LeaseAgreement[0].Rent != null)
                {
                    if (LeaseAgreement[0].Rent.MoneyRent != null)
                    {
                        // Payment values are free text that may carry units, so they are copied
                        // without parsing.
                        string moneyRent1 = LeaseAgreement[0].Rent.MoneyRent.PaymentValue;
                        if ((moneyRent1 != null) && (moneyRent1.Length > 0))
                        {
                            moneyRent = moneyRent1;
                        }
                    }
                    if (LeaseAgreement[0].Rent.OtherRent != null)
                    {
                        string otherRent1 = LeaseAgreement[0].Rent.OtherRent.PaymentValue;
                        if ((otherRent1 != null) && (otherRent1.Length > 0))
                        {
                            otherRent = otherRent1;
                        }
                    }
                }

            }
            // As soon as any slot differs from "-", all thirteen are written so each keeps its
            // position.
            if ((leasees != "-") || (taxNumberOrEDRPOU != "-") || (ApprovalDocument != "-") || (ApprovalDate != "-") || (ApprovalDocumentNumber != "-") ||
                (registrationDate != "-") || (registrationNumber != "-") || (unusedField != "-") || (area != "-") || (moneyRent != "-") || (otherRent != "-") ||
                (notify != "-") || (purpose != "-"))
            {
                s = leasees + "," + taxNumberOrEDRPOU + "," + ApprovalDocument + "," + ApprovalDate + "," + ApprovalDocumentNumber + "," +
                    registrationDate + "," + registrationNumber + "," + unusedField + "," + area + "," + moneyRent + "," + otherRent + "," +
                    notify + "," + purpose;
            }
            if ((s != null) && (s.Length > 0))
            {
                s = "LE=\"" + s + "\",\n";
            }
            return s;
        }
        #endregion IN4

        #region IXmlPolygon
        [XmlIgnore]
        public string XmlPolygonPath
        {
            // Empty path, because the outline is the Externals property of this object itself.
            get { return ""; }
        }

        /// <summary>
        /// Gives the outline's polygon, or null without an outline; the projection and point-list
        /// members below use the same rule.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon Plg = null;
            if (Externals != null)
            {
                Plg = Externals.GetPolygon();
            }
            return Plg;
        }
        #endregion IXmlPolygon

        #region IXmlGeometry
        public DataProjection GetProjection()
        {
            if (Externals != null)
            {
                return Externals.GetProjection();
            }
            return null;
        }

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
        #endregion IXmlGeometry
    }
}
