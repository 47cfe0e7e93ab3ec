namespace Shape
{
	public class ShpPolygon : ShpPolyLine
	{
		/// <summary>
		/// Create a new polygon with specified parameters
		/// </summary>
		public ShpPolygon( double[] box, int numParts, int numPoints, int[] parts, ShpPoint[] points ) : base( box, numParts, numPoints, parts, points ) {
			// Overrides the PolyLine type set by the base constructor; the data layout is the
			// same.
			SetType( ShapeTypes.Polygon );
		}
	}
}
