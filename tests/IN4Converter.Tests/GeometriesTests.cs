/*
 * Polygon geometry tests: a square builder (also used by GisTests), an area and perimeter check
 * for a polygon with a hole, and two successive round trips through the Shape conversion, which
 * check that the hole stays a hole.
 */
using System.Collections.Generic;
using Geometries;
using Shape;
using Xunit;

namespace IN4Converter.Tests
{
    public class GeometriesTests
    {
        internal static GeoPolygon Square(double x, double y, double size, bool clockwise = true)
        {
            // The points run up the left side, across the top and down the right side, which is
            // clockwise when y grows upward. Reversing them gives a counter-clockwise ring, which
            // the tests use for holes.
            var points = new List<PointD> { new PointD(x, y), new PointD(x, y + size), new PointD(x + size, y + size), new PointD(x + size, y) };
            if (!clockwise)
                points.Reverse();
            return new GeoPolygon(points);
        }

        [Fact]
        public void PolygonWithHole_AreaAndPerimeterCountTheHole()
        {
            GeoPolygon outer = Square(0, 0, 10);
            outer.AddHole(Square(4, 4, 2, false));

            // The area is 10×10 minus 2×2, which is 96. The perimeter is 40 plus the hole's 8,
            // which is 48, so the hole's edges count toward it.
            Assert.Equal(96, outer.Area, 6);
            Assert.Equal(48, outer.GetPerimeter(), 6);
        }

        [Fact]
        public void ShapeRoundTrip_KeepsHoleAHole()
        {
            GeoPolygon polygon = Square(0, 0, 10);
            polygon.AddHole(Square(4, 4, 2, false));

            GeoPolygon once = Convertor.FromShape(Convertor.ToShape(polygon));
            // The second round trip catches a hole that turns into an island after it has been
            // written and read back once.
            GeoPolygon twice = Convertor.FromShape(Convertor.ToShape(once));

            Assert.Single(twice.Holes);
            Assert.Empty(twice.Islands);
            Assert.True(twice.Holes[0].IsHole);
            Assert.Equal(96, twice.Area, 6);
        }
    }
}
