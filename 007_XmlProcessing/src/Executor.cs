using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region Executor

    /// <summary>
    /// Дані виконавця.
    /// </summary>
    public class Executor : BaseXmlExhangeClass
    {
        #region Поля

        /// <summary>
        /// Контактна інформація  (« телефон та адреса електронної пошти)
        /// </summary>
        private ContactInfo _contactInfo;
        
        /// <summary>
        /// Посада виконавця, склавшого документ. 
        /// </summary>
        private string _executorPosition;

        /// <summary>
        /// Прізвище ім’я по-батькові виконавця.
        /// </summary>
        private FullNameType _executorName;


        #endregion 

        #region Властивості

        /// <summary>
        /// Прізвище ім’я по-батькові.
        /// </summary>
        [XmlElement("ExecutorName")]
        public FullNameType ExecutorName
        {
            get
            {
                return _executorName;
            }
            set
            {
                _executorName = value;
            }
        }

        /// <summary>
        /// Повне ім’я.
        /// </summary>
        [XmlIgnore]
        public string ExecutorFullName
        {
            get
            {
                // Without a name object there is no full name, so null is returned instead of an
                // empty string.
                if (_executorName == null)
                {
                    return null;
                }
                return _executorName.FullName;
            }
            set
            {
                if (_executorName == null)
                {
                    // Setting a full name creates the name object on demand, so a later
                    // ExecutorName read is not null.
                    _executorName = new FullNameType();
                }
                
                // Parsing into last, first and middle names is done by FullNameType.FullName.
                _executorName.FullName = value;
            }
        }

        /// <summary>
        /// Посада виконавця, склавшого документ.
        /// </summary>
        [XmlElement("ExecutorPosition")]
        public string ExecutorPosition
        {
            get
            {
                return _executorPosition;
            }
            set
            {
                _executorPosition = value;
            }
        }

        /// <summary>
        /// Контактна інформація  (« телефон та адреса електронної пошти)
        /// </summary>
        [XmlElement("ContactInfo")]
        public ContactInfo ContactInfo
        {
            get
            {
                return _contactInfo;
            }
            set
            {
                _contactInfo = value;
            }
        }

        #endregion 
 
        /// <summary>
        /// Конструктор класу.
        /// </summary>
        public Executor()
        {
        }
    }
    #endregion

}
