/*
 * One configuration entry linking an XML path to a dictionary name, deserialized from the
 * checking-set resource along with its flags and key masks. Dictionary is not serialized;
 * XmlCheckingSet assigns it after loading, using a mask-filtered copy when masks are given.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using XmlProcessing;

namespace XmlProcessing
{
    [XmlType("XmlDictionaryToXmlPath")]    
    public class XmlDictionaryToXmlPath
    {
        #region Fields
        private string _xmlPath;
        private string _nameXmlDictionary;
        private XmlDictionary _dictionary;

        // Зв'язок по маске ключа словника на визначення батьківського словника
        private List<string> _dictionaryKeyMask;

        private string _xmlPathForParentDictionaryElement;

        private bool _isTitleViewOnly;
        private bool _isTypingPossible;
        private bool _isEmptyItem;

        /// <summary>
        /// XmlSerializer keeps this initial value when the element is absent, so checking stays
        /// enabled unless the configuration says otherwise.
        /// </summary>
        private bool _checkByDictionary = true;
        #endregion

        #region Constructors        
        public XmlDictionaryToXmlPath()
        {
        }

        public XmlDictionaryToXmlPath(string xmlPath, string nameXmlDictionary)
        {
            _xmlPath = xmlPath;
            _nameXmlDictionary = nameXmlDictionary;
        }
        #endregion

        /// <summary>
        /// XmlCheckingSet matches this value against a document path, either exactly or as its
        /// trailing characters. It must not be null.
        /// </summary>
        [XmlElement("XmlPath")]        
        public string XmlPath
        {
            get { return _xmlPath; }
            set { _xmlPath = value; }
        }

        [XmlElement("NameXmlDictionary")]        
        public string NameXmlDictionary
        {
            get { return _nameXmlDictionary; }
            set { _nameXmlDictionary = value; }
        }

        [XmlElement("CheckByDictionary")]
        public bool CheckByDictionary
        {
            get { return _checkByDictionary; }
            set { _checkByDictionary = value; }
        }

        /// <summary>
        /// Excluded from serialization; it stays null until PostLoading finds a dictionary with
        /// items for NameXmlDictionary.
        /// </summary>
        [XmlIgnore]        
        public XmlDictionary Dictionary
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        /// <summary>
        /// With XmlElement on a list, each repeated DictionaryKeyMask element becomes one item,
        /// with no wrapper element. A null or empty list means the full dictionary is used.
        /// </summary>
        [XmlElement("DictionaryKeyMask")]
        public List<string> DictionaryKeyMask
        {
            get { return _dictionaryKeyMask;             }
            set { _dictionaryKeyMask = value;            }
        }

        [XmlElement("XmlPathForParentDictionaryElement")]
        public string XmlPathForParentDictionaryElement
        {
            get { return _xmlPathForParentDictionaryElement; }
            set { _xmlPathForParentDictionaryElement = value; }
        }

        [XmlElement("IsTitleViewOnly")]
        public bool IsTitleViewOnly
        {
            get { return _isTitleViewOnly; }
            set { _isTitleViewOnly = value; }
        }

        [XmlElement("IsTypingPossible")]
        public bool IsTypingPossible
        {
            get { return _isTypingPossible; }
            set { _isTypingPossible = value; }
        }

        [XmlElement("IsEmptyItem")]
        public bool IsEmptyItem
        {
            get { return _isEmptyItem; }
            set { _isEmptyItem = value; }
        }
    }
}
