/*
 * Represents one sublease: its subleasees, area, registration date and number, subrent, term and
 * an Externals block with geometry. GetIn4 turns these into a single SL line of ten
 * comma-separated slots, or an empty string when every slot is still "-". The geometry members
 * forward to Externals and return null without it, while XmlPolygonPath is always empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Xml.Serialization;

namespace XmlProcessing
{
    public class SubleaseInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        #region M
        private Externals _externals = null;
        private SubleaseTerm _subleaseTerm = null;
        private Subrent _subrent = null;
        private string _registrationNumber = null;
        /// <summary>
        /// RegistrationDateString and RegistrationDate both read and write this field;
        /// RegistrationDateIn4String formats it for GetIn4.
        /// </summary>
        private DateTime? _registrationDate = null;
        private Double? _area = null;
        private List<LegalOrNaturalPerson> _subleasees = null;
        #endregion

        #region P
        /// <summary>
        /// Serialized inside a Subleasees wrapper with one Subleasee element per person.
        /// </summary>
        [XmlArray("Subleasees")]
        [XmlArrayItem("Subleasee")]
        public List<LegalOrNaturalPerson> Subleasees
        {
            get { return _subleasees; }
            set { _subleasees = value; }
        }
        /// <summary>
        /// XML text of the area, converted by ConvertDoubleToString and ConvertStringToDouble; it
        /// shares its field with Area.
        /// </summary>
        [XmlElement("Area")]
        public string AreaString
        {
            get { return ConvertDoubleToString(_area); }
            set { _area = ConvertStringToDouble(value); }
        }
        [XmlIgnore]
        public Double? Area
        {
            get { return _area; }
            set { _area = value; }
        }
        [XmlElement("RegistrationDate")]
        public string RegistrationDateString
        {
            get { return ConvertDateToString(_registrationDate); }
            set { _registrationDate = ConvertStringToDate(value); }
        }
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
        [XmlElement("Subrent")]
        public Subrent Subrent
        {
            get { return _subrent; }
            set { _subrent = value; }
        }
        [XmlElement("SubleaseTerm")]
        public SubleaseTerm SubleaseTerm
        {
            get { return _subleaseTerm; }
            set { _subleaseTerm = value; }
        }
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }
        #endregion

        #region M
        /// <summary>
        /// Builds the SL line. The slot order is names, tax numbers, registration date,
        /// registration number, a reserved dash, area, money subrent, other subrent and two more
        /// reserved dashes. Each slot defaults to "-" and is replaced only by a non-empty value.
        /// </summary>
        internal override string GetIn4()
        {
            // The fixed en-us culture makes the area use a dot as decimal separator whatever the
            // machine culture.
            CultureInfo culture = new CultureInfo("en-us");
            string result = "";
            string strNames = "-";
            string strTaxNumbers = "-";
            string strRegistrationDate = "-";
            string strRegistrationNumber = "-";
            string strReserved1 = "-";
            string strArea = "-";
            string strMoneySubrent = "-";
            string strOtherSubrent = "-";
            string strReserved2 = "-";
            string strReserved3 = "-";

            // Names and tax numbers are joined with "|", and an empty name or number becomes "-"
            // so each person keeps a position: persons named "A" and "" give "A|-".
            if (Subleasees != null && Subleasees.Count > 0)
            {
                strNames = "";
                strTaxNumbers = "";
                foreach (LegalOrNaturalPerson subleasee in Subleasees)
                {
                    string fullName = subleasee.GetFullName();
                    string taxNumber = subleasee.GetTaxNumberOrEDRPOU();

                    if (strNames.Length > 0)
                    {
                        strNames += "|";
                    }
                    strNames += string.IsNullOrEmpty(fullName) ? "-" : fullName;

                    if (strTaxNumbers.Length > 0)
                    {
                        strTaxNumbers += "|";
                    }
                    strTaxNumbers += string.IsNullOrEmpty(taxNumber) ? "-" : taxNumber;
                }
            }

            string registrationDate = RegistrationDateIn4String;
            if (!string.IsNullOrEmpty(registrationDate))
            {
                strRegistrationDate = registrationDate;
            }

            if (!string.IsNullOrEmpty(RegistrationNumber))
            {
                strRegistrationNumber = RegistrationNumber;
            }

            // A zero, negative or missing area stays "-"; 2.5 becomes "2.5000" through the
            // four-decimal F04 format.
            if (Area.HasValue && Area.Value > 0)
            {
                strArea = Area.Value.ToString("F04", culture);
            }

            // Money and other subrent fill separate slots, so both may appear.
            if (Subrent != null)
            {
                if (Subrent.MoneySubrent != null)
                {
                    string moneyValue = Subrent.MoneySubrent.PaymentValue;
                    if (!string.IsNullOrEmpty(moneyValue))
                    {
                        strMoneySubrent = moneyValue;
                    }
                }
                if (Subrent.OtherSubrent != null)
                {
                    string otherValue = Subrent.OtherSubrent.PaymentValue;
                    if (!string.IsNullOrEmpty(otherValue))
                    {
                        strOtherSubrent = otherValue;
                    }
                }
            }

            string[] parts = new string[]
            {
                strNames, strTaxNumbers, strRegistrationDate, strRegistrationNumber, strReserved1,
                strArea, strMoneySubrent, strOtherSubrent, strReserved2, strReserved3
            };
            // If all ten slots are "-", result stays empty and the method returns "".
            if (parts.Any(part => part != "-"))
            {
                result = string.Join(",", parts);
            }

            if (result.Length > 0)
            {
                // Non-empty output is wrapped as SL="...", plus a newline; a lone registration
                // number 12 gives SL="-,-,-,12,-,-,-,-,-,-",\n.
                result = "SL=\"" + result + "\",\n";
            }
            return result;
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
        /// Returns the polygon from Externals, or null when Externals is absent; the projection and
        /// point-list methods below follow the same rule.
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
