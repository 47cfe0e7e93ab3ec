using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Срок действия
    /// </summary>
    public class TimeTerm : Term
    {
        /// <summary>
        /// Начальный срок
        /// </summary>
        private DateTime? _startDate;

        /// <summary>
        /// Начальный срок
        /// </summary>
        [XmlElement("StartDate")]
        public string StartDateString
        {
            // The dates share the base-class string conversion, so they use the same text format
            // as the other records.
            get { return ConvertDateToString(_startDate); }
            set { _startDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Начальный срок
        /// </summary>
        [XmlIgnore]
        public DateTime? StartDate
        {
            // Typed access to the same field; XmlIgnore avoids a second StartDate element.
            get { return _startDate; }
            set { _startDate = value; }
        }


        /// <summary>
        /// Срок окончания
        /// </summary>
        private DateTime? _expirationDate;

        /// <summary>
        /// Срок окончания
        /// </summary>
        [XmlElement("ExpirationDate")]
        public string ExpirationDateString
        {
            // Written and read in the same format as StartDate.
            get { return ConvertDateToString(_expirationDate); }
            set { _expirationDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Срок окончания
        /// </summary>
        [XmlIgnore]
        public DateTime? ExpirationDate
        {
            // Nothing here checks that it falls on or after StartDate.
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }


        /// <summary>
        /// Продолжительность
        /// </summary>
        private String _duration;

        /// <summary>
        /// Продолжительность
        /// </summary>
        [XmlElement("Duration")]
        public string Duration
        {
            // Kept as free text and not computed from the two dates, so it may disagree with them.
            get { return _duration; }
            set { _duration = value; }
        }
    }
}
