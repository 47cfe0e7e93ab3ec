/*
 * Represents a polygon made of one or more outer parts (XmlExtrnalPolygon) kept in a single list
 * that every member reads. Its measures and spatial tests combine per-part results: area and
 * perimeter are sums, point and polygon containment search for a containing part, and relations
 * between two polygons come from pairwise part tests. Union merges another polygon's parts into
 * this list, and GetGeoPolygon turns the list into a GeoPolygon with islands. The list can be null
 * or empty, and most members then return a default such as false, 0, null or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Linq;

using Geometries;

namespace XmlProcessing
{
    /// <summary>
    /// Полигон.
    /// </summary>
    public class XmlPolygon : XmlGeometry
    {
        #region Constructor
        
        /// <summary>
        /// Конструктор полигона.
        /// </summary>
        public XmlPolygon() : base(XmlGeometryType.Polygon)
        {
            // Starting with an empty list lets AddExtrnalPolygon and Union append without first
            // creating it.
            _listExtrnalPolygons = new List<XmlExtrnalPolygon>();
        }

        /// <summary>
        /// Конструктор полигона
        /// </summary>
        /// <param name="listExtrnalPolygons"> список внешних полигонов</param>
        public XmlPolygon(List<XmlExtrnalPolygon> listExtrnalPolygons) : base(XmlGeometryType.Polygon)
        {
            // Stores the caller's list itself, not a copy, so later changes to that list show up
            // in this polygon; a null argument leaves the list null.
            _listExtrnalPolygons = listExtrnalPolygons;
        }

        /// <summary>
        /// Конструктор полигона
        /// </summary>
        /// <param name="externalBoundary"> внешняя граница</param>
        public XmlPolygon(XmlBoundary externalBoundary)
        {
            // Wraps the single boundary as the only outer part.
            _listExtrnalPolygons = new List<XmlExtrnalPolygon>();
            _listExtrnalPolygons.Add(new XmlExtrnalPolygon(externalBoundary));
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="source">полигон-источник.</param>
        public XmlPolygon(XmlPolygon source) : base(XmlGeometryType.Polygon)
        {
            // Copies the source through Init; a null source leaves the list null.
            Init(source);
        }

        #endregion Constructor

        #region Public
        
        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="source">полигон-источник.</param>
        public void Init(XmlPolygon source)
        {
            // Makes a deep copy: each part is rebuilt with the XmlExtrnalPolygon copy constructor,
            // so later edits to either polygon's parts do not reach the other. A null source
            // leaves this polygon unchanged, while a source with a null list makes this list null
            // too.
            if (source != null)
            {
                if (source._listExtrnalPolygons != null)
                {
                    _listExtrnalPolygons = new List<XmlExtrnalPolygon>();
                    for (int i = 0; i < source._listExtrnalPolygons.Count; i++)
                    {
                        _listExtrnalPolygons.Add(new XmlExtrnalPolygon(source._listExtrnalPolygons[i]));
                    }
                }
                else
                {
                    _listExtrnalPolygons = null;
                }
            }            
        }

        /// <summary>
        /// Список внешних полигонов
        /// </summary>
        public List<XmlExtrnalPolygon> ListExtrnalPolygons
        {
            get { return _listExtrnalPolygons; }
            // The setter stores the given list reference directly, with no copy and no null check.
            set { _listExtrnalPolygons = value; }
        }

        /// <summary>
        /// Добавление полигона в список
        /// </summary>
        /// <param name="extrnalPolygon"></param>
        public void AddExtrnalPolygon(XmlExtrnalPolygon extrnalPolygon)
        {
            // Creates the list on demand if it was set to null. The part is added even when it is
            // null.
            if (_listExtrnalPolygons == null)
            {
                _listExtrnalPolygons = new List<XmlExtrnalPolygon>();
            }

            _listExtrnalPolygons.Add(extrnalPolygon);
        }

        /// <summary>
        /// Свойство Координаты
        /// </summary>
        public override Coordinate[] Coordinates
        {
            get
            {
                // Only the first part's coordinates are exposed; the other parts never appear
                // here.
                if (_listExtrnalPolygons == null || _listExtrnalPolygons.Count == 0 || _listExtrnalPolygons[0] == null) return null;


                return _listExtrnalPolygons[0].Coordinates;
            }
        }

        /// <summary>
        /// Concatenates the point IDs of every part in list order, keeping duplicates. It returns
        /// an empty list, not null, when the list is absent.
        /// </summary>
        public List<int> GetListPointIDs()
        {
            List<int> listPointIDs = new List<int>();
            if (_listExtrnalPolygons == null) return listPointIDs;
            foreach (XmlExtrnalPolygon extrnalPolygon in _listExtrnalPolygons)
            {
                listPointIDs.AddRange(extrnalPolygon.GetListPointIDs());
            }
            return listPointIDs;
        }

        /// <summary>
        /// Получить площадь
        /// </summary>
        /// <returns></returns>
        public double GetArea()
        {
            // Sums the area of each part, so parts of 10 and 5 give 15; an absent list gives 0.
            double area = 0;
            if (_listExtrnalPolygons == null) return area;
            
            foreach (XmlExtrnalPolygon extrnalPolygon in _listExtrnalPolygons)
            {
                area += extrnalPolygon.GetArea();
            }
            return area;
        }

        /// <summary>
        /// Получить периметр
        /// </summary>
        /// <returns></returns>
        public double GetPerimeter()
        {
            // Sums the parts' perimeters in the same way, giving 0 when the list is absent.
            double perimeter = 0;
            if (_listExtrnalPolygons == null) return perimeter;

            foreach (XmlExtrnalPolygon extrnalPolygon in _listExtrnalPolygons)
            {
                perimeter += extrnalPolygon.GetPerimeter();
            }
            return perimeter;
        }

        /// <summary>
        /// Проверяет корректность полигона
        /// </summary>
        /// <param name="geometryElement">элемент XML с информацией о геометрии</param>
        /// <param name="listXmlErrors">список для с записью найденных ошибок</param>
        /// <returns>если проверка пройдена успешно возвращаеться true. в противном случае false</returns>
        public bool CheckGeometryCorrectness(XElement geometryElement, List<XmlError> listXmlErrors)
        {
            // Keeps going after a failure so that every problem is added to listXmlErrors. Each
            // part is checked on its own and each unordered pair is checked once for intersection;
            // parts 0, 1 and 2 give the pairs (0,1), (0,2) and (1,2).
            bool result = true;
            if (_listExtrnalPolygons != null)
            {
                for (int i = 0; i < _listExtrnalPolygons.Count; i++)
                {
                    if (!_listExtrnalPolygons[i].CheckGeometryCorrectness(geometryElement, listXmlErrors))
                    {
                        result = false;
                    }

                    for (int j = i + 1; j < _listExtrnalPolygons.Count; j++)
                    {
                        if (!_listExtrnalPolygons[i].CheckOnIntersection(geometryElement, 
                            _listExtrnalPolygons[j], listXmlErrors))
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Проверка геометрических отношений между полигонами в XML
        /// </summary>
        /// <param name="polygon">проверяемый полигон</param>
        /// <param name="relation">тип геометрического отношения</param>
        /// <returns></returns>
        public bool CheckGeometryRelation(XmlPolygon polygon, GeometryRelationType relation)
        {
            // A polygon with no parts on either side makes every relation false, Outside included.
            bool result = false;
            if (polygon == null || _listExtrnalPolygons == null || _listExtrnalPolygons.Count == 0 ||
                polygon._listExtrnalPolygons == null || polygon._listExtrnalPolygons.Count == 0)
                return result;

            // Inside: every part lies within a part of the other polygon without touching its border.
            bool isInside = true;
            // These flags are gathered over every pair of own and other parts, then mapped onto
            // the requested relation by the switch below.
            bool isIntersect = false;
            bool hasCommonPoint = false;
            bool hasCommonLine = false;
            foreach (XmlExtrnalPolygon own in _listExtrnalPolygons)
            {
                bool isOwnInside = false;
                foreach (XmlExtrnalPolygon other in polygon._listExtrnalPolygons)
                {
                    bool isOnBorder = false, isSameBorder = false, isIntersectBorder = false;
                    // An own part counts as inside only when some other part contains it and that
                    // test reported no contact with the border. A contact still raises
                    // hasCommonPoint.
                    if (other.IsInside(own, ref isOnBorder, ref isSameBorder, ref isIntersectBorder) && !isOnBorder)
                        isOwnInside = true;
                    hasCommonPoint |= isOnBorder;
                    // Intersection is tested in both directions, so isIntersect is raised if
                    // either part's IsIntersect accepts the other. Outside below is simply the
                    // negation of this flag.
                    if (other.IsIntersect(own, ref isOnBorder, ref isSameBorder, ref isIntersectBorder) ||
                        own.IsIntersect(other, ref isOnBorder, ref isSameBorder, ref isIntersectBorder))
                        isIntersect = true;
                    hasCommonPoint |= isOnBorder;
                    // A shared side implies a shared point, so both flags are raised.
                    if (HasCommonSide(own.ExternalBoundary, other.ExternalBoundary))
                    {
                        hasCommonLine = true;
                        hasCommonPoint = true;
                    }
                }
                // A single own part with no containing part makes Inside false for the whole
                // polygon.
                isInside &= isOwnInside;
            }

            // A relation value not listed here leaves result false.
            switch (relation)
            {
                case GeometryRelationType.Inside:
                    result = isInside;
                    break;
                case GeometryRelationType.Outside:
                    result = !isIntersect;
                    break;
                case GeometryRelationType.Intersect:
                    result = isIntersect;
                    break;
                case GeometryRelationType.HasCommonLine:
                    result = hasCommonLine;
                    break;
                case GeometryRelationType.HasCommonPoint:
                    result = hasCommonPoint;
                    break;
            }
            return result;
        }

        /// <summary>
        /// A side of the first ring runs along the border of the second: both its ends and its middle lie on it.
        /// </summary>
        private static bool HasCommonSide(XmlBoundary boundary, XmlBoundary testBoundary)
        {
            // A null boundary, a null test boundary or a null point array means there is no common
            // side. An empty array skips the loop and also returns false.
            if (boundary == null || testBoundary == null || boundary.ListPoints == null)
                return false;
            XmlPoint[] points = boundary.ListPoints;
            // the ring's sides, the closing one included
            for (int i = 0, prev = points.Length - 1; i < points.Length; prev = i++)
            {
                // Zero-length sides are skipped. For a ring stored closed, with its last point
                // equal to its first, this skipped side is the one from the last point back to the
                // first.
                if (points[prev].Coincide(points[i]))
                    continue;
                bool isOnBorder1 = false, isOnBorder2 = false, isOnBorderMiddle = false;
                // Checking the ends alone is not enough, because a side whose ends touch two
                // different sides of the test ring usually has its midpoint off that border. For
                // the side (0,0)-(4,0), the midpoint tested is (2,0).
                XmlPoint middle = new XmlPoint((points[prev].X + points[i].X) / 2, (points[prev].Y + points[i].Y) / 2);
                // Only the border flags from these three calls are used; their return values are
                // ignored.
                testBoundary.IsInside(points[prev], ref isOnBorder1);
                testBoundary.IsInside(points[i], ref isOnBorder2);
                testBoundary.IsInside(middle, ref isOnBorderMiddle);
                if (isOnBorder1 && isOnBorder2 && isOnBorderMiddle)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Проверяет точку на принадлежность полигону
        /// </summary>
        /// <param name="testPoint">тестируемая точка</param>
        /// <returns></returns>
        public bool IsInside(XmlPoint testPoint, ref bool isOnBorder)
        {
            // Returns true at the first part that contains the point. isOnBorder is raised when an
            // earlier part reported the point on its border without containing it, so it can be
            // true even when the result is true.
            bool result = false;
            isOnBorder = false;
            
            if (_listExtrnalPolygons != null)
            {
                bool isOnBorderLocal;
                foreach (XmlExtrnalPolygon polygon in _listExtrnalPolygons)
                {
                    isOnBorderLocal = false;
                    if (polygon.IsInside(testPoint, ref isOnBorderLocal))
                    {
                        result = true;
                        break;
                    }
                    else if (isOnBorderLocal)
                    {
                        isOnBorder = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Проверка входжения того или иного полигона в данный
        /// </summary>
        /// <param name="testPolygon">тестируемый полигон</param>
        /// <param name="isOnBorder">признак, показывающий находится ли полигон или часть полигона на границе</param>
        /// <returns>если проверяемый полигон находится в пределах данного - true, в противном случае - false.</returns>
        public bool IsInside(XmlPolygon testPolygon, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
        {
            // Tells whether every part of testPolygon lies in some part of this polygon, and
            // reports the three border flags for that test.
            bool result = false;
            
            isOnBorder          = false;
            isSameBorder        = false;
            isIntersectBorder   = false;

            if (this._listExtrnalPolygons != null &&
                this._listExtrnalPolygons.Count > 0 &&
                testPolygon != null &&
                testPolygon._listExtrnalPolygons != null &&
                testPolygon._listExtrnalPolygons.Count > 0)
			{
                //оптимизация
                if (this._listExtrnalPolygons.Count == 1 && testPolygon._listExtrnalPolygons.Count == 1)
                {
                    // With one part on each side, the part-level test gives both the answer and
                    // the flags directly.
                    return this._listExtrnalPolygons[0].IsInside(testPolygon._listExtrnalPolygons[0], 
                                                                 ref isOnBorder, 
                                                                 ref isSameBorder, 
                                                                 ref isIntersectBorder);
                }

                bool resultLocal;
                bool isOnBorderLocalResult       = false;
                bool isSameBorderLocalResult     = false;
                bool isIntersectBorderLocalResult= false;
                
                bool isOnBorderLocal;
                bool isSameBorderLocal;
                bool isIntersectBorderLocal;

                // For each test part, this polygon's parts are scanned until one contains it, and
                // that containing part's flags are taken as they are. A test part with no
                // containing part instead collects OnBorder and IntersectBorder as an OR over all
                // parts tried, with SameBorder left false.
                for (int i = 0; i < testPolygon._listExtrnalPolygons.Count; i++)
				{
                    isOnBorderLocalResult        = false;
                    isSameBorderLocalResult      = false;
                    isIntersectBorderLocalResult = false;

                    int findedObjectexternalPolyIndex = 0;
                    for (findedObjectexternalPolyIndex = 0; findedObjectexternalPolyIndex < this._listExtrnalPolygons.Count; findedObjectexternalPolyIndex++)
					{
						isOnBorderLocal        = false;
                        isSameBorderLocal      = false;
                        isIntersectBorderLocal = false;

                        resultLocal = this._listExtrnalPolygons[findedObjectexternalPolyIndex].IsInside(testPolygon._listExtrnalPolygons[i], 
                                                                                                        ref isOnBorderLocal,
                                                                                                        ref isSameBorderLocal,
                                                                                                        ref isIntersectBorderLocal);
						if (resultLocal)
                        {
                            //если существует полигон с границей, с которой совпадает граница tstPoly, то выходим
                            isOnBorderLocalResult        = isOnBorderLocal;
                            isSameBorderLocalResult      = isSameBorderLocal;
                            isIntersectBorderLocalResult = isIntersectBorderLocal;
                            
                            break;
                        }

                        if (isOnBorderLocal)
                        {
                            isOnBorderLocalResult = true;
                        }
                        if (isIntersectBorderLocal)
                        {
                            isIntersectBorderLocalResult = true;
                        }
                    }

                    // The index stays below Count only when the scan stopped at a containing part.
                    // result becomes true only at the first test part; any later part that is not
                    // contained sets it false, and nothing sets it back. So the final result is
                    // true only when every test part is contained.
                    if (findedObjectexternalPolyIndex < this._listExtrnalPolygons.Count)
                    {
                        if (i == 0)
                        {
                            //если tsrPoly находится в пределах this, то входим в цикл с параметрами признаков границ, полученными программой
                            isOnBorder        = isOnBorderLocalResult;
                            isSameBorder      = isSameBorderLocalResult;
                            isIntersectBorder = isIntersectBorderLocalResult; 
                            result = true;
                        }
                    }
                    else
                    {
                        result = false;
                    }

                    // OnBorder and IntersectBorder accumulate as an OR across test parts.
                    // SameBorder is cleared by any test part whose flags do not report a same
                    // border, so it stays true only if the first part set it and every later part
                    // also reported one.
                    if (isOnBorderLocalResult)
                    {
                        isOnBorder = isOnBorderLocalResult;
                    }
                    if (!isSameBorderLocalResult)
                    {
                        isSameBorder = isSameBorderLocalResult;
                    }
                    if (isIntersectBorderLocalResult)
                    {
                        isIntersectBorder = isIntersectBorderLocalResult;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Проверка на пересечение полигонов
        /// </summary>
        /// <param name="testPolygon">тестируемый полигон</param>
        /// <param name="isOnBorder">признак, показывающий находится ли полигон или часть полигона на границе</param>
        /// <returns>если проверяемый полигон находится в пределах данного - true, в противном случае - false.</returns>
        public bool IsIntersect(XmlPolygon testPolygon, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
        {
            // Containment already counts as intersection here. The IsInside result is returned
            // unless the border-crossing flag is set, in which case the answer is true even when
            // testPolygon is not contained.
            bool result = IsInside(testPolygon, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);

            if (!isIntersectBorder)
            {
                return result;
            }

            return true;
        }
        
        /// <summary>
        /// Функция объединения полигонов
        /// </summary>
        /// <param name="sourcePolygon">полигон-источник</param>
        /// <returns>если объединение прошло успешно возвращает true, в противном случае - false</returns>
        public bool Union(XmlPolygon sourcePolygon)
        {
            // result is never changed below, so Union returns true in every case, including when
            // nothing was merged.
            bool result = true;

            if (sourcePolygon != null &&
                sourcePolygon.ListExtrnalPolygons != null &&
                sourcePolygon.ListExtrnalPolygons.Count > 0 &&
                sourcePolygon.ListExtrnalPolygons[0].ExternalBoundary != null &&
                sourcePolygon.ListExtrnalPolygons[0].ExternalBoundary.PointsCount > 2)
            {
                // When this polygon holds nothing usable (no list, no parts, or one part whose
                // boundary is missing or has at most two points), the source is deep-copied in
                // through Init instead of being merged.
                if (_listExtrnalPolygons == null ||
                    _listExtrnalPolygons.Count == 0 ||
                    _listExtrnalPolygons.Count == 1 && 
                    (_listExtrnalPolygons[0].ExternalBoundary == null ||
                     _listExtrnalPolygons[0].ExternalBoundary.ListPoints == null ||
                     _listExtrnalPolygons[0].ExternalBoundary.PointsCount <= 2))
                {
                    Init(sourcePolygon);
                }
                else
                {
                    XmlExtrnalPolygon localSourcePolygon;
                    XmlExtrnalPolygon localThisPolygon;
                    int currentIndex;

                    // Source parts whose boundary is missing or has two points or fewer are
                    // skipped.
                    for (int i = 0; i < sourcePolygon.ListExtrnalPolygons.Count; i++)
                    {
                        localSourcePolygon = sourcePolygon.ListExtrnalPolygons[i];
                        if (localSourcePolygon.ExternalBoundary != null &&
                            localSourcePolygon.ExternalBoundary.PointsCount > 2)
                        {
                            currentIndex = -1;
                            // The source part is offered to this polygon's parts in order, and the
                            // first part whose Union accepts it ends the search.
                            for (int j = 0; j < _listExtrnalPolygons.Count; j++)
                            {
                                localThisPolygon = _listExtrnalPolygons[j];
                                if (localThisPolygon.ExternalBoundary != null &&
                                    localThisPolygon.ExternalBoundary.PointsCount > 2 &&
                                    localThisPolygon.Union(localSourcePolygon))
                                {
                                    currentIndex = j;
                                    break;
                                }
                            }

                            if (currentIndex >= 0)
                            {
                                // The grown part may now absorb later parts, so those at higher
                                // indexes are offered to it and removed once merged. Walking from
                                // the end keeps the indexes of parts not yet visited valid after
                                // RemoveAt. Parts before currentIndex are not offered again.
                                for (int j = _listExtrnalPolygons.Count - 1; j >= currentIndex; j--)
                                {
                                    localThisPolygon = _listExtrnalPolygons[j];
                                    if (currentIndex != j &&
                                        localThisPolygon.ExternalBoundary != null &&
                                        localThisPolygon.ExternalBoundary.PointsCount > 2 &&
                                        _listExtrnalPolygons[currentIndex].Union(localThisPolygon))
                                    {
                                        _listExtrnalPolygons.RemoveAt(j);
                                    }
                                }
                            }
                            else
                            {
                                // When no part accepts the source part, a copy of it is added as a
                                // separate part, so it is not shared with the source polygon.
                                _listExtrnalPolygons.Add(new XmlExtrnalPolygon(localSourcePolygon));
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Part 0 becomes the GeoPolygon, and each later non-null part is added to it as an island
        /// through AddIsland. It returns null when there are no parts.
        /// </summary>
        public GeoPolygon GetGeoPolygon()
        {
            GeoPolygon polygon = null;

            if (_listExtrnalPolygons != null && _listExtrnalPolygons.Count > 0)
            {
                for (int i = 0; i < _listExtrnalPolygons.Count; i++)
                {
                    if (_listExtrnalPolygons[i] != null)
                    {
                        if (polygon == null)
                        {
                            polygon = _listExtrnalPolygons[0].GetGeoPolygon();
                        }
                        else
                        {
                            polygon.AddIsland(_listExtrnalPolygons[i].GetGeoPolygon());
                        }
                    }
                }
            }

            return polygon;
        }
        #endregion Public

        #region Private Data

        /// <summary>
        /// May be null, through the list constructor, the setter or Init from a source with a null
        /// list. Most members check for that before use.
        /// </summary>
        private List<XmlExtrnalPolygon>     _listExtrnalPolygons;			// массив внешних полигонов
			
        #endregion Private Data
    }
}
