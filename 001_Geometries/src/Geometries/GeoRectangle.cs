using System;
using System.Drawing;
using System.Collections.Generic;

namespace Geometries
{
	/// <summary>
	/// Represents rectangle geometry class
	/// </summary>
	public class GeoRectangle : GeoObject
	{
		/// <summary>
		/// Creates a zero-sized rectangle
		/// </summary>
		public GeoRectangle() : base(GeoTypes.Rectangle)
		{
			// Index 0 always holds the min corner and index 1 the max corner; every accessor below
			// relies on this.
			Points.Add(new PointD(0, 0));
			Points.Add(new PointD(0, 0));
		}

		/// <summary>
		/// Creates a copy of specified rectangle, or a zero-sized rectangle if none is specified
		/// </summary>
		/// <param name="rect">Source rectangle</param>
		public GeoRectangle(GeoRectangle rect) : base(GeoTypes.Rectangle)
		{
			if (rect != null)
			{
				Points.Add(new PointD(rect.Xmin, rect.Ymin));
				Points.Add(new PointD(rect.Xmax, rect.Ymax));
			}
			else
			{
				Points.Add(new PointD(0, 0));
				Points.Add(new PointD(0, 0));
			}
		}

		/// <summary>
		/// Creates a rectangle from specified double values
		/// </summary>
		/// <param name="x">Left</param>
		/// <param name="y">Top</param>
		/// <param name="width">Width</param>
		/// <param name="height">Height</param>
		/// <remarks>
		/// <para><i>If any of width and height is negative, the created rectangle will not satisfy rectangle rules.</i></para>
		/// <para><i>Call of Normalize method will create a valid rectangle.</i></para>
		/// </remarks>
		public GeoRectangle(double x, double y, double width, double height) : base(GeoTypes.Rectangle)
		{
			Points.Add(new PointD(x, y));
			// Negative width or height leaves the corners swapped until Normalize is called.
			Points.Add(new PointD(x + width, y + height));
		}

		/// <summary>
		/// Creates a rectangle from specified geoPoints
		/// </summary>
		/// <param name="point1">First point</param>
		/// <param name="point2">Second point</param>
		public GeoRectangle(PointD point1, PointD point2) : this(point1.X, point1.Y, point2.X - point1.X, point2.Y - point1.Y) { }

		public double Xmin
		{
			get { return Points[0].X; }
			set { Points[0] = new PointD(value, Points[0].Y); }
		}

		public double Ymin
		{
			get { return Points[0].Y; }
			set { Points[0] = new PointD(Points[0].X, value); }
		}

		public double Xmax
		{
			get { return Points[1].X; }
			set { Points[1] = new PointD(value, Points[1].Y); }
		}

		public double Ymax
		{
			get { return Points[1].Y; }
			set { Points[1] = new PointD(Points[1].X, value); }
		}

		public double Left
		{
			get { return Xmin; }
			set { Xmin = value; }
		}

		public double Top
		{
			get { return Ymin; }
			set { Ymin = value; }
		}

		public double Right
		{
			get { return Xmax; }
			set { Xmax = value; }
		}

		public double Bottom
		{
			get { return Ymax; }
			set { Ymax = value; }
		}

		public PointD Centroid
		{
			get { return new PointD((Xmax + Xmin) / 2, (Ymax + Ymin) / 2); }
		}

		public PointF CentroidF
		{
			get { return new PointF((float)((Xmax + Xmin) / 2), (float)((Ymax + Ymin) / 2)); }
		}

		public double Width
		{
			// Abs keeps Width and Height positive on an unnormalized rectangle, while GetArea and
			// GetPerimeter use signed differences.
			get { return Math.Abs(Xmax - Xmin); }
		}

		public double Height
		{
			get { return Math.Abs(Ymax - Ymin); }
		}

		/// <summary>
		/// Increases the size of the rectangle by specified value
		/// </summary>
		/// <param name="x">Value to inflate horizontally. You can use negative value to decerase the rectangle.</param>
		/// <param name="y">Value to inflate vertically. You can use negative value to decerase the rectangle.</param>
		public void Inflate(double x, double y)
		{
			// inflate rectangle
			Xmin -= x;
			Xmax += x;
			Ymin -= y;
			Ymax += y;
			// normalize the rectangle
			Normalize();
		}

		public void Inflate(PointD point )
		{
			Inflate(point.X, point.Y);
		}

		public void Offset(double x, double y)
		{
			Xmin += x;
			Xmax += x;
			Ymin += y;
			Ymax += y;
		}

		public void Offset(PointD point)
		{
			Offset(point.X, point.Y);
		}

		/// <summary>
		/// Scales about the centre; a scale of 2 on a 0..10 box gives -5..15.
		/// </summary>
		public void Scale(double scale)
		{
			PointD centPoint = Centroid;
			PointD wh = new PointD(Width, Height);
			wh.X *= scale;
			wh.Y *= scale;
			Xmin = centPoint.X - wh.X / 2;
			Xmax = centPoint.X + wh.X / 2;
			Ymin = centPoint.Y - wh.Y / 2;
			Ymax = centPoint.Y + wh.Y / 2;
		}
		
