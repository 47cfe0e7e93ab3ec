/*
 * Base for serializable geometry types. XmlInclude registers the listed types so XmlSerializer can
 * write and read them where an XmlGeometry is expected, and the base itself keeps only the
 * geometry type.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    [XmlInclude(typeof(XmlBoundary))]
    [XmlInclude(typeof(XmlPolygon))]
    [XmlInclude(typeof(XmlSegment))]
    [XmlInclude(typeof(XmlPoint))]
    [XmlInclude(typeof(Coordinate))]
    [XmlInclude(typeof(XmlExtrnalPolygon))]
    public class XmlGeometry
    {
        private XmlGeometryType _geometryType;
        public XmlGeometry() { }
        public XmlGeometry(XmlGeometryType geometryType)
        {
            this._geometryType = geometryType;
        }
        public XmlGeometryType GeometryType
        {
            get { return _geometryType; }
            set { _geometryType = value; }
        }
        /// <summary>
        /// Returns null here; virtual so derived types can supply their coordinates.
        /// </summary>
        public virtual Coordinate[] Coordinates
        {
            get { return null; }
        }
    }
}
