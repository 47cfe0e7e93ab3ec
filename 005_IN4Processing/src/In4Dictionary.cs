/*
 * Keeps a dictionary of key/title items, loaded from XML, as a list sorted by key. The list is
 * sorted lazily on the first lookup or insert after it was replaced. Lookups and inserts then use
 * binary search, and In4DictionaryItem.CompareTo orders items by Key alone.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4Dictionary : In4ModelEntity
    {
        public In4Dictionary() { }

        private string _typeSource;
        [XmlElement("TypeSource")]
        public string TypeSource
        {
            get { return _typeSource; }
            set { _typeSource = value; }
        }

        List<In4DictionaryItem> listItems;
        /// <summary>
        /// Tracks whether listItems is currently in key order. It is cleared whenever a new list is
        /// assigned through Items.
        /// </summary>
        private bool isSorted;
        [XmlArray("Items")]
        public List<In4DictionaryItem> Items
        {
            get { return listItems; }
            set 
            {
                isSorted = false;
                listItems = value;
            }
        }

        /// <summary>
        /// Shares the other dictionary's list instance rather than copying it, and takes over its
        /// sorted flag. A null argument leaves this dictionary unchanged.
        /// </summary>
        public void SetItems(In4Dictionary dictionary)
        {
            if(dictionary != null)
            {
                listItems = dictionary.listItems;
                isSorted = dictionary.isSorted;
            }
        }

        public bool Contains(string key)
        {
            if (listItems != null)
            {
                if (!isSorted)
                {
                    listItems.Sort();
                    isSorted = true;
                }
                // The probe item carries only the key because comparison ignores every other
                // member.
                In4DictionaryItem item = new In4DictionaryItem(key, "");
                int index = listItems.BinarySearch(item);
                return index >= 0;
            }
            return false;
        }
        public In4DictionaryItem GetItem(string key)
        {
            if (listItems != null)
            {
                if (!isSorted)
                {
                    listItems.Sort();
                    isSorted = true;
                }
                In4DictionaryItem item = new In4DictionaryItem(key, "");
                int index = listItems.BinarySearch(item);
                if (index >= 0)
                {
                    return listItems[index];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns false and leaves the list untouched when an item with an equal key already
        /// exists. Otherwise it inserts at the complement of the negative BinarySearch result,
        /// which keeps the order. For keys "A","C", adding "B" gives a result of -2, so B is
        /// inserted at index 1.
        /// </summary>
        public bool AddItem(In4DictionaryItem item)
        {
            if (listItems == null)
            {
                listItems = new List<In4DictionaryItem>();
            }
            if (!isSorted)
            {
                listItems.Sort();
                isSorted = true;
            }
            int index = listItems.BinarySearch(item);
            if (index < 0)
            {
                listItems.Insert(~index, item);
                return true;
            }
            return false; 
        }
        public bool AddItem(string key, string title)
        {
            In4DictionaryItem item = new In4DictionaryItem(key, title);
            return AddItem(item);
        }
    }

    /// <summary>
    /// XML-serializable entry. Key drives equality and ordering, and ToString returns the key.
    /// </summary>
    public class In4DictionaryItem : System.IComparable
    {
        public In4DictionaryItem() { }

        public In4DictionaryItem(string key, string title)
        {
            _key = key;
            _title = title;
        }

        public In4DictionaryItem(string key, string title, string description)
        {
            _key = key;
            _title = title;
            _description = description;
        }

        private string _key;
        [XmlElement("Key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private string _title;
        [XmlElement("Title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _xmlValue;
        [XmlElement("XmlValue")]
        public string XmlValue
        {
            get { return _xmlValue; }
            set { _xmlValue = value; }
        }

        private string _xmlDescription;
        [XmlElement("XmlDescription")]
        public string XmlDescription
        {
            get { return _xmlDescription; }
            set { _xmlDescription = value; }
        }

        private string _description;
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public override string ToString()
        {
            return _key;
        }
        
        #region IComparable Members
        /// <summary>
        /// Uses string.CompareTo, which compares by the current culture. Comparing with any object
        /// that is not an In4DictionaryItem throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is In4DictionaryItem)
            {
                In4DictionaryItem item = (In4DictionaryItem)obj;
                return _key.CompareTo(item._key);
            }
            else
            {
                throw new System.ArgumentException("object is not a In4DictionaryItem");
            }
        }

        #endregion
    }
}
