/*
 * Wraps one Term, serialized as a Permanent or Time element depending on its runtime type.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class RestrictionTerm : BaseXmlExhangeClass
    {
        private Term _term = null;

        [XmlElement("Permanent", typeof(PermanentTerm))]
        [XmlElement("Time", typeof(TimeTerm))]
        public Term Term
        {
            get { return _term; }
            set { _term = value; }
        }
    }
}
