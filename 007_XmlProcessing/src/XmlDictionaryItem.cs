/*
 * Models one dictionary entry with key, title, description and two extra In4 fields, all read and
 * written by XmlSerializer, and orders entries by key. Two mask matchers compare the key position
 * by position against a mask in which 'X' and 'P' are wildcards. XmlCheckingSet uses the
 * one-argument form to filter dictionary items for a path mapping.
 */
using System;
using System.Xml.Serialization;
using XmlProcessing.XmlDictionaries;

namespace XmlProcessing
{
    /// <summary>
    /// Елемент xml словника
    /// </summary>
    /// Ключ, заголовок и опис словника заповнюються на етапі завантаження документу певною мовою
    /// Зовнішні поля, призначені для перевірки ключа словника. Дозволяють завантажувати
    /// перелікові словники, які не мають якогось базового ресурсу, щоб виконати 
    /// розподілення ключа, заголовку та опису словника по зовнішньому файлу
    public class XmlDictionaryItem : IComparable
    {
        #region Fields
        private string _key;
        private string _title;
        private string _description;

        private string _in4Value;
        private string _in4Description;
        #endregion

        #region Constructors
        public XmlDictionaryItem()
        {
        }

        public XmlDictionaryItem(string key, string title)
        {
            _key = key;
            _title = title;
        }

        public XmlDictionaryItem(string key, string title, string description)
        {
            _key = key;
            _title = title;
            _description = description;
        }
        #endregion

        /// <summary>
        /// Ключ словника
        /// </summary>
        [XmlElement("Key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Ім'я словника
        /// </summary>
        [XmlElement("Title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Опис словника
        /// </summary>
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Для перевірки словника величина, яка заноситсья в In4 файл
        /// </summary>
        [XmlElement("In4Value")]
        public string In4Value
        {
            get { return _in4Value; }
            set { _in4Value = value; }
        }

        /// <summary>
        /// Опис In4 величини
        /// </summary>
        [XmlElement("In4Description")]
        public string In4Description
        {
            get { return _in4Description; }
            set { _in4Description = value; }
        }


        /// <summary>
        /// Requires a non-empty mask and a key at least as long as the mask; key characters beyond
        /// the mask length are ignored. Each non-wildcard mask character must equal the key
        /// character, while 'P' accepts anything. The key matches only if some 'X' position holds a
        /// non-'0' character. Example: mask "12XX" with key "1205" gives true (position 3 is '5'),
        /// while key "1200" gives false.
        /// </summary>
        public bool IsKeyCorrespondToMask(string dictionaryKeyMask)
        { 
            if (dictionaryKeyMask != null && dictionaryKeyMask.Length > 0 &&
                _key != null && _key.Length >= dictionaryKeyMask.Length)
            {
                bool isShouldBeZeroRemained = false;
                for (int i = 0; i < dictionaryKeyMask.Length; i++)
                {
                    if (dictionaryKeyMask[i] != 'X' && dictionaryKeyMask[i] != 'P' && dictionaryKeyMask[i] != _key[i])
                    {
                        return false;
                    }

                    if (dictionaryKeyMask[i] == 'X' && _key[i] != '0')
                    {
                        isShouldBeZeroRemained = true;
                    }
                }

                return isShouldBeZeroRemained;
            }

            return false;
        }

        /// <summary>
        /// Unlike the one-argument form, there is no non-zero requirement on 'X' positions.
        /// Instead, each 'P' position must equal the same position in sourceXmlDictionaryItemKey
        /// when that key is long enough. The key must be at least as long as both the mask and the
        /// source key. Example: mask "12PX" with source "1234" accepts key "1239" but rejects
        /// "1249".
        /// </summary>
        public bool IsKeyCorrespondToMask(string dictionaryKeyMask, string sourceXmlDictionaryItemKey)
        {
            if (dictionaryKeyMask != null && dictionaryKeyMask.Length > 0 && 
                sourceXmlDictionaryItemKey != null && sourceXmlDictionaryItemKey.Length > 0 &&
                _key != null && _key.Length >= dictionaryKeyMask.Length && _key.Length >= sourceXmlDictionaryItemKey.Length)
            {
                for (int i = 0; i < dictionaryKeyMask.Length; i++)
                {
                    // && binds tighter than ||, so this reads as: a literal mask character
                    // differs, or a 'P' position differs from the source key.
                    if (dictionaryKeyMask[i] != 'X' && dictionaryKeyMask[i] != 'P' && dictionaryKeyMask[i] != _key[i] ||
                        dictionaryKeyMask[i] == 'P' && i < sourceXmlDictionaryItemKey.Length && sourceXmlDictionaryItemKey[i] != _key[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
        #region IComparable Members
        /// <summary>
        /// Orders by key using string.CompareTo, which is culture-sensitive. A null key on this
        /// item throws, and any argument that is not an XmlDictionaryItem raises ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        { 
            if (obj is XmlDictionaryItem)
            {
                XmlDictionaryItem another = (XmlDictionaryItem)obj;

                return _key.CompareTo(another._key);
            }

            throw new ArgumentException("object is not a XmlDictionaryItem");
        }
        #endregion
    }
}
