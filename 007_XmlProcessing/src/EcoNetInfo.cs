/*
 * Stores an EcoNet zone type and zone property as two string child elements, read and written
 * verbatim with no validation or conversion.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class EcoNetInfo : BaseXmlExhangeClass
    {
        private string _ecoNetZoneType;
        private string _ecoNetZoneProperty;

        #region Properties

        [XmlElement("EcoNetZoneType")]
        public string EcoNetZoneType
        {
            get { return _ecoNetZoneType; }
            set { _ecoNetZoneType = value; }
        }

        [XmlElement("EcoNetZoneProperty")]
        public string EcoNetZoneProperty
        {
            get { return _ecoNetZoneProperty; }
            set { _ecoNetZoneProperty = value; }
        }
        #endregion
    }
}
