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
    /// Класс предназначен для разбора данных о юр. или физ. лице участника (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson)
    ///  Атрибуты:
    ///  Элементы:
    ///  NaturalPerson - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/naturalPerson)
    ///  FullName - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/naturalPerson/fullName)
    ///  TaxNumber - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/naturalPerson/reqNumber/taxNumber)
    ///  Address - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/naturalPerson/contactInformation/address)
    ///  LegalEntity - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/legalEntity)
    ///  Name - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/legalEntity/legalType/name)
    ///  EDRPOU - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/legalEntity/reqNumber/edrpou)
    ///  Address - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson/legalEntity/contactInformation/address)
    /// </summary>
    public class LegalEntityOrFullName : BaseXmlExhangeClass
    {
        /// <summary>
        /// Holds one of two element kinds chosen by element name: LegalEntity or FullName.
        /// </summary>
        private ILegalPerson _legalPerson;

        /// <summary>
        /// Юридическое или физическое лицо 
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leasees/leasee/legalPerson
        /// </remarks>
        [XmlElement("LegalEntity", typeof(LegalEntityInfo))]
        [XmlElement("FullName", typeof(FullNameType))]
        public object LegalPerson
        {
            get { return _legalPerson; }
            set { _legalPerson = (ILegalPerson)value; }
        }
    }
}
