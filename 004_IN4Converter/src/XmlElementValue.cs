/*
 * Pairs a value string with an optional description for display.
 */
using System;
using System.ComponentModel;

namespace IN4Converter
{
    public class XmlElementValue
    {
        private String _value;

        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }
        private String _description;

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public XmlElementValue(String value, String description)
        {
            _value = value;
            _description = description;
        }

        public override string ToString()
        {
            // Adds " - " only for a non-empty description: value "01" with description "Main"
            // gives "01 - Main", and a null description gives "01".
            return _value + (_description != null && _description.Length > 0 ? " - " : "") + _description;
        }
    }
}
