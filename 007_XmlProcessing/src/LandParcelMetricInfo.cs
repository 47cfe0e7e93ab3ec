using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    ///  Класс предназначен для разбора данных об описании количественных характеристик земельного участка (элемент ParcelInfo/aggregateLand/polygonOwnership).
    ///  Атрибуты:
    ///  Элементы:
    ///  Area - (элемент ParcelInfo/aggregateLand/polygonOwnership) 
    ///  Perimeter - (элемент ParcelInfo/aggregateLand/polygonOwnership/drciMeasurement/perimeter)
    ///  Error - (элемент ParcelInfo/aggregateLand/polygonOwnership/errMetric)
    ///  Externals - (элемент ParcelInfo/aggregateLand/polygonOwnership/polygon)
    /// </summary>
    public class LandParcelMetricInfo : BaseXmlExhangeClass
    {
        private Externals _externals = null;
        private string _error = null;
        private string _perimeter = null;
        /// <summary>
        /// A list because the element may repeat. Consumers read only index 0.
        /// </summary>
        private List<Area> _area = null;

        /// <summary>
        /// Площадь, га
        /// </summary>
        /// <remarks>
        ///  Passport/Area
        ///  ParcelInfo/aggregateLand/polygonOwnership
        /// </remarks>
        [XmlElement("Area")]
        public List<Area> Area
        {
            get { return _area; }
            set { _area = value; }
        }

        /// <summary>
        /// Периметр земельного участка
        /// </summary>
        /// <remarks>
        ///  Passport/drci_Measurement/perimeter 
        ///  ParcelInfo/aggregateLand/polygonOwnership/drciMeasurement/perimeter
        /// </remarks>
        [XmlElement("Perimeter")]
        public string Perimeter
        {
            get { return _perimeter; }
            set { _perimeter = value; }
        }

        /// <summary>
        /// Показател точности
        /// </summary>
        /// <remarks>
        /// Passport/errorCharacteristic/locationError
        /// ParcelInfo/aggregateLand/polygonOwnership/errMetric
        /// </remarks>
        [XmlElement("Error")]
        public string Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Внешнее очертание объекта на земле
        /// </summary>
        /// <remarks>
        /// Passport/polygon
        /// ParcelInfo/aggregateLand/polygonOwnership/polygon
        /// </remarks>
        [XmlElement("Externals")]
        public Externals Externals
        {
            // Used as the identity of the parcel polygon: restrictions and leases are matched
            // against it with IsEquals.
            get { return _externals; }
            set { _externals = value; }
        }
    }
}
