/*
 * Holds the authority, date, number and document of an approval as four string child elements,
 * copied verbatim.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class ApprovalInfo : BaseXmlExhangeClass
    {
        private string _approvalDocument;
        private string _approvalNumber;
        /// <summary>
        /// The date stays a raw string rather than going through the base class's DateTime helpers,
        /// so whatever format the XML holds is kept unparsed and unchecked.
        /// </summary>
        private string _approvalDate;
        private string _approvalAuthority;

        #region Properties
        [XmlElement("ApprovalAuthority")]
        public string ApprovalAuthority
        {
            get { return _approvalAuthority; }
            set { _approvalAuthority = value; }
        }
        
        [XmlElement("ApprovalDate")]
        public string ApprovalDate
        {
            get { return _approvalDate; }
            set { _approvalDate = value; }
        }
        
        [XmlElement("ApprovalNumber")]
        public string ApprovalNumber
        {
            get { return _approvalNumber; }
            set { _approvalNumber = value; }
        }
        
        [XmlElement("ApprovalDocument")]
        public string ApprovalDocument
        {
            get { return _approvalDocument; }
            set { _approvalDocument = value; }
        }
        #endregion
    }
}
