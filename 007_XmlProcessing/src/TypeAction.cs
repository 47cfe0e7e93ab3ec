using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Тип действия
    /// </summary>
    public class TypeAction : BaseXmlExhangeClass
    {
        /// <summary>
        /// Действие (Утвердил или согласовал)
        /// </summary>
        private string _action;

        /// <summary>
        /// Действие (Утвердил или согласовал)
        /// </summary>
        [XmlElement("Action")]
        public string Action
        {
            // Free text; the allowed actions are not enforced here.
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Ф.И.О.исполнителя
        /// </summary>
        private FullNameType _executorName;

        /// <summary>
        /// Ф.И.О.исполнителя
        /// </summary>
        [XmlElement("ExecutorName")]
        public FullNameType ExecutorName
        {
            get { return _executorName; }
            set { _executorName = value; }
        }

        /// <summary>
        /// ФИО Исполнителя. Свойство для совместимости с проектом
        /// </summary>
        [XmlIgnore]
        public string ExecutorFullName
        {
            // Returns null when no name object exists, rather than creating one.
            get { return _executorName == null ? null : _executorName.FullName; }
            set
            {
                // The setter creates the name object on demand, so setting even a null name leaves
                // a non-null ExecutorName that is then serialized.
                if (_executorName == null)
                {
                    _executorName = new FullNameType();
                }
                _executorName.FullName = value;
            }
        }

        /// <summary>
        /// Должность исполнителя 
        /// </summary>
        private string _executorPosition;

        /// <summary>
        /// Должность исполнителя
        /// </summary>
        [XmlElement("ExecutorPosition")]
        public string ExecutorPosition
        {
            // Plain text, serialized as-is.
            get { return _executorPosition; }
            set { _executorPosition = value; }
        }

        /// <summary>
        /// Время согласования или утверждения
        /// </summary>
        private DateTime? _dateApproved;

        /// <summary>
        /// Время согласования или утверждения
        /// </summary>
        [XmlElement("DateApproved")]
        public string DateApprovedString
        {
            // Passes through the shared date conversion, as the other date fields do.
            get { return ConvertDateToString(_dateApproved); }
            set { _dateApproved = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Время согласования или утверждения
        /// </summary>
        [XmlIgnore]
        public DateTime? DateApproved
        {
            // XmlIgnore keeps the date from being written twice.
            get { return _dateApproved; }
            set { _dateApproved = value; }
        }
    }
}
