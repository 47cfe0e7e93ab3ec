using Geometries;

namespace Shape
{
	/// <summary>
	/// PointD is a struct, so the field is already zero; the default constructor sets it to zero
	/// again.
	/// </summary>
	public class ShpPoint : ShpObject
	{
		// 2D point
		private PointD point;

		/// <summary>
		/// Creates an empty (x = 0, y = 0) shp point
		/// </summary>
		public ShpPoint() : base(ShapeTypes.Point) 
		{
			point.X = 0;
			point.Y = 0;
		}

		public ShpPoint(double x, double y) : base(ShapeTypes.Point) 
		{
			point.X = x;
			point.Y = y;
		}

		public double X 
		{
			get { return point.X; }
			set { point.X = value; }
		}

		public double Y 
		{
			get { return point.Y; }
			set { point.Y = value; }
		}
	}
}
