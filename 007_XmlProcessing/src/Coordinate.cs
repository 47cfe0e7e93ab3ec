/*
 * Holds a mutable 2D point and exposes it to XmlGeometry consumers as a one-element Coordinates
 * array; constructors and Init copy values from another Coordinate, and GeometryEquals compares
 * positions exactly.
 */
using System;

namespace XmlProcessing
{
	public class Coordinate : XmlGeometry
	{
		#region Private Members

		double _x;
		double _y;

		#endregion

		#region Constructors

		public Coordinate () : base(XmlGeometryType.Point)
		{
			_x = 0;
			_y = 0;
		}
		public Coordinate (double x, double y) : base(XmlGeometryType.Point)
		{
			_x = x;
			_y = y;
		}

		public Coordinate(Coordinate source)
		{
			//initialize parameters
			Init(source);
		}

		/// <summary>
		/// A null source leaves the current values unchanged, which for the copy constructor means
		/// 0 and 0.
		/// </summary>
		public void Init(Coordinate source)
		{
			if ( source != null )
			{
				_x = source._x;
				_y = source._y;
			}
		}
		#endregion

		#region Properties
		//X coordinate
		public double X
		{
			get { return _x; }
			set { _x = value; }
		}
		//Y coordinate
		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}
        public override Coordinate[] Coordinates
        {
            get
            {
                // Each read builds a fresh array holding a copy, so editing the returned element
                // does not move this point.
                Coordinate[] ps = new Coordinate[1];
                ps[0] = new Coordinate(_x, _y);
                return ps;
            }
        }
        #endregion

        #region Methods
        //GeometryEquals
        public bool GeometryEquals(Object obj)
        {
            // A non-Coordinate argument, null included, gives false; otherwise base equality or an
            // exact X and Y match gives true, with no tolerance.
            if (obj is Coordinate)
            {
                if (base.Equals(obj))
                {
                    return true;
                }
                else if (((Coordinate)obj).X == this.X && ((Coordinate)obj).Y == this.Y)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
