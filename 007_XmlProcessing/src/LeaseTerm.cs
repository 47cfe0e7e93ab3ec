using System;
using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора данных об сроке действия договора аренды (элемент ParcelInfo/aggregateLand/lease/leaseTerm)
    ///  Атрибуты:
    ///  Элементы:
    ///  StartDate - (элемент ParcelInfo/aggregateLand/lease/leaseTerm/startDate)
    ///  ExpirationDate - (элемент ParcelInfo/aggregateLand/lease/leaseTerm/endDate)
    ///  LeaseDuration - (элемент ParcelInfo/aggregateLand/lease/leaseTerm/duration)
    /// </summary>
    public class LeaseTerm : BaseXmlExhangeClass
    {
        /// <summary>
        /// Start and end dates are held typed. Duration stays as free text.
        /// </summary>
        private string _leaseDuration = null;
        private DateTime? _expirationDate = null;
        private DateTime? _startDate = null;

        /// <summary>
        /// Дата начала действия
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leaseTerm/startDate
        /// </remarks>
        [XmlElement("StartDate")]
        public string StartDateString
        {
            // Dates go through the base conversion helpers, and the text property is used only for
            // serialization.
            get { return ConvertDateToString(_startDate); }
            set { _startDate = ConvertStringToDate(value); }
        }

        [XmlIgnore]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// Дата окончания действия
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leaseTerm/endDate
        /// </remarks>
        [XmlElement("ExpirationDate")]
        public string ExpirationDateString
        {
            get { return ConvertDateToString(_expirationDate); }
            // Setting the text re-parses it and replaces the typed value. Text the helper cannot
            // parse gives whatever the helper returns.
            set { _expirationDate = ConvertStringToDate(value); }
        }

        [XmlIgnore]
        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        /// <summary>
        /// Срок действия договора аренды
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leaseTerm/duration
        /// </remarks>
        [XmlElement("LeaseDuration")]
        public string LeaseDuration
        {
            get { return _leaseDuration; }
            set { _leaseDuration = value; }
        }
    }

}
