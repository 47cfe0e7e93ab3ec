/*
 * Keeps a named list of key and title items, bound to XML elements through XmlSerializer
 * attributes, and answers lookups by key or by title. When MustBeSorted is true, the first
 * Contains, GetItem, GetItemIndex or AddItem call sorts the list once, and later key lookups use
 * binary search; otherwise key lookups scan linearly. The isSorted flag tracks that shared state:
 * replacing Items resets it, and SetItems copies it along with the list reference.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace XmlProcessing
{
    public class XmlDictionary
    {
		private string _name;
        [XmlElement("Name")]
		public string Name 
		{
			get { return _name; }
			set	{ _name = value; }
		}

		private string _description;
        [XmlElement("Description")]
        public string Description 
		{
			get { return _description; }
			set	{ _description = value; }
		}

		private string _typeSource;	//XML, TXT
        [XmlElement("TypeSource")]
        public string TypeSource
		{
			get { return _typeSource; }
			set	{ _typeSource = value; }
		}

        private object _tag;
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

		/// <summary>
		/// Defaults to true, so a dictionary read without a MustBeSorted element uses sorted
		/// lookups.
		/// </summary>
		private bool mustBeSorted = true;

        [XmlElement("MustBeSorted")]
        public bool MustBeSorted
		{
			get { return mustBeSorted; }
			set	{ mustBeSorted = value; }
		}

        private List<XmlDictionaryItem> listItems;
        [XmlArray("Items")]
        public List<XmlDictionaryItem> Items 
		{
			get { return listItems; }
			// A new list may arrive unsorted, so the flag is cleared and the next key lookup sorts
			// it again.
			set	{ isSorted = false; listItems = value; }
		}

		private List<XmlDictionaryItem> listSortedItems;

		private bool isSorted;

		public XmlDictionary ()
		{
		}

        public void SetItems(XmlDictionary dictionary)
        {
            if (dictionary != null)
            {
                // Both dictionaries then share the same list object, so a later sort or insert
                // through either one changes the items seen by the other.
                listItems = dictionary.listItems;
                isSorted = dictionary.isSorted;
            }
        }

		public bool Contains(string key)
		{
			if (listItems != null)
			{
				if ( !isSorted &&  mustBeSorted)
				{
					// Sorts in place with the items' default comparison, which BinarySearch below
					// also uses, so the search order matches the sort order.
					listItems.Sort();
					isSorted = true;
				}
				int index = -1;
				if (mustBeSorted)
				{
					XmlDictionaryItem itemKey = new XmlDictionaryItem(key, "");
					index = listItems.BinarySearch(itemKey);
				}
				else
				{
					for (int i = 0; i < listItems.Count; i++)
					{
						if (listItems[i].Key == key)
						{
							index = i;
							break;
						}
					}
				}
				return (index >= 0);
			}
			return false;
		}

		public XmlDictionaryItem GetItem(string key)
		{
			if (listItems != null)
			{
				if ( !isSorted &&  mustBeSorted)
				{
					listItems.Sort();
					isSorted = true;
				}
				int index = -1;
				if (mustBeSorted)
				{
					XmlDictionaryItem itemKey = new XmlDictionaryItem(key, "");
					index = listItems.BinarySearch(itemKey);
				}
				else
				{
					for (int i = 0; i < listItems.Count; i++)
					{
						if (listItems[i].Key == key)
						{
							index = i;
							break;
						}
					}
				}
				if (index >= 0)
				{
					return (listItems[index]);
				}
			}
			return null;
		}

		/// <summary>
		/// Title lookups scan in list order and return the first match, whether or not the list is
		/// sorted.
		/// </summary>
		public XmlDictionaryItem GetItemByTitle(string title)
		{
			if (listItems != null)
			{
                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i].Title == title)
                    {
                        return (listItems[i]);
                    }
                }
			}
			return null;
		}

		public int GetItemIndex(string key)
		{
			if (listItems != null)
			{
				if ( !isSorted &&  mustBeSorted)
				{
					listItems.Sort();
					isSorted = true;
				}
				if (mustBeSorted)
				{
					XmlDictionaryItem itemKey = new XmlDictionaryItem(key, "");
					// On a miss this returns BinarySearch's negative value, the bitwise complement
					// of the insertion point, not always -1: for example, -3 when the key would go
					// at index 2.
					return listItems.BinarySearch(itemKey);
				}
				else
				{
					for (int i = 0; i < listItems.Count; i++)
					{
						if (listItems[i].Key == key)
						{
							return i;
						}
					}
				}
			}
			return -1;
		}

		public int GetItemIndexByTitle(string title)
		{
			if (listItems != null)
			{
                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i].Title == title)
                    {
                        return (i);
                    }
                }
			}
			return -1;
		}

		public bool AddItem (XmlDictionaryItem item)
		{
			if (listItems == null)
			{
				listItems = new List<XmlDictionaryItem>();
			}
			if ( !isSorted &&  mustBeSorted)
			{
				listItems.Sort();
				isSorted = true;
			}
			if (mustBeSorted)
			{
				// A negative result means the key is absent, and ~index turns it into the
				// insertion point (for -3, index 2), which keeps the list sorted. An item that is
				// already present is not added again and gives false.
				int index = listItems.BinarySearch(item);
				if (index < 0)
				{
					//need to invert index
					listItems.Insert(~index, item);
					return true;
				}
			}
			else
			{
				// Unsorted mode appends without a duplicate check.
				listItems.Add(item);
			}
			return false;
		}

		public bool AddItem (string key, string title)
		{
			XmlDictionaryItem item = new XmlDictionaryItem(key, title);
			return (AddItem(item));
		}

    }
}
