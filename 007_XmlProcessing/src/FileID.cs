using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region FileID

    /// <summary>
    /// Ідентифікатор файла
    /// </summary>
    public class FileID : BaseXmlExhangeClass
    {
        #region Поля

        /// <summary>
        /// Дата створення файла 
        /// </summary>
        private DateTime? _fileDate;

        /// <summary>
        /// Унікальний ідентифікатор файла (11.2) 
        /// </summary>
        private string _fileGUID;
        #endregion

        #region Властивості

        /// <summary>
        /// Дата створення файла 
        /// </summary>
        [XmlElement("FileDate")]
        public string FileDateString
        {
            get
            {
                // Only the string form is serialized; FileDate is the XmlIgnore view of the same
                // field.
                return ConvertDateToString(_fileDate);
            }
            set
            {
                _fileDate = ConvertStringToDate(value);
            }
        }

        /// <summary>
        /// Дата створення файла 
        /// </summary>
        [XmlIgnore]
        public DateTime? FileDate
        {
            get
            {
                return _fileDate;
            }
            set
            {
                _fileDate = value;
            }
        }

        /// <summary>
        /// Унікальний ідентифікатор файла (11.2) 
        /// </summary>
        [XmlElement("FileGUID")]
        public string FileGUID
        {
            get
            {
                return _fileGUID;
            }
            set
            {
                // The GUID is kept as a string and its format is not checked.
                _fileGUID = value;
            }
        }

        #endregion 

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public FileID()
        {
        }


    }
    #endregion
}
