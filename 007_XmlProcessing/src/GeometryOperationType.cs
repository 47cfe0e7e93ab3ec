/*
 * Four operation kinds: intersection, union, subtraction and XOR; Intersection is the zero
 * default.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public enum GeometryOperationType
    {
        /// <summary>
        /// Пересечение
        /// </summary>
        Intersection,
        Union,
        Subtraction,
        XOR
    }
}
