using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region ExecutivePowerDecision

    /// <summary>
    /// Рішення органу державної влади або органу місцевого самоврядування про вилучення (викуп) земельних ділянок.
    /// </summary>
    public class ExecutivePowerDecision : BaseXmlExhangeClass
    {

        #region Поля

        /// <summary>
        /// Номер документа (рішення).
        /// </summary>
        private string _approvalDocumentNumber;

        /// <summary>
        /// Дата прийняття рішення.
        /// </summary>
        private DateTime? _approvalDate;

        /// <summary>
        /// Назва документа (рішення).
        /// </summary>
        private string _approvalDocumentName;

        /// <summary>
        /// Документ : прийняття рішення
        /// 2. Підстава набуття права в Справочнику
        /// Обов'язково для заповнення поле доповнюється якщо Підстава набуття права = 2
        /// </summary>
        private string _approvalDocument;

        /// <summary>
        /// Орган влади (приймає рішення).
        /// </summary>
        private string _executivePower;


        /// <summary>
        /// Об'єкт словника DictionaryOfPropertyAcquisitionJustificationType.
        /// </summary>
        private XmlDictionary _dictionaryOfPropertyAcquisitionJustificationType = null;

        /// <summary>
        /// Об'єкт типу XmlDictionaryItem- документ : прийняття рішення.
        /// </summary>
        private XmlDictionaryItem _approvalDocumentByDictionary = null;

        /// <summary>
        /// Назва словника для вилученя і викупу земельних ділянок у державну або комунальну власність.
        /// </summary>
        private static readonly string _dictionaryOfPropertyAcquisitionJustificationTypeName = "ForLEPropertyAcquisitionJustificationTypeDictionary";

        #endregion

        #region Властивості

        /// <summary>
        /// Орган влади (приймає рішення).
        /// </summary>
        [XmlElement("ExecutivePower")]
        public string ExecutivePower
        {
            get
            {
                return _executivePower;
            }
            set
            {
                _executivePower = value;
            }
        }

        /// <summary>
        /// Документ : прийняття рішення
        /// 2. Підстава набуття права в Справочнику
        /// Обов'язково для заповнення поле доповнюється якщо Підстава набуття права = 2
        /// </summary>
        [XmlElement("ApprovalDocument")]
        public string ApprovalDocument
        {
            get
            {
                return _approvalDocument;
            }
            set
            {
                _approvalDocument = value;
            }
        }

        /// <summary>
        /// Отримати значення  словника :документ : прийняття рішення.
        /// </summary>
        /// <returns></returns>
        public XmlDictionaryItem GetApprovalDocumentInDictionary()
        {
            // The dictionary is looked up by name only once per instance; while the lookup keeps
            // returning null it is retried on every call.
            if (_dictionaryOfPropertyAcquisitionJustificationType == null)
            {
                _dictionaryOfPropertyAcquisitionJustificationType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfPropertyAcquisitionJustificationTypeName);
            }
            if (_dictionaryOfPropertyAcquisitionJustificationType != null)
            {
                // The item is found by the raw ApprovalDocument code, so changing that code
                // changes which entry is returned.
                return _dictionaryOfPropertyAcquisitionJustificationType.GetItem(_approvalDocument);
            }
            // Null means either the dictionary could not be found or it had no entry for the code.
            return null;
        }


        /// <summary>
        /// Назва документа (рішення).
        /// </summary>
        [XmlElement("ApprovalDocumentName")]
        public string ApprovalDocumentName
        {
            get
            {
                return _approvalDocumentName;
            }
            set
            {
                _approvalDocumentName = value;
            }
        }

        /// <summary>
        /// Дата формування підстви (наприклад,дата прийняття рішення) 
        /// </summary>
        [XmlElement("ApprovalDate")]
        public string ApprovalDateString
        {
            get
            {
                // Only this string form is serialized; ApprovalDate and ApprovalDateIn4String are
                // XmlIgnore views of the same field.
                return ConvertDateToString(_approvalDate);
            }
            set
            {
                // Setting the string replaces the stored date, so the string form and the nullable
                // date never disagree.
                _approvalDate = ConvertStringToDate(value);
            }
        }

        /// <summary>
        /// Дата формування підстви (наприклад,дата прийняття рішення) 
        /// </summary>
        [XmlIgnore]
        public string ApprovalDateIn4String
        {
            get
            {
                // This is the same date formatted for the IN4 text export and is read-only.
                return ConvertDateToIn4String(_approvalDate);
            }
        }

        /// <summary>
        /// Дата формування підстви (наприклад,дата прийняття рішення) 
        /// </summary>
        [XmlIgnore]
        public DateTime? ApprovalDate
        {
            get
            {
                return _approvalDate;
            }
            set
            {
                // Assigning the nullable date also changes what ApprovalDateString serializes.
                _approvalDate = value;
            }
        }
        
        /// <summary>
        /// Номер документа (рішення).
        /// </summary>
        [XmlElement("ApprovalDocumentNumber")]
        public string ApprovalDocumentNumber
        {
            get
            {
                return _approvalDocumentNumber;
            }
            set
            {
                _approvalDocumentNumber = value;
            }
        }

        #endregion

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public ExecutivePowerDecision()
        {
        }
    }
    #endregion

}
