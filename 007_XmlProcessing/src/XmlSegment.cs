/*
 * Describes a segment by the integer ids of its two end points, with its own Id and a connecting
 * flag that can only be set. Equality through == and != ignores the Id, the flag and the
 * direction, so only the unordered pair of end ids matters.
 */
using System.Linq;


namespace XmlProcessing
{
	public class XmlSegment : XmlGeometry
	{
		#region Private Members

		private int _id;
		private int _beg;
		private int _end;
		private bool _connecting;

		#endregion

		#region Constructors

		public XmlSegment () : base(XmlGeometryType.Segment)
		{
			_id = -1;
			_beg = -1;
			_end = -1;
			_connecting = false;
		}

		public XmlSegment (int id, int beg, int end) : base(XmlGeometryType.Segment)
		{
			_id = id;
			_beg = beg;
			_end = end;
			_connecting = false;
		}

		public XmlSegment(XmlSegment source) : base(XmlGeometryType.Segment)
		{
			//initialize parameters
			Init(source);
		}

		public void Init(XmlSegment source)
		{
			if ( source != null )
			{
				_id = source._id;
				_beg = source._beg;
				_end = source._end;
				_connecting = source._connecting;
			}
		}
		#endregion

		#region Methods

		//set connecting to another point
		public void SetConnecting()
		{
			// No method clears the flag again; only Init can copy a false value back in.
			_connecting = true;
		}

		//get connecting
		public bool IsConnecting()
		{
			return _connecting;
		}

		//equal test
		public static bool operator == (XmlSegment a, XmlSegment b)
		{
			if ((object)a == null && (object)b == null)
			{
				return true;
			}
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			// Direction is ignored, so a segment from 3 to 7 equals one from 7 to 3; && binds
			// tighter than ||, so this test matches the bracketed one in !=.
			if ( a._beg == b._beg && a._end == b._end || a._beg == b._end && a._end == b._beg)
			{
				return true;
			}
			return false;
		}

		//not equal test
		public static bool operator != (XmlSegment a, XmlSegment b)
		{
			// Exact negation of ==, with the same null handling.
			if ((object)a == null && (object)b == null)
			{
				return false;
			}
			if ((object)a == null || (object)b == null)
			{
				return true;
			}
			if ( (a._beg == b._beg && a._end == b._end) || (a._beg == b._end && a._end == b._beg))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Properties

		//id
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		//from, begin
		public int Beg
		{
			get { return _beg; }
			set	{ _beg = value; }
		}

		//to, end
		public int End
		{
			get { return _end; }
			set	{ _end = value; }
		}

		#endregion
	}
}
