using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Geometries;
using RALTAZO.DataProcessing;
using Shape;
using VectorOperation;

namespace XmlProcessing
{
	/// <summary>
	/// One ring or boundary line: an ordered list of points. A closed ring may come with its first
	/// point repeated at the end (GetXmlBoundary) or without it (Boundary.GetListPointsOfObject);
	/// area, perimeter and the checks below take both.
	/// </summary>
	public class XmlBoundary : XmlGeometry
	{
		#region Private Members

		private bool _closed = true;
		private List<XmlPoint> _listPoints = null;

		// overlay results come back rounded to 1e-6, so their points are matched with this tolerance
		private const double PointTolerance = 0.000001;

		#endregion

		#region Constructors

		public XmlBoundary() : base(XmlGeometryType.SimplePolygon)
		{

		}

		public XmlBoundary(bool closed) : base(closed ? XmlGeometryType.SimplePolygon : XmlGeometryType.Polyline)
		{
			_closed = closed;
		}

		public XmlBoundary(bool closed, List<XmlPoint> listPoints) : this(closed)
		{
			_listPoints = listPoints;
		}

		public XmlBoundary(XmlBoundary source)
		{
			//initialize parameters
			Init(source);
		}

		/// <summary>
		/// Deep copy: the points are cloned. A null source leaves the current state untouched.
		/// </summary>
		public void Init(XmlBoundary source)
		{
			if ( source != null )
			{
				GeometryType = source.GeometryType;
				_closed = source._closed;
				if (source._listPoints != null)
				{
					_listPoints = new List<XmlPoint>();
					for (int i = 0; i < source._listPoints.Count; i++)
					{
						_listPoints.Add(new XmlPoint(source._listPoints[i]));
					}
				}
				else
				{
					_listPoints = null;
				}
			}
		}
		#endregion

		#region Properties

		//points, null when there are none
		public XmlPoint[] ListPoints
		{
			get
			{
				if (_listPoints == null)
				{
					return null;
				}
				return _listPoints.ToArray();
			}
			set
			{
				_listPoints = (value == null) ? null : new List<XmlPoint>(value);
			}
		}

		//count of points
		public int PointsCount
		{
			get { return (_listPoints == null) ? 0 : _listPoints.Count; }
		}

		//closed ring or open line
		public bool IsClosed
		{
			get { return _closed; }
			set { _closed = value; }
		}

		public override Coordinate[] Coordinates
		{
			get { return ListPoints; }
		}

		#endregion

		#region Methods

		public void AddPoint(XmlPoint xmlPoint)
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

		public List<int> GetListPointIDs()
		{
			List<int> listIDS = new List<int>();
			if (_listPoints != null)
			{
				foreach (XmlPoint point in _listPoints)
				{
					listIDS.Add(point.Id);
				}
			}
			return listIDS;
		}

		/// <summary>
		/// The points without the repeated closing point: a ring stored as A,B,C,A gives A,B,C.
		/// </summary>
		private List<XmlPoint> GetRingPoints()
		{
			List<XmlPoint> listPoints = new List<XmlPoint>();
			if (_listPoints != null)
			{
				listPoints.AddRange(_listPoints);
				if (listPoints.Count > 1 && listPoints[0].Coincide(listPoints[listPoints.Count - 1]))
				{
					listPoints.RemoveAt(listPoints.Count - 1);
				}
			}
			return listPoints;
		}

		/// <summary>
		/// Area of the ring (shoelace, through GeoPolygon), always positive.
		/// </summary>
		public double GetArea()
		{
			return GetGeoPolygon().Area;
		}

		/// <summary>
		/// Sum of the sides; a closed boundary includes the side from the last point back to the
		/// first (zero when the closing point is repeated).
		/// </summary>
		public double GetPerimeter()
		{
			List<PointD> listPoints = new List<PointD>();
			if (_listPoints != null)
			{
				foreach (XmlPoint point in _listPoints)
				{
					listPoints.Add(new PointD(point.X, point.Y));
				}
			}
			if (_closed)
			{
				return new GeoPolygon(listPoints).GetPerimeter();
			}
			return new GeoLine(listPoints).GetPerimeter();
		}

