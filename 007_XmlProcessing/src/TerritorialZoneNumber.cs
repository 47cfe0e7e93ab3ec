using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Номер территориальной зоны
    /// </summary>
    public class TerritorialZoneNumber : BaseXmlExhangeClass
    {
        /// <summary>
        /// Кoд административно - территориальной единицы согласно классификатору
        /// </summary>
        private string _KOATUU;

        /// <summary>
        /// Кoд административно - территориальной единицы согласно классификатору
        /// </summary>
        [XmlElement("KOATUU")]
        public string KOATUU
        {
            // Stored as a string, so leading zeros in the code are kept as written.
            get { return _KOATUU; }
            set { _KOATUU = value; }
        }

        /// <summary>
        /// Кoд территориальной зоны (аббревиатуры)
        /// </summary>
        private string _territorialZoneCode;

        /// <summary>
        /// Кoд территориальной зоны (аббревиатуры)
        /// </summary>
        [XmlElement("TerritorialZoneCode")]
        public string TerritorialZoneCode
        {
            // Serialized as-is; nothing in this class checks it against the abbreviation
            // dictionary.
            get { return _territorialZoneCode; }
            set { _territorialZoneCode = value; }
        }

        /// <summary>
        /// Идентификационный номер территориальной зоны. (3 Части соединены тире).
        /// </summary>
        private string _territorialZoneID;

        /// <summary>
        /// Идентификационный номер территориальной зоны. (3 Части соединены тире).
        /// </summary>
        [XmlElement("TerritorialZoneID")]
        public string TerritorialZoneID
        {
            // Kept as one string; the parts are not split or validated here.
            get { return _territorialZoneID; }
            set { _territorialZoneID = value; }
        }

        /// <summary>
        /// Идентификационный ... (OZN_K34-3452KV-4)
        /// </summary>
        private string _territorialZoneShortNumber;

        /// <summary>
        /// Идентификационный ... (OZN_K34-3452KV-4)
        /// </summary>
        [XmlElement("TerritorialZoneShortNumber")]
        public string TerritorialZoneShortNumber
        {
            // Serialized as-is, with no format check.
            get { return _territorialZoneShortNumber; }
            set { _territorialZoneShortNumber = value; }
        }



        #region Свойства словаря КОАТУУ

        /// <summary>
        /// Dictionary name shared by all instances; it must match the name under which the
        /// dictionary is registered.
        /// </summary>
        private static readonly string _dictionaryOfKOATUUName = "KOATUUDictionary";

        /// <summary>
        /// Not serialized, because XmlSerializer writes only public members.
        /// </summary>
        private XmlDictionaryItem _KOATUUByDictionary;

        private XmlDictionary _dictionaryOfKOATUU;

        #endregion

        #region Свойства словаря аббревиатуры

        /// <summary>
        /// Dictionary name shared by all instances for the zone code abbreviations.
        /// </summary>
        private static readonly string _dictionaryOfTerritorialZoneCodeName = "TerritorialZoneCodeDictionary";

        /// <summary>
        /// Private, and so never part of the XML.
        /// </summary>
        private XmlDictionaryItem _territorialZoneCodeByDictionary;

        private XmlDictionary _dictionaryOfTerritorialZoneCode;

        #endregion
    }
}
