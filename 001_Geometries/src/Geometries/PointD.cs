namespace Geometries {
	/// <summary>
	/// Represents point
	/// </summary>
	public struct PointD {
		/// <summary>
		/// A mutable struct, so setting X or Y on a copy leaves the original unchanged; arrays of
		/// PointD can be changed in place.
		/// </summary>
		private double x;
		private double y;

		/// <summary>
		/// Creates geometry point with specified coordinates
		/// </summary>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		public PointD( double x, double y ) {
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// X coordinate
		/// </summary>
		public double X {
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Y coordinate
		/// </summary>
		public double Y {
			get { return y; }
			set { y = value; }
		}
	}
}
