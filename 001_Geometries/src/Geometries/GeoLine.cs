/*
 * Treats the points as an open chain: segments join each point to the next, and the perimeter sums
 * their lengths, with no segment from the last point back to the first.
 */
using System;
using System.Collections.Generic;

namespace Geometries
{
	public class GeoLine : GeoObject
	{
		public GeoLine() : base(GeoTypes.Line)
		{

		}

		public GeoLine(List<PointD> points) : base(GeoTypes.Line, points)
		{

		}

		public override List<GeoSegment> GetListOfSegments()
		{
			List<GeoSegment> list = new List<GeoSegment>();

			// fill segments
			if ((Points != null) && (Points.Count > 1))
			{
				int i = Points.Count;
				for (int j = 1; j < i; j++)
				{
					list.Add(new GeoSegment(Points[j - 1], Points[j]));
				}
			}

			return list;
		}

		/// <summary>
		/// Example: (0,0), (3,4), (3,10) gives 5 + 6 = 11; a null list or fewer than two points
		/// gives 0.
		/// </summary>
		public override double GetPerimeter()
		{
			double perimeter = 0;

			if ((Points != null) && (Points.Count > 1)) {
				int i = Points.Count;

				for (int j = 1; j < i; j++) {
					double distX = Points[j].X - Points[j - 1].X;
					double distY = Points[j].Y - Points[j - 1].Y;
					perimeter += Math.Sqrt((distX * distX) + (distY * distY));
				}
			}

			return perimeter;
		}
	}
}
