/*
 * Holds soil data for XML exchange: an agro-production code, a bonitation coefficient and the
 * bonitation date, with the date exposed both as XML text and as a typed value.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class SoilInfo : BaseXmlExhangeClass
    {
        private String _agroProductionCode;

        /// <summary>
        /// бонитет почв
        /// </summary>
        private Double? _bonitationCoefficient;

        /// <summary>
        /// дата бонитировки
        /// </summary>
        private DateTime? _bonitationDate;



        [XmlElement("AgroProductionCode")]
        public String AgroProductionCode
        {
            get { return _agroProductionCode; }
            set { _agroProductionCode = value; }
        }

        /// <summary>
        /// XML text of the bonitation date; it shares its field with BonitationDate, and conversion
        /// both ways is done by ConvertDateToString and ConvertStringToDate.
        /// </summary>
        [XmlElement("BonitationDate")]
        public string BonitationDateString
        {
            get { return ConvertDateToString(_bonitationDate); }
            set { _bonitationDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? BonitationDate
        {
            get { return _bonitationDate; }
            set { _bonitationDate = value; }
        }


        /// <summary>
        /// Nullable, so a coefficient that was never given stays null.
        /// </summary>
        [XmlElement("BonitationCoefficient")]
        public Double? BonitationCoefficient
        {
            get { return _bonitationCoefficient; }
            set { _bonitationCoefficient = value; }
        }
    }
}
