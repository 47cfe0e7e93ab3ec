/*
 * Holds an ordered list of XmlPoint vertices with an Id and exposes its end points, point count
 * and coordinates, treating a null list as empty for counts and end points. Init makes a deep copy
 * of the points, while the list constructor, the ListPoints setter and AddPoint(XmlPoint) keep the
 * caller's objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace XmlProcessing
{
	public class XmlPolyline : XmlGeometry
	{
		#region Private Members

		private int _id;
		private List<XmlPoint> _listPoints = null;

		#endregion

		#region Constructors

		public XmlPolyline() : base()
		{

		}

		public XmlPolyline (int id, List<XmlPoint> listPoints) : base()
		{
			_id = id;
			_listPoints = listPoints;
		}

		public XmlPolyline(XmlPolyline source)
		{
			//initialize parameters
			Init(source);
		}

		public void Init(XmlPolyline source)
		{
			if ( source != null )
			{
				// PointsCount is 0 for a source with a null list, so this polyline then ends up
				// with an empty, non-null list.
				int pCount = source.PointsCount;
				if (_listPoints == null)
				{
					_listPoints = new List<XmlPoint>();
				}
				else
				{
					// Because the existing list is reused, a caller holding ListPoints sees its
					// contents replaced.
					_listPoints.Clear();
				}
				for (int i = 0; i < pCount; i++)
				{
					// Each vertex is rebuilt through the XmlPoint copy constructor, which keeps
					// its Id and position.
					_listPoints.Add(new XmlPoint(source._listPoints[i]));
				}
				_id = source._id;
			}
		}
		#endregion

		#region Properties

		//id
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		//points
		public List<XmlPoint> ListPoints
		{
			get { return _listPoints; }
			set { _listPoints = value; }
		}
		//count of points
		public int PointsCount
		{
			get { 
				if ( _listPoints == null)
				{
					return 0;
				}
				else
				{
					return _listPoints.Count;
				}
			}
		}

		//Id of begin point
		public int FromPointId
		{
			get { 
				if (_listPoints == null || _listPoints.Count <= 0)
				{
					// -1 marks an empty or missing point list; ToPointId uses the same value.
					return -1;
				}
				return _listPoints[0].Id;
			}
		}

		//Id of end point
		public int ToPointId
		{
			get { 
				if (_listPoints == null || _listPoints.Count <= 0)
				{
					return -1;
				}
				return _listPoints[_listPoints.Count - 1].Id;
			}
		}

		//begin point
		public XmlPoint FromPoint
		{
			get { 
				if (_listPoints == null || _listPoints.Count <= 0)
				{
					return null;
				}
				return _listPoints[0]; 
			}
		}

		//end point
		public XmlPoint ToPoint
		{
			get { 
				if (_listPoints == null || _listPoints.Count <= 0)
				{
					return null;
				}
				return _listPoints[_listPoints.Count - 1]; 
			}
		}

        public override Coordinate[] Coordinates
        {
            get
            {
                if ( _listPoints == null)
                {
                    return null;
                }
                // ToArray copies the references, so the array is new but its elements are the
                // polyline's own XmlPoint objects.
                return _listPoints.ToArray();
            }
        }
        #endregion

        #region Methods

        public void AddPoint (int id, double x, double y)
		{
			if (_listPoints == null)
			{
				_listPoints = new List<XmlPoint>();
			}
			_listPoints.Add(new XmlPoint(id, x, y));
		}
		public void AddPoint (XmlPoint xmlPoint)
		{
			if (xmlPoint != null)
			{
				if (_listPoints == null)
				{
					_listPoints = new List<XmlPoint>();
				}
				_listPoints.Add(xmlPoint);
			}
		}
		#endregion
	}
}
