/*
 * Holds a license's series, number and issue date as read by XmlSerializer. The date travels as
 * text through LicenseIssuedDateString, which converts to and from the nullable LicenseIssuedDate
 * with the base-class helpers, so both properties share one backing field.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;


namespace XmlProcessing
{
    public class License : BaseXmlExhangeClass
    {
        private DateTime? _licenseIssuedDate = null;
        private string _licenseNumber = null;
        private string _licenseSeries = null;


        #region Свойства
        [XmlElement("LicenseSeries")]
        public string LicenseSeries
        {
            get { return _licenseSeries; }
            set { _licenseSeries = value; }
        }

        [XmlElement("LicenseNumber")]
        public string LicenseNumber
        {
            get { return _licenseNumber; }
            set { _licenseNumber = value; }
        }


        [XmlElement("LicenseIssuedDate")]
        public string LicenseIssuedDateString
        {
            get { return ConvertDateToString(_licenseIssuedDate); }
            set { _licenseIssuedDate = ConvertStringToDate(value); }
        }
        /// <summary>
        /// Excluded from XML so the date is serialized only once, through the string property.
        /// </summary>
        [XmlIgnore]
        public DateTime? LicenseIssuedDate
        {
            get { return _licenseIssuedDate; }
            set { _licenseIssuedDate = value; }
        }            
        #endregion

    }
}
