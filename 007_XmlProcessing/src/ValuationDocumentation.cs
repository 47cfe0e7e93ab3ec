/*
 * Serializable holder of two string values, written as the Number and Attribute child elements;
 * each property reads and writes its own private field.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class ValuationDocumentation : BaseXmlExhangeClass
    {
        private string _attribute;
        [XmlElement("Number")]
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }
        [XmlElement("Attribute")]
        public string Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }
        private string _number;
    }
}
