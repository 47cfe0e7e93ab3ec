/*
 * Draws GeoLayer objects and their labels onto a Graphics surface for a GISControl. Draw builds a
 * pen and brush from the layer appearance and keeps them in fields. It then hands each object that
 * intersects the control's visible box to DrawPolygon, DrawLine or DrawPoint, which read those
 * fields. DrawLabel works the same way with a font and a brush. Each drawing method converts map
 * coordinates to pixels through the control's transform before calling GDI+.
 */
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

using Geometries;
using GIS;

namespace Geometries.Visualization
{
    public class GeoLayerPainter
    {
        /// <summary>
        /// Shared with the shape methods, which use whatever Draw or DrawLine last stored here.
        /// </summary>
        private Pen pen;
        private Brush brush;
        private System.Drawing.Font font;

        //-------------------------------------
        public virtual void DrawLabel(GISControl gisControl, Graphics g, GeoLayer layer, GeoLabelAppearance labelAppearance)
        {
            // The label font and brush replace the shared fields, overwriting any brush from an
            // earlier Draw call.
            font = labelAppearance.GetLabelFont();
            brush = labelAppearance.GetLabelBrush();

            foreach (GeoObject geoObject in layer.Objects)
            {
                // Objects whose box does not intersect the visible map box are skipped before any
                // layout work.
                if (gisControl.BoundingBox.IsIntersect(geoObject.BoundingBox))
                {
                    List<GIS.OutputTextPart> textParts = labelAppearance.CalculateTextLayouts(geoObject, gisControl.Transform, g);
                    if (textParts != null && textParts.Count > 0)
                    {
                        foreach (OutputTextPart textPart in textParts)
                        {
                            PointF coordinates = textPart.Coordinates;

                            System.Drawing.StringFormat st = System.Drawing.StringFormat.GenericDefault;

                            // A part with its own transformation replaces g.Transform while it is
                            // drawn; the previous transform is cloned here and put back after the
                            // text.
                            Matrix matrix = null;
                            if (textPart.Transformation != null)
                            {
                                matrix = g.Transform.Clone();
                                g.Transform = textPart.Transformation;
                            }
                            // The outline path is drawn first, so the text from DrawString is
                            // painted over it.
                            if (labelAppearance.IsTextOutline)
                            {
                                GraphicsPath path = new GraphicsPath();
                                float emsize = font.Size;
                                
                                // Font.Size is treated as points and converted to pixels for
                                // AddString with DpiY / 72; 10 points at 96 dpi gives 13.33.
                                emsize = g.DpiY * font.Size / 72;
                                path.AddString(textPart.Text, font.FontFamily, (int)(font.Style), emsize, coordinates, st);
                                float lineWidth = labelAppearance.TextOutlineWidth;
                                // A zero or negative outline width falls back to 1.
                                if (lineWidth <= 0)
                                {
                                    lineWidth = 1;
                                }
                                g.DrawPath(new Pen(labelAppearance.TextOutlineColor, lineWidth), path);
                            }

                            g.DrawString(textPart.Text, font, brush, coordinates, st);

                            if (matrix != null)
                            {
                                g.Transform = matrix;
                            }
                        }
                    }
                }
            }
        }

