using System;
using System.Drawing;

namespace Geometries {
	/// <summary>
	/// Row-vector affine matrix: a point (x, y) maps to (x*m0 + y*m2 + m4, x*m1 + y*m3 + m5).
	/// </summary>
	public class GeoMatrix {

		// matrix elements
		//   | m[0] m[1] 0 |
		//   | m[2] m[3] 0 |
		//   | m[4] m[5] 1 |
		private double[] m = new double[] { 1, 0, 0, 1, 0, 0 };

		/// <summary>
		/// Creates a matrix with 1, 0, 0, 1, 0 and 0 elements 
		/// </summary>
		public GeoMatrix( ) : this( 1, 0, 0, 1, 0, 0 ) { }

		/// <summary>
		/// Creates a <see cref="GeoMatrix"/> that represents a transformation.
		/// </summary>
		/// <param name="m11">The value in the first row and first column of the new matrix</param>
		/// <param name="m12">The value in the first row and second column of the new matrix</param>
		/// <param name="m21">The value in the second row and first column of the new matrix</param>
		/// <param name="m22">The value in the second row and second column of the new matrix</param>
		/// <param name="dx">The value in the third row and first column of the new matrix</param>
		/// <param name="dy">The value in the third row and second column of the new matrix</param>
		public GeoMatrix( double m11, double m12, double m21, double m22, double dx, double dy ) {
			m[0] = m11;
			m[1] = m12;
			m[2] = m21;
			m[3] = m22;
			m[4] = dx;
			m[5] = dy;
		}

		/// <summary>
		/// Creates a copy of this <see cref="GeoMatrix"/> object.
		/// </summary>
		public GeoMatrix Clone( ) {
			return new GeoMatrix( m[0], m[1], m[2], m[3], m[4], m[5] );
		}

		/// <summary>
		/// Resets this matrix to the identity matrix, it has no effect on a matrix already identity.
		/// </summary>
		public void Reset( ) {
			m[0] = 1;
			m[1] = 0;
			m[2] = 0;
			m[3] = 1;
			m[4] = 0;
			m[5] = 0;
		}

		/// <summary>
		/// Multiplies this matrix by the supplied <see cref="GeoMatrix"/> and stores the result in this matrix.
		/// </summary>
		/// <remarks>
		/// Keep in mind the order of the transformations, for example, if this matrix is M1 and the supplied matrix is M2, after the
		/// multiplication this matrix will act as the composite matrix M1*M2. The composite matrix first applies M1's transformation and then M2's transformation.
		/// </remarks>
		/// <param name="matrix">Source <see cref="GeoMatrix"/> object</param>
		public void Multiply( GeoMatrix matrix ) {
			// The result goes into a copy because every element reads the old values of m; writing
			// into m directly would corrupt later terms.
			double[] res = ( double[] )m.Clone( );

			res[0] = m[0] * matrix.m[0] + m[1] * matrix.m[2];
			res[1] = m[0] * matrix.m[1] + m[1] * matrix.m[3];

			res[2] = m[2] * matrix.m[0] + m[3] * matrix.m[2];
			res[3] = m[2] * matrix.m[1] + m[3] * matrix.m[3];

			// The offset row takes this matrix's offset through the supplied matrix and then adds
			// that matrix's offset, so this transform is applied first.
			res[4] = m[4] * matrix.m[0] + m[5] * matrix.m[2] + matrix.m[4];
			res[5] = m[4] * matrix.m[1] + m[5] * matrix.m[3] + matrix.m[5];

			res.CopyTo( m, 0 );
		}

		/// <summary>
		/// Applies the specified rotation to the transformation matrix of this <see cref="GeoMatrix"/> by appending the rotation.
		/// </summary>
		/// <param name="angle">Angle of rotation, specified in radians</param>
		public void Rotate( double angle ) {
			double sin = Math.Sin( angle );
			double cos = Math.Cos( angle );

			// Appended after the current transform; with angle pi/2 the point (1, 0) maps to (0,
			// 1).
			GeoMatrix matrix = new GeoMatrix( cos, sin, -sin, cos, 0, 0 );
			this.Multiply( matrix );
		}

		/// <summary>
		/// Applies the specified scaling operation to the transformation matrix of this <see cref="GeoMatrix"/> by appending the scaling operation.
		/// </summary>
		/// <param name="scaleX">Horizontal scale factor</param>
		/// <param name="scaleY">Vertical scale factor</param>
		public void Scale( double scaleX, double scaleY ) {
			GeoMatrix matrix = new GeoMatrix( scaleX, 0, 0, scaleY, 0, 0 );
			this.Multiply( matrix );
		}

