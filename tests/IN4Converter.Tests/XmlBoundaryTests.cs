/*
 * Exercises XmlBoundary area, perimeter, geometry checks and point-in-ring tests, holes in
 * XmlExtrnalPolygon, XmlPolygon union and relations, and how XmlProcessing.GetXmlPolygon places
 * holes. Ring turns coordinate pairs into XmlPoint lists offset by X0 and Y0, and Square and
 * ClosedPolyline build squares from it. Most cases run with and without the repeated closing
 * point. Each test builds its own objects, so no state is shared between them.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using RALTAZO.DataProcessing;
using Xunit;
using XmlProcessing;

namespace IN4Converter.Tests
{
    /// <summary>
    /// 007's ring geometry (XmlBoundary) and how GetXmlPolygon attaches internal boundaries (holes).
    /// Points come with the closing point repeated (GetXmlBoundary) or not (Boundary.GetListPointsOfObject).
    /// </summary>
    public class XmlBoundaryTests
    {
        // national-grid sized coordinates, as in real exchange files
        private const double X0 = 5400000d;
        private const double Y0 = 1300000d;

        /// <summary>
        /// Each pair (xy[i], xy[i+1]) becomes a point with id firstId + i/2, so from firstId 1 the
        /// ids run 1, 2, 3 and on; with repeatFirst the first point object itself is appended again
        /// and keeps its id. An odd count of values runs past the array on the last pair.
        /// </summary>
        private static List<XmlPoint> Ring(int firstId, bool repeatFirst, params double[] xy)
        {
            var points = new List<XmlPoint>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                points.Add(new XmlPoint(firstId + i / 2, X0 + xy[i], Y0 + xy[i + 1]));
            }
            if (repeatFirst)
            {
                points.Add(points[0]);
            }
            return points;
        }

        /// <summary>
        /// Corners run (x,y), (x+size,y), (x+size,y+size), (x,y+size) as a closed boundary with ids
        /// from 1.
        /// </summary>
        private static XmlBoundary Square(double x, double y, double size, bool repeatFirst = false)
        {
            return new XmlBoundary(true, Ring(1, repeatFirst, x, y, x + size, y, x + size, y + size, x, y + size));
        }

        /// <summary>
        /// The area is 100 in every case; an open line without the repeated point has only three
        /// sides, 30, while repeating it brings back the closing side, 40.
        /// </summary>
        [Theory]
        [InlineData(true, false, 40d)]
        [InlineData(true, true, 40d)]
        [InlineData(false, false, 30d)]
        [InlineData(false, true, 40d)]
        public void AreaAndPerimeter_TakeRingsWithAndWithoutRepeatedClosingPoint(bool closed, bool repeatFirst, double perimeter)
        {
            var boundary = new XmlBoundary(closed, Ring(1, repeatFirst, 0, 0, 10, 0, 10, 10, 0, 10));

            Assert.Equal(100d, boundary.GetArea(), 6);
            Assert.Equal(perimeter, boundary.GetPerimeter(), 6);
        }

        [Fact]
        public void Area_OfPolygonWithHole_IsOuterMinusHole()
        {
            // The outer 10 by 10 minus the 3 by 3 hole gives 91, and the perimeters add: 40 + 12 =
            // 52.
            var polygon = new XmlExtrnalPolygon(Square(0, 0, 10, true));
            polygon.AddInternalBoundary(Square(2, 2, 3));

            Assert.Equal(91d, polygon.GetArea(), 6);
            Assert.Equal(52d, polygon.GetPerimeter(), 6);
        }

        [Theory]
        // valid square, closing point repeated: not a repeated point
        [InlineData(new[] { 0d, 0, 10, 0, 10, 10, 0, 10 }, true, true, 0)]
        // two points cannot make a ring...
        [InlineData(new[] { 0d, 0, 10, 0 }, true, true, 1)]
        // ...but make a line
        [InlineData(new[] { 0d, 0, 10, 0 }, false, false, 0)]
        // a point repeated inside the ring
        [InlineData(new[] { 0d, 0, 10, 0, 10, 10, 10, 0, 0, 10 }, false, true, 1)]
        // bow tie: sides 1-2 and 3-4 cross at (5;5)
        [InlineData(new[] { 0d, 0, 10, 10, 10, 0, 0, 10 }, true, true, 1)]
        public void CheckGeometryCorrectness_ReportsTooFewRepeatedAndCrossing(double[] xy, bool repeatFirst, bool ring, int expectedErrors)
        {
            var boundary = new XmlBoundary(ring, Ring(1, repeatFirst, xy));
            var errors = new List<XmlError>();

            // ok is true only when no error was added, and each added error is a GeometryError.
            bool ok = boundary.CheckGeometryCorrectness(new XElement("Boundary"), errors, ring);

            Assert.Equal(expectedErrors == 0, ok);
            Assert.Equal(expectedErrors, errors.Count);
            Assert.All(errors, e => Assert.Equal(ErrorCategory.GeometryError, e.Category));
        }

        [Theory]
        // L-shaped ring (0,0)-(20,0)-(20,10)-(10,10)-(10,20)-(0,20)
        [InlineData(5, 5, true, false)]
        [InlineData(15, 15, false, false)]   // in the notch
        [InlineData(5, 10, true, false)]     // ray runs through the reflex vertex (10,10) and along a side
        [InlineData(-5, 10, false, false)]   // ray from outside through the same vertex
        [InlineData(-5, 0, false, false)]    // ray along the bottom side
        [InlineData(10, 15, false, true)]    // on a side
        [InlineData(20, 10, false, true)]    // on a vertex
        public void IsInside_Point_FollowsRayRule(double x, double y, bool inside, bool onBorder)
        {
            foreach (bool repeatFirst in new[] { false, true })
            {
                var boundary = new XmlBoundary(true, Ring(1, repeatFirst, 0, 0, 20, 0, 20, 10, 10, 10, 10, 20, 0, 20));
                // isOnBorder starts opposite to the expected value, so the second assert shows
                // that IsInside sets it rather than leaving it as it was.
                bool isOnBorder = !onBorder;

                Assert.Equal(inside, boundary.IsInside(new XmlPoint(X0 + x, Y0 + y), ref isOnBorder));
                Assert.Equal(onBorder, isOnBorder);
            }
        }

        [Fact]
        public void IsInside_Triangle_WithoutRepeatedClosingPoint()
        {
            var triangle = new XmlBoundary(true, Ring(1, false, 0, 0, 10, 0, 0, 10));
            bool isOnBorder = false;

            // Three distinct points with no repeat: (2,2) lies inside the right triangle with legs
            // of 10.
            Assert.True(triangle.IsInside(new XmlPoint(X0 + 2, Y0 + 2), ref isOnBorder));
        }

        [Fact]
        public void Union_OfOverlappingPolygons_GivesOneRingThroughVectorOperation()
        {
            var polygon = new XmlPolygon(Square(0, 0, 10, true));
            var source = new XmlPolygon(Square(5, 5, 10));

            // The squares overlap in a 5 by 5 block, so the union is 100 + 100 - 25 = 175, checked
            // to three decimals.
            polygon.Union(source);

            Assert.Single(polygon.ListExtrnalPolygons);
            Assert.Equal(175d, polygon.GetArea(), 3);
            // vertices of the inputs keep their ids
            Assert.Contains(1, polygon.ListExtrnalPolygons[0].ExternalBoundary.GetListPointIDs());
        }

        // --- hole attachment in XmlProcessing.GetXmlPolygon ---

        private static XmlPolyline ClosedPolyline(int id, double x, double y, double size)
        {
            // Point ids start at id * 10, so polyline 2 has points 20 to 23 plus the repeated 20,
            // keeping ids apart between polylines.
            return new XmlPolyline(id, Ring(id * 10, true, x, y, x + size, y, x + size, y + size, x, y + size));
        }

        private static XElement BoundaryElement(int ulid)
        {
            return new XElement("Boundary", new XElement("Lines", new XElement("Line", new XElement("ULID", ulid))));
        }

        /// <summary>
        /// outers holds x, y, size triples, so polylines 1 to n are the outer squares and n + 1 the
        /// hole: (102,2,3) fits only the square at (100,0); (20,20,5) fits both the 100 and the 50
        /// square, the inner one being index 1; (8,8,5) reaches 13, past the 10 square's sides.
        /// </summary>
        [Theory]
        // two separate outer rings, the hole lies in the second
        [InlineData(new[] { 0d, 0, 10, 100, 0, 10 }, new[] { 102d, 2, 3 }, 1, 0)]
        // nested outer rings: the hole goes to the innermost one that holds it
        [InlineData(new[] { 0d, 0, 100, 10, 10, 50 }, new[] { 20d, 20, 5 }, 1, 0)]
        // a hole crossing the only outer border is reported and still attached to it
        [InlineData(new[] { 0d, 0, 10 }, new[] { 8d, 8, 5 }, 0, 1)]
        public void GetXmlPolygon_AttachesHoleToRingHoldingIt(double[] outers, double[] hole, int expectedPolygon, int expectedErrors)
        {
            var polylines = new List<XmlPolyline>();
            var externals = new XElement("Externals");
            for (int i = 0; i < outers.Length; i += 3)
            {
                polylines.Add(ClosedPolyline(polylines.Count + 1, outers[i], outers[i + 1], outers[i + 2]));
                externals.Add(BoundaryElement(polylines.Count));
            }
            polylines.Add(ClosedPolyline(polylines.Count + 1, hole[0], hole[1], hole[2]));
            // The hole's Boundary goes into an Internals element inside Externals, after all the
            // outer Boundary elements.
            externals.Add(new XElement("Internals", BoundaryElement(polylines.Count)));
            var document = new XDocument(new XElement("Root", externals));
            XmlPolygon polygon = null;
            var errors = new List<XmlError>();

            bool ok = XmlProcessing.XmlProcessing.GetXmlPolygon(document, externals, polylines, ref polygon, errors);

            Assert.Equal(expectedErrors == 0, ok);
            Assert.Equal(expectedErrors, errors.Count);
            // Every outer square gives one external polygon, and only the expected one holds the
            // single hole.
            Assert.Equal(outers.Length / 3, polygon.ListExtrnalPolygons.Count);
            for (int i = 0; i < polygon.ListExtrnalPolygons.Count; i++)
            {
                Assert.Equal(i == expectedPolygon ? 1 : 0, polygon.ListExtrnalPolygons[i].ListInternalBoundaries.Count);
            }
        }

        /// <summary>
        /// A square (x,y,size) is set against the 10 square at the origin: (0,0,3) touches two of
        /// its sides, which these cases expect to rule out Inside; (10,0,5) shares the side x = 10
        /// from y 0 to 5, so it is both Outside and HasCommonLine; (10,10,5) meets it only at the
        /// corner (10,10), a common point but no common line.
        /// </summary>
        [Theory]
        [InlineData(2d, 2d, 3d, GeometryRelationType.Inside, true)]
        [InlineData(0d, 0d, 3d, GeometryRelationType.Inside, false)]
        [InlineData(8d, 8d, 5d, GeometryRelationType.Intersect, true)]
        [InlineData(20d, 0d, 5d, GeometryRelationType.Outside, true)]
        [InlineData(10d, 0d, 5d, GeometryRelationType.Outside, true)]
        [InlineData(10d, 0d, 5d, GeometryRelationType.HasCommonLine, true)]
        [InlineData(10d, 10d, 5d, GeometryRelationType.HasCommonLine, false)]
        [InlineData(10d, 10d, 5d, GeometryRelationType.HasCommonPoint, true)]
        [InlineData(20d, 0d, 5d, GeometryRelationType.HasCommonPoint, false)]
        public void CheckGeometryRelation_OfSquareToTenSquare(double x, double y, double size, GeometryRelationType relation, bool expected)
        {
            // The tested square has no repeated closing point while the 10 square has one, so both
            // point forms meet in each relation.
            var square = new XmlPolygon(Square(x, y, size));
            var tenSquare = new XmlPolygon(Square(0, 0, 10, true));

            Assert.Equal(expected, square.CheckGeometryRelation(tenSquare, relation));
        }
    }
}
