/*
 * Stores an ecologo-economic zone type and zone property as two string child elements, passed
 * through as text; the inherited base class supplies tree linking and IN4 conversion.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class EcologoEconomicInfo : BaseXmlExhangeClass
    {
        private string _ecologoEconomicZoneType;
        private string _ecologoEconomicZoneProperty;

        #region Properties

        [XmlElement("EcologoEconomicZoneType")]
        public string EcologoEconomicZoneType
        {
            get { return _ecologoEconomicZoneType; }
            set { _ecologoEconomicZoneType = value; }
        }

        [XmlElement("EcologoEconomicZoneProperty")]
        public string EcologoEconomicZoneProperty
        {
            get { return _ecologoEconomicZoneProperty; }
            set { _ecologoEconomicZoneProperty = value; }
        }
        #endregion
    }
}
