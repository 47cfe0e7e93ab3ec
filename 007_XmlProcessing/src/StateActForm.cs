/*
 * Holds the series and number of a state act form, each serialized as its own XML element.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class StateActForm : BaseXmlExhangeClass
    {
        /// <summary>
        /// Kept as text, so any leading zeros in the number survive.
        /// </summary>
        private string _number;

        /// <summary>
        /// серИя бланка
        /// </summary>
        private string _series;

        /// <summary>
        /// серИя бланка
        /// </summary>
        [XmlElement("Series")]
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }

        /// <summary>
        /// номер бланка
        /// </summary>
        [XmlElement("Number")]
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }
    }
}
