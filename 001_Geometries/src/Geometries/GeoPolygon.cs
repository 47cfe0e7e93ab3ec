/*
 * Models a polygon ring that can own nested islands and holes, each a polygon with its own
 * children. AddIsland and AddHole set the child's parent and append it, and the parent's lists are
 * what IsIsland and IsHole test. Area, bounding box, segments and perimeter each recurse into the
 * children.
 */
using System.Collections.Generic;

namespace Geometries
{
	/// <summary>
	/// Implements Polygon geometry algorithms.
	/// </summary>
	public class GeoPolygon : GeoObject
	{
		// parent polygon for a hole or an island
		private GeoPolygon parent = null;
		// list of polygon's islands
		private List<GeoPolygon> islands = new List<GeoPolygon>();
		// list of polygon's holes
		private List<GeoPolygon> holes = new List<GeoPolygon>();

		public GeoPolygon() : base(GeoTypes.Polygon)
		{

		}

		public GeoPolygon(List<PointD> points) : base(GeoTypes.Polygon, points)
		{

		}

		public GeoPolygon Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public List<GeoPolygon> Islands
		{
			get { return islands; }
		}

		public List<GeoPolygon> Holes
		{
			get { return holes; }
		}

		public void AddIsland(GeoPolygon island)
		{
			island.parent = this;
			Islands.Add(island);
		}

		public void AddHole( GeoPolygon hole ) {
			hole.parent = this;
			Holes.Add( hole );
		}

		public bool IsIsland {
			get {
				// A parent alone is not enough: the polygon counts as an island only if it is in
				// that parent's island list, so setting Parent directly gives false.
				if ( ( parent != null ) && ( parent.Islands.Contains( this ) ) ) {
					return true;
				}
				return false;
			}
		}

		public bool IsHole {
			get {
				if ( ( parent != null ) && ( parent.Holes.Contains( this ) ) ) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Calculate polygon area
		/// </summary>
		public double Area {
			get {
				double area = 0.0;
				int j = Points.Count - 1;

				for ( int i = 0; i < Points.Count; i++ ) 
				{
					// Shoelace sum over edges from the previous point j to point i, starting with
					// the closing edge; for the unit square (0,0),(1,0),(1,1),(0,1) only the last
					// term, -2, is nonzero, and the absolute half gives 1.
					area += ( Points[i].X - Points[j].X ) * ( Points[i].Y + Points[j].Y );
					j = i;
				}
				area = System.Math.Abs( area * 0.5 );

				//// add areas of islands and sub holes
				foreach ( GeoPolygon poly in Islands )
				{
					// Each child's area already includes its own children, so nested levels add or
					// subtract recursively.
					area += poly.Area;
				}
				foreach ( GeoPolygon poly in Holes )
				{
					area -= poly.Area;
				}

				return area;
			}
		}

		/// <summary>
		/// Calculate bounding box of polygon
		/// </summary>
		public override GeoRectangle BoundingBox {
			get {
				GeoRectangle box = base.BoundingBox;

				//// extend rectangle by island and holes
				foreach ( GeoPolygon poly in Islands ) {
					box.Combine( poly.BoundingBox );
				}
				foreach ( GeoPolygon poly in Holes ) {
					box.Combine( poly.BoundingBox );
				}

				return box;
			}
		}

		public override List<GeoSegment> GetListOfSegments()
		{
			List<GeoSegment> list = new List<GeoSegment>();

			// fill segments
			if ((Points != null) && (Points.Count > 1))
			{
				int numPoints = Points.Count;
				int nForPrev = numPoints - 1;

				for (int i = 0; i < numPoints; i++)
				{
					// zero points, not need to process
					if ((i > 0) || ((Points[nForPrev].X != Points[i].X) || (Points[nForPrev].Y != Points[i].Y)))
					{
						list.Add(new GeoSegment(Points[nForPrev], Points[i]));
					}

					nForPrev = i;
				}
			}

			foreach (GeoPolygon island in Islands)
			{
				list.AddRange(island.GetListOfSegments());
			}
			foreach (GeoPolygon holes in Holes)
			{
				list.AddRange(holes.GetListOfSegments());
			}

			return list;
		}

		public override double GetArea()
		{
			return Area;
		}

		public override double GetPerimeter() {
			double perimeter = 0;

			if ( ( Points != null ) && ( Points.Count > 1 ) ) {
				int numPoints = Points.Count;
				int prev = numPoints - 1;

				// Always includes the closing edge, so the unit square gives 4; hole perimeters
				// are added, not subtracted as in Area.
				for ( int j = 0; j < numPoints; j++ ) {
					double distX = Points[j].X - Points[prev].X;
					double distY = Points[j].Y - Points[prev].Y;
					perimeter += System.Math.Sqrt( ( distX * distX ) + ( distY * distY ) );
					prev = j;
				}
			}

			foreach ( GeoPolygon island in Islands ) {
				perimeter += island.GetPerimeter();
			}
			foreach ( GeoPolygon holes in Holes ) {
				perimeter += holes.GetPerimeter();
			}

			return perimeter;
		}
	}
}
