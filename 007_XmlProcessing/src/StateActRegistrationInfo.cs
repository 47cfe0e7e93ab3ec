using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Registration details of a state act: book, section, number, date and the people involved.
    /// </summary>
    public class StateActRegistrationInfo:BaseXmlExhangeClass
    {
        private List<RegistrationPersonInfo> _registrationPersonInfo = null;

        /// <summary>
        /// регистрационный номер акта, свидетельства
        /// </summary>
        private String _registrationNumber;

        /// <summary>
        /// дата регистрации
        /// </summary>
        private DateTime? _registrationDate;



        /// <summary>
        /// номер раздела книги регистрации, в котором зарегистрирован акт
        /// </summary>
        private String _sectionNumber;

        /// <summary>
        /// номер книги, в которой выполнена регистраци€ акта, свидетельства
        /// </summary>
        private String _registrationBookNumber;

        [XmlElement("RegistrationBookNumber")]
        public String RegistrationBookNumber
        {
            get { return _registrationBookNumber; }
            set { _registrationBookNumber = value; }
        }
        [XmlElement("SectionNumber")]
        public String SectionNumber
        {
            get { return _sectionNumber; }
            set { _sectionNumber = value; }
        }

        [XmlElement("RegistrationNumber")]
        public String RegistrationNumber
        {
            get { return _registrationNumber; }
            set { _registrationNumber = value; }
        }
        /// <summary>
        /// Serialized date text, parsed into the field also exposed as RegistrationDate.
        /// </summary>
        [XmlElement("RegistrationDate")]
        public string RegistrationDateString
        {
            get { return ConvertDateToString(_registrationDate); }
            set { _registrationDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? RegistrationDate
        {
            get { return _registrationDate; }
            set { _registrationDate = value; }
        }

        /// <summary>
        /// информаци€ о собственнике/пользователе прав на земельный участок или проводивших регистрацию прав на земельный участок
        /// лицах
        /// </summary>
        [XmlElement("RegistrationPersonInfo")]
        public List<RegistrationPersonInfo> RegistrationPersonInfo
        {
            get { return _registrationPersonInfo; }
            set { _registrationPersonInfo = value; }
        }
    }
}
