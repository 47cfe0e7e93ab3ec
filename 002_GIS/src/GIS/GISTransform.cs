/*
 * Holds the mapping between map coordinates and control pixels as a forward matrix, its inverse
 * and the bounding box they were built from. CreateTransformation rebuilds all three at once from
 * a box and a window size. Forward methods turn map points into pixels for drawing, and inverse
 * methods turn pixels back into map points for mouse input. The point and array methods change
 * their arguments in place.
 */
using System.Drawing;
using Geometries;

namespace GIS
{
    public class GISTransform
    {
        private GeoRectangle boundingBox = new GeoRectangle();

        private GeoMatrix transform = new GeoMatrix();
        private GeoMatrix invertTransform = new GeoMatrix();

        /// <summary>
        /// This field is not read; the point methods work on the arrays they are given.
        /// </summary>
        PointD[] points = new PointD[1];
        //-------------------------------------
        public bool CreateTransformation(GeoRectangle boundingBox, Size windowSize)
        {
            // Returns false and keeps the previous box and matrices when the box is null, the
            // window has a zero side, or the matrix cannot be inverted.
            if (boundingBox == null)
            {
                return false;
            }
            if (windowSize.Width == 0 || windowSize.Height == 0)
            {
                return false;
            }

            // CorrectRatio works on a new rectangle, so the caller's rectangle is not adjusted.
            GeoRectangle r = new GeoRectangle(boundingBox);
            r.CorrectRatio(windowSize);

            GeoMatrix matrix = new GeoMatrix();

            // The origin is the box's upper-left corner (Xmin, Ymax). The scale is in pixels per
            // map unit, negative in Y because pixel rows grow downward; a 400×300 window over an
            // 800×600 box gives 0.5 and -0.5.
            matrix.Translate(-r.Xmin, -r.Ymax);
            matrix.Scale(((double)windowSize.Width) / r.Width, ((double)-windowSize.Height) / r.Height);
            
            if (!matrix.IsInvertible)
            {
                return false;
            }
            // Box, forward matrix and inverse are replaced together and only on success, so they
            // describe the same mapping.
            this.boundingBox = r;
            this.transform = matrix;
            // The inverse is made from a clone so inverting it leaves the forward matrix
            // unchanged.
            this.invertTransform = transform.Clone();
            this.invertTransform.Invert();
            return true;
        }

        
        //-------------------------------------
        public void TransformPoint(ref PointD point)
        {
            this.transform.TransformPoint(ref point);
        }

        //-------------------------------------
        public void TransformPoint(ref PointF point)
        {
            transform.TransformPoint(ref point);
        }

        //-------------------------------------
        public void TransformSize(ref SizeF size)
        {
            transform.TransformSize(ref size);
        }

        //-------------------------------------
        public void TransformPoints(PointD[] points)
        {
            this.transform.TransformPoints(points);
        }

        //-------------------------------------
        public void InvertTransformPoint(ref PointD point)
        {
            this.invertTransform.TransformPoint(ref point);
        }

        //-------------------------------------
        public void InvertTransformPoint(ref PointF point)
        {
            invertTransform.TransformPoint(ref point);
        }

        //-------------------------------------
        public void InvertTransformSize(ref SizeF size)
        {
            invertTransform.TransformSize(ref size);
        }

        //-------------------------------------
        public void InvertTransformPoints(PointD[] points)
        {
            this.invertTransform.TransformPoints(points);
        }

        //-------------------------------------
        public GeoRectangle BoundingBox
        {
            get
            {
                return boundingBox;
            }
        }

        //-------------------------------------
        public GeoMatrix Transform
        {
            get
            {
                return this.transform;
            }
        }

        //-------------------------------------
        public GeoMatrix InvertTransform
        {
            get
            {
                return this.invertTransform;
            }
        }
    }
}
