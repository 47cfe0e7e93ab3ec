using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Информация о том как рассчитывлась стоимость
    /// </summary>
    public class TerZoneValuationInfo : BaseXmlExhangeClass
    {
        /// <summary>
        /// Тип коэффициента
        /// </summary>
        private string _valuationType;

        /// <summary>
        /// Тип коэффициента
        /// </summary>
        [XmlElement("ValuationType")]
        public string ValuationType
        {
            // Kept as text; the allowed values are not enforced here.
            get { return _valuationType; }
            set { _valuationType = value; }
        }

        /// <summary>
        /// Дата экономической оценки земель объекта
        /// </summary>
        private DateTime? _valuationDate;

        /// <summary>
        /// Дата экономической оценки земель объекта
        /// </summary>
        [XmlElement("ValuationDate")]
        public string ValuationDateString
        {
            // The XML carries the date as text through the base-class converters; a null date goes
            // through ConvertDateToString as well.
            get { return ConvertDateToString(_valuationDate); }
            // Text read from XML is parsed by ConvertStringToDate, so ValuationDate and this
            // property share one field.
            set { _valuationDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Дата экономической оценки земель объекта
        /// </summary>
        [XmlIgnore]
        public DateTime? ValuationDate
        {
            // XmlIgnore keeps this typed view out of the XML, so the date is written once, as
            // ValuationDate.
            get { return _valuationDate; }
            set { _valuationDate = value; }
        }


        /// <summary>
        /// Собственно сам коэффициент
        /// </summary>
        private double? _valuationValue;

        /// <summary>
        /// Собственно сам коэффициент
        /// </summary>
        [XmlElement("ValuationValue")]
        public double? ValuationValue
        {
            // Nullable so that a missing coefficient is not mistaken for 0.
            get { return _valuationValue; }
            set { _valuationValue = value; }
        }
    }
}
