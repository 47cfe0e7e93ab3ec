/*
 * Holds one restriction record for XML exchange: the restriction code and name, registration date
 * and number, term, entitling document, beneficiaries, payment and an Externals block with
 * geometry. The code is resolved through a dictionary loaded on first use, and GetAllStringsForIn4
 * flattens the record into eight dash-defaulted strings for In4 output. The polygon, projection
 * and point-list members forward to Externals and return null when it is absent, while
 * XmlPolygonPath is always empty.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace XmlProcessing
{
    public class RestrictionInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        #region M
        private Payment _payment = null;
        private List<LegalOrNaturalPerson> _beneficiaries = null;
        private string _registrationNumber = null;
        private DateTime? _registrationDate = null;
        private RestrictionTerm _restrictionTerm = null;
        private RestrictionEntitlement _restrictionEntitlement = null;
        private Externals _externals = null;
        private string _restrictionName = null;

        /// <summary>
        /// Name passed to XmlCheckingSet to fetch the restriction-code dictionary; shared by every
        /// instance, while each instance caches its own dictionary reference.
        /// </summary>
        private static readonly string _dictionaryOfRestrictionCodeName = "RestrictionCodeDictionary";
        private string _restrictionCode = null;

        /// <summary>
        /// Filled on the first GetRestrictionCodeInDictionary call; if XmlCheckingSet finds no
        /// dictionary it stays null and the lookup is repeated on the next call.
        /// </summary>
        private XmlDictionary _dictionaryOfRestrictionCode = null;
        private XmlDictionaryItem _restrictionCodeByDictionary = null;
        #endregion
        #region P
        [XmlElement("RestrictionCode")]
        public String RestrictionCode
        {
            get { return _restrictionCode; }
            set { _restrictionCode = value; }
        }

        /// <summary>
        /// Loads the dictionary once per instance and returns null if none is found. Otherwise it
        /// returns whatever GetItem gives for the current code, so a code changed after loading is
        /// still looked up afresh.
        /// </summary>
        public XmlDictionaryItem GetRestrictionCodeInDictionary()
        {
            if (_dictionaryOfRestrictionCode == null)
            {
                _dictionaryOfRestrictionCode = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfRestrictionCodeName);
            }

            if (_dictionaryOfRestrictionCode != null)
            {
                return _dictionaryOfRestrictionCode.GetItem(_restrictionCode);
            }

            return null;

        }

        [XmlElement("RestrictionName")]
        public String RestrictionName
        {
            get { return _restrictionName; }
            set { _restrictionName = value; }
        }
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }
        [XmlElement("RestrictionEntitlement")]
        public RestrictionEntitlement RestrictionEntitlement
        {
            get { return _restrictionEntitlement; }
            set { _restrictionEntitlement = value; }
        }
        [XmlElement("RestrictionTerm")]
        public RestrictionTerm RestrictionTerm
        {
            get { return _restrictionTerm; }
            set { _restrictionTerm = value; }
        }
        /// <summary>
        /// XML text of the registration date, converted by ConvertDateToString and
        /// ConvertStringToDate; it shares its field with RegistrationDate, so the two views never
        /// disagree.
        /// </summary>
        [XmlElement("RegistrationDate")]
        public string RegistrationDateString
        {
            get { return ConvertDateToString(_registrationDate); }
            set { _registrationDate = ConvertStringToDate(value); }
        }
        /// <summary>
        /// Not serialized; formatted by ConvertDateToIn4String for In4 output.
        /// </summary>
        [XmlIgnore]
        public string RegistrationDateIn4String
        {
            get
            {
                return ConvertDateToIn4String(_registrationDate);
            }
        }
        [XmlIgnore]
        public DateTime? RegistrationDate
        {
            get { return _registrationDate; }
            set { _registrationDate = value; }
        }
        [XmlElement("RegistrationNumber")]
        public string RegistrationNumber
        {
            get { return _registrationNumber; }
            set { _registrationNumber = value; }
        }
        /// <summary>
        /// Serialized as a Beneficiaries wrapper holding one Beneficiary element per person.
        /// </summary>
        [XmlArray("Beneficiaries")]
        [XmlArrayItem("Beneficiary")]
        public List<LegalOrNaturalPerson> Beneficiaries
        {
            get { return _beneficiaries; }
            set { _beneficiaries = value; }
        }
        [XmlElement("Payment")]
        public Payment Payment
        {
            get { return _payment; }
            set { _payment = value; }
        }
        #endregion
        #region M
        /// <summary>
        /// Fills eight out-strings for In4 output, overwriting whatever the caller passed. Each
        /// starts at "-" except strLMLS, which starts empty and stays empty unless the restriction
        /// code resolves in its dictionary. A dash is replaced only when its source is present and
        /// non-empty.
        /// </summary>
        internal void GetAllStringsForIn4(ref string strLMLS, ref string strRestrictionCode, ref string strDocumentType, ref string strRestrictionTerm, ref string strRegistrationDate, ref string strRegistrationNumber, ref string strTaxNumberOrEDRPOU, ref string strMoneyRent)
        {
            strLMLS = "";
            strRestrictionCode = "-";
            strDocumentType = "-";
            strRestrictionTerm = "-";
            strRegistrationDate = "-";
            strRegistrationNumber = "-";
            strTaxNumberOrEDRPOU = "-";
            strMoneyRent = "-";
            XmlDictionaryItem xdi1 = GetRestrictionCodeInDictionary();
            if (xdi1 != null)
            {
                // Prefers the dictionary's In4Value and falls back to the key itself when In4Value
                // is null or empty.
                if (xdi1.In4Value != null && xdi1.In4Value.Length > 0)
                {
                    strRestrictionCode = xdi1.In4Value;
                }
                else
                {
                    strRestrictionCode = xdi1.Key;
                }
                // Keys beginning with "07" or "08" give "LM"; any other resolved key, including
                // one shorter than two characters, gives "LS". For example key "0701" gives "LM"
                // and "0101" gives "LS".
                if (xdi1.Key.Length >= 2 && (xdi1.Key.Substring(0, 2) == "07" || xdi1.Key.Substring(0, 2) == "08" || xdi1.Key.Substring(0, 2) == "08"))
                {
                    strLMLS = "LM";
                }
                else
                {
                    strLMLS = "LS";
                }
            }

            if (RestrictionEntitlement != null)
            {
                // The document type comes from RestrictionEntitlement and uses the same
                // In4Value-then-Key preference as the restriction code.
                XmlDictionaryItem xdi2 = RestrictionEntitlement.GetDocumentTypeInDictionary();
                if (xdi2 != null)
                {
                    if (xdi2.In4Value != null && xdi2.In4Value.Length > 0)
                    {
                        strDocumentType = xdi2.In4Value;
                    }
                    else
                    {
                        strDocumentType = xdi2.Key;
                    }
                }
            }
            if (RestrictionTerm != null)
            {
                // A PermanentTerm gives "П" and a TimeTerm "С"; any other Term type, or a null
                // Term, leaves "-".
                if (RestrictionTerm.Term is PermanentTerm)
                {
                    strRestrictionTerm = "П";
                }
                if (RestrictionTerm.Term is TimeTerm)
                {
                    strRestrictionTerm = "С";
                }

            }

            // Only a non-empty formatted date replaces the dash.
            string str4 = RegistrationDateIn4String;
            if (str4 != null && str4.Length > 0)
            {
                strRegistrationDate = str4;
            }

            if (RegistrationNumber != null && RegistrationNumber.Length > 0)
            {
                strRegistrationNumber = RegistrationNumber;
            }

            // Tax numbers are joined with commas, and a comma is added only once the text is
            // non-empty, so empty numbers before the first real one vanish: "", "123", "456" give
            // "123,456". If every number is empty the value falls back to "-".
            if (Beneficiaries != null && Beneficiaries.Count > 0)
            {
                strTaxNumberOrEDRPOU = "";
                for (int i = 0; i < Beneficiaries.Count; i++)
                {
                    if (strTaxNumberOrEDRPOU.Length > 0)
                    {
                        strTaxNumberOrEDRPOU = strTaxNumberOrEDRPOU + ",";
                    }
                    strTaxNumberOrEDRPOU = strTaxNumberOrEDRPOU + Beneficiaries[i].GetTaxNumberOrEDRPOU();
                }

                if (strTaxNumberOrEDRPOU == "")
                {
                    strTaxNumberOrEDRPOU = "-";
                }
            }

            // Only a PaidPayment with a non-empty MoneyPayment.PaymentValue fills strMoneyRent;
            // any other payment type leaves "-".
            if (Payment != null && Payment.PaymentType is PaidPayment)
            {
                if (((PaidPayment)Payment.PaymentType).MoneyPayment != null)
                {
                    string str8 = ((PaidPayment)Payment.PaymentType).MoneyPayment.PaymentValue;
                    if (str8 != null && str8.Length > 0)
                    {
                        strMoneyRent = str8;
                    }
                }
            }
       }
        #endregion

        #region IXmlPolygon, IXmlGeometry
        /// <summary>
        /// Always empty for this type.
        /// </summary>
        [XmlIgnore]
        public string XmlPolygonPath
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the polygon from Externals, or null when there is no Externals block.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon xp = null;
            if (Externals != null)
            {
                xp = Externals.GetPolygon();
            }

            return xp;
        }

        /// <summary>
        /// The projection and both point-list methods follow the same rule as GetPolygon: forward
        /// to Externals, otherwise null.
        /// </summary>
        public RALTAZO.DataProcessing.DataProjection GetProjection()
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
        #endregion
    }
}
