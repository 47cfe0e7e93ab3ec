using System.Xml.Serialization;

namespace XmlProcessing
{
    public enum GeometryRelationType
    {
        /// <summary>
        /// Строгое включение (без совпадений)
        /// </summary>
        Inside,
        /// <summary>
        /// Only Inside is documented as strict; the other relations carry no such note.
        /// </summary>
        Outside,
        Intersect,
        HasCommonLine,
        HasCommonPoint
    }
}
