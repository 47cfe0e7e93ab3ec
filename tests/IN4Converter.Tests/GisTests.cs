/*
 * Draws a polygon, a polyline and a point layer with GeoLayerPainter onto a 100×100 bitmap, using
 * a GISControl for the map-to-screen mapping. It then counts non-white pixels in fixed regions to
 * check that each layer lands where expected. It also checks that SetBoundingBox widens a
 * zero-height extent to the control's shape.
 */
using System.Collections.Generic;
using System.Drawing;
using Geometries;
using Geometries.Visualization;
using GIS;
using Xunit;

namespace IN4Converter.Tests
{
    public class GisTests
    {
        [Fact]
        public void LayerPainter_DrawsPointPolylineAndPolygonLayers()
        {
            using (var control = new GISControl { Size = new Size(100, 100) })
            using (var bitmap = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // The box matches the control's size, so one map unit is one pixel, with y
                // flipped: the square's map y range of 10..40 falls on pixel rows 60..90.
                control.SetBoundingBox(new GeoRectangle(0, 0, 100, 100));

                var polygons = new GeoLayer(GeoTypes.Polygon);
                polygons.Objects.Add(GeometriesTests.Square(10, 10, 30));
                var lines = new GeoLayer(GeoTypes.Polyline);
                lines.Objects.Add(new GeoPolyline(new List<PointD> { new PointD(60, 10), new PointD(90, 40) }));
                var points = new GeoLayer(GeoTypes.Point);
                points.Objects.Add(new GeoPoint(new PointD(75, 75)));

                var painter = new GeoLayerPainter();
                // Custom fill style with a red FillColor. The exact-pixel check below relies on
                // the interior being pure red.
                var fill = new GeoLayerAppearance { LineColor = Color.Blue, FillColor = Color.Red, FillStyle = GeoLayerAppearance.FillingStyle.Custom };
                painter.Draw(control, g, polygons, fill);
                painter.Draw(control, g, lines, new GeoLayerAppearance { LineColor = Color.Blue, LineWidth = 3 });
                painter.Draw(control, g, points, new GeoLayerAppearance { LineColor = Color.Blue, FillColor = Color.Red, FillStyle = GeoLayerAppearance.FillingStyle.Solid, Radius = 4 });

                // map Y grows upwards: the polygon and the line are drawn in the lower half, the point in the upper
                Assert.True(CountColored(bitmap, 0, 50, 50) > 400, "polygon fill");
                // The line from (60,10) to (90,40) lies in the right half, in the lower 50 pixel
                // rows.
                Assert.True(CountColored(bitmap, 50, 100, 50) > 10, "polyline");
                Assert.True(CountColored(bitmap, 50, 100, 0) > 10, "point");
                // Pixel (25,75) is map point (25,25), which lies inside the square from 10 to 40.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(25, 75).ToArgb());

                // a flat extent, such as a horizontal line's, is widened to the window's ratio
                control.SetBoundingBox(new GeoRectangle(0, 50, 100, 0));
                // A height of 0 at y 50 becomes 100 high, centred on 50, matching the 1:1 ratio of
                // the 100×100 control.
                Assert.Equal(new[] { 0.0, 100.0 }, new[] { control.BoundingBox.Ymin, control.BoundingBox.Ymax });
            }
        }

        /// <summary>
        /// Counts non-white pixels in columns x0 to x1-1 and in a 50-row band starting at row top,
        /// clipped at the bitmap's height.
        /// </summary>
        static int CountColored(Bitmap bitmap, int x0, int x1, int top)
        {
            int count = 0;
            for (int x = x0; x < x1; x++)
                for (int y = top; y < top + 50 && y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        count++;
            return count;
        }
    }
}
