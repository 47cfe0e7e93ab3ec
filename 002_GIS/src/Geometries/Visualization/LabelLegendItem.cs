/*
 * Shows one label setting of a geographic layer as a legend leaf and draws that layer's labels
 * through its own painter. GeoLegendItem creates one per label and passes itself as owner, and the
 * parent group's DrawLayer forwards both passes here, but only the label pass does anything. The
 * legend swatch follows the same rules as GeoLegendItem. This class never assigns LayerAppearance,
 * so the swatch shows nothing unless the base holds a GeoLayerAppearance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GIS;

namespace Geometries.Visualization
{
    public class LabelLegendItem : LegendItem
    {
        /// <summary>
        /// Required for drawing; DrawLayer does nothing while it is null.
        /// </summary>
        private GeoLabelAppearance _labelAppearance;
        GeoLayerPainter painter = new GeoLayerPainter();

        public LabelLegendItem(GeoLabelAppearance labelAppearance, LegendItem owner, GeoLayer layer)
            : base(labelAppearance.LabelDescription, LegendItemTypes.Single, owner, layer)
        {
            _labelAppearance = labelAppearance;
            // Name is replaced only by a non-empty description.
            if (labelAppearance.LabelDescription != null && labelAppearance.LabelDescription.Length > 0)
            {
                this.Name = labelAppearance.LabelDescription;
            }
        }

        public override void DrawLayer(GIS.GISControl gisControl, System.Drawing.Graphics g, bool isDrawLabel)
        {
            // Only the label pass draws; the geometry pass is left to the parent GeoLegendItem.
            if (isDrawLabel && Layer != null && _labelAppearance != null)
            {
                painter.DrawLabel(gisControl, g, Layer as GeoLayer, _labelAppearance);
            }
        }

        public override void DrawLegendRepresentation(System.Drawing.Graphics g, System.Drawing.Rectangle rectangle)
        {
            if (!(this.LayerAppearance is GeoLayerAppearance))
            {
                return;
            }

            GeoLayerAppearance layerAppearance = (this.LayerAppearance as GeoLayerAppearance);

            Pen pen = new Pen(layerAppearance.LineColor, 1.0f);
            Brush brush = null;

            // Solid and Custom get a solid FillColor brush, and Hatch gets a hatch brush with
            // LineColor over FillColor. Other styles give no brush and an outline only.
            if (layerAppearance.FillStyle == GeoLayerAppearance.FillingStyle.Solid || layerAppearance.FillStyle == GeoLayerAppearance.FillingStyle.Custom)
                brush = new SolidBrush(layerAppearance.FillColor);
            else if (layerAppearance.FillStyle == GeoLayerAppearance.FillingStyle.Hatch)
                brush = new System.Drawing.Drawing2D.HatchBrush(layerAppearance.FillHatchStyle, layerAppearance.LineColor, layerAppearance.FillColor);

            GeoLayer layer = Layer as GeoLayer;
            if (layer == null)
            {
                return;
            }

            GeoTypes type = layer.GeoType;
            // If the layer reports Unknown, the first object's type decides; with no objects
            // nothing matches and nothing is drawn.
            if (type == GeoTypes.Unknown && layer.Objects.Count > 0)
            {
                type = layer.Objects[0].GeoType;
            }

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;


            switch (type)
            {
                case GeoTypes.Polygon:
                case
                    GeoTypes.Rectangle:
                    {
                        if (layerAppearance.FillStyle != GeoLayerAppearance.FillingStyle.Transparent && brush != null)
                        {
                            g.FillRectangle(brush, rectangle);
                        }
                        g.DrawRectangle(pen, rectangle);
                    }
                    break;
                case GeoTypes.Polyline:
                    {
                        // Both lines and points appear as a horizontal stroke at mid-height; a
                        // rectangle at Y = 4 with Height = 12 puts it at y = 10.
                        g.DrawLine(pen, rectangle.X, rectangle.Y + rectangle.Height / 2, rectangle.Right, rectangle.Y + rectangle.Height / 2);
                    }
                    break;
                case GeoTypes.Point:
                    {
                        g.DrawLine(pen, rectangle.X, rectangle.Y + rectangle.Height / 2, rectangle.Right, rectangle.Y + rectangle.Height / 2);
                    }
                    break;
                case GeoTypes.Circle:
                    {
                        Rectangle ellipseRect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                        // A radius too large for either half-side leaves the ellipse filling the
                        // whole rectangle.
                        if (layerAppearance.Radius < rectangle.Height / 2 && layerAppearance.Radius < rectangle.Width / 2)
                        {
                            // Each side gets its own inset. Example: 20x10 with radius 3 gives
                            // 10 - 3 = 7 and 5 - 3 = 2, so the circle is drawn in a 6x6 box.
                            int dx = rectangle.Width / 2 - layerAppearance.Radius;
                            int dy = rectangle.Height / 2 - layerAppearance.Radius;

                            ellipseRect.X += dx;
                            ellipseRect.Y += dy;
                            ellipseRect.Width -= dx * 2;
                            ellipseRect.Height -= dy * 2;
                        }
                        // Fill comes before the outline so the border stays visible on top.
                        if (layerAppearance.FillStyle != GeoLayerAppearance.FillingStyle.Transparent && brush != null)
                        {
                            g.FillEllipse(brush, ellipseRect);
                        }
                        g.DrawEllipse(pen, ellipseRect);
                    }
                    break;
            }
        }

        /// <summary>
        /// A leaf has no children, so only its own expanded flag changes.
        /// </summary>
        public override void Expand(bool expand)
        {
            IsExpanded = expand;
        }

        public override void ShowProperties()
        {
           
        }

        public override bool HasLegendRepresentation()
        {
            return true;
        }
    }
}
