/*
 * Pairs an XML path with an element number and a default value string. The constructor sets all
 * three, and each stays writable through its property.
 */
using System;

namespace IN4Converter
{
    public class ElementDefaultOption
    {
        private String _xmlPath;
        /// <summary>
        /// The initializers (an empty string and 1) are always replaced, because the class has one
        /// constructor and it assigns both fields.
        /// </summary>
        private String _defaultValue = "";
        private int _elementNumber = 1;

        public ElementDefaultOption(String xmlPath, int elementNumber, String defaultValue)
        {
            _xmlPath = xmlPath;
            _defaultValue = defaultValue;
            _elementNumber = elementNumber;
        }

        public String XmlPath
        {
            get { return _xmlPath; }
            set { _xmlPath = value; }
        }

        public int ElementNumber
        {
            get { return _elementNumber; }
            set { _elementNumber = value; }
        }

        public String DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
    }
}
