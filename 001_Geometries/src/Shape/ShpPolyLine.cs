/*
 * Stores a polyline as a bounding box, part and point counts, a part array and a point array. The
 * constructor keeps a given box as is and otherwise computes one from the points; the setters
 * later replace fields without recomputing the box.
 */
namespace Shape
{
	public class ShpPolyLine : ShpObject
	{
		private int numParts;
		private int numPoints;
		private int[] parts;
		private ShpPoint[] points;

		private void CalculateBoundingBox(int numPoints, ShpPoint[] points, double[] box)
		{
			if (numPoints == 0)
			{
				box[0] = 0;
				box[1] = 0;
				box[2] = 0;
				box[3] = 0;

				return;
			}

			// Box layout is min X, min Y, max X, max Y, seeded from the first point and widened by
			// each of the first numPoints points; for example (2,5), (-1,3), (4,0) give -1, 0, 4,
			// 5, and zero points give all zeros.
			box[0] = points[0].X;
			box[1] = points[0].Y;
			box[2] = points[0].X;
			box[3] = points[0].Y;

			for (int i = 1; i < numPoints; i++)
			{
				if (box[0] > points[i].X)
				{
					box[0] = points[i].X;
				}
				if (box[1] > points[i].Y)
				{
					box[1] = points[i].Y;
				}

				if (box[2] < points[i].X)
				{
					box[2] = points[i].X;
				}
				if (box[3] < points[i].Y)
				{
					box[3] = points[i].Y;
				}
			}
		}

		// bounding rectangle
		private double[] box = new double[4];

		/// <summary>
		/// Create a new polyline with specified parameters
		/// </summary>
		public ShpPolyLine(double[] box, int numParts, int numPoints, int[] parts, ShpPoint[] points) : base(ShapeTypes.PolyLine)
		{
			// bounding box
			if (box != null)
				this.box = box;
			else
				CalculateBoundingBox(numPoints, points, this.box);

			this.numParts = numParts;
			this.numPoints = numPoints;
			this.parts = parts;
			this.points = points;
		}

		public double[] Box
		{
			get { return box; }
			set { box = value; }
		}

		public int NumParts
		{
			get { return numParts; }
			set { numParts = value; }
		}

		public int NumPoints
		{
			get { return numPoints; }
			set { numPoints = value; }
		}

		public int[] Parts
		{
			get { return parts;}
			set { parts = value; }
		}

		public ShpPoint[] Points
		{
			get { return points; }
			set { points = value; }
		}
	}
}
