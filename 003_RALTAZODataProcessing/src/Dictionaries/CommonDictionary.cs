/*
 * Holds a named set of key/title items in a list that is sorted only when needed, so that lookups
 * and adds can use binary search by key. Each lookup or add first sorts the list if it is not yet
 * known to be sorted. Adds then insert at the binary-search position, which keeps the order.
 * Replacing the list through Items resets the sorted flag, and SetItems copies the flag from the
 * other dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing.Dictionaries
{
	public class CommonDictionary
	{
		private string _name;
		private string _description;
		private string _typeSource;
		private List<DictionaryItem> listItems;
		/// <summary>
		/// True once the list is known to be in key order; the binary searches below rely on it.
		/// </summary>
		private bool isSorted;

		public CommonDictionary() {
			isSorted = false;
		}

		[XmlElement("Name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		[XmlElement("Description")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		[XmlElement("TypeSource")]
		public string TypeSource
		{
			get { return _typeSource; }
			set { _typeSource = value; }
		}
		[XmlArray("Items")]
		public List<DictionaryItem> Items
		{
			get { return listItems; }
			set { listItems = value;
				isSorted = false; }
		}
		public void SetItems(CommonDictionary dictionary)
		{
			if (dictionary == null) return;
			// Takes the other dictionary's list object itself, not a copy, so later adds through
			// either dictionary show in both.
			this.listItems = dictionary.listItems;
			this.isSorted = dictionary.isSorted;
		}

		public bool Contains(string key)
		{
			if(listItems != null){
				if(!isSorted){
					listItems.Sort();
					isSorted = true;
				}
				// Probe item holding only the search key; comparison looks at the key alone, so
				// the empty title does not matter.
				DictionaryItem tmpdi = new DictionaryItem(key,"");
				int ind = listItems.BinarySearch(tmpdi);
				if(ind < 0) return false;
				else return true;
			}
			return false;
		}
		
		public DictionaryItem GetItem(string key){
			if(listItems != null){
				if(!isSorted){
					listItems.Sort();
					isSorted = true;
				}
				DictionaryItem tmpdi = new DictionaryItem(key,"");
				int ind = listItems.BinarySearch(tmpdi);
				if(ind >= 0) {
					return listItems[ind];
				}
			}		
			return null;
		}
		
		public bool AddItem(DictionaryItem item)
		{
			if(listItems == null){
				listItems = new List<DictionaryItem>();
			}
			if(!isSorted){
				listItems.Sort();
				isSorted = true;
			}
			
			// Example: with keys A and C, adding B gives BinarySearch -2, whose complement 1 is
			// the insert index. An existing key returns false and leaves the stored item
			// unchanged.
			int ind = listItems.BinarySearch(item);
			
			if(ind<0){
				listItems.Insert( ~ind, item);
				return true;
			}
			
			return false;
		}
		
		public bool AddItem(string key, string title)
		{
			return AddItem(new DictionaryItem(key,title));
		}
	}
}
