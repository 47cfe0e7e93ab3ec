/*
 * Model entry for a numbered field, loaded from XML. Number defaults to -1, and the constructor
 * sets CompositeDelimiter to a single space.
 */
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4ModelField : In4ModelComplexEntity
    {
        private int _number = -1;
        public In4ModelField()
        {
            CompositeDelimiter = " ";
        }

        [XmlElement("Number")]
        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }
    }
}