        //-------------------------------------
        public virtual void Draw(GISControl gisControl, Graphics g, GeoLayer layer, GeoLayerAppearance appearance)
        {
            if (appearance != null)
            {
                // High-quality smoothing antialiases outlines and fills.
                g.SmoothingMode = SmoothingMode.HighQuality;
            }
            pen = new Pen(appearance.LineColor, appearance.LineWidth);
            // Sharp corners whose miter would exceed 1.5 times the line width are cut short
            // instead of drawn as long spikes.
            pen.MiterLimit = 1.5f;

            // Custom fills like Solid. For Transparent no brush is made, and the shape methods
            // skip filling.
            if (appearance.FillStyle == GeoLayerAppearance.FillingStyle.Solid || appearance.FillStyle == GeoLayerAppearance.FillingStyle.Custom)
            {
                brush = new SolidBrush(appearance.FillColor);
            }
            else if (appearance.FillStyle == GeoLayerAppearance.FillingStyle.Hatch)
            {
                brush = new HatchBrush(appearance.FillHatchStyle, appearance.LineColor, appearance.FillColor);
            }
            foreach (GeoObject geoObject in layer.Objects)
            {
                if (gisControl.BoundingBox.IsIntersect(geoObject.BoundingBox))
                {
                    // Objects of any other type are not drawn; Polyline objects go to DrawLine as
                    // plain GeoObject, since DrawLine reads only Points.
                    switch (geoObject.GeoType)
                    {
                        
                            case GeoTypes.Polygon:
                            {
                                // An object that is not a GeoPolygon becomes null here,
                                // GetGraphicsPath then returns null, and nothing is drawn.
                                DrawPolygon(gisControl, g, geoObject as GeoPolygon, appearance);
                                break;
                            }
                            case GeoTypes.Polyline:
                            {
                                DrawLine(gisControl, g, geoObject, appearance);
                                break;
                            }
                            case GeoTypes.Line:
                            {
                                DrawLine(gisControl, g, geoObject as GeoLine, appearance);
                                break;
                            }
                            case GeoTypes.Point:
                            {
                                DrawPoint(gisControl, g, geoObject as GeoPoint, appearance);
                                break;
                            }
                    }
                }
            }
        }

        //-------------------------------------
        protected GraphicsPath GetGraphicsPath(GISControl gisControl, GeoPolygon polygon)
        {
            GraphicsPath path = null;
            // Rings with fewer than 3 points yield null, and callers skip them.
            if (polygon != null && polygon.Points != null && polygon.Points.Count >= 3)
            {
                PointD[] points = polygon.Points.ToArray();
                // Points are converted to pixels, then narrowed to float for GDI+.
                gisControl.Transform.TransformPoints(points);
                PointF[] polyPoints = new PointF[polygon.Points.Count];
                int j;
                for (j = 0; j < polyPoints.Length; j++)
                {
                    polyPoints[j].X = (float)points[j].X;
                    polyPoints[j].Y = (float)points[j].Y;
                }
                path = new GraphicsPath();
                path.StartFigure();
                path.AddLines(polyPoints);
                path.CloseFigure();

                // Islands and holes are added recursively as separate closed figures, not joined
                // to the outer ring; under the path's default alternate fill mode, a hole ring
                // inside the outer ring is left unfilled.
                if (polygon.Islands != null && polygon.Islands.Count > 0)
                {
                    foreach (GeoPolygon island in polygon.Islands)
                    {
                        GraphicsPath subPath = GetGraphicsPath(gisControl, island);
                        if (subPath != null)
                        {
                            path.AddPath(subPath, false);
                        }
                    }
                }
                if (polygon.Holes != null && polygon.Holes.Count > 0)
                {
                    foreach (GeoPolygon hole in polygon.Holes)
                    {
                        GraphicsPath subPath = GetGraphicsPath(gisControl, hole);
                        if (subPath != null)
                        {
                            path.AddPath(subPath, false);
                        }
                    }
                }

            }
            return path;
        }

