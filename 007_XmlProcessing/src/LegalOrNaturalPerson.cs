using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора данных о юр. или физ. лице участника (элемент ParcelInfo/aggregateLand/lease/leasees/leasee)
    ///  Атрибуты:
    ///  Элементы:
    ///  LegalEntity - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalEntityInfo)
    ///  NaturalPerson - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/naturalPerson)
    /// </summary>
    public class LegalOrNaturalPerson : BaseXmlExhangeClass
    {
        private Person _person;

        /// <summary>
        /// Данные о юр. или физ. лице:
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leasees/leasee
        /// </remarks>
        [XmlElement("NaturalPerson", typeof(NaturalPersonInfo))]
        [XmlElement("LegalEntity", typeof(LegalEntityInfo))]
        public Person Person
        {
            get { return _person; }
            set { _person = value; }
        }
        #region Методи
        /// <summary>
        /// Returns "" for a null or unknown person and for a natural person with no FullName. The
        /// name of a legal entity may itself be null.
        /// </summary>
        public string GetFullName()
        {
            if ((Person is NaturalPersonInfo) && (((NaturalPersonInfo)Person).FullName != null))
            {
                return ((NaturalPersonInfo)Person).FullName.FullName;
            }
            else if (Person is LegalEntityInfo)
            {
                return ((LegalEntityInfo)Person).Name;
            }
            return "";
        }
        /// <summary>
        /// Tax number for a natural person, EDRPOU for a legal entity, otherwise "".
        /// </summary>
        public string GetTaxNumberOrEDRPOU()
        {
            if (Person is NaturalPersonInfo)
            {
                return ((NaturalPersonInfo)Person).TaxNumber;
            }
            else if (Person is LegalEntityInfo)
            {
                return ((LegalEntityInfo)Person).EDRPOU;
            }
            return "";
        }
        /// <summary>
        /// For a natural person only the first address is returned.
        /// </summary>
        public Address GetAddress()
        {
            if ((Person is NaturalPersonInfo) && (((NaturalPersonInfo)Person).Address != null) && (((NaturalPersonInfo)Person).Address.Count > 0))
            {
                return ((NaturalPersonInfo)Person).Address[0];
            }
            else if (Person is LegalEntityInfo)
            {
                return ((LegalEntityInfo)Person).Address;
            }
            return null;
        }
        #endregion members of LegalOrNaturalPerson
    }
}
