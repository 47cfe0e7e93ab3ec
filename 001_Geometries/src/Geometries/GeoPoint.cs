/*
 * Wraps a single location; X and Y read the first point in the list, so the list must hold at
 * least one point.
 */
using System.Collections.Generic;

namespace Geometries
{
	public class GeoPoint : GeoObject
	{
		public GeoPoint() : base(GeoTypes.Point)
		{

		}

		public GeoPoint(PointD point) : base(GeoTypes.Point)
		{
			Points.Add(point);
		}

		public GeoPoint(List<PointD> points) : base(GeoTypes.Point, points)
		{

		}

		public double X
		{
			get { return Points[0].X; }
		}

		public double Y
		{
			get { return Points[0].Y; }
		}
	}
}
