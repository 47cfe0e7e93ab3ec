/*
 * Holds the type and property of an erosion control zone as plain strings read from their own
 * elements, with no validation or conversion.
 */
using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Противоэрозионная зона
    /// </summary>
    public class ErosionControlInfo : BaseXmlExhangeClass
    {
        /// <summary>
        /// Both values stay null when their elements are absent from the input.
        /// </summary>
        private string _erosionControlZoneType;
        private string _erosionControlZoneProperty;

        /// <summary>
        /// Тип зоны
        /// </summary>
        [XmlElement("ErosionControlZoneType")]
        public string ErosionControlZoneType
        {
            get { return _erosionControlZoneType; }
            set { _erosionControlZoneType = value; }
        }

        /// <summary>
        /// Свойство зоны
        /// </summary>
        [XmlElement("ErosionControlZoneProperty")]
        public string ErosionControlZoneProperty
        {
            get { return _erosionControlZoneProperty; }
            set { _erosionControlZoneProperty = value; }
        }
    }
}
