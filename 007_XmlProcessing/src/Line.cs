using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Этот файл предназначен для обработки Model.xml.
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    public class Line : BaseXmlExhangeClass
    {
        /// <summary>
        /// -1 marks an identifier not read from XML. The points stay null when absent.
        /// </summary>
        private int _ULID = -1;
        private int? _tp = null;
        private int? _fp = null;

        /// <summary>
        /// Parameterless constructor required by XmlSerializer.
        /// </summary>
        public Line()
            : base()
        {
        }

        /// <summary>
        /// Идентификатор линии
        /// </summary>
        [XmlElement("ULID")]
        public int ULID
        {
            get { return _ULID; }
            set { _ULID = value; }
        }

        /// <summary>
        /// Код нач точки
        /// </summary>
        [XmlElement("FP")]
        public int? FP
        {
            get { return _fp; }
            set { _fp = value; }
        }

        /// <summary>
        /// Код кон точки
        /// </summary>
        [XmlElement("TP")]
        public int? TP
        {
            get { return _tp; }
            set { _tp = value; }
        }
    }
}
