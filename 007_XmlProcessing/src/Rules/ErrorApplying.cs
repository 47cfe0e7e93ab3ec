/*
 * Serializable pairing of an XPath string with the ErrorDefinition to use for it; both start as
 * null.
 */
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ErrorApplying
    {
        public ErrorApplying()
        {
            XmlPath = null;
            ErrorDefinition = null;
        }
        [XmlElement("XmlPath")]
        public string XmlPath { get; set; }
        [XmlElement("ErrorDefinition")]
        public ErrorDefinition ErrorDefinition { get; set; }
    }
}
