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
    /// Класс предназначен для разбора данных о отметках нотариуса или регистрирующего органа где закреплен земельный участок  (элемент Passport/markInfo)
    ///  Атрибуты:
    ///  Элементы:
    ///  NotaryMark - (элемент Passport/markInfo/notaryMark)
    ///  RegistrationAuthorityMark - (элемент Passport/markInfo/registrationAuthorityMark)
    /// </summary>
    public class MarkInfo : BaseXmlExhangeClass
    {
        private List<NotaryMark> _notaryMark = null;
        private List<RegistrationAuthorityMark> _registrationAuthorityMark = null;

        /// <summary>
        /// Информация об отметках нотариуса
        /// </summary>
        /// <remarks>
        /// Passport/markInfo/notaryMark
        /// </remarks>
        [XmlElement("NotaryMark")]
        public List<NotaryMark> NotaryMark
        {
            // Null, not empty, when no NotaryMark elements are present.
            get { return _notaryMark; }
            set { _notaryMark = value; }
        }

        /// <summary>
        /// Информация об отметках регистрирующего органа
        /// </summary>
        /// <remarks>
        /// Passport/markInfo/registrationAuthorityMark
        /// </remarks>
        [XmlElement("RegistrationAuthorityMark")]
        public List<RegistrationAuthorityMark> RegistrationAuthorityMark
        {
            get { return _registrationAuthorityMark; }
            set { _registrationAuthorityMark = value; }
        }      
    }
}
