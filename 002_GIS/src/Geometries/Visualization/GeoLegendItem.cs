/*
 * Represents a geographic layer in the legend as a group whose children are one LabelLegendItem
 * per label setting of the layer's appearance. Every constructor routes the appearance through
 * SetLayerAppearance, which forces it to a GeoLayerAppearance and builds the label children, so
 * Layer must already be assigned when it runs. Drawing happens in two passes. With isDrawLabel
 * false the painter draws the layer's objects, and the base group then forwards the call to its
 * checked children, which draw labels only when isDrawLabel is true. DrawLegendRepresentation
 * paints a small swatch shaped by the layer's geometry type.
 */
using System;
using GIS;
using System.Drawing;
using System.Windows.Forms;

namespace Geometries.Visualization
{
    public class GeoLegendItem : GroupLegendItem
    {
        /// <summary>
        /// Each item owns its own painter, used only for the geometry pass and replaceable through
        /// Painter.
        /// </summary>
        GeoLayerPainter  painter = new GeoLayerPainter();

        public GeoLegendItem(string name, LayerAppearance appearance)
            : base(name)
        {
            // Layer is not assigned in this constructor, so label children are created with
            // whatever Layer already holds.
            SetLayerAppearance(appearance);
        }


        public GeoLegendItem(string name, GeoLayer layer, LayerAppearance appearance)
            : base(name)
        {
            // Layer is set before SetLayerAppearance because each label child is given Layer as
            // GeoLayer when it is created.
            this.Layer = layer;
            SetLayerAppearance(appearance);
            // A non-empty layer description replaces the passed name; a null or empty one keeps
            // it.
            if (layer != null && layer.Description != null && layer.Description.Length > 0)
            {
                this.Name = layer.Description;
            }
        }
        public GeoLegendItem(string name, LegendItem owner, GeoLayer layer, LayerAppearance appearance)
            : base(name, owner)
        {
            this.Layer = layer;
            SetLayerAppearance(appearance);
            if (layer != null && layer.Description != null && layer.Description.Length > 0)
            {
                this.Name = layer.Description;
            }
        }

        /// <summary>
        /// The null appearance becomes a new default GeoLayerAppearance inside SetLayerAppearance.
        /// </summary>
        public GeoLegendItem(string name, LegendItem owner, GeoLayer layer)
            : this(name, owner, layer, null)
        {
        }

        public GeoLegendItem(string name, LegendItem owner, LayerAppearance appearance)
            : base(name, owner)
        {
            SetLayerAppearance(appearance);
        }

        /// <summary>
        /// Anything that is not a GeoLayerAppearance, null included, is replaced by a fresh
        /// default. Items is not cleared first, so each call appends another set of label children.
        /// </summary>
        public void SetLayerAppearance(LayerAppearance appearance)
        {
            if (appearance is GeoLayerAppearance)
                this.LayerAppearance = appearance;
            else
                this.LayerAppearance = new GeoLayerAppearance();

            if ((LayerAppearance as GeoLayerAppearance).Labels == null || (LayerAppearance as GeoLayerAppearance).Labels.Count == 0)
            {
                // With no labels the item becomes a leaf of type Single; otherwise it keeps the
                // Group type given by the base constructor.
                this.Type = LegendItemTypes.Single;
            }
            else
            {
                for (int i = 0; i < (LayerAppearance as GeoLayerAppearance).Labels.Count; i++)
                {
                    LabelLegendItem item = new LabelLegendItem((LayerAppearance as GeoLayerAppearance).Labels[i], this, Layer as GeoLayer);
                    Items.Add(item);
                }
            }
        }

        public GeoLayerPainter Painter
        {
            get
            {
                return painter;
            }
            set
            {
                painter = value;
            }
        }

        public override void DrawLayer(GIS.GISControl gisControl, Graphics g, bool isDrawLabel)
        {
            if (!isDrawLabel && Layer != null)
            {
                // Geometry is drawn only in the non-label pass. Running the geometry pass before
                // the label pass leaves the labels painted over the shapes.
                painter.Draw(gisControl, g, Layer as GeoLayer, LayerAppearance as GeoLayerAppearance);
            }
            base.DrawLayer(gisControl, g, isDrawLabel);
        }

        public override void DrawLegendRepresentation(Graphics g, Rectangle rectangle)
        {
            if (!(this.LayerAppearance is GeoLayerAppearance))
            {
                return;
            }

            GeoLayerAppearance layerAppearance = (this.LayerAppearance as GeoLayerAppearance);

            Pen pen = new Pen(layerAppearance.LineColor, 1.0f);
            Brush brush = null;

            // Solid and Custom fill with FillColor, and Hatch uses LineColor as foreground over
            // FillColor. Any other style leaves the brush null, so only the outline is drawn.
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
            // An Unknown layer type falls back to the first object's type; an empty Unknown layer
            // matches no case and draws nothing.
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
                        // Lines and points are both shown as a horizontal stroke through the
                        // middle; for Y = 10 and Height = 16 it runs at y = 18.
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
                        // If the radius does not fit within half of both sides, the ellipse fills
                        // the whole rectangle.
                        if (layerAppearance.Radius < rectangle.Height / 2 && layerAppearance.Radius < rectangle.Width / 2)
                        {
                            // Each side gets its own inset. Example: a 16x16
                            // rectangle with radius 5 gives 8 - 5 = 3, so the circle is
                            // drawn in a 10x10 box offset by 3.
                            int dx = rectangle.Width / 2 - layerAppearance.Radius;
                            int dy = rectangle.Height / 2 - layerAppearance.Radius;

                            ellipseRect.X += dx;
                            ellipseRect.Y += dy;
                            ellipseRect.Width -= dx * 2;
                            ellipseRect.Height -= dy * 2;
                        }
                        if (layerAppearance.FillStyle != GeoLayerAppearance.FillingStyle.Transparent && brush != null)
                        {
                            g.FillEllipse(brush, ellipseRect);
                        }
                        g.DrawEllipse(pen, ellipseRect);
                    }
                    break;
            }
        }


        public override bool HasLegendRepresentation()
        {
            return true;
        }

        public override void ShowProperties()
        {
            
        }
    }
}
