using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Сведения о технической экспертизы документации
    /// </summary>
    public class DocumentExpertise : BaseXmlExhangeClass
    {
        /// <summary>
        /// Dictionary name used to look up ExpertiseRequired values.
        /// </summary>
        private static readonly string _dictionaryOfExpertiseRequiredName = "ExpertiseRequiredDictionary";

        private string _expertiseNumber;

        private DateTime? _expertiseDate;

        private string _expertiseAuthority;

        private string _expertiseRequired;

        private XmlDictionary _dictionaryOfExpertiseRequired;
        private XmlDictionaryItem _expertiseRequiredByDictionary;

        /// <summary>
        /// Признак обязательной экспертизы
        /// </summary>
        [XmlElement("ExpertiseRequired")]
        public string ExpertiseRequired
        {
            // Stored as raw text from the XML.
            get { return _expertiseRequired; }
            set { _expertiseRequired = value; }
        }

        /// <summary>
        /// Орган, осуществивший экспертизу земельных работ
        /// </summary>
        [XmlElement("ExpertiseAuthority")]
        public string ExpertiseAuthority
        {
            get { return _expertiseAuthority; }
            set { _expertiseAuthority = value; }
        }

        /// <summary>
        /// Дата проведения экспертизы на бумажном носителе
        /// </summary>
        [XmlElement("ExpertiseDate")]
        public string ExpertiseDateString
        {
            // Only this string form is serialized. ExpertiseDate shares the same field.
            get { return ConvertDateToString(_expertiseDate); }
            set { _expertiseDate  = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Дата проведения экспертизы на бумажном носителе
        /// </summary>
        [XmlIgnore]
        public DateTime? ExpertiseDate
        {
            get { return _expertiseDate; }
            set { _expertiseDate = value; }
        }

        /// <summary>
        /// Номер экспертного заключения на бумажном носителе
        /// </summary>
        [XmlElement("ExpertiseNumber")]
        public string ExpertiseNumber
        {
            get { return _expertiseNumber; }
            set { _expertiseNumber = value; }
        }
    }
}
