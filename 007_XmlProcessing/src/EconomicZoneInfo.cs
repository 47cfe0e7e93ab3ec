/*
 * Holds an economic zone's type and property as two string child elements copied verbatim; base
 * class behaviour covers linking and conversion.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class EconomicZoneInfo : BaseXmlExhangeClass
    {
        private string _economicZoneType;
        private string _economicZoneProperty;

        #region Properties

        [XmlElement("EconomicZoneType")]
        public string EconomicZoneType
        {
            get { return _economicZoneType; }
            set { _economicZoneType = value; }
        }

        [XmlElement("EconomicZoneProperty")]
        public string EconomicZoneProperty
        {
            get { return _economicZoneProperty; }
            set { _economicZoneProperty = value; }
        }
        #endregion
    }
}
