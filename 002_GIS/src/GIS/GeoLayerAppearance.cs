/*
 * Drawing settings for a map layer: line width, colour and dash style, fill style, colour and
 * hatch, point radius, vertex markers, an appearance for line end points, and label appearances.
 * Both colours are excluded from XML serialization and exposed instead as four integer channel
 * properties each, so XmlSerializer stores them as plain numbers. The constructors chain, each
 * adding settings to those of the one it calls.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GIS
{
    public class GeoLayerAppearance : LayerAppearance
    {
        /// <summary>
        /// Chooses how GeoLayerPainter fills polygons and point circles.
        /// </summary>
        public enum FillingStyle
        {
            /// <summary>
            /// No fill is drawn; outlines still are.
            /// </summary>
            Transparent,
            /// <summary>
            /// Filled with FillColor through a solid brush.
            /// </summary>
            Solid,
            /// <summary>
            /// Filled with a hatch brush in FillHatchStyle, with LineColor as the pattern colour
            /// and FillColor as the background.
            /// </summary>
            Hatch,
            /// <summary>
            /// Filled with FillColor like Solid.
            /// </summary>
            Custom
        }

        float lineWith = 1f;
        Color lineColor = Color.Black;
        /// <summary>
        /// Defaults to DashStyle.Solid, the enum's zero value.
        /// </summary>
        DashStyle lineDashStyle;
        /// <summary>
        /// Defaults to Transparent, the first enum member, unless a constructor that takes a fill
        /// colour sets it.
        /// </summary>
        FillingStyle fillStyle;
        Color fillColor = Color.White;
        /// <summary>
        /// Used only when FillStyle is Hatch; defaults to Cross.
        /// </summary>
        HatchStyle fillHatchStyle = HatchStyle.Cross;
        /// <summary>
        /// Circle radius in pixels for point objects; DrawPoint draws a circle 2 × radius across,
        /// so 10 pixels by default.
        /// </summary>
        int radius = 5;

        /// <summary>
        /// When true, the painter draws a 6-pixel square at each vertex.
        /// </summary>
        bool showNode = false;

        //-------------------------------------
        public GeoLayerAppearance()
        {
        }

        //-------------------------------------
        public GeoLayerAppearance(bool visible, float lineWith, Color lineColor)
        {
            this.lineWith = lineWith;
            this.lineColor = lineColor;
        }

        //-------------------------------------
        public GeoLayerAppearance(bool visible, float lineWith, Color lineColor, DashStyle lineDashStyle)
            : this( visible, lineWith, lineColor)
        {
            this.lineDashStyle = lineDashStyle;
        }

        //-------------------------------------
        public GeoLayerAppearance(bool visible, float lineWith, Color lineColor, DashStyle lineDashStyle, Color fillColor)
            : this(visible, lineWith, lineColor, lineDashStyle)
        {
            // Passing a fill colour without a style implies a Solid fill.
            this.fillStyle = FillingStyle.Solid;
            this.fillColor = fillColor;
        }

        //-------------------------------------
        public GeoLayerAppearance(bool visible, float lineWith, Color lineColor, DashStyle lineDashStyle, FillingStyle fillStyle, Color fillColor, HatchStyle fillHatchStyle)
            : this(visible, lineWith, lineColor, lineDashStyle)
        {
            // The full constructor takes the fill style as given, Transparent and Custom included.
            this.fillStyle = fillStyle;
            this.fillColor = fillColor;
            this.fillHatchStyle = fillHatchStyle;
        }

        //-------------------------------------
        public float LineWidth
        {
            get
            {
                return lineWith;
            }
            set
            {
                this.lineWith = value;
            }
        }

        //-------------------------------------
        [XmlIgnore]
        public Color LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                lineColor = value;
            }
        }

        //-------------------------------------
        public int LineColorAlpha
        {
            get
            {
                return this.lineColor.A;
            }
            set
            {
                // Each channel setter rebuilds the colour with Color.FromArgb from the new value
                // and the three current channels; setting red to 128 on opaque black gives A=255,
                // R=128, G=0, B=0. Values outside 0 to 255 make FromArgb throw ArgumentException.
                this.lineColor = Color.FromArgb(value, this.lineColor.R, this.lineColor.G, this.lineColor.B);
            }
        }

        //-------------------------------------
        public int LineColorRed
        {
            get
            {
                return this.lineColor.R;
            }
            set
            {
                this.lineColor = Color.FromArgb(this.lineColor.A, value, this.lineColor.G, this.lineColor.B);
            }
        }

        //-------------------------------------
        public int LineColorGreen
        {
            get
            {
                return this.lineColor.G;
            }
            set
            {
                this.lineColor = Color.FromArgb(this.lineColor.A, this.lineColor.R, value, this.lineColor.B);
            }
        }

        //-------------------------------------
        public int LineColorBlue
        {
            get
            {
                return this.lineColor.B;
            }
            set
            {
                this.lineColor = Color.FromArgb(this.lineColor.A, this.lineColor.R, this.lineColor.G, value);
            }
        }

        //-------------------------------------
        public DashStyle LineDashStyle
        {
            get
            {
                return lineDashStyle;
            }
            set
            {
                this.lineDashStyle = value;
            }
        }

        //-------------------------------------
        public FillingStyle FillStyle
        {
            get
            {
                return this.fillStyle;
            }
            set
            {
                this.fillStyle = value;
            }
        }

        //-------------------------------------
        [XmlIgnore]
        public Color FillColor
        {
            get
            {
                return this.fillColor;
            }
            set
            {
                this.fillColor = value;
            }
        }

        //-------------------------------------
        public int FillColorAlpha
        {
            get
            {
                return this.fillColor.A;
            }
            set
            {
                // Same channel rebuild as the line colour setters, applied to the fill colour.
                this.fillColor = Color.FromArgb(value, this.fillColor.R, this.fillColor.G, this.fillColor.B);
            }
        }

        //-------------------------------------
        public int FillColorRed
        {
            get
            {
                return this.fillColor.R;
            }
            set
            {
                this.fillColor = Color.FromArgb(this.fillColor.A, value, this.fillColor.G, this.fillColor.B);
            }
        }

        //-------------------------------------
        public int FillColorGreen
        {
            get
            {
                return this.fillColor.G;
            }
            set
            {
                this.fillColor = Color.FromArgb(this.fillColor.A, this.fillColor.R, value, this.fillColor.B);
            }
        }

        //-------------------------------------
        public int FillColorBlue
        {
            get
            {
                return this.fillColor.B;
            }
            set
            {
                this.fillColor = Color.FromArgb(this.fillColor.A, this.fillColor.R, this.fillColor.G, value);
            }
        }

        //-------------------------------------
        public HatchStyle FillHatchStyle
        {
            get
            {
                return this.fillHatchStyle;
            }
            set
            {
                this.fillHatchStyle = value;
            }
        }

        //-------------------------------------
        public int Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                this.radius = value;
            }
        }

        //-------------------------------------
        public bool ShowNode
        {
            get
            {
                return this.showNode;
            }
            set
            {
                this.showNode = value;
            }
        }

		/// <summary>
		/// Appearance of the markers drawn at a line's first and last vertex; null means no
		/// markers.
		/// </summary>
		public GeoLayerAppearance EndLineAppearance { get; set; }
		/// <summary>
		/// Serialized as a Labels element holding one LabelAppearance element per entry; the list
		/// is null until assigned.
		/// </summary>
		[XmlArray("Labels")]
        [XmlArrayItem("LabelAppearance")]
        public List<GeoLabelAppearance> Labels{get; set;}

        
    }
}
