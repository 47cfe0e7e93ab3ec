/*
 * One enumerated value from the model, loaded from XML. ID and ToString both return In4Value, so
 * that string identifies the value and is the text that dependent-field checks compare.
 */
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4ModelEnumValue : In4ModelEntity
    {
        private string _in4Value;

        public In4ModelEnumValue()
        {
        }

        public override object ID
        {
            get
            {
                return In4Value;
            }
        }

        [XmlElement("In4Value")]
        public string In4Value
        {
            get { return _in4Value; }
            set { _in4Value = value; }
        }

        public override string ToString()
        {
            return _in4Value;
        }
    }
}
