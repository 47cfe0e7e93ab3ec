/*
 * Key/title/description entry of a dictionary; items order and compare by key alone, which lets
 * searches use a probe item that carries only a key.
 */
using System;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing.Dictionaries
{
	public class DictionaryItem: System.IComparable
	{
		private string _key;
		private string _title;
		private string _description;

		public DictionaryItem() {
		}

		public DictionaryItem(string key, string title)
		{
			_key = key;
			_title = title;
		}

		public DictionaryItem(string key, string title, string description)
		{
			_key = key;
			_title = title;
			_description = description;
		}

		[XmlElement("Key")]
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}
		[XmlElement("Title")]
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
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


		/// <summary>
		/// Uses culture-sensitive string comparison of keys, ignoring title and description; any
		/// argument that is not a DictionaryItem raises ArgumentException.
		/// </summary>
		public int CompareTo(object obj) {
			if (obj is DictionaryItem) {
				DictionaryItem otherDi = (DictionaryItem)obj;
				return this._key.CompareTo(otherDi._key);
			}
			throw new ArgumentException("object is not a DictionaryItem");
		}
	}
}
