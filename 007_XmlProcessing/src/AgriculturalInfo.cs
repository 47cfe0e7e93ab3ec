/*
 * Carries a land code and a usefulness category as two string child elements stored verbatim; as a
 * plain node it adds no IN4 text of its own.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class AgriculturalInfo : BaseXmlExhangeClass
    {
        private string _landCode;
        private string _usefulnessCategory;

        #region Properties

        [XmlElement("LandCode")]
        public string LandCode
        {
            get { return _landCode; }
            set { _landCode = value; }
        }

        [XmlElement("UsefulnessCategory")]
        public string UsefulnessCategory
        {
            get { return _usefulnessCategory; }
            set { _usefulnessCategory = value; }
        }
        #endregion
   }
}
