/*
 * Geometry kinds an object may have; None is first, so it is the default.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public enum XmlGeometryType
    { 
        None,
        Polygon,
        SimplePolygon,
        Polyline,
        Segment,
        Point,
        Geometry
    }
}
