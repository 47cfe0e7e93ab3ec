/*
 * Holds a set of element names and a flag that XmlSerializer reads from and writes to XML. Each
 * property maps to a child element of the same name and is backed by its own private field. The
 * class only stores these values and has no other behavior.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace XmlProcessing
{
	public class GoToXElement
	{
        public GoToXElement()
		{
            
		}

		private string _parentElementName;
		[XmlElement("ParentElementName")]
		public string ParentElementName
		{
			get { return _parentElementName; }
			set { _parentElementName= value; }     
		}

		private string _parentIdentifierElementName;
		[XmlElement("ParentIdentifierElementName")]
		public string ParentIdentifierElementName
		{
			get { return _parentIdentifierElementName; }
			set { _parentIdentifierElementName= value; }     
		}

		private string _checkParentElementName;
		[XmlElement("CheckParentElementName")]
		public string CheckParentElementName
		{
			get { return _checkParentElementName; }
			set { _checkParentElementName= value; }     
		}

		private string _elementName;
		[XmlElement("ElementName")]
		public string ElementName
		{
			get { return _elementName; }
			set { _elementName= value; }     
		}

        /// <summary>
        /// With XmlElement on a list, each entry is written as its own IdentifierElementName
        /// element directly under the parent, with no wrapping element.
        /// </summary>
        private List<string> _identifierElementName;
        [XmlElement("IdentifierElementName")]
        public List<string> IdentifierElementName
        {
            get { return _identifierElementName; }
            set { _identifierElementName = value; }
        }

        /// <summary>
        /// The initializer runs in the constructor that XmlSerializer calls, so a document without
        /// IsSelectable yields true.
        /// </summary>
        private bool _isSelectable = true;
        [XmlElement("IsSelectable")]
        public bool IsSelectable
        {
            get { return _isSelectable; }
            set { _isSelectable = value; }
        }
	}
}
