/*
 * Pairs an XML path with a flag saying whether the element at that path is closed; the constructor
 * sets both, and both stay writable through their properties.
 */
using System;

namespace IN4Converter
{
    public class ElementClosedOption
    {
        private String _xmlPath;
        private bool _isClosed;

        public ElementClosedOption(String xmlPath, bool isClosed)
        {
            _xmlPath = xmlPath;
            _isClosed = isClosed;
        }

        public String XmlPath
        {
            get { return _xmlPath; }
            set { _xmlPath = value; }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }
    }
}
