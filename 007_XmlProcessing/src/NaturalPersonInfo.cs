using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary> Сведения о собственнике в случае, если собственником является лицо-физическое лицо </summary>
    public class NaturalPersonInfo : Person
    {
        /// <summary>
        /// Lookup name for a country reference dictionary; only stored here, no lookup by it is
        /// made in this class.
        /// </summary>
        static readonly string _dictionaryOfCountriesName = "CountryDictionary";

        FullNameType _fullName;
        /// <summary> ФИО </summary>
        [XmlElement("FullName")]
        public FullNameType FullName { get { return _fullName; } set { _fullName = value; } }

        /// <summary> ФИО - только то же самое полное ФИО </summary>
        [XmlIgnore]
        public string FullFullName
        {
            // A null FullName element reads back as null rather than throwing, so callers can test
            // the result without checking FullName first.
            get { return _fullName == null ? null : _fullName.FullName; }
            // Assigning creates the FullName element on demand, so setting this property alone is
            // enough to make FullName appear in the serialized XML.
            set { if (_fullName == null) _fullName = new FullNameType(); _fullName.FullName = value; }
        }

        List<Address> _address;
        /// <summary> Адрес места жительства </summary>
        [XmlElement("Address")]
        public List<Address> Address { get { return _address; } set { _address = value; } }

        List<string> _citizenship;
        /// <summary> Гражданство </summary>
        [XmlElement("Citizenship")]
        public List<string> Citizenship { get { return _citizenship; } set { _citizenship = value; } }

        /// <summary>
        /// Serialized as one AdditionalInfoBlock wrapper holding an AdditionalInfo element per
        /// entry, unlike Address and Citizenship, which repeat directly under the owner element.
        /// </summary>
        List<string> _additionalInfoBlock;
        /// <summary> Блок доп. информации </summary>
        [XmlArray("AdditionalInfoBlock")]
        [XmlArrayItem("AdditionalInfo")]
        public List<string> AdditionalInfoBlock { get { return _additionalInfoBlock; } set { _additionalInfoBlock = value; } }

        /// <summary>
        /// Not serialized; filled and read only through code, so it is lost on an XML round trip.
        /// </summary>
        List<XmlDictionaryItem> _citizenshipByDictionary;
        /// <summary> Гражданства по классификаторам </summary>
        [XmlIgnore]
        public List<XmlDictionaryItem> CitizenshipByDictionary { get { return _citizenshipByDictionary; } set { _citizenshipByDictionary = value; } }

        XmlDictionary _dictionaryOfCountries;

        Passport _passport;
        /// <summary> Паспортные данные </summary>
        [XmlElement("Passport")]
        public Passport Passport { get { return _passport; } set { _passport = value; } }

        string _taxNumber;
        /// <summary> ИНН </summary>
        [XmlElement("TaxNumber")]
        public string TaxNumber { get { return _taxNumber; } set { _taxNumber = value; } }

    }
}