		//return GeoPolygon, geometry package (the closing point is not repeated)
		public GeoPolygon GetGeoPolygon()
		{
			List<PointD> listPoints = new List<PointD>();
			foreach (XmlPoint point in GetRingPoints())
			{
				listPoints.Add(new PointD(point.X, point.Y));
			}
			return new GeoPolygon(listPoints);
		}

		/// <summary>
		/// Checks the number of points (3 for a ring, 2 for a line), repeated points and
		/// self-intersection. Each fault is added to listXmlErrors (a null list only suppresses
		/// reporting). Returns false if any check failed.
		/// </summary>
		public bool CheckGeometryCorrectness(XElement geometryElement, List<XmlError> listXmlErrors, bool isRing)
		{
			bool isOK = true;
			bool isClosedRing = isRing || _closed;
			List<XmlPoint> listPoints = GetRingPoints();

			int minCount = isRing ? 3 : 2;
			if (listPoints.Count < minCount)
			{
				string error = "Недостатня кількість вузлів межі об’єкта.";
				string description = (isRing ? "Для утворення полігона необхідно мінімум три вузли" : "Полілінія повинна складатися мінімум з 2-х вузлів") +
									 ", кількість вузлів - " + listPoints.Count.ToString() + ".";
				XmlProcessing.AddError(geometryElement, ErrorType.Error, error, description, ErrorCategory.GeometryError, listXmlErrors);
				return false;
			}

			//repeated points
			for (int i = 0; i < listPoints.Count; i++)
			{
				for (int j = i + 1; j < listPoints.Count; j++)
				{
					if (listPoints[i].Coincide(listPoints[j]))
					{
						isOK = false;
						string error = "Межа об’єкта має вузли, що повторюються.";
						string description = "Вузли ID=" + listPoints[i].Id.ToString() + " та ID=" + listPoints[j].Id.ToString() +
											 " мають однакові координати (" + PointToString(listPoints[i].X, listPoints[i].Y) + ").";
						XmlProcessing.AddError(geometryElement, ErrorType.Error, error, description, ErrorCategory.GeometryError, listXmlErrors);
					}
				}
			}

			//self-intersection: sides that are not neighbours must not meet (repeated points already
			//make their sides meet, so this is checked only without them)
			if (isOK)
			{
				List<GeomLine> listSides = GetSides(listPoints, isClosedRing);
				int sidesCount = listSides.Count;
				for (int i = 0; i < sidesCount; i++)
				{
					for (int j = i + 1; j < sidesCount; j++)
					{
						//neighbouring sides share a point
						if (j == i + 1 || (isClosedRing && i == 0 && j == sidesCount - 1))
						{
							continue;
						}
						GeomPoint point = listSides[i].IntersectSegment(listSides[j]);
						if (point != null)
						{
							isOK = false;
							string error = "Межа об’єкта самоперетинається.";
							string description = "Сторони ID=" + listPoints[i].Id.ToString() + "-ID=" + listPoints[(i + 1) % listPoints.Count].Id.ToString() +
												 " та ID=" + listPoints[j].Id.ToString() + "-ID=" + listPoints[(j + 1) % listPoints.Count].Id.ToString() +
												 " перетинаються в точці (" + PointToString(point.X, point.Y) + ").";
							XmlProcessing.AddError(geometryElement, ErrorType.Error, error, description, ErrorCategory.GeometryError, listXmlErrors);
						}
					}
				}
			}
			return isOK;
		}

