/*
 * Holds lists of phone numbers, fax numbers and email addresses for a contact.
 */
using RALTAZO.DataProcessing;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Контактная информация
    /// </summary>
    public class ContactInfo : BaseXmlExhangeClass
    {
        /// <summary>
        /// XmlElement on a list property writes each item as a repeated Phone, Fax or Email element
        /// directly under the contact element, with no wrapper element.
        /// </summary>
        private List<string> _email;

        private List<string> _fax;

        private List<string> _phone;

        /// <summary>
        /// Телефоны
        /// </summary>
        [XmlElement("Phone")]
        public List<string> Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        /// <summary>
        /// Факсы
        /// </summary>
        [XmlElement("Fax")]
        public List<string> Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        /// <summary>
        /// Адрес почты
        /// </summary>
        [XmlElement("Email")]
        public List<string> Email
        {
            get { return _email; }
            set { _email = value; }
        }
    }
}
