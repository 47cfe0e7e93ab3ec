/*
 * Builds an open chain from the points in order: each segment joins a point to its successor, and
 * the perimeter is the sum of those segment lengths, without closing back to the start.
 */
using System;
using System.Collections.Generic;

namespace Geometries
{
	public class GeoPolyline : GeoObject
	{
		public GeoPolyline() : base(GeoTypes.Polyline)
		{

		}

		public GeoPolyline(List<PointD> points) : base(GeoTypes.Polyline, points)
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

		public override double GetPerimeter()
		{
			double perimeter = 0;

			if ((Points != null) && (Points.Count > 1)) {
				int i = Points.Count;

				// Example: (0,0), (0,2), (2,2) gives 2 + 2 = 4; fewer than two points gives 0.
				for ( int j = 1; j < i; j++ ) {
					double distX = Points[ j ].X - Points[ j - 1 ].X;
					double distY = Points[ j ].Y - Points[ j - 1 ].Y;
					perimeter += Math.Sqrt( ( distX * distX ) + ( distY * distY ) );

				}
			}

			return perimeter;
		}
	}
}
