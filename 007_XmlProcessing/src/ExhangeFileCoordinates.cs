using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Службовий клас для посилання на зовнішні файли координат контурів.
    /// </summary>
    public class ExhangeFileCoordinates : AreaDeterminationMethodType
    {
        /// <summary>
        /// Назва файлу.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Отримати текст вузла
        /// </summary>
        [System.Xml.Serialization.XmlText(typeof(string))]
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Конструктор класу.
        /// </summary>
        public ExhangeFileCoordinates()
        {            
        }        
    }
}