		/// <summary>
		/// Returns false (and reports it) when the borders of the two boundaries cross. Touching
		/// borders are allowed. A null boundary counts as no intersection.
		/// </summary>
		public bool CheckOnIntersection(XElement geometryElement, XmlBoundary testBoundary, List<XmlError> listXmlErrors)
		{
			if (testBoundary == null)
			{
				return true;
			}
			if (IsBorderCrossing(testBoundary))
			{
				string error = "Межі полігонів об’єкта перетинаються.";
				string description = "Межа з вузлами ID=" + string.Join(",", GetListPointIDs()) +
									 " перетинає межу з вузлами ID=" + string.Join(",", testBoundary.GetListPointIDs()) + ".";
				XmlProcessing.AddError(geometryElement, ErrorType.Error, error, description, ErrorCategory.GeometryError, listXmlErrors);
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when testPoint lies inside the ring; a point on the border gives false with
		/// isOnBorder set.
		/// </summary>
		public bool IsInside(XmlPoint testPoint, ref bool isOnBorder)
		{
			isOnBorder = false;
			if (testPoint == null)
			{
				return false;
			}
			int position = Inside(testPoint.X, testPoint.Y);
			isOnBorder = (position == 0);
			return (position == 1);
		}

		/// <summary>
		/// True when testBoundary lies within this ring (its border may touch or be the same).
		/// isOnBorder: some point of testBoundary lies on this border; isSameBorder: both rings
		/// have the same points; isIntersectBorder: the borders cross.
		/// </summary>
		public bool IsInside(XmlBoundary testBoundary, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
		{
			isOnBorder = false;
			isSameBorder = false;
			isIntersectBorder = false;
			if (testBoundary == null || GetRingPoints().Count < 3 || testBoundary.GetRingPoints().Count < 3)
			{
				return false;
			}

			int[] testPositions = CountPositions(testBoundary.GetTestPoints());
			int[] thisPositions = testBoundary.CountPositions(GetTestPoints());

			isOnBorder = (testPositions[0] > 0);
			isSameBorder = IsSameBorder(testBoundary);
			isIntersectBorder = IsBorderCrossing(testBoundary, testPositions, thisPositions);

			//nothing of testBoundary outside and nothing of this border inside testBoundary
			return !isIntersectBorder && testPositions[2] == 0 && thisPositions[1] == 0;
		}

		/// <summary>
		/// True when the areas of the two rings overlap: one lies within the other or the borders
		/// cross. The flags are those of IsInside.
		/// </summary>
		public bool IsIntersect(XmlBoundary testBoundary, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
		{
			bool isIntersect = IsInside(testBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
			if (isIntersect || isIntersectBorder)
			{
				return true;
			}
			if (testBoundary != null)
			{
				bool isOnBorderTest = false;
				bool isSameBorderTest = false;
				bool isIntersectBorderTest = false;
				return testBoundary.IsInside(this, ref isOnBorderTest, ref isSameBorderTest, ref isIntersectBorderTest);
			}
			return false;
		}

		/// <summary>
		/// Union of the two rings (VectorOperation Combine). Returns true when the result is one
		/// ring: newExternalBoundary gets it and listInternalBoundaries the gaps it encloses.
		/// </summary>
		public bool Union(XmlBoundary sourceBoundary, ref XmlBoundary newExternalBoundary, ref List<XmlBoundary> listInternalBoundaries)
		{
			GeoPolygon result = DoOperation(OperationType.Combine, sourceBoundary);
			if (result == null || result.Islands.Count > 0)
			{
				return false;
			}
			newExternalBoundary = CreateBoundary(result, sourceBoundary);
			listInternalBoundaries = new List<XmlBoundary>();
			foreach (GeoPolygon hole in result.Holes)
			{
				listInternalBoundaries.Add(CreateBoundary(hole, sourceBoundary));
			}
			return true;
		}

		/// <summary>
		/// Intersection of the two rings (VectorOperation Intersection), one boundary per part;
		/// an empty intersection gives an empty list.
		/// </summary>
		public bool GetIntersect(XmlBoundary testBoundary, ref List<XmlBoundary> listIntersectBoundaries)
		{
			listIntersectBoundaries = GetOuterBoundaries(DoOperation(OperationType.Intersection, testBoundary), testBoundary);
			return listIntersectBoundaries.Count > 0;
		}

		/// <summary>
		/// Splits this ring by testBoundary: listIncludeBoundaries gets the parts inside it
		/// (intersection), listExternalBoundaries the parts outside it (subtraction).
		/// </summary>
		public bool GetDifference(XmlBoundary testBoundary, ref List<XmlBoundary> listIncludeBoundaries, ref List<XmlBoundary> listExternalBoundaries)
		{
			listIncludeBoundaries = GetOuterBoundaries(DoOperation(OperationType.Intersection, testBoundary), testBoundary);
			listExternalBoundaries = GetOuterBoundaries(DoOperation(OperationType.Subtraction, testBoundary), testBoundary);
			return listExternalBoundaries.Count > 0;
		}

		#endregion

		#region Private Methods

		private static string PointToString(double x, double y)
		{
			return x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "; " + y.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		//sides of the point list; a closed one gets the side from the last point back to the first
		private static List<GeomLine> GetSides(List<XmlPoint> listPoints, bool closed)
		{
			List<GeomLine> listSides = new List<GeomLine>();
			int sidesCount = closed ? listPoints.Count : listPoints.Count - 1;
			for (int i = 0; i < sidesCount; i++)
			{
				XmlPoint first = listPoints[i];
				XmlPoint second = listPoints[(i + 1) % listPoints.Count];
				listSides.Add(new GeomLine(first.X, first.Y, second.X, second.Y));
			}
			return listSides;
		}

		/// <summary>
		/// Vertices and side midpoints of the ring: enough to tell on which side of another ring
		/// it runs.
		/// </summary>
		private List<XmlPoint> GetTestPoints()
		{
			List<XmlPoint> listPoints = GetRingPoints();
			List<XmlPoint> listTestPoints = new List<XmlPoint>();
			for (int i = 0; i < listPoints.Count; i++)
			{
				XmlPoint next = listPoints[(i + 1) % listPoints.Count];
				listTestPoints.Add(listPoints[i]);
				listTestPoints.Add(new XmlPoint((listPoints[i].X + next.X) / 2, (listPoints[i].Y + next.Y) / 2));
			}
			return listTestPoints;
		}

		//counts of points on the border [0], inside [1] and outside [2] of this ring
		private int[] CountPositions(List<XmlPoint> listPoints)
		{
			int[] positions = new int[3];
			foreach (XmlPoint point in listPoints)
			{
				int position = Inside(point.X, point.Y);
				if (position >= 0)
				{
					positions[position]++;
				}
			}
			return positions;
		}

		private bool IsSameBorder(XmlBoundary testBoundary)
		{
			List<XmlPoint> listPoints = GetRingPoints();
			List<XmlPoint> listTestPoints = testBoundary.GetRingPoints();
			if (listPoints.Count != listTestPoints.Count)
			{
				return false;
			}
			foreach (XmlPoint testPoint in listTestPoints)
			{
				if (!listPoints.Exists(point => point.Coincide(testPoint)))
				{
					return false;
				}
			}
			return true;
		}

		private bool IsBorderCrossing(XmlBoundary testBoundary)
		{
			if (GetRingPoints().Count < 2 || testBoundary.GetRingPoints().Count < 2)
			{
				return false;
			}
			return IsBorderCrossing(testBoundary, CountPositions(testBoundary.GetTestPoints()), testBoundary.CountPositions(GetTestPoints()));
		}

		/// <summary>
		/// The borders cross when two sides cross at a point that is no end of either side, or
		/// when one border runs both inside and outside the other ring.
		/// </summary>
		private bool IsBorderCrossing(XmlBoundary testBoundary, int[] testPositions, int[] thisPositions)
		{
			if ((testPositions[1] > 0 && testPositions[2] > 0) || (thisPositions[1] > 0 && thisPositions[2] > 0))
			{
				return true;
			}
			List<XmlPoint> listPoints = GetRingPoints();
			List<XmlPoint> listTestPoints = testBoundary.GetRingPoints();
			List<GeomLine> listSides = GetSides(listPoints, _closed);
			List<GeomLine> listTestSides = GetSides(listTestPoints, testBoundary._closed);
			for (int i = 0; i < listSides.Count; i++)
			{
				for (int j = 0; j < listTestSides.Count; j++)
				{
					GeomPoint point = listSides[i].IntersectSegment(listTestSides[j]);
					if (point != null &&
						!listPoints[i].Coincide(point, PointTolerance) && !listPoints[(i + 1) % listPoints.Count].Coincide(point, PointTolerance) &&
						!listTestPoints[j].Coincide(point, PointTolerance) && !listTestPoints[(j + 1) % listTestPoints.Count].Coincide(point, PointTolerance))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Point in ring, the rule of In4Boundary.Inside: 1 inside, 0 on the border, 2 outside,
		/// -1 fewer than three points. The ray goes from the point toward +X; a vertex on the ray
		/// counts only when the ring passes through it.
		/// </summary>
		private int Inside(double x, double y)
		{
			int retVal = -1;
			List<XmlPoint> listPoints = GetRingPoints();
			if (listPoints.Count > 2)
			{
				int count = 0;
				int prevDirection = -1;
				//direction codes of a side: 1 Y decreases, 2 Y increases, 0 horizontal
				int penetrationDirection = GetDirection(listPoints[listPoints.Count - 1], listPoints[0]);

				for (int i = 0; i < listPoints.Count; i++)
				{
					XmlPoint first = listPoints[i];
					XmlPoint second = listPoints[(i + 1) % listPoints.Count];

					prevDirection = GetDirection(first, second);

					//point Y within the side
					if ((y >= first.Y && y <= second.Y) || (y <= first.Y && y >= second.Y))
					{
						//horizontal side
						if (prevDirection == 0)
						{
							if ((x >= first.X && x <= second.X) || (x <= first.X && x >= second.X))
							{
								retVal = 0; //on the border
								break;
							}
							continue;
						}

						if ((y > first.Y && y < second.Y) || (y < first.Y && y > second.Y))
						{
							if (x == first.X && x == second.X)
							{
								retVal = 0; //on the border
								break;
							}
							if (x <= first.X && x <= second.X)
							{
								count++;
							}
							else if (!(x >= first.X && x >= second.X))
							{
								double temp = first.X + (second.X - first.X) * (y - first.Y) / (second.Y - first.Y);
								if (x == temp)
								{
									retVal = 0; //on the border
									break;
								}
								if (x < temp)
								{
									count++;
								}
							}
						}
						else //point Y at one end of the side
						{
							if (y == first.Y)
							{
								if (x == first.X)
								{
									retVal = 0; //on the border
									break;
								}
								else if (x < first.X && penetrationDirection == prevDirection)
								{
									count++;
								}
							}
							else if (x == second.X)
							{
								retVal = 0; //on the border
								break;
							}
						}
					}

					if (prevDirection != 0)
					{
						penetrationDirection = prevDirection;
					}
				}
				if (retVal != 0)
				{
					retVal = (count % 2 == 1) ? 1 : 2;
				}
			}
			return retVal;
		}

		private static int GetDirection(XmlPoint first, XmlPoint second)
		{
			if (first.Y > second.Y)
			{
				return 1;
			}
			if (first.Y < second.Y)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Runs 001's polygon overlay on the two rings; null when either ring has fewer than three
		/// points or the result is empty.
		/// </summary>
		private GeoPolygon DoOperation(OperationType type, XmlBoundary testBoundary)
		{
			if (testBoundary == null || GetRingPoints().Count < 3 || testBoundary.GetRingPoints().Count < 3)
			{
				return null;
			}
			ShpObject shpResult = null;
			if (!new VectorOperation.VectorOperation().DoOperation(type, Convertor.ToShape(GetGeoPolygon()), Convertor.ToShape(testBoundary.GetGeoPolygon()), out shpResult))
			{
				return null;
			}
			ShpPolygon shpPolygon = shpResult as ShpPolygon;
			return (shpPolygon == null) ? null : Convertor.FromShape(shpPolygon);
		}

		//outer rings of an overlay result (the first ring and its islands)
		private List<XmlBoundary> GetOuterBoundaries(GeoPolygon polygon, XmlBoundary testBoundary)
		{
			List<XmlBoundary> listBoundaries = new List<XmlBoundary>();
			if (polygon != null)
			{
				listBoundaries.Add(CreateBoundary(polygon, testBoundary));
				foreach (GeoPolygon island in polygon.Islands)
				{
					listBoundaries.Add(CreateBoundary(island, testBoundary));
				}
			}
			return listBoundaries;
		}

		/// <summary>
		/// A closed boundary from a ring of an overlay result; points found in either source ring
		/// keep their ids.
		/// </summary>
		private XmlBoundary CreateBoundary(GeoPolygon polygon, XmlBoundary testBoundary)
		{
			XmlBoundary boundary = new XmlBoundary(true);
			foreach (PointD pointD in polygon.Points)
			{
				XmlPoint point = new XmlPoint(pointD.X, pointD.Y);
				XmlPoint sourcePoint = FindPoint(point);
				if (sourcePoint == null && testBoundary != null)
				{
					sourcePoint = testBoundary.FindPoint(point);
				}
				if (sourcePoint != null)
				{
					point.Id = sourcePoint.Id;
				}
				boundary.AddPoint(point);
			}
			return boundary;
		}

		private XmlPoint FindPoint(XmlPoint point)
		{
			return (_listPoints == null) ? null : _listPoints.Find(sourcePoint => sourcePoint.Coincide(point, PointTolerance));
		}

		#endregion
	}
}
