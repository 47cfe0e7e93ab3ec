/*
 * Describes the organisation that did the work as an XML-serializable record: company name, a tax
 * identifier, licences, chiefs, executors and an address, each bound to an XML element by
 * attribute. The class holds no logic of its own. Each property just stores and returns its
 * backing field, so any checking happens in the code that loads or writes these objects.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region ExecutorInfo

    /// <summary>
    /// Дані про організацію-виконавця робіт.
    /// </summary>
    public class ExecutorInfo : BaseXmlExhangeClass
    {
        #region Поля

        /// <summary>
        /// Адреса.
        /// </summary>
        private Address _address;

        /// <summary>
        /// Виконавці.
        /// </summary>
        private List<Executor> _executor;

        /// <summary>
        /// Керівники.
        /// </summary>
        private List<Chief> _chief;

        /// <summary>
        /// Ліцензії.
        /// </summary>
        private List<License> _license;

        /// <summary>
        /// Код ЄДРПОУ або податковий номер.
        /// </summary>
        private TaxNumberBase _taxNumberBase;

        /// <summary>
        /// Назва організації.
        /// </summary>
        private string _companyName;

        #endregion

        #region Властивості

        /// <summary>
        /// Назва організації.
        /// </summary>
        [XmlElement("CompanyName")]
        public string CompanyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                _companyName = value;
            }
        }

        /// <summary>
        /// Код ЄДРПОУ або податковий номер.
        /// </summary>
        [XmlElement("EDRPOU", typeof(EDRPOUCode))]
        [XmlElement("TaxNumber", typeof(TaxNumberCode))]
        public TaxNumberBase TaxNumberBase
        {
            // The element name picks the concrete type on both read and write. An EDRPOU element
            // becomes an EDRPOUCode and a TaxNumber element becomes a TaxNumberCode, and only one
            // of them can fill this single property.
            get
            {
                return _taxNumberBase;
            }
            set
            {
                _taxNumberBase = value;
            }
        }

        /// <summary>
        /// Ліцензії.
        /// </summary>
        [XmlElement("License")]
        public List<License> License
        {
            // XmlElement on a list with no XmlArray writes each licence as its own License element
            // directly inside the parent, with no wrapper element. The Chief and Executor lists
            // below follow the same rule.
            get
            {
                return _license;
            }
            set
            {
                _license = value;
            }
        }

        /// <summary>
        /// Керівники.
        /// </summary>
        [XmlElement("Chief")]
        public List<Chief> Chief
        {
            get
            {
                return _chief;
            }
            set
            {
                _chief = value;
            }
        }

        /// <summary>
        /// Виконавці.
        /// </summary>
        [XmlElement("Executor")]
        public List<Executor> Executor
        {
            get
            {
                return _executor;
            }
            // The setter keeps the given list instance itself, so later changes to that list show
            // through this object.
            set
            {
                _executor = value;
            }
        }

        /// <summary>
        /// Адреса.
        /// </summary>
        [XmlElement("Address")]
        public Address Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        #endregion

        /// <summary>
        /// Конструктор класу.
        /// </summary>
        public ExecutorInfo()
        {
        }
    }
    #endregion
}
