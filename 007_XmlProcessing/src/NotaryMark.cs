using System;

namespace XmlProcessing
{
    /// <summary> Нотариальная отметка </summary>
    public class NotaryMark : BaseXmlExhangeClass
    {
        NotaryName _notaryName;
        /// <summary> Нотариус </summary>
        [System.Xml.Serialization.XmlElement("NotaryName")]
        public NotaryName NotaryName { get { return _notaryName; } set { _notaryName = value; } }

        /// <summary>
        /// The XML string and the typed DateTime? share this field; setting either one changes
        /// both.
        /// </summary>
        DateTime? _notaryMarkDate;
        /// <summary> Дата совершения нотариальной отметки. Является слабо типизированным представлением атрибута NotaryMarkDate</summary>
        [System.Xml.Serialization.XmlElement("NotaryMarkDate")]
        public string NotaryMarkDateString { get { return ConvertDateToString(_notaryMarkDate); } set { _notaryMarkDate = ConvertStringToDate(value); } }

        /// <summary> Дата совершения нотариальной отметки </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime? NotaryMarkDate { get { return _notaryMarkDate; } set { _notaryMarkDate = value; } }

        string _notaryMarkNumber;
        /// <summary> Номер нотариальной отметки </summary>
        [System.Xml.Serialization.XmlElement("NotaryMarkNumber")]
        public string NotaryMarkNumber { get { return _notaryMarkNumber; } set { _notaryMarkNumber = value; } }

    }
}
