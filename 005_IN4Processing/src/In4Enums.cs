/*
 * Enumerations for error geometry kinds, attribute value types and IN4 geometry types. Each of the
 * three starts with None, so None is its zero value and the default for an unset field.
 */
using System;
using System.Collections.Generic;

namespace IN4Processing
{
    public enum ErrorGeometryType
    {
        None,
        Polygon,
        Polyline,
        Point,
    }

    public enum In4AttributeType
    {
        None,
        Enum,
        Dictionary,
        Boolean,
        Integer,
        Long,
        Double,
        String,
        Date,
        Dependent,
        Geometry,
        Record
    }

    public enum In4GeometryType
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
