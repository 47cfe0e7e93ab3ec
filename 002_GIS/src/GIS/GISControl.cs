/*
 * Windows Forms control that shows a map area and lets the user pan, zoom and resize it. The
 * visible area is held by a GISTransform that maps map coordinates to pixels. Every navigation
 * step builds a new rectangle in map coordinates and passes it to SetBoundingBox, which rebuilds
 * the transform and raises MapExtentChanged and then ScaleChanged. The mouse handlers turn pointer
 * pixels back into map coordinates through the inverse transform. Painting here draws only the
 * legend, and Draw is virtual so a subclass can add more.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Geometries;
using Geometries.Visualization;

namespace GIS
{
    public class GISControl : UserControl
    {
        private GeoRectangle boundingBox = new GeoRectangle();
        
        private GISTransform transform = new GISTransform();
        private GeoLayerPainter geoLayerPainter = new GeoLayerPainter();
        /// <summary>
        /// Map coordinates of the pointer at the last pan step, so each move pans by the distance
        /// since the previous step.
        /// </summary>
        private PointD currPoint = new PointD();
        /// <summary>
        /// Set by a left press and cleared by the release of any button; MouseMove pans only while
        /// it is set.
        /// </summary>
        private bool isLeftMouseClicked = false;
        private Legend legend = new Legend();

        private System.ComponentModel.IContainer components = null;

        //------
        public event EventHandler ScaleChanged;
        public event EventHandler MapExtentChanged;
   
        /// <summary>
        /// Zoom step for each wheel notch; 0.7071 squared is about 0.5, so two steps compound to a
        /// factor of about one half.
        /// </summary>
        private double zoomFactor = 0.7071;
        /// <summary>
        /// Rubber-band rectangle in client pixels, anchored at the right-button press; its width
        /// and height go negative when the drag runs up or left.
        /// </summary>
        private Rectangle zoomRectangle = new Rectangle();

        //-------------------------------------
        public GISControl()
        {
            InitializeComponent();
        }
        

        #region GISControl methods
        //-------------------------------------
        private void GISControl_Paint(object sender, PaintEventArgs e)
        {
            Draw(e);
        }

        //-------------------------------------
        protected virtual void Draw(PaintEventArgs e)
        {
            legend.Draw(this, e.Graphics);
        }

        //-------------------------------------
        public void ZoomIn()
        {
            GeoRectangle r = BoundingBox;
            // Zooming in stops once the visible width is 0.01 map units or less.
            if (r.Width > 0.01)
            {
                r.Scale(zoomFactor);
                SetBoundingBox(r);
            }
        }

        //-------------------------------------
        public void ZoomOut()
        {
            GeoRectangle r = BoundingBox;
            // Zooming out stops at a width of 10000000 map units; the factor 1/0.7071, about
            // 1.4142, is the reciprocal of the zoom-in step.
            if (r.Width < 10000000)
            {                
                r.Scale(1/zoomFactor);
                SetBoundingBox(r);
            }
        }

        //-------------------------------------
        public GeoRectangle BoundingBox
        {
            get
            {
                // Returns the ratio-corrected copy stored by CreateTransformation, not necessarily
                // the rectangle last passed to SetBoundingBox.
                return this.transform.BoundingBox;
            }
        }

        //-------------------------------------
        public void SetBoundingBox(GeoRectangle boundingBox)
        {
            // If CreateTransformation returns false (null box, zero-sized control or
            // non-invertible matrix), the previous transform stays in place; the events below are
            // raised either way.
            this.transform.CreateTransformation(boundingBox, this.Size);
            if (MapExtentChanged != null)
            {
                MapExtentChanged(this, EventArgs.Empty);
            }

            if (ScaleChanged != null)
            {
                ScaleChanged(this, EventArgs.Empty);
            }
        }

        //-------------------------------------
        public GISTransform Transform
        {
            get
            {
                return this.transform;
            }
        }

        //-------------------------------------
        public Legend Legend
        {
            get
            {
                return legend;
            }
        }
        #endregion

        #region GISControl mouse events
        //-------------------------------------
        private void GISControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                this.ZoomIn();
                this.Invalidate();
            }
            else if (e.Delta < 0)
            {
                this.ZoomOut();
                this.Invalidate();
            }
        }
        
        //-------------------------------------
        private void GISControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isLeftMouseClicked = true;
                // The press point is kept in map coordinates, so later moves compare map positions
                // rather than pixels.
                currPoint = new PointD(e.Location.X, e.Location.Y);
                this.transform.InvertTransformPoint(ref currPoint);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.zoomRectangle = new Rectangle(e.Location, new Size(0, 0));
            }
        }

        //-------------------------------------
        private void GISControl_MouseUp(object sender, MouseEventArgs e)
        {
            isLeftMouseClicked = false;
            // A zero-sized rectangle at the client origin counts as empty and ends the gesture
            // without zooming or repainting.
            if (e.Button == MouseButtons.Right && !zoomRectangle.IsEmpty)
            {
                // A drag under 10 pixels on both axes only repaints: 5×8 is ignored, while 5×12
                // zooms.
                if (Math.Abs(zoomRectangle.Width) >= 10 || Math.Abs(zoomRectangle.Height) >= 10)
                {
                    PointD[] points = 
                    {
                        new PointD(zoomRectangle.Left, zoomRectangle.Top), 
                        new PointD(zoomRectangle.Right, zoomRectangle.Bottom)
                    };
                    transform.InvertTransformPoints(points);
                    GeoRectangle r = new GeoRectangle(points[0], points[1]);
                    // The drag may run up or left, and pixel Y grows downward while map Y grows
                    // upward, so points[0] need not be the minimum corner.
                    r.Normalize();

                    SetBoundingBox(r);
                }
                // Repainting clears the reversible rubber band left from the drag.
                this.Invalidate();
            }
        }
        
        //-------------------------------------
        private void GISControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (isLeftMouseClicked)
                {

                    PointD p = new PointD( e.Location.X, e.Location.Y);
                    this.transform.InvertTransformPoint(ref p);
                    // A fresh rectangle is built so Offset does not act on the box held by the
                    // transform.
                    GeoRectangle r = new GeoRectangle(this.BoundingBox.Xmin, this.BoundingBox.Ymin, this.BoundingBox.Width, this.BoundingBox.Height);

                    // Previous minus current map position makes the map follow the pointer; at 2
                    // map units per pixel, moving 10 pixels right gives p.X = currPoint.X + 20 and
                    // an X offset of -20.
                    double xOffset = currPoint.X - p.X;
                    double yOffset = currPoint.Y - p.Y;
                    r.Offset(xOffset, yOffset);

                    SetBoundingBox(r);
                    this.Invalidate();

                    // Recomputed with the new transform, so the next move is measured against the
                    // shifted map.
                    currPoint = new PointD(e.Location.X, e.Location.Y);
                    this.transform.InvertTransformPoint(ref currPoint);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Erase the old rectangle.
                Rectangle rectangle = zoomRectangle;
                // A drag up or left leaves a negative size; a start at (50,50) with the pointer at
                // (30,40) gives size (-20,-10), which becomes X=30, Y=40, 20×10.
                if (rectangle.Width < 0)
                {
                    rectangle.X = rectangle.Right;
                    rectangle.Width = -rectangle.Width;
                }
                if (rectangle.Height < 0)
                {
                    rectangle.Y = rectangle.Bottom;
                    rectangle.Height = -rectangle.Height;
                }
                // FillReversibleRectangle takes screen coordinates, and filling the same area a
                // second time restores the pixels, which is how the previous band disappears.
                rectangle.Intersect(this.ClientRectangle);
                rectangle = this.RectangleToScreen(rectangle);
                ControlPaint.FillReversibleRectangle(rectangle, System.Drawing.Color.Black);

                // Calculate the point and dimensions for the new
                // rectangle.
                zoomRectangle = new Rectangle(zoomRectangle.Location,
                    new Size(e.Location.X - zoomRectangle.Location.X,
                    e.Location.Y - zoomRectangle.Location.Y));

                // Draw the new rectangle by calling DrawReversibleRectangle
                // again.
                rectangle = zoomRectangle;
                // Same flip, clip and screen conversion, applied to the updated rectangle.
                if (rectangle.Width < 0)
                {
                    rectangle.X = rectangle.Right;
                    rectangle.Width = -rectangle.Width;
                }
                if (rectangle.Height < 0)
                {
                    rectangle.Y = rectangle.Bottom;
                    rectangle.Height = -rectangle.Height;
                }
                rectangle.Intersect(this.ClientRectangle);
                rectangle = this.RectangleToScreen(rectangle);
                ControlPaint.FillReversibleRectangle(rectangle, System.Drawing.Color.Black);
            }
        }

        //-------------------------------------
        private void GISControl_Resize(object sender, EventArgs e)
        {
            GISControl gisControl = (GISControl)sender;
            GeoRectangle boundingBox = gisControl.BoundingBox;
            // The new pixel corners are mapped through the old transform, so the scale is kept and
            // a larger control shows more map; 200 pixels showing 400 units, widened to 300
            // pixels, show 600 units.
            PointD minPoint = new PointD(0, 0);
            this.transform.InvertTransformPoint(ref minPoint);
            PointD maxPoint = new PointD(this.Size.Width, this.Size.Height);
            this.transform.InvertTransformPoint(ref maxPoint);
            GeoRectangle r = new GeoRectangle(minPoint, maxPoint);
            // Pixel (0,0) maps to the top of the map, which has the larger Y value, so the corners
            // are reordered.
            r.Normalize();
            // The resized box is recentred on the previous box's centroid.
            r.Offset(boundingBox.Centroid.X - r.Centroid.X, boundingBox.Centroid.Y - r.Centroid.Y);

            gisControl.SetBoundingBox(r);
            gisControl.Invalidate();
        }
        #endregion

        #region Component Designer generated code
        //-------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //-------------------------------------
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GISControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.DoubleBuffered = true;
            this.Name = "GISControl";
            this.Size = new System.Drawing.Size(223, 215);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.GISControl_MouseWheel);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GISControl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GISControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GISControl_MouseDown);
            this.Resize += new System.EventHandler(this.GISControl_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GISControl_MouseUp);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
