/*
 * Holds the term of a sublease: start date, expiration date and a free-text duration. Each date
 * has a string property for XML, converted by ConvertDateToString and ConvertStringToDate, and a
 * typed nullable property that is not serialized; both views share one field.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class SubleaseTerm : BaseXmlExhangeClass
    {
        private DateTime? _expirationDate;
        private String _subleaseDuration = null;
        private DateTime? _startDate;

        [XmlElement("StartDate")]
        public string StartDateString
        {
            get { return ConvertDateToString(_startDate); }
            set { _startDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        [XmlElement("ExpirationDate")]
        public string ExpirationDateString
        {
            get { return ConvertDateToString(_expirationDate); }
            set { _expirationDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        /// <summary>
        /// Kept as text; the code does not check it against the two dates.
        /// </summary>
        [XmlElement("SubleaseDuration")]
        public String SubleaseDuration
        {
            get { return _subleaseDuration; }
            set { _subleaseDuration = value; }
        }
    }
}
