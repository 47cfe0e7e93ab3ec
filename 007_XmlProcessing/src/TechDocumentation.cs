/*
 * Holds technical documentation details for XML exchange: a documentation type code, a book
 * number, a list of document names and the dates the documentation was drafted and signed. Each
 * date is kept once as a nullable DateTime and exposed both as XML text, through
 * ConvertDateToString and ConvertStringToDate, and as a typed value that is not serialized.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// экзкель книжки: техническа€ документаци€
    /// </summary>
    public class TechDocumentation : BaseXmlExhangeClass
    {
        private static readonly string _dictionaryOfDocumentationTypeName = "DocumentationTypeDictionary";
        private string _documentationType;

        private static readonly string _dictionaryOfDocumentListName = "DocumentListDictionary";

        private DateTime? _dateSigned;
        private DateTime? _dateDrafted;
        private List<string> _documentList = null;
        private String _bookNumber;

        private XmlDictionary _dictionaryOfDocumentationType = null;
        private XmlDictionaryItem _documentationTypeByDictionary = null;

        private XmlDictionary _dictionaryOfDocumentList = null;


        #region
        [XmlElement("DocumentationType")]
        public string DocumentationType
        {
            get { return _documentationType; }
            set { _documentationType = value; }
        }

        #endregion
        /// <summary>
        /// Kept as text, so the book number's formatting is preserved as read.
        /// </summary>
        [XmlElement("BookNumber")]
        public String BookNumber
        {
            get { return _bookNumber; }
            set { _bookNumber = value; }
        }

        #region
        /// <summary>
        /// список названий документации в объекте
        /// </summary>
        [XmlElement("DocumentList")]
        public List<string> DocumentList
        {
            // Getter and setter share one list; in XML each string is its own DocumentList
            // element, with no wrapper.
            get { return _documentList; }
            set { _documentList = value; }
        }
        #endregion

        #region  ƒатаDateDrafted

        /// <summary>
        /// XML text of the drafting date; it shares its field with DateDrafted, so setting either
        /// updates both.
        /// </summary>
        [XmlElement("DateDrafted")]
        public string DateDraftedString
        {
            get { return ConvertDateToString(_dateDrafted); }
            set { _dateDrafted = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? DateDrafted
        {
            get { return _dateDrafted; }
            set { _dateDrafted = value; }
        }

        #endregion
        #region  ƒата дата подписани¤ документа
        /// <summary>
        /// Same pattern for the signing date: text for XML, DateSigned for typed use.
        /// </summary>
        [XmlElement("DateSigned")]
        public string DateSignedString
        {
            get { return ConvertDateToString(_dateSigned); }
            set { _dateSigned = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public DateTime? DateSigned
        {
            get { return _dateSigned; }
            set { _dateSigned = value; }
        }
        #endregion
    }
}