		/// <summary>
		/// Normalize rectangle
		/// </summary>
		public void Normalize( )
		{
			// check for XMin > XMax
			if ( Xmin > Xmax )
			{
				double tmp = Xmin;
				Xmin = Xmax;
				Xmax = tmp;
			}
			// check for YMin > YMax
			if ( Ymin > Ymax )
			{
				double tmp = Ymin;
				Ymin = Ymax;
				Ymax = tmp;
			}
		}

		/// <summary>
		/// Adjust rectangleaccording to specified screen ratio
		/// </summary>
		/// <param name="size">Size of screen</param>
		public void CorrectRatio(SizeF size)
		{
			CorrectRatio(size, CorrectAlignment.HorizontalCenter | CorrectAlignment.VerticalCenter);
		}

		public enum CorrectAlignment
		{
			HorizontalCenter = 1,
			VerticalCenter = 2,
			Top = 4,
			Bottom = 8,
			Left = 16,
			Right = 32
		};

		/// <summary>
		/// Adjust rectangleaccording to specified screen ratio
		/// </summary>
		/// <param name="size">Size of screen</param>
		/// <param name="align">Alignment for adjusted rectangle</param>
		public void CorrectRatio(SizeF size, CorrectAlignment align)
		{
			// A zero width or height screen would make the ratio divide by zero, so nothing is
			// changed.
			if ((size.Width == 0) || (size.Height == 0))
				return;

			// check if we need to adjust height
			double thisRatio = Width / Height;
			double ratio = size.Width / size.Height;
			if (thisRatio > ratio)
			{
				// Negative when the box is wider than the screen, so subtracting rr grows the
				// height. For a 20x10 box and a 1:1 screen, rr is -5 and y grows to 20.
				double rr = (Height - Width / ratio) / 2;

				// Top keeps Ymin and moves only Ymax; Bottom keeps Ymax. With both flags set, Top
				// wins.
				if ((align & CorrectAlignment.Top) != 0)
				{
					Ymax -= 2 * rr;
				}
				else if ((align & CorrectAlignment.Bottom) != 0)
				{
					Ymin += 2 * rr;
				}
				else
				{
					Ymin += rr;
					Ymax -= rr;
				}
			}
			else
			{
				double rr = (Width - ratio * Height) / 2;

				if ((align & CorrectAlignment.Left) != 0)
				{
					Xmax -= 2 * rr;
				}
				else if ((align & CorrectAlignment.Right) != 0)
				{
					Xmin += 2 * rr;
				}
				else
				{
					Xmin += rr;
					Xmax -= rr;
				}
			}
		}

		/// <summary>
		/// Extends source rectangle to include specified point
		/// </summary>
		/// <param name="x">Value to combine x with</param>
		/// <param name="y">Value to combine y with</param>
		public void Combine(double x, double y)
		{
			// combine
			if (x < Xmin)
				Xmin = x;
			else if (x > Xmax)
				Xmax = x;

			if (y < Ymin)
				Ymin = y;
			else if (y > Ymax)
				Ymax = y;
		}

		public void Combine(PointD point)
		{
			Combine(point.X, point.Y);
		}

		/// <summary>
		/// Combines source rectangle with specified one
		/// </summary>
		/// <param name="rectangle">Rectangle to combine with</param>
		public void Combine(GeoRectangle rectangle)
		{
			if (rectangle != null)
			{
				Xmin = Math.Min(Xmin, rectangle.Xmin);
				Ymin = Math.Min(Ymin, rectangle.Ymin);
				Xmax = Math.Max(Xmax, rectangle.Xmax);
				Ymax = Math.Max(Ymax, rectangle.Ymax);
			}
		}

		/// <summary>
		/// Determines whether source rectangle intersects with specified one 
		/// </summary>
		public bool IsIntersect( GeoRectangle rectangle ) {
			if (rectangle != null) {
				// Edges that touch count as intersecting, so the result may have zero width.
				if ((Xmin <= rectangle.Xmax) && (Xmax >= rectangle.Xmin) &&
					(Ymin <= rectangle.Ymax) && (Ymax >= rectangle.Ymin))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Intersects source rectangle with specified one
		/// </summary>
		/// <param name="rectangle">Rectangle to intersect with</param>
		public bool Intersect(GeoRectangle rectangle)
		{
			if (!IsIntersect(rectangle))
				return false;

			Xmin = Math.Max(Xmin, rectangle.Xmin);
			Xmax = Math.Min(Xmax, rectangle.Xmax);
			Ymin = Math.Max(Ymin, rectangle.Ymin);
			Ymax = Math.Min(Ymax, rectangle.Ymax);
			return true;
		}

		public override List<GeoSegment> GetListOfSegments() {
			List<GeoSegment> list = new List<GeoSegment>();

			// Corners go in order around the box and the last segment closes back to the first
			// corner.
			list.Add(new GeoSegment(Xmin, Ymin, Xmax, Ymin));
			list.Add(new GeoSegment(Xmax, Ymin, Xmax, Ymax));
			list.Add(new GeoSegment(Xmax, Ymax, Xmin, Ymax));
			list.Add(new GeoSegment(Xmin, Ymax, Xmin, Ymin));

			return list;
		}

		public override double GetArea()
		{
			return (Xmax - Xmin) * (Ymax - Ymin);
		}

		public override double GetPerimeter()
		{
			return (Xmax - Xmin) * 2 + (Ymax - Ymin) * 2;
		}
	}
}
