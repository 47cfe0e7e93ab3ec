/*
 * Holds the land category, purpose and use codes, and looks up the purpose code in the dictionary
 * named PurposeDictionary.
 */
using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Цель и категория
    /// </summary>
    public class CategoryPurposeInfo : BaseXmlExhangeClass
    {
        private static readonly string _dictionaryOfCategoryName = "CategoryDictionary";

        private static readonly string _dictionaryOfPurposeName = "PurposeDictionary";

        private string _use;

        private string _purpose;

        private string _category;

        private XmlDictionary _dictionaryOfCategory;
        private XmlDictionaryItem _categoryByDictionary;

        private XmlDictionaryItem _purposeByDictionary;

        private XmlDictionary _dictionaryOfPurpose;

        /// <summary>
        /// Категория земель
        /// </summary>
        [XmlElement("Category")]
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Цель
        /// </summary>
        [XmlElement("Purpose")]
        public string Purpose
        {
            get { return _purpose; }
            set { _purpose = value; }
        }

        /// <summary>
        /// The dictionary is fetched once and kept in the field, but only after a successful fetch,
        /// so a missing dictionary is looked up again on each call. When the dictionary's path
        /// mapping is marked title-only, the purpose is matched by title; otherwise it goes through
        /// GetItem. Returns null when no dictionary is found.
        /// </summary>
        public XmlDictionaryItem GetPurposeInDictionary()
        {
            if (_dictionaryOfPurpose == null)
            {
                _dictionaryOfPurpose = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfPurposeName);
            }

            XmlDictionaryToXmlPath path = XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlDictionaryName(_dictionaryOfPurposeName);

            if (_dictionaryOfPurpose != null)
            {
                if (path != null && path.IsTitleViewOnly)
                {
                    return _dictionaryOfPurpose.GetItemByTitle(_purpose);
                }
                else
                {
                    return _dictionaryOfPurpose.GetItem(_purpose);
                }
            }

            return null;
        }

        /// <summary>
        /// Вид разрешенного использования земельного участка
        /// </summary>
        [XmlElement("Use")]
        public string Use
        {
            get { return _use; }
            set { _use = value; }
        }
    }
}
