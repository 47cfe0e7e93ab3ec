using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region Expertise

    /// <summary>
    /// Інформація про погодження документа з органами виконавчої влади або органами місцевого
    /// самоврядування на вимогу закону або якщо таке документ було погоджено за ініціативою
    /// </summary>
    public class Expertise : BaseXmlExhangeClass
    {
        #region Поля

      
        /// <summary>
        /// Реєстраційний номер достовірної копії документа, складеного управлінською
        /// організацією, або інший номер цього документа. 
        /// </summary>
        private string _expertiseNumber;

        /// <summary>
        /// Дата достовірної копії документа, складеного управлінською організацією, або 
        /// дата цього документа. 
        /// </summary>
        private string _expertiseDate;

        /// <summary>
        /// Висновок документа, складеного управлінською організацією , в частині погодження. 
        /// </summary>
        private string _expertOpinion;

        /// <summary>
        /// Назва управлінської організації, яка погодила документ.
        /// </summary>
        private string _expertiseAuthority;

        /// <summary>
        /// Чи обов’язковим було проходження експертизи 
        /// </summary>
        private string _expertiseRequired;

        /// <summary>
        /// Словник для обов’язковості експертизи 
        /// </summary>
        private XmlDictionary _dictionaryOfExpertiseRequired = null;
        /// <summary>
        /// Назва словника для обов’язковості експертизи.
        /// </summary>
        private static readonly string _dictionaryOfExpertiseRequiredName = "ExpertiseRequiredDictionary";
        /// <summary>
        /// Об'єкт типу XmlDictionaryItem - обов’язковість проведення експертизи.
        /// </summary>
        private XmlDictionaryItem _expertiseRequiredByDictionary = null;

        
        /// <summary>
        /// Словник для висновку документа, складеного управлінською організацією, в частині погодження. 
        /// </summary>
        private XmlDictionary _dictionaryOfExpertOpinion = null;
        /// <summary>
        /// Назва словника для висновку документа, складеного управлінською організацією, в частині погодження.
        /// </summary>
        private static readonly string _dictionaryOfExpertOpinionName = "ExpertOpinionDictionary";
        /// <summary>
        /// Об'єкт типу XmlDictionaryItem- Висновок документа, складеного управлінською організацією, в частині погодження
        /// </summary>
        private XmlDictionaryItem _expertOpinionByDictionary = null;

        #endregion

        #region Властивості
        /// <summary>
        /// Чи обов’язковим було проходження експертизи 
        /// </summary>
        [XmlElement("ExpertiseRequired")]
        public string ExpertiseRequired
        {
            // These stay raw codes. The dictionary fields of this class are never filled, so nothing
            // here checks the codes against a dictionary.
            get
            {
                return _expertiseRequired;
            }
            set
            {
                _expertiseRequired = value;
            }
        }

        /// <summary>
        /// Назва управлінської організації, яка погодила документ.
        /// </summary>
        [XmlElement("ExpertiseAuthority")]
        public string ExpertiseAuthority
        {
            get
            {
                return _expertiseAuthority;
            }
            set
            {
                _expertiseAuthority = value;
            }
        }

        /// <summary>
        /// Висновок документа, складеного управлінською організацією , в частині погодження. 
        /// </summary>
        [XmlElement("ExpertOpinion")]
        public string ExpertOpinion
        {
            get
            {
                return _expertOpinion;
            }
            // The conclusion is stored as a code with no lookup in this class.
            set
            {
                _expertOpinion = value;
            }
        }

        /// <summary>
        /// Дата достовірної копії документа, складеного управлінською організацією,
        /// або дата цього документа. 
        /// </summary>
        [XmlElement("ExpertiseDate")]
        public string ExpertiseDate
        {
            get
            {
                return _expertiseDate;
            }
            set
            {
                // Unlike the date properties of other classes, this date is kept as text, not a
                // DateTime.
                _expertiseDate = value;
            }
        }
        
        /// <summary>
        /// Реєстраційний номер достовірної копії документа, складеного управлінською
        /// організацією, або інший номер цього документа. 
        /// </summary>
        [XmlElement("ExpertiseNumber")]
        public string ExpertiseNumber
        {
            get
            {
                return _expertiseNumber;
            }
            set
            {
                _expertiseNumber = value;
            }
        }


        #endregion 

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public Expertise()
        {
        }

        
    }

    #endregion
}
