using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Срок действия
    /// </summary>
    public class Duration : BaseXmlExhangeClass
    {
        private DateTime? _expirationDate;

        private DateTime? _startDate;

        /// <summary>
        /// Дата начала 
        /// </summary>
        [XmlElement("StartDate")]
        public string StartDateString
        {
            // Only this string form is serialized. StartDate shares the field with it.
            get { return ConvertDateToString(_startDate); }
            set { _startDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Дата начала для формата Ін4
        /// </summary>
        [XmlIgnore]
        public string StartDateIn4String
        {
            // Read-only; the date is formatted for In4 output through the base converter.
            get { return ConvertDateToIn4String(_startDate); }
        }

        /// <summary>
        /// Дата начала 
        /// </summary>
        [XmlIgnore]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// Дата окончания
        /// </summary>
        [XmlElement("ExpirationDate")]
        public string ExpirationDateString
        {
            get { return ConvertDateToString(_expirationDate); }
            set { _expirationDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Дата окончания для формата IN4
        /// </summary>
        [XmlIgnore]
        public string ExpirationDateIn4String
        {
            // Read-only; the date is formatted for In4 output through the base converter.
            get { return ConvertDateToIn4String(_expirationDate); }
        }

        /// <summary>
        /// Дата окончания
        /// </summary>
        [XmlIgnore]
        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }
    }
}
