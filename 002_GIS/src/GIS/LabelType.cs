/*
 * Lists label content kinds as consecutive values from zero, used singly rather than combined.
 */
using System;
using Geometries.Visualization;
namespace GIS
{
     public enum LabelType
    {
        Attribute = 0,
        Area = 1,
        Perimeter = 2,
        LengthOfSegment = 3,
        Text = 4,
        Composite = 5
    }
}
