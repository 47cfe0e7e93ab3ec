/*
 * Numeric shape type codes; the converters and vector operations here branch only on Point,
 * PolyLine and Polygon.
 */
namespace Shape
{
    /// <summary>
    /// Типы объектов Shape-формата
    /// </summary>
    public enum ShapeTypes
    {
        NullShape = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }
}
