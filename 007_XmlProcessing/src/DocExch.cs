using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Координаты в результате использования существующих электронных документов
    /// </summary>
    public class DocExch : AreaDeterminationMethodType
    {
    }
}
