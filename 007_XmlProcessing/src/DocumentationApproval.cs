using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Сведения об утверждении документации
    /// </summary>
    public class DocumentationApproval : BaseXmlExhangeClass
    {
        private string _approvalNumber;

        private DateTime? _approvalDate;

        private string _approvedBy;

        /// <summary>
        /// Орган, который утвердил документацию
        /// </summary>
        [XmlElement("ApprovedBy")]
        public string ApprovedBy
        {
            get { return _approvedBy; }
            set { _approvedBy = value; }
        }

        /// <summary>
        /// Дата утверждения документации
        /// </summary>
        [XmlElement("ApprovalDate")]
        public string ApprovalDateString
        {
            // Only this string form is serialized. ApprovalDate reads and writes the same field,
            // so both always agree.
            get { return ConvertDateToString(_approvalDate); }
            set { _approvalDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Дата утверждения документации
        /// </summary>
        [XmlIgnore]
        public DateTime? ApprovalDate
        {
            get { return _approvalDate; }
            set { _approvalDate = value; }
        }
        
        /// <summary>
        /// Номер утверждения документации
        /// </summary>
        [XmlElement("ApprovalNumber")]
        public string ApprovalNumber
        {
            get { return _approvalNumber; }
            set { _approvalNumber = value; }
        }
    }
}
