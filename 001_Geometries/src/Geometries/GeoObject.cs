/*
 * Holds the state every geometry kind shares: a type tag, a point list and an optional attribute
 * set. Subclasses pass their type to a protected constructor and override the segment, area and
 * perimeter methods, whose base versions return null and 0. Attribute lookups go to the attribute
 * set and yield null or 0 when none is set.
 */
using System.Collections.Generic;

namespace Geometries {

	public class GeoObject {

		// geometrical object the feature contains
		private GeoObjectAttributes attributes = null;
		private GeoTypes geoType = GeoTypes.Unknown;
		private List<PointD> points = new List<PointD>( );

		/// <summary>
		/// Creates a geometry object
		/// </summary>
		protected GeoObject( GeoTypes geoType ) {
			this.geoType = geoType;
		}

		/// <summary>
		/// Creates a geometry object
		/// </summary>
		protected GeoObject( GeoTypes geoType, List<PointD> points ) : this( geoType ) {
			// Keeps the caller's list itself, not a copy, so later changes to that list show here;
			// passing null leaves Points null.
			this.points = points;
		}

		public GeoTypes GeoType {
			get { return geoType; }
			set { geoType = value; }
		}

		public List<PointD> Points {
			get { return points; }
		}

		public GeoObjectAttributes Attributes {
			get { return attributes; }
			set { attributes = value; }
		}

		public virtual GeoRectangle BoundingBox {
			get {
				GeoRectangle box = null;

				// Starts from the first point and widens to take in each later one; a null or
				// empty list returns null.
				if ( points != null ) {
					if ( points.Count > 0 ) {
						box = new GeoRectangle( points[0], points[0] );
					}

					for ( int i = 1; i < points.Count; i++ ) {
						box.Combine( points[i] );
					}
				}

				return box;
			}
		}

		public virtual List<GeoSegment> GetListOfSegments( ) {
			return null;
		}

		public virtual double GetArea( ) {
			return 0;
		}

		public virtual double GetPerimeter( ) {
			return 0;
		}

		public object GetAttributeValue( string attributeName ) {
			return ( attributes != null ) ? attributes.GetAttributeValue( attributeName ) : null;
		}

		public int GetAttributesCount {
			get { return ( attributes != null ) ? attributes.AttributeCount : 0; }
		}

		public object GetAttributeValue( int index ) {
			return ( attributes != null ) ? attributes.GetAttributeValue( index ) : null;
		}

		public string GetAttributeName( int index ) {
			return ( attributes != null ) ? attributes.GetAttributeName( index ) : null;
		}
	}
}
