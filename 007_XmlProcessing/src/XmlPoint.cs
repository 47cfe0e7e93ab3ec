/*
 * Adds an integer Id to Coordinate and offers coincidence tests against Coordinate and GeomPoint
 * values, either exact or within an axis-aligned tolerance box, plus an Equals that requires the
 * same Id and the exact same position.
 */
using System;
using RALTAZO.DataProcessing;


namespace XmlProcessing
{
	public class XmlPoint : Coordinate
	{
		#region Private Members

		private int _id;

		#endregion

		#region Constructors

		public XmlPoint () : base()
		{

		}

		public XmlPoint (double x, double y) : base(x, y)
		{

		}
		public XmlPoint (int id, double x, double y) : base(x, y)
		{
            _id = id;
		}

		public XmlPoint(XmlPoint source)
		{
			//initialize parameters
			Init(source);
		}

		/// <summary>
		/// Copies the position through Coordinate.Init, then the Id; a null source leaves the point
		/// unchanged.
		/// </summary>
		public void Init(XmlPoint source)
		{
			if ( source != null )
			{
				base.Init(source);
				_id = source._id;
			}
		}
		#endregion

		#region Properties

		//Id of point
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}
		#endregion

        #region Methods

        public bool Coincide(Coordinate coord)
        {
            if (coord != null && coord.X == X && coord.Y == Y)
                return true;
            return false;
        }
        public bool Coincide(Coordinate coord, double tolerance)
        {
            // The tolerance forms an inclusive square window, not a circle: for a point at (10,
            // 10) with tolerance 0.5, (10.5, 9.6) coincides while (10.6, 10) does not.
            if (coord != null && coord.X >= X - tolerance && coord.X <= X + tolerance && coord.Y >= Y - tolerance && coord.Y <= Y + tolerance)
                return true;
            return false;
        }

        public bool Coincide(GeomPoint point)
        {
            // The cast makes the null check a reference comparison, whatever equality operators
            // GeomPoint defines.
            if ((object)point != null && point.X == X && point.Y == Y)
                return true;
            return false;
        }
        public bool Coincide(GeomPoint point, double tolerance)
        {
            if ((object)point != null && point.X >= X - tolerance && point.X <= X + tolerance && point.Y >= Y - tolerance && point.Y <= Y + tolerance)
                return true;
            return false;
        }

        public GeomPoint GeomPoint
        {
            // Builds a new GeomPoint from the current X and Y on every read.
            get { return new GeomPoint(X, Y); }
        }

        #endregion

		#region overwrite (override) methods
		//Equals
		public override bool Equals(Object obj)
		{
			if (obj is XmlPoint)
			{
				if (base.Equals(obj))
				{
					return true;
				}
				else if (((XmlPoint)obj).Id == this.Id && ((Coordinate)obj).X == this.X && ((Coordinate)obj).Y == this.Y)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
