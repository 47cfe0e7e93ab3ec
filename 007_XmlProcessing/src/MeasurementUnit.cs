using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора данных об единице измерения (элемент MetricInfo/measurementUnit)
    ///  Атрибуты:
    ///  Элементы:
    ///  MeasurementUnitType - 
    /// </summary>
    public class MeasurementUnit : BaseXmlExhangeClass
    {
        private MeasurementUnitType _measurementUnitType;

        /// <summary>
        /// Единица измерения
        /// </summary>
        /// <remarks>
        /// MetricInfo/measurementUnit
        /// </remarks>
        [XmlElement("Km", typeof(MeasurementUnitKm))]
        [XmlElement("M", typeof(MeasurementUnitM))]
        [XmlElement("Other", typeof(MeasurementUnitOther))]
        public MeasurementUnitType MeasurementUnitType
        {
            get { return _measurementUnitType; }
            set { _measurementUnitType = value; }
        }

    }

    /// <summary>
    /// Класс предназначен для разбора данных о единице измерения (элемент MetricInfo/measurementUnit/km)
    ///  Атрибуты:
    ///  Элементы:
    /// </summary>
    public class MeasurementUnitKm : MeasurementUnitType
    {
    }

    /// <summary>
    /// Класс предназначен для разбора данных о единице измерения (элемент MetricInfo/measurementUnit/m)
    ///  Атрибуты:
    ///  Элементы:
    /// </summary>
    public class MeasurementUnitM : MeasurementUnitType
    {
    }

    /// <summary>
    /// Класс предназначен для разбора данных о единице измерения другой (элемент MetricInfo/measurementUnit/other)
    ///  Атрибуты:
    ///  Элементы:
    ///  OtherUnits - 
    /// </summary>
    public class MeasurementUnitOther : MeasurementUnitType
    {
        private string _otherUnits;

        #region Свойства

        /// <summary>
        /// Другая единица измерения
        /// </summary>
        /// <remarks>
        /// MetricInfo/measurementUnit/other
        /// </remarks>
        [XmlText(typeof(string))]
        public string OtherUnits
        {
            get { return _otherUnits; }
            set { _otherUnits = value; }
        }
        #endregion
    }
}
