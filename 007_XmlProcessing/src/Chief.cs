using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Руководитель
    /// </summary>
    public class Chief : BaseXmlExhangeClass
    {

        /// <summary>
        /// Должность руководителя
        /// </summary>
        private string _chiefPosition;

        /// <summary>
        /// ФИО руководителя
        /// </summary>
        private FullNameType _chiefName;

        /// <summary>
        /// ФИО руководителя
        /// </summary>
        [XmlElement("ChiefName")]
        public FullNameType ChiefName
        {
            get { return _chiefName; }
            set { _chiefName = value; }
        }

        /// <summary>
        /// ФИО руководителя в виде строки
        /// </summary>
        [XmlIgnore]
        public string ChiefFullName
        {
            // Returns null when no name object exists. The setter creates one, so setting any
            // value makes ChiefName present.
            get { return _chiefName != null ? _chiefName.FullName : null; }
            set
            {
                if (_chiefName == null)
                {
                    _chiefName = new FullNameType();
                }
                _chiefName.FullName = value;
            }
        }

        /// <summary>
        /// Должность руководителя
        /// </summary>
        [XmlElement("ChiefPosition")]
        public string ChiefPosition
        {
            get { return _chiefPosition; }
            set { _chiefPosition = value; }
        }
    }
}
