/*
 * Carries the service header of an exchange file: the file identifier, format version, receiver
 * name and identifier, and the producing software with its version, each mapped to one XML
 * element.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class ServiceInfo : BaseXmlExhangeClass
    {
        #region M
        /// <summary>
        /// The string fields start empty rather than null, while FileID starts null.
        /// </summary>
        private string _softwareVersion = "";
        private string _software = "";
        private string _receiveIdentifier = "";
        private string _receiverName = "";
        private string _formatVersion = "";
        private FileID _fileID = null;
        #endregion

        #region P
        /// <summary>
        /// Nested FileID element; null until set or read from XML.
        /// </summary>
        [XmlElement("FileID")]
        public FileID FileID
        {
            get { return _fileID; }
            set { _fileID = value; }
        }
        /// <summary>
        /// Kept as raw text; the code does no parsing or checking of the version.
        /// </summary>
        [XmlElement("FormatVersion")]
        public String FormatVersion
        {
            get { return _formatVersion; }
            set { _formatVersion = value; }
        }
        [XmlElement("ReceiverName")]
        public String ReceiverName
        {
            get { return _receiverName; }
            set { _receiverName = value; }
        }
        [XmlElement("ReceiveIdentifier")]
        public String ReceiveIdentifier
        {
            get { return _receiveIdentifier; }
            set { _receiveIdentifier = value; }
        }
        [XmlElement("Software")]
        public String Software
        {
            get { return _software; }
            set { _software = value; }
        }
        [XmlElement("SoftwareVersion")]
        public String SoftwareVersion
        {
            get { return _softwareVersion; }
            set { _softwareVersion = value; }
        }
        #endregion
    }
}
