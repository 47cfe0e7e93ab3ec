/*
 * Describes technical documentation for XML exchange: a documentation type code resolved through a
 * dictionary loaded on first use, a drafting date, document names, registration cards and data,
 * expertise, approval records and an approval act date. Dates are stored once as nullable DateTime
 * values and exposed both as XML text and as typed properties that are not serialized, and the
 * drafting date is also formatted for In4 output. Each list property serializes as repeated
 * elements of its own name directly in this element.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// экзкель книжки: техническа€ документаци€
    /// ecb - EKV_BOOK_TECHDOC - ¬ызначенн€ ≥нвентаризац≥йною комос≥Їю в≥дпов≥дно ті --- право доказывающее «ѕ
    /// </summary>
    public class TechnicalDocumentationInfo : BaseXmlExhangeClass
    {
        /// <summary>
        /// Dictionary name shared by all instances; the resolved dictionary is cached per instance.
        /// </summary>
        private static readonly string _dictionaryOfDocumentationTypeName = "DocumentationTypeDictionary";
        private string _documentationType;

        private static readonly string _dictionaryOfDocumentListName = "DocumentListDictionary";

        /// <summary>
        /// дата составлени¤ документа
        /// </summary>
        private DateTime? _draftingDate;

        /// <summary>
        /// названи¤ разных креплЄных документов
        /// </summary>
        private List<string> _documentList = null;

        /// <summary>
        /// /*регистрационные документы существующие*/
        /// </summary>
        private List<RegistrationCard> _registrationCard = null;

        private List<RegistrationData> _registrationData = null;

        /// <summary>
        /// Cache filled by GetDocumentationTypeInDictionary; null until a lookup succeeds.
        /// </summary>
        private XmlDictionary _dictionaryOfDocumentationType = null;
        private XmlDictionaryItem _documentationTypeByDictionary = null;

        private XmlDictionary _dictionaryOfDocumentList = null;
        private List<XmlDictionaryItem> _documentListByDictionary = null;
        private List<Expertise> _expertise;
        private List<ApprovalInfo> _approvalInfo;
        private DateTime? _approvalActDate = null;

        #region
        [XmlElement("DocumentationType")]
        public string DocumentationType
        {
            get { return _documentationType; }
            set { _documentationType = value; }
        }

        /// <summary>
        /// Loads DocumentationTypeDictionary on the first call and reuses it afterwards; if none is
        /// found it returns null and retries on the next call. Otherwise it returns the entry
        /// GetItem finds for the current DocumentationType, so a code changed after loading still
        /// resolves.
        /// </summary>
        public XmlDictionaryItem GetDocumentationTypeInDictionary()
        {
            if (_dictionaryOfDocumentationType == null)
            {
                _dictionaryOfDocumentationType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfDocumentationTypeName);
            }

            if (_dictionaryOfDocumentationType != null)
            {
                return _dictionaryOfDocumentationType.GetItem(_documentationType);
            }

            return null;

        }

        #endregion
        #region  ƒата
        /// <summary>
        /// XML text of the drafting date, converted both ways by ConvertDateToString and
        /// ConvertStringToDate over the same field as DraftingDate.
        /// </summary>
        [XmlElement("DraftingDate")]
        public string DraftingDateString
        {
            get { return ConvertDateToString(_draftingDate); }
            set { _draftingDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public string DraftingDateIn4String
        {
            // Not serialized; formatted by ConvertDateToIn4String for In4 output.
            get
            {
                return ConvertDateToIn4String(_draftingDate);
            }
        }
        [XmlIgnore]
        public DateTime? DraftingDate
        {
            get { return _draftingDate; }
            set { _draftingDate = value; }
        }
        #endregion
        /// <summary>
        /// /*регистрационные документы существующие/*
        /// </summary>
        [XmlElement("RegistrationData")]
        public List<RegistrationData> RegistrationData
        {
            // Repeated RegistrationData elements sit directly in this element, not under a
            // wrapper.
            get { return _registrationData; }
            set { _registrationData = value; }
        }


        /// <summary>
        /// /*регистрационные документы существующие*/
        /// </summary>
        [XmlElement("RegistrationCard")]
        public List<RegistrationCard> RegistrationCard
        {
            get { return _registrationCard; }
            set { _registrationCard = value; }
        }

        /// <summary>
        /// названи¤ разный документов
        /// </summary>
        [XmlElement("DocumentList")]
        public List<string> DocumentList
        {
            // Plain strings, one DocumentList element each.
            get { return _documentList; }
            set { _documentList = value; }
        }

        /// <summary>
        /// /*экспертиза*/
        /// </summary>
        [XmlElement("Expertise")]
        public List<Expertise> Expertise
        {
            // The field starts null and stays so until assigned.
            get { return _expertise; }
            set { _expertise = value; }
        }

        /// <summary>
        /// /*утверждение техдокументации*/
        /// </summary>
        [XmlElement("ApprovalInfo")]
        public List<ApprovalInfo> ApprovalInfo
        {
            get { return _approvalInfo; }
            set { _approvalInfo = value; }
        }

        #region  ƒата акта утверждени¤
        /// <summary>
        /// дата акта утверждени¤ (≥нвентаризац≥йному комос≥Їю) //BEGIN_END_AP
        /// </summary>
        [XmlElement("ApprovalActDate")]
        public string ApprovalActDateString
        {
            // XML text of the approval act date; ApprovalActDate is the typed view of the same
            // field.
            get { return ConvertDateToString(_approvalActDate); }
            set { _approvalActDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? ApprovalActDate
        {
            get { return _approvalActDate; }
            set { _approvalActDate = value; }
        }
        #endregion
    }
}