        //-------------------------------------
        protected virtual void DrawPolygon(GISControl gisControl, Graphics g, GeoPolygon polygon, GeoLayerAppearance appearance)
        {
            GraphicsPath path = GetGraphicsPath(gisControl, polygon);
            if (path != null)
            {
                if (appearance.FillStyle != GeoLayerAppearance.FillingStyle.Transparent)
                {
                    // Filling comes before outlining so the outline stays visible on top.
                    g.FillPath(brush, path);
                }
                g.DrawPath(pen, path);
                if (appearance.ShowNode)
                {
                    SizeF pointSize = new SizeF(6, 6);
                    // PathPoints includes island and hole vertices, so every ring gets node
                    // markers; a vertex at (100, 40) gets a 6-pixel square from (97, 37).
                    for (int i = 0; i < path.PathPoints.Length; i++)
                    {
                        RectangleF rectangle = new RectangleF(path.PathPoints[i].X - pointSize.Width / 2, path.PathPoints[i].Y - pointSize.Height / 2, pointSize.Width, pointSize.Height);
                        g.FillRectangle(SystemBrushes.Window, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                        g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                    }
                }
            }
        }

        //-------------------------------------
        protected virtual void DrawLine(GISControl gisControl, Graphics g, GeoObject line, GeoLayerAppearance appearance)
        {
            PointD[] points = line.Points.ToArray();
            gisControl.Transform.TransformPoints(points);
            PointF[] polyPoints = new PointF[line.Points.Count];
            for (int i = 0; i < polyPoints.Length; i++)
            {
                polyPoints[i].X = (float)points[i].X;
                polyPoints[i].Y = (float)points[i].Y;
            }
            // DrawLines is called only with two or more points; a one-point line draws no segment
            // but can still get an end marker.
            if (polyPoints.Length > 1)
            {
                g.DrawLines(pen, polyPoints);
            }
            if (appearance.EndLineAppearance != null && line.Points != null && line.Points.Count > 0)
            {
                // The layer pen and brush are saved and restored around the end markers, so the
                // node squares and later objects keep the layer's pen.
                Pen savePen = pen;
                Brush saveBrush = brush;

                pen = new Pen(appearance.EndLineAppearance.LineColor, appearance.EndLineAppearance.LineWidth);
                pen.MiterLimit = 1.5f;
                // Only Solid and Hatch replace the brush; otherwise the saved layer brush stays in
                // place for DrawPoint.
                if (appearance.EndLineAppearance.FillStyle == GeoLayerAppearance.FillingStyle.Solid)
                {
                    brush = new SolidBrush(appearance.EndLineAppearance.FillColor);
                }
                else if (appearance.EndLineAppearance.FillStyle == GeoLayerAppearance.FillingStyle.Hatch)
                {
                    brush = new HatchBrush(appearance.EndLineAppearance.FillHatchStyle, appearance.EndLineAppearance.LineColor, appearance.EndLineAppearance.FillColor);
                }

                GeoPoint point = new GeoPoint(line.Points[0]);
                DrawPoint(gisControl, g, point, appearance.EndLineAppearance);
                // A single-point line gets one marker, not two at the same spot.
                if (line.Points.Count > 1)
                {
                    GeoPoint point2 = new GeoPoint(line.Points[line.Points.Count - 1]);
                    DrawPoint(gisControl, g, point2, appearance.EndLineAppearance);
                }

                pen = savePen;
                brush = saveBrush;
            }

            if (appearance.ShowNode)
            {
                SizeF pointSize = new SizeF(6, 6);
                for (int i = 0; i < polyPoints.Length; i++)
                {
                    RectangleF rectangle = new RectangleF(polyPoints[i].X - pointSize.Width / 2, polyPoints[i].Y - pointSize.Height / 2, pointSize.Width, pointSize.Height);
                    g.FillRectangle(SystemBrushes.Window, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                    g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                }
            }
        }

        //-------------------------------------
        protected virtual void DrawPoint(GISControl gisControl, Graphics g, GeoPoint point, GeoLayerAppearance appearance)
        {
            PointD[] points = point.Points.ToArray();
            gisControl.Transform.TransformPoints(points);
            PointF[] polyPoints = new PointF[point.Points.Count];
            for (int i = 0; i < polyPoints.Length; i++)
            {
                polyPoints[i].X = (float)points[i].X;
                polyPoints[i].Y = (float)points[i].Y;
            }
            if (appearance.FillStyle != GeoLayerAppearance.FillingStyle.Transparent)
            {
                for (int i = 0; i < polyPoints.Length; i++)
                {
                    // Each point becomes a circle of Radius pixels around it; radius 5 at (100,
                    // 40) uses the box (95, 35, 10, 10), filled first so the outline stays on top.
                    g.FillEllipse(brush, polyPoints[i].X - appearance.Radius, polyPoints[i].Y - appearance.Radius, appearance.Radius * 2, appearance.Radius * 2);
                }
            }
            for (int i = 0; i < polyPoints.Length; i++)
            {
                g.DrawEllipse(pen, polyPoints[i].X - appearance.Radius, polyPoints[i].Y - appearance.Radius, appearance.Radius * 2, appearance.Radius * 2);
            }
        }
    }
}
