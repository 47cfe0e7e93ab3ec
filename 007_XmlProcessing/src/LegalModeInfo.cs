using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора данных о правовом режиме объекта недвижимости  (элемент UO/LegalMode)
    ///  Атрибуты:
    ///  Элементы:
    ///  LegalModeType - (элемент UO/LegalMode/useForm)
    ///  Duration - (элемент UO/LegalMode/rentTerm)
    ///  Grantor - (элемент UO/LegalMode/alienationContract/grantor)
    ///  Grantee - (элемент UO/LegalMode/alienationContract/grantee)
    /// </summary>
    public class LegalModeInfo : BaseXmlExhangeClass
    {
        private static readonly string _dictionaryOfLegalModeTypeName = "LegalModeTypeDictionary";

        private List<LegalOrNaturalPerson> _grantor = null;
        private List<LegalOrNaturalPerson> _grantee = null;
        private Duration _duration = null;
        private string _legalModeType = null;
        private XmlDictionary _dictionaryOfLegalModeType = null;
        private XmlDictionaryItem _legalModeTypeByDictionary = null;


        /// <summary>
        /// Вид вещного права
        /// </summary>
        /// <remarks>
        /// UO/LegalMode/useForm
        /// </remarks>
        [XmlElement("LegalModeType")]
        public string LegalModeType
        {
            get { return _legalModeType; }
            set { _legalModeType = value; }
        }
        /// <summary>
        /// The dictionary is looked up by name once and then cached on the instance. The item is
        /// resolved each call from the current LegalModeType. Null is returned when the dictionary
        /// is unavailable.
        /// </summary>
        public XmlDictionaryItem GetLegalModeTypeInDictionary()
        {
            if (_dictionaryOfLegalModeType == null)
            {
                _dictionaryOfLegalModeType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfLegalModeTypeName);
            }
            if (_dictionaryOfLegalModeType != null)
            {
                // A dictionary that failed to load stays null and is looked up again on the next
                // call.
                return _dictionaryOfLegalModeType.GetItem(_legalModeType);
            }
            return null;
        }


        /// <summary>
        /// Срок, на который устанавливается право (при условии, что это срочное и возмездное право)
        /// </summary>
        /// <remarks>
        /// UO/LegalMode/rentTerm
        /// </remarks>
        [XmlElement("Duration")]
        public Duration Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        /// <summary>
        /// Приобретатель права
        /// </summary>
        /// <remarks>
        /// UO/LegalMode/alienationContract/grantee
        /// </remarks>
        [XmlElement("Grantee")]
        public List<LegalOrNaturalPerson> Grantee
        {
            // Both lists bind repeated elements directly, with no wrapper. They stay null when
            // absent.
            get { return _grantee; }
            set { _grantee = value; }
        }

        /// <summary>
        /// Правообладатель
        /// </summary>
        /// <remarks>
        /// UO/LegalMode/alienationContract/grantor
        /// </remarks>
        [XmlElement("Grantor")]
        public List<LegalOrNaturalPerson> Grantor
        {
            get { return _grantor; }
            set { _grantor = value; }
        }

    }
}
