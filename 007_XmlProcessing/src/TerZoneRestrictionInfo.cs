using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Информация об ограничениях
    /// </summary>
    public class TerZoneRestrictionInfo : BaseXmlExhangeClass
    {
        /// <summary>
        /// Код ограничения
        /// </summary>
        private string _restrictionCode;

        /// <summary>
        /// Код ограничения
        /// </summary>
        [XmlElement("RestrictionCode")]
        public string RestrictionCode
        {
            // Free text with no check against a list of codes in this class.
            get { return _restrictionCode; }
            set { _restrictionCode = value; }
        }

        /// <summary>
        /// Описание ограничения
        /// </summary>
        private string _restrictionObjectDescription;

        /// <summary>
        /// Описание ограничения
        /// </summary>
        [XmlElement("RestrictionObjectDescription")]
        public string RestrictionObjectDescription
        {
            // May be null; an absent element is not written.
            get { return _restrictionObjectDescription; }
            set { _restrictionObjectDescription = value; }
        }

        /// <summary>
        /// Информация об ограничении использования (реквизиты документов)
        /// </summary>
        private string _legalModeUse;

        /// <summary>
        /// Информация об ограничении использования (реквизиты документов)
        /// </summary>
        [XmlElement("LegalModeUse")]
        public string LegalModeUse
        {
            // Holds document references as plain text, without breaking them into parts.
            get { return _legalModeUse; }
            set { _legalModeUse = value; }
        }
    }
}
