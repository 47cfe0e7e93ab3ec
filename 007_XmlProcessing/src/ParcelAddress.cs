using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary> Адрес, для которых характерно привязывание не к местности на основании систем координат, а к кадастровой карте. </summary>
    public class ParcelAddress : BaseXmlExhangeClass
    {
        /// <summary>
        /// All address parts are free strings with no code lookup; any part left null is omitted
        /// from the XML.
        /// </summary>
        string _streetType;
        /// <summary> Тип улицы </summary>
        [XmlElement("StreetType")]
        public string StreetType { get { return _streetType; } set { _streetType = value; } }

        string _streetName;
        /// <summary> Информация о улице </summary>
        [XmlElement("StreetName")]
        public string StreetName { get { return _streetName; } set { _streetName = value; } }

        string _building;
        /// <summary> Здание, в котором расположен объект. </summary>
        [XmlElement("Building")]
        public string Building { get { return _building; } set { _building = value; } }

        string _block;
        /// <summary> Корпус. </summary>
        [XmlElement("Block")]
        public string Block { get { return _block; } set { _block = value; } }
    }
}
