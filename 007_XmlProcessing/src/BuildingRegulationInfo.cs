/*
 * Holds the functional zone type and property of a building regulation as two string child
 * elements, stored verbatim; as a plain node it adds no IN4 text of its own.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class BuildingRegulationInfo : BaseXmlExhangeClass
    {
        private string _functionalZoneType;
        private string _functionalZoneProperty;

        #region Properties

        [XmlElement("FunctionalZoneType")]
        public string FunctionalZoneType
        {
            get { return _functionalZoneType; }
            set { _functionalZoneType = value; }
        }

        [XmlElement("FunctionalZoneProperty")]
        public string FunctionalZoneProperty
        {
            get { return _functionalZoneProperty; }
            set { _functionalZoneProperty = value; }
        }
        #endregion
    }
}
