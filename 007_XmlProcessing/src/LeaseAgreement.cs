using System;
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
    /// Класс предназначен для разбора информации о договоре аренды (элемент ParcelInfo/aggregateLand/lease)
    ///  Атрибуты:
    ///  Элементы:
    ///  Leasees/Leasee - (элемент ParcelInfo/aggregateLand/lease/leasees/leasee)
    ///  Area - (элемент ParcelInfo/aggregateLand/lease)
    ///  LeaseTerm - (элемент ParcelInfo/aggregateLand/lease/leaseTerm)
    ///  Rent - (элемент ParcelInfo/aggregateLand/lease/rent)
    ///  RegistrationNumber - (элемент ParcelInfo/aggregateLand/lease/stateRegistration/registrationNmbr)
    ///  RegistrationDate - (элемент ParcelInfo/aggregateLand/lease/stateRegistration/registrationDate)
    /// </summary>
    public class LeaseAgreement : BaseXmlExhangeClass
    {
        /// <summary>
        /// The dates and the area are stored typed. The *String properties exist only for XML
        /// serialization.
        /// </summary>
        private DateTime? _registrationDate = null;
        private string _registrationNumber = null;
        private Rent _rent = null;
        private LeaseTerm _leaseTerm = null;
        private double? _area = null;
        private List<LegalOrNaturalPerson> _leasees = null;

        /// <summary>
        /// Информация о всех арендаторах.
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leasees
        /// </remarks>
        [XmlArray("Leasees")]
        [XmlArrayItem("Leasee")]
        public List<LegalOrNaturalPerson> Leasees
        {
            // Only the first agreement's leasees appear in LE output, each as a name and tax
            // number pair.
            get { return _leasees; }
            set { _leasees = value; }
        }

        /// <summary>
        /// Площадь предмета договора, включая единицу измерения. Например, «10678001,98 м2», «151,3458 га» или «7 конструкций»
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease
        /// </remarks>
        [XmlElement("Area")]
        public string AreaString
        {
            // Serialized as text through the base conversion helpers. The typed Area property
            // reads and writes the same field, so both stay in step.
            get { return ConvertDoubleToString(_area); }
            set { _area = ConvertStringToDouble(value); }
        }
        [XmlIgnore]
        public double? Area
        {
            get { return _area; }
            set { _area = value; }
        }



        /// <summary>
        /// Срок действия договора аренды
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leaseTerm
        /// </remarks>
        [XmlElement("LeaseTerm")]
        public LeaseTerm LeaseTerm
        {
            get { return _leaseTerm; }
            set { _leaseTerm = value; }
        }

        /// <summary>
        /// Арендная плата
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/rent
        /// </remarks>
        [XmlElement("Rent")]
        public Rent Rent
        {
            get { return _rent; }
            set { _rent = value; }
        }

        /// <summary>
        /// Регистрационный номер
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/stateRegistration/registrationNmbr
        /// </remarks>
        [XmlElement("RegistrationNumber")]
        public string RegistrationNumber
        {
            get { return _registrationNumber; }
            set { _registrationNumber = value; }
        }

        /// <summary>
        /// Дата регистрации договора аренды
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/stateRegistration/registrationDate
        /// </remarks>
        [XmlElement("RegistrationDate")]
        public string RegistrationDateString
        {
            // RegistrationDate has three views of one field: the XML text form, the In4 text form
            // and the typed value.
            get { return ConvertDateToString(_registrationDate); }
            set { _registrationDate = ConvertStringToDate(value); }
        }


        [XmlIgnore]
        public string RegistrationDateIn4String
        {
            // Read-only form used by LeaseInfo.GetIn4 for the registration date field. An empty
            // result makes the field "-".
            get { return ConvertDateToIn4String(_registrationDate); }
        }

        [XmlIgnore]
        public DateTime? RegistrationDate
        {
            get { return _registrationDate; }
            set { _registrationDate = value; }
        }

    }
}
