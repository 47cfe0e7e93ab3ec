/*
 * Wraps one Normative object, serialized as the Normative child element.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class ValuationInfo : BaseXmlExhangeClass
    {
        private Normative _normative;
        [XmlElement("Normative")]
        public Normative Normative
        {
            get { return _normative; }
            set { _normative = value; }
        }
    }
}