		/// <summary>
		/// Applies the specified translation vector to the transformation matrix of this <see cref="GeoMatrix"/> by appending the translation.
		/// </summary>
		/// <param name="offsetX">offset along x-axis</param>
		/// <param name="offsetY">offset along y-axis</param>
		public void Translate( double offsetX, double offsetY ) {
			// Appended, so the offset is applied after any rotation or scale already in the matrix
			// and is not itself rotated or scaled.
			GeoMatrix matrix = new GeoMatrix( 1, 0, 0, 1, offsetX, offsetY );
			this.Multiply( matrix );
		}

		/// <summary>
		/// Multiplies geometry points by this <see cref="GeoMatrix"/> object.
		/// </summary>
		/// <param name="points">Geometry points to transform</param>
		public void TransformPoints( PointD[] points ) {
			double[] vector = new double[3];

			for ( int i = 0; i < points.Length; i++ ) {
				vector[0] = points[i].X;
				vector[1] = points[i].Y;
				vector[2] = 1;

				// The points are changed in place in the caller's array; nothing is returned.
				points[i].X = vector[0] * m[0] + vector[1] * m[2] + vector[2] * m[4];
				points[i].Y = vector[0] * m[1] + vector[1] * m[3] + vector[2] * m[5];
			}
		}

		/// <summary>
		/// Multiplies this point by this <see cref="GeoMatrix"/> object.
		/// </summary>
		/// <param name="point">Geometry point to transform</param>
		public void TransformPoint( ref PointD point ) {
			double[] vector = new double[3];

			vector[0] = point.X;
			vector[1] = point.Y;
			vector[2] = 1;

			point.X = vector[0] * m[0] + vector[1] * m[2] + vector[2] * m[4];
			point.Y = vector[0] * m[1] + vector[1] * m[3] + vector[2] * m[5];
		}

		/// <summary>
		/// Multiplies this point by this <see cref="GeoMatrix"/> object.
		/// </summary>
		/// <param name="point">System's point to transform</param>
		public void TransformPoint( ref PointF point ) {
			double[] vector = new double[3];

			vector[0] = point.X;
			vector[1] = point.Y;
			vector[2] = 1;

			// Computed in double and narrowed to float, so large map coordinates lose precision
			// here.
			point.X = ( float ) ( vector[0] * m[0] + vector[1] * m[2] + vector[2] * m[4] );
			point.Y = ( float ) ( vector[0] * m[1] + vector[1] * m[3] + vector[2] * m[5] );
		}

		/// <summary>
		/// Multiplies this size by this <see cref="GeoMatrix"/> object.
		/// </summary>
		/// <param name="size">Size to transform</param>
		public void TransformSize( ref SizeF size ) {
			// Sizes ignore the translation row, so only rotation and scale affect them.
			double[] vector = new double[2];

			vector[0] = size.Width;
			vector[1] = size.Height;

			size.Width = ( float ) ( vector[0] * m[0] + vector[1] * m[2] );
			size.Height = ( float ) ( vector[0] * m[1] + vector[1] * m[3] );
		}

		/// <summary>
		/// Gets an array of floating-point values that represent the elements of this <see cref="GeoMatrix"/> object.
		/// </summary>
		public double[] Elements {
			// Returns the live array, so writes through it change this matrix.
			get { return m; }
		}

		/// <summary>
		/// Gets the horizontal translation value (the 31st element) of this <see cref="GeoMatrix"/> object.
		/// </summary>
		public double OffsetX {
			get { return m[4]; }
		}

		/// <summary>
		/// Gets the vertical translation value (the 32nd element) of this <see cref="GeoMatrix"/> object.
		/// </summary>
		public double OffsetY {
			get { return m[5]; }
		}

		/// <summary>
		/// Indicates whether this <see cref="GeoMatrix"/> object is invertible.
		/// </summary>
		public bool IsInvertible {
			get {
				// The determinant of the 2x2 part; translation does not affect invertibility.
				double det = m[0] * m[3] - m[1] * m[2];

				// Exact comparison, so a nearly singular matrix still counts as invertible.
				if ( det != 0 ) {
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Inverts this <see cref="GeoMatrix"/> object.
		/// </summary>
		public void Invert( ) {
			double det = m[0] * m[3] - m[1] * m[2];

			// A singular matrix is left unchanged without any error, so callers must check
			// IsInvertible first.
			if ( det == 0 ) {
				return;
			}

			double detInv = 1 / det;

			double[] res = ( double[] )m.Clone( );

			res[0] = m[3] * detInv;
			res[1] = -m[1] * detInv;

			res[2] = -m[2] * detInv;
			res[3] = m[0] * detInv;

			// The new offset is minus the old offset mapped through the inverted 2x2 part, so a
			// point maps back to where it started.
			res[4] = ( m[2] * m[5] - m[3] * m[4] ) * detInv;
			res[5] = ( m[1] * m[4] - m[0] * m[5] ) * detInv;

			res.CopyTo( m, 0 );
		}
	}
}
