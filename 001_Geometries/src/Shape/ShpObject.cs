namespace Shape
{
	/// <summary>
	/// Holds only the shape type; the subclasses carry the data.
	/// </summary>
	public class ShpObject
	{
		private ShapeTypes shpType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShpObject"/> class with spocified type
		/// </summary>
		protected ShpObject( ShapeTypes type ) {
			shpType = type;
		}

		/// <summary>
		/// Lets a subclass replace the type its base constructor set.
		/// </summary>
		protected void SetType( ShapeTypes type ) {
			shpType = type;
		}

		/// <summary>
		/// Shape type (read only)
		/// </summary>
		public ShapeTypes ShpType {
			get { return shpType; }
		}
	}
}
