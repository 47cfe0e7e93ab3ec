/*
 * Represents one straight piece between two points held as the first and second entries of the
 * point list; the segment list it returns contains this same instance, and its perimeter is its
 * length.
 */
using System;
using System.Collections.Generic;

namespace Geometries
{
	/// <summary>
	/// Represents 2D segment geometry class
	/// </summary>
	public class GeoSegment : GeoObject
	{
		/// <summary>
		/// Creates a segment between two points
		/// </summary>
		public GeoSegment(PointD point1, PointD point2) : base(GeoTypes.Segment)
		{
			this.Points.Add(point1);
			this.Points.Add(point2);
		}

		public GeoSegment(double x1, double y1, double x2, double y2) : base(GeoTypes.Segment)
		{
			this.Points.Add(new PointD(x1, y1));
			this.Points.Add(new PointD(x2, y2));
		}

		public override List<GeoSegment> GetListOfSegments()
		{
			List<GeoSegment> list = new List<GeoSegment>();
			list.Add(this);
			return list;
		}

		public override double GetPerimeter()
		{
			double distX, distY;
			distX = Points[0].X - Points[1].X;
			distY = Points[0].Y - Points[1].Y;
			// Example: (0,0) to (3,4) gives 5.
			return Math.Sqrt((distX * distX) + (distY * distY));
		}
	}
}
