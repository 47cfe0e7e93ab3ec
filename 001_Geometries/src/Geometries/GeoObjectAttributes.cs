/*
 * Exposes a single attribute, the ID, both by name and at index 0, as a base whose count and
 * lookups subclasses can override.
 */
using System;

namespace Geometries {
	public class GeoObjectAttributes {

		// object ID (should be aligned with shape ID)
		private int id;

		public int ID {
			get { return id; }
			set { id = value; }
		}

		public virtual object GetAttributeValue( string attributeName ) {
			// The name is upper-cased before comparing, so "id" also matches; any other name
			// throws.
			if ( ( attributeName != null ) && ( attributeName.ToUpper( ) == "ID" ) ) {
				return id;
			}

			throw new System.ArgumentOutOfRangeException( );
		}

		public virtual int AttributeCount {
			get { return 1; }
		}

		public virtual object GetAttributeValue( int index ) {
			if ( index == 0 ) {
				return id;
			}

			throw new System.IndexOutOfRangeException( );
		}

		public virtual string GetAttributeName( int index ) {
			if ( index == 0 ) {
				return "ID";
			}

			throw new System.IndexOutOfRangeException( );
		}
	}
}
