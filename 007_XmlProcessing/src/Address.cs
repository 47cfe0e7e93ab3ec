/*
 * Maps an address element to nine string fields, each read and written as a child element of the
 * same name, with no validation or trimming. A missing element leaves its field null, and
 * PostLoading then leaves that field out of SimpleProperties and AllProperties.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class Address : BaseXmlExhangeClass
    {
        private string _country;
        private string _region;
        private string _zip;
        private string _district;
        private string _settlement;
        private string _street;
        private string _building;
        private string _block;
        private string _buildingUnit;

        /// <summary>
        /// Static and read-only, so one name string is shared by every Address instance.
        /// </summary>
        private static readonly string _dictionaryOfCountriesName = "CountryDictionary";
        private XmlDictionaryItem _countryByDictionary = null; 
        private XmlDictionary _dictionaryOfCountries;

        #region Properties
        /// <summary>
        /// XmlIgnore keeps this out of the serialized XML. PostLoading still reflects over every
        /// public declared property regardless of attributes, so a non-null value here still lands
        /// in AllProperties.
        /// </summary>
        [XmlIgnore()]
        public XmlDictionaryItem CountryByDictionary
        {
            get { return _countryByDictionary; }
            set { _countryByDictionary = value; }
        }

        /// <summary>
        /// Holds the country text exactly as it appears in the XML, kept apart from
        /// CountryByDictionary; setting one does not change the other.
        /// </summary>
        [XmlElement("Country")]
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        [XmlElement("ZIP")]
        public string ZIP
        {
            get {return _zip;}
            set { _zip = value; }
        }
        
        [XmlElement("Region")]
        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }
        
        [XmlElement("District")]
        public string District
        {
            get { return _district; }
            set { _district = value; }
        }
        
        [XmlElement("Settlement")]
        public string Settlement
        {
            get { return _settlement; }
            set { _settlement = value; }
        }
        
        [XmlElement("Street")]
        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }
        
        [XmlElement("Building")]
        public string Building
        {
            get { return _building; }
            set { _building = value; }
        }
        
        [XmlElement("Block")]
        public string Block
        {
            get { return _block; }
            set { _block = value; }
        }
        
        [XmlElement("BuildingUnit")]
        public string BuildingUnit
        {
            get { return _buildingUnit; }
            set { _buildingUnit = value; }
        }
        #endregion
    }
}
