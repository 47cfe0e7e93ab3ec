/*
 * Runs VectorOperation.DoOperation on squares built as GeoPolygon, passed in through
 * Convertor.ToShape and read back with Convertor.FromShape, then checks the area, holes or
 * orientation of the result. Each call uses a new VectorOperation, and the boolean DoOperation
 * returns is asserted as well.
 */
using System.Collections.Generic;
using Geometries;
using Shape;
using VectorOperation;
using Xunit;

namespace IN4Converter.Tests
{
    /// <summary>
    /// VectorOperation through the native libPolygon2D.so stand-in (stubs/Polygon2D).
    /// </summary>
    public class VectorOperationTests
    {
        // National-grid sized coordinates, so the fixed-point scaling is exercised.
        private const double X0 = 6500000d;
        /// <summary>
        /// Together with X0 this is the lower-left corner of every square, so sides of 20 units or
        /// less sit against coordinates in the millions.
        /// </summary>
        private const double Y0 = 7400000d;

        /// <summary>
        /// Corners go (x,y), (x+size,y), (x+size,y+size), (x,y+size), with no repeated closing
        /// point.
        /// </summary>
        private static GeoPolygon Square(double x, double y, double size)
        {
            return new GeoPolygon(new List<PointD>
            {
                new PointD(x, y), new PointD(x + size, y), new PointD(x + size, y + size), new PointD(x, y + size)
            });
        }

        private static bool Run(OperationType type, GeoPolygon a, GeoPolygon b, out ShpObject result)
        {
            var op = new global::VectorOperation.VectorOperation();
            return op.DoOperation(type, Convertor.ToShape(a), Convertor.ToShape(b), out result);
        }

        [Theory]
        [InlineData(OperationType.Intersection, 25d)]
        [InlineData(OperationType.Subtraction, 75d)]
        [InlineData(OperationType.Combine, 175d)]
        public void DoOperation_OverlappingSquares_GivesExpectedArea(OperationType type, double expectedArea)
        {
            // The second square is shifted by 5 on both axes, so the two overlap in a 5 by 5
            // block: intersection 25, subtraction 100 - 25 = 75, combine 100 + 100 - 25 = 175.
            Assert.True(Run(type, Square(X0, Y0, 10), Square(X0 + 5, Y0 + 5, 10), out ShpObject result));

            GeoPolygon polygon = Convertor.FromShape(result as ShpPolygon);
            Assert.Equal(expectedArea, polygon.Area, 6);
        }

        [Fact]
        public void DoOperation_Subtraction_OfInnerSquare_GivesHole()
        {
            // A 4 by 4 square lying inside the 10 by 10 one leaves a single hole and an area of
            // 100 - 16 = 84.
            Assert.True(Run(OperationType.Subtraction, Square(X0, Y0, 10), Square(X0 + 2, Y0 + 2, 4), out ShpObject result));

            GeoPolygon polygon = Convertor.FromShape(result as ShpPolygon);
            Assert.Single(polygon.Holes);
            Assert.Equal(84d, polygon.Area, 6);
        }

        [Fact]
        public void CheckIntersection_IsTrueOnlyForOverlappingSquares()
        {
            // Squares starting 20 apart with side 10 leave a gap of 10 between them, so only the
            // shifted pair overlaps.
            Assert.False(Run(OperationType.CheckIntersection, Square(X0, Y0, 10), Square(X0 + 20, Y0, 10), out _));
            Assert.True(Run(OperationType.CheckIntersection, Square(X0, Y0, 10), Square(X0 + 5, Y0 + 5, 10), out _));
        }

        [Fact]
        public void Normalize_MakesCounterclockwiseOuterRingClockwise()
        {
            // Written directly, since Convertor.ToShape would already orient the ring.
            var ring = new[]
            {
                new ShpPoint(X0, Y0), new ShpPoint(X0 + 10, Y0), new ShpPoint(X0 + 10, Y0 + 10),
                new ShpPoint(X0, Y0 + 10), new ShpPoint(X0, Y0)
            };
            var input = new ShpPolygon(null, 1, ring.Length, new[] { 0 }, ring);
            Assert.Equal(PolygonOrientation.Counterclockwise, Convertor.Orientation(Convertor.FromShape(input)));

            var op = new global::VectorOperation.VectorOperation();
            // Normalize works on one shape, so the second operand is null; the area stays 100
            // while the ring turns clockwise.
            Assert.True(op.DoOperation(OperationType.Normalize, input, null, out ShpObject result));

            GeoPolygon polygon = Convertor.FromShape(result as ShpPolygon);
            Assert.Equal(PolygonOrientation.Clockwise, Convertor.Orientation(polygon));
            Assert.Equal(100d, polygon.Area, 6);
        }
    }
}
