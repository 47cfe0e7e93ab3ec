using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IN4Processing
{
    /// <summary>
    /// Класс, описывающий геометрию 
    /// </summary>
    [XmlInclude(typeof(In4Boundary))]
    [XmlInclude(typeof(Coordinate))]
    [XmlInclude(typeof(In4Point))]
    [XmlInclude(typeof(In4Segment))]
    [XmlInclude(typeof(In4ExtrnalPolygon))]
    [XmlInclude(typeof(In4Polygon))]
    public class In4Geometry
    {
        /// <summary>
        /// Тип базового объекта IN4
        /// </summary>
        private In4GeometryType _geometryType;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Geometry()
        {
        }

        /// <summary>
        /// Конструктор класса с входным параметром типа базового объекта IN4
        /// </summary>
        /// <param name="geometryType">Тип базового объекта IN4</param>
        public In4Geometry(In4GeometryType geometryType)
        {
            _geometryType = geometryType;
        }

        /// <summary>
        /// Свойство. Тип базового объекта IN4
        /// </summary>
        public In4GeometryType GeometryType
        {
            get { return _geometryType; }
            set { _geometryType = value; }
        }

        /// <summary>
        /// Виртуальное свойство. Список координат (точек) объекта геометрии
        /// </summary>
        public virtual Coordinate[] Coordinates
        {
            // The base type has no points. Subclasses override this getter, and callers must
            // handle null.
            get { return null; }
        }
    }

    /// <summary>
    /// Класс, описывающий полигон и его бразмерность
    /// </summary>
    public class In4Polygon : In4Geometry
    {
        /// <summary>
        /// Список внешних границ (точек и сегментов, из которых формируются внешние границы)
        /// </summary>
        private List<In4ExtrnalPolygon> _listExtrnalPolygons;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Polygon() : base(In4GeometryType.Polygon)
        {
            _listExtrnalPolygons = new List<In4ExtrnalPolygon>();
        }

        /// <summary>
        /// Конструктор класса с входным параметром- списком внешних границ
        /// </summary>
        /// <param name="listExtrnalPolygons">Список внешних границ</param>
        public In4Polygon(List<In4ExtrnalPolygon> listExtrnalPolygons) : base(In4GeometryType.Polygon)
        {
            _listExtrnalPolygons = listExtrnalPolygons;
        }

        /// <summary>
        /// Конструктор класса с входным параметром- список сегментов и список точек
        /// </summary>
        /// <param name="listSegments">Список сегментов</param>
        /// <param name="listPoints">Список точек</param>
        public In4Polygon(List<In4Segment> listSegments, List<In4Point> listPoints)
        {
            // This constructor does not chain to base(In4GeometryType.Polygon), so GeometryType
            // keeps the default enum value and is not Polygon as in the other constructors.
            _listExtrnalPolygons = new List<In4ExtrnalPolygon>();
            _listExtrnalPolygons.Add(new In4ExtrnalPolygon(listSegments, listPoints));
        }

        /// <summary>
        /// Конструктор класса с входным параметром- внешняя граница
        /// </summary>
        /// <param name="externalBoundary">Внешняя граница</param>
        public In4Polygon(In4Boundary externalBoundary)
        {
            // This constructor also leaves GeometryType at the enum default, because it has no
            // base(...) call.
            _listExtrnalPolygons = new List<In4ExtrnalPolygon>();
            _listExtrnalPolygons.Add(new In4ExtrnalPolygon(externalBoundary));
        }

        /// <summary>
        /// Свойство. Список внешних границ
        /// </summary>
        public List<In4ExtrnalPolygon> ListExtrnalPolygons
        {
            get { return _listExtrnalPolygons; }
            set { _listExtrnalPolygons = value; }
        }

        /// <summary>
        /// Методя добавления внешней границы в список внешних границ
        /// </summary>
        /// <param name="extrnalPolygon">Внешняя граница</param>
        public void AddExtrnalPolygon(In4ExtrnalPolygon extrnalPolygon)
        {
            if (_listExtrnalPolygons == null)
            {
                _listExtrnalPolygons = new List<In4ExtrnalPolygon>();
            }
            _listExtrnalPolygons.Add(extrnalPolygon);
        }

        /// <summary>
        /// Свойство. Список координат (точек) объекта геометрии
        /// </summary>
        public override Coordinate[] Coordinates
        {
            get
            {
                // A null or empty list, or a null first entry, gives null.
                if(_listExtrnalPolygons == null || _listExtrnalPolygons.Count == 0 || _listExtrnalPolygons[0] == null)
                {
                    return null;
                }
                // Only the first outer polygon's outer boundary supplies the points. Later outer
                // polygons and all holes are left out.
                return _listExtrnalPolygons[0].Coordinates;
            }
        }

        /// <summary>
        /// Функция получения полигона из графических объектов
        /// </summary>
        /// <returns>Полигон</returns>
        public Geometries.GeoPolygon GetGeoPolygon()
        {
            Geometries.GeoPolygon retVal = null;
            if(_listExtrnalPolygons != null && _listExtrnalPolygons.Count > 0)
            {
                for(int i=0; i < _listExtrnalPolygons.Count; i++)
                {
                    if(_listExtrnalPolygons[i] != null)
                    {
                        // The first non-null entry becomes the main polygon and each later one is
                        // attached as an island. Reordering the list changes which polygon is the
                        // main one.
                        if (retVal == null)
                        {
                            retVal = _listExtrnalPolygons[i].GetGeoPolygon();
                        }
                        else
                        {
                            Geometries.GeoPolygon p = _listExtrnalPolygons[i].GetGeoPolygon();
                            // If the first entry yields null, retVal stays null and the next entry
                            // returns it to this branch, so AddIsland is called on null.
                            retVal.AddIsland(p);
                        }
                    }
                }
            }
            return retVal;
        }
    }

    /// <summary>
    /// Класс, описывающий внешнюю границу полигона
    /// </summary>
    public class In4ExtrnalPolygon : In4Geometry
    {
        /// <summary>
        /// Внешняя граница
        /// </summary>
        private In4Boundary _externalBoundary;
        /// <summary>
        /// Список внутренних границ
        /// </summary>
        private List<In4Boundary> _listInternalBoundaries = new List<In4Boundary>();

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4ExtrnalPolygon() : base(In4GeometryType.Polygon)
        {
            // The parameterless constructor starts with a closed boundary that has no points, so
            // GetGeoPolygon returns null until points are set.
            _externalBoundary = new In4Boundary(true);
        }

        /// <summary>
        /// Конструктор класса с входным параметром- список сегментов и список точек
        /// </summary>
        /// <param name="listSegments">Список сегментов</param>
        /// <param name="listPoints">Список точек</param>
        public In4ExtrnalPolygon(List<In4Segment> listSegments, List<In4Point> listPoints) : base(In4GeometryType.Polygon)
        {
            _externalBoundary = new In4Boundary(true, listSegments, listPoints);
        }

        /// <summary>
        /// Конструктор класса с входным параметром- внешняя граница
        /// </summary>
        /// <param name="externalBoundary">Внешняя граница</param>
        public In4ExtrnalPolygon(In4Boundary externalBoundary) : base(In4GeometryType.Polygon)
        {
            _externalBoundary = externalBoundary;
        }

        /// <summary>
        /// Свойство. Внешняя граница
        /// </summary>
        public In4Boundary ExternalBoundary
        {
            get { return _externalBoundary; }
            set { _externalBoundary = value; }
        }

        /// <summary>
        /// Свойство. Список внутренних границ
        /// </summary>
        public List<In4Boundary> ListInternalBoundaries
        {
            get { return _listInternalBoundaries; }
            set { _listInternalBoundaries = value; }
        }

        /// <summary>
        /// Методя добавления внутренне границы в список внутрениих границ
        /// </summary>
        /// <param name="boundary">Внутренняя границ</param>
        public void AddInternalBoundary(In4Boundary boundary)
        {
            if (_listInternalBoundaries == null)
            {
                _listInternalBoundaries = new List<In4Boundary>();
            }
            _listInternalBoundaries.Add(boundary);
        }

        /// <summary>
        /// Свойство. Список координат (точек) объекта геометрии
        /// </summary>
        public override Coordinate[] Coordinates
        {
            get
            {
                if (_externalBoundary == null)
                {
                    return null;
                }
                return _externalBoundary.Coordinates;
            }
        }

        /// <summary>
        /// Функция получения полигона из графических объектов
        /// </summary>
        /// <returns>Полигон</returns>
        public Geometries.GeoPolygon GetGeoPolygon()
        {
            Geometries.GeoPolygon retVal = null;

            // A boundary whose ListPoints is null yields null here. Holes are added only when the
            // outer boundary has a point list.
            if (_externalBoundary != null && _externalBoundary.ListPoints != null)
            {
                retVal = _externalBoundary.GetGeoPolygonFromPoints();
                // The loop reads _listInternalBoundaries without a null check, so setting
                // ListInternalBoundaries to null makes this throw.
                for (int i = 0; i < _listInternalBoundaries.Count; i++)
                {
                    if (_listInternalBoundaries[i] != null)
                    {
                        Geometries.GeoPolygon hole = _listInternalBoundaries[i].GetGeoPolygonFromPoints();
                        // Each hole is built on its own with counter-clockwise orientation, the
                        // same as the outer ring.
                        retVal.AddHole(hole);
                    }
                }
            }
            return retVal;
        }

    }

    /// <summary>
    /// Класс, описывающий фрагмент границы полигона
    /// </summary>
    public class In4Boundary : In4Geometry
    {
        /// <summary>
        /// Список сегментов
        /// </summary>
        private List<In4Segment> _listSegments;
        /// <summary>
        /// Список точек
        /// </summary>
        private List<In4Point> _listPoints;
        /// <summary>
        /// Признак замкнутости границы
        /// </summary>
        private bool _isClosed;

        /// <summary>
        /// Caches the polygon from the latest GetGeoPolygonFromPoints or GetGeoPolygonFromSegments
        /// call, and GetFirstCalculanedGeoPolygon returns it. GetGeoObject does not set it.
        /// </summary>
        private Geometries.GeoPolygon _geoPolygon;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Boundary() : base(In4GeometryType.SimplePolygon)
        {
            _isClosed = true;
            _listSegments = null;
            _listPoints = null;
        }

        /// <summary>
        /// Конструктор класса с входным параметром - признак замкнутости границы
        /// </summary>
        /// <param name="isClosed">Признак замкнутости границы</param>
        public In4Boundary(bool isClosed) : base(isClosed ? In4GeometryType.SimplePolygon : In4GeometryType.Polyline)
        {
            _isClosed = isClosed;
            _listSegments = null;
            _listPoints = null;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - признак замкнутости границы и список сегментов
        /// </summary>
        /// <param name="isClosed">Признак замкнутости границы</param>
        /// <param name="listSegments">Список сегментов</param>
        public In4Boundary(bool isClosed, List<In4Segment> listSegments) : base(isClosed ? In4GeometryType.SimplePolygon : In4GeometryType.Polyline)
        {
            _isClosed = isClosed;
            _listSegments = listSegments;
            _listPoints = null;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - признак замкнутости границы и список точек
        /// </summary>
        /// <param name="isClosed">Признак замкнутости границы</param>
        /// <param name="listPoints">Список точек</param>
        public In4Boundary(bool isClosed, List<In4Point> listPoints) : base(isClosed ? In4GeometryType.SimplePolygon : In4GeometryType.Polyline)
        {
            _isClosed = isClosed;
            _listSegments = null;
            _listPoints = listPoints;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - признак замкнутости границы, список сегментов и список точек
        /// </summary>
        /// <param name="isClosed">Признак замкнутости границы</param>
        /// <param name="listSegments">Список сегментов</param>
        /// <param name="listPoints">Список точек</param>
        public In4Boundary(bool isClosed, List<In4Segment> listSegments, List<In4Point> listPoints) : base(isClosed ? In4GeometryType.SimplePolygon : In4GeometryType.Polyline)
        {
            _isClosed = isClosed;
            _listSegments = listSegments;
            _listPoints = listPoints;
        }

        /// <summary>
        /// Свойство. Список точек
        /// </summary>
        public List<In4Point> ListPoints
        {
            get { return _listPoints; }
            set { _listPoints = value; }
        }

        /// <summary>
        /// Свойство. Количество точек
        /// </summary>
        public int PointsCount
        {
            get
            {
                if (_listPoints == null)
                    return 0;
                return _listPoints.Count;
            }
        }

        /// <summary>
        /// Свойство. Список сегментов
        /// </summary>
        public List<In4Segment> ListSegments
        {
            get { return _listSegments; }
            set { _listSegments = value; }
        }

        /// <summary>
        /// Свойство. Количество сегментов
        /// </summary>
        public int SegmentsCount
        {
            get
            {
                if (_listSegments == null)
                    return 0;
                return _listSegments.Count;
            }
        }

        /// <summary>
        /// Свойство. Признак замкнутости границы
        /// </summary>
        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }

        /// <summary>
        /// Свойство. Список координат (точек) объекта геометрии
        /// </summary>
        public override Coordinate[] Coordinates
        {
            get
            {
                if(_listPoints == null)
                {
                    return null;
                }
                // Builds a new array on each call, but the elements are the same In4Point
                // instances, so editing them changes this boundary.
                return _listPoints.ToArray();
            }
        }

        /// <summary>
        /// Функция добавления точки
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public void AddPoint(int id, double x, double y)
        {
            if(_listPoints == null)
            {
                _listPoints = new List<In4Point>();
            }
            _listPoints.Add(new In4Point(id, x, y));
        }

        /// <summary>
        /// Функция поиска точки по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Искомая точка</returns>
        public In4Point GetPoint(int id)
        {
            if(_listPoints != null)
            {
                // Linear search that returns the first match by Id. Duplicate ids hide the later
                // points.
                for(int i = 0; i < _listPoints.Count; i++)
                {
                    if(_listPoints[i].Id == id)
                    {
                        return _listPoints[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Функция определения принадлежности данного контура другому контуру
        /// </summary>
        /// <param name="boundary">Потенциальный контур для внешней границы</param>
        /// <returns>Признак принадлежности</returns>
        public bool IsInside(In4Boundary boundary)
        {
            // Always returns false, whatever argument is passed.
            bool retVal = false;
            return retVal;
        }

        /// <summary>
        /// Функция определения знаходження точки внутри контура
        /// </summary>
        /// <param name="p">Точка</param>
        /// <returns>Точка внутри контура> 1     Точка на границе контура> 0     Точка вне контура> 2     Недостаточно точек контура> -1</returns>
        public int Inside(In4Point p)
        {
            // Return codes: 1 inside, 0 on the boundary, 2 outside, -1 too few points. It needs at
            // least 4 points, so a triangle stored without a repeated closing point gives -1.
            int retVal = -1;
            if (_listPoints != null && _listPoints.Count > 3)
            {
                int count = 0;
                int prevDirection = -1;
                // The ray goes from p toward +X. Direction codes for an edge: 1 means Y decreases,
                // 2 means Y increases, 0 means horizontal.
                int penetrationDirection = -1;
                // определение направления пересечения последнего ребра (при обходе слева на право) в случае горизонтального ребра
                {
                    // The direction starts from the closing edge (last point to first), so a
                    // vertex hit on the first edge can be compared with the edge before it.
                    In4Point firstBoundaryPoint = _listPoints[_listPoints.Count - 1];
                    In4Point secondBoundaryPoint = _listPoints[0];

                    if (firstBoundaryPoint.Y > secondBoundaryPoint.Y)
                    {
                        penetrationDirection = 1;
                    }
                    else if (firstBoundaryPoint.Y < secondBoundaryPoint.Y)
                    {
                        penetrationDirection = 2;
                    }
                    else
                    {
                        penetrationDirection = 0;
                    }
                }
                // The index wraps so the last point joins point 0; the ring does not have to
                // repeat its first point.
                for (int i = 0; i < _listPoints.Count; i++)
                {
                    In4Point firstBoundaryPoint = _listPoints[i];
                    In4Point secondBoundaryPoint = _listPoints[i + 1 < _listPoints.Count ? i + 1 : 0];

                    // определение положения ребра
                    if (firstBoundaryPoint.Y > secondBoundaryPoint.Y)
                    {
                        prevDirection = 1;
                    }
                    else if (firstBoundaryPoint.Y < secondBoundaryPoint.Y)
                    {
                        prevDirection = 2;
                    }
                    else
                    {
                        prevDirection = 0;
                    }

                    // точка Y внутри ребра
                    if ((p.Y >= firstBoundaryPoint.Y && p.Y <= secondBoundaryPoint.Y) ||
                        (p.Y <= firstBoundaryPoint.Y && p.Y >= secondBoundaryPoint.Y))
                    {
                        // горизонтальное ребро
                        if (prevDirection == 0)
                        {
                            // A horizontal edge at the ray's height never counts as a crossing. It
                            // only matters when p lies on it.
                            if ((p.X >= firstBoundaryPoint.X && p.X <= secondBoundaryPoint.X) ||
                                (p.X <= firstBoundaryPoint.X && p.X >= secondBoundaryPoint.X))
                            {
                                retVal = 0; // точка на границе
                                break;
                            }
                            continue;
                        }

                        // Strict inequality: the ray crosses inside the edge and not at either
                        // end.
                        if ((p.Y > firstBoundaryPoint.Y && p.Y < secondBoundaryPoint.Y) ||
                            (p.Y < firstBoundaryPoint.Y && p.Y > secondBoundaryPoint.Y))
                        {
                            if (p.X == firstBoundaryPoint.X && p.X == secondBoundaryPoint.X)
                            {
                                retVal = 0; // точка на границе
                                break;
                            }
                            // The edge lies wholly to the right of p, so the crossing is counted
                            // without division.
                            if (p.X <= firstBoundaryPoint.X && p.X <= secondBoundaryPoint.X)
                            {
                                count++;
                            }
                            else if (!(p.X >= firstBoundaryPoint.X && p.X >= secondBoundaryPoint.X))
                            {
                                // определим и положение пересечения:
                                double temp = firstBoundaryPoint.X + (secondBoundaryPoint.X - firstBoundaryPoint.X) *
                                    (p.Y - firstBoundaryPoint.Y) / (secondBoundaryPoint.Y - firstBoundaryPoint.Y);
                                if (p.X == temp)
                                {
                                    retVal = 0; // точка на границе
                                    break;
                                }
                                if (p.X < temp)
                                {
                                    count++;
                                }
                            }
                        }
                        else // точка Y лежит на одном из концов ребра
                        {
                            if (p.Y == firstBoundaryPoint.Y)
                            {
                                if (p.X == firstBoundaryPoint.X)
                                {
                                    retVal = 0; // точка на границе
                                    break;
                                }
                                else if (p.X < firstBoundaryPoint.X) // пересечение
                                {
                                    // A vertex counts only when this edge keeps the same vertical
                                    // direction as the last non-horizontal edge, meaning the ring
                                    // passes through the ray. A turn back (a peak or valley)
                                    // touches the ray twice and counts as nothing.
                                    if (penetrationDirection == prevDirection)
                                    {
                                        count++;
                                    }
                                    // в остальных случаях точка входит и выходит
                                }
                            }
                            else 
                            {
                                // A hit on the end vertex is only checked for the boundary case.
                                // The crossing itself is counted when that vertex is the start of
                                // the next edge.
                                if (p.X == secondBoundaryPoint.X)
                                {
                                    retVal = 0; // точка на границе
                                    break;
                                }
                            }
                        }
                    }

                    // обновление определения положения последнего пересекаемого ребра
                    if (prevDirection != 0)
                    {
                        penetrationDirection = prevDirection;
                    }
                }
                // внутри или вне полигона
                if (retVal != 0)
                {
                    // If count is odd, the point is inside; otherwise, it's not
                    if (count % 2 == 1)
                    { // Внутри
                        retVal = 1;
                    }
                    else
                    { // Вне
                        retVal = 2;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Функция построения списка точек по спсику сегментов 
        /// </summary>
        /// <param name="listAllPoints">Список всех точек</param>
        public void BuildListPointsFromSegments(List<In4Point> listAllPoints)
        {
            if (_listPoints == null)
            {
                _listPoints = new List<In4Point>();
            }
            else
            {
                // Any earlier points are dropped even if the inputs below are invalid, so bad
                // input leaves an empty list and not null.
                _listPoints.Clear();
            }
            // Needs at least 2 known points. With fewer, the boundary is left empty.
            if(_listSegments != null && _listSegments.Count > 0 && listAllPoints != null && listAllPoints.Count > 1)
            {
                for(int i = 0; i < _listSegments.Count; i++)
                {
                    for(int j = 0; j < listAllPoints.Count; j++)
                    {
                        // Only each segment's start point is used. The order of the points follows
                        // the segment order, and a Beg with no matching point is skipped silently.
                        if(_listSegments[i].Beg == listAllPoints[j].Id)
                        {
                            _listPoints.Add(listAllPoints[j]);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Функция формирования полигона из координат его точек 
        /// </summary>
        /// <returns>Полигон</returns>
        public Geometries.GeoPolygon GetGeoPolygonFromPoints()
        {
            // полигон строится по координатам в точках, а не по списку сегментов, т.к. номера начальных и конечных точек сегментов не анализируются
            // и в результате построения может получиться полигон с самопересечениями

            List<Geometries.PointD> list = new List<Geometries.PointD>();
            if (ListPoints != null)
            {
                for (int i = 0; i < ListPoints.Count; i++)
                {
                    list.Add(new Geometries.PointD(ListPoints[i].X, ListPoints[i].Y));
                }
            }
            Geometries.GeoPolygon retVal = new Geometries.GeoPolygon(list);
            // Clockwise rings are reversed so every result is counter-clockwise. This is done for
            // the outer ring and the holes alike.
            if (Shape.Convertor.Orientation(retVal) == Shape.PolygonOrientation.Clockwise)
            {
                retVal.Points.Reverse();
            }
            _geoPolygon = retVal; // для контроля первого построенного геообъекта

            return retVal;
        }

        /// <summary>
        /// Функция формирования геообьекта (полигона или линии) из координат его точек 
        /// </summary>
        /// <returns>Полигон</returns>
        public Geometries.GeoObject GetGeoObject()
        {
            // полигон строится по координатам в точках, а не по списку сегментов, т.к. номера начальных и конечных точек сегментов не анализируются
            // и в результате построения может получиться полигон с самопересечениями

            List<Geometries.PointD> list = new List<Geometries.PointD>();
            if (ListPoints != null)
            {
                for (int i = 0; i < ListPoints.Count; i++)
                {
                    list.Add(new Geometries.PointD(ListPoints[i].X, ListPoints[i].Y));
                }
            }

            // Reads the current IsClosed flag, which may differ from the GeometryType set at
            // construction.
            if (IsClosed)
            {
                Geometries.GeoPolygon retVal = new Geometries.GeoPolygon(list);
                if (Shape.Convertor.Orientation(retVal) == Shape.PolygonOrientation.Clockwise)
                {
                    retVal.Points.Reverse();
                }

                return retVal;
            }
            else
            {
                return new Geometries.GeoLine(list);
            }
        }

        /// <summary>
        /// Функция формирования полигона по первой вычисленной геометрии 
        /// </summary>
        /// <returns>Полигон</returns>
        public Geometries.GeoPolygon GetFirstCalculanedGeoPolygon()
        {
            return _geoPolygon;
        }

        /// <summary>
        /// Функция формирования полигона из координат его точек 
        /// </summary>
        /// <param name="listAllPoints">Список всех точек</param>
        /// <returns>Полигон</returns>
        public Geometries.GeoPolygon GetGeoPolygonFromSegments(List<In4Point> listAllPoints)
        {
            // полигон строится по списку сегментов, т.к. номера начальных и конечных точек сегментов анализируются
            // и в результате построения должен быть полигон без самопересечений
            // если сегменты идут не по порядку, то соединить сегменты в корректный полигон не получиться (пока так)

            List<Geometries.PointD> list = new List<Geometries.PointD>();
            // Like BuildListPointsFromSegments, but it only produces coordinates and does not
            // change ListPoints.
            if (ListSegments != null && ListSegments.Count > 0 && listAllPoints != null && listAllPoints.Count > 1)
            {
                for (int i = 0; i < ListSegments.Count; i++)
                {
                    for (int j = 0; j < listAllPoints.Count; j++)
                    {
                        if (ListSegments[i].Beg == listAllPoints[j].Id)
                        {
                            list.Add(new Geometries.PointD(listAllPoints[j].X, listAllPoints[j].Y));
                            break;
                        }
                    }
                }
            }
            Geometries.GeoPolygon retVal = new Geometries.GeoPolygon(list);
            if (Shape.Convertor.Orientation(retVal) == Shape.PolygonOrientation.Clockwise)
            {
                retVal.Points.Reverse();
            }
            _geoPolygon = retVal; // для контроля первого построенного геообъекта

            return retVal;
        }
    }

    /// <summary>
    /// Класс, описывающий сегмент
    /// </summary>
    public class In4Segment : In4Geometry
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        private int _id;
        /// <summary>
        /// Идентификатор начальной точки
        /// </summary>
        private int _beg;
        /// <summary>
        /// Идентификатор конечной точки
        /// </summary>
        private int _end;
        /// <summary>
        /// Признак того, что сегмент начинается внутри полигона
        /// </summary>
        private bool _connector;
        /// <summary>
        /// Признак того, что существует другой сегмент с такими же точками начала и окончания
        /// </summary>
        private bool _duplicate;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Segment() : base(In4GeometryType.Segment)
        {
            _id = -1;
            _beg = -1;
            _end = -1;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - идентификатором, идентификаторами начальной и конечной точек
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="beg">Идентификатор начальной точки</param>
        /// <param name="end">Идентификатор конечной точки</param>
        public In4Segment(int id, int beg, int end) : base(In4GeometryType.Segment)
        {
            _id = id;
            _beg = beg;
            _end = end;
        }

        /// <summary>
        /// Фнкция работы с признаком того, что сегмент начинается внутри полигона
        /// </summary>
        public void SetConnector()
        {
            _connector = true;
        }

        /// <summary>
        /// Функция работы с признаком того, что сегмент начинается внутри полигона
        /// </summary>
        /// <returns>Признак того, что сегмент начинается внутри полигона</returns>
        public bool IsConnector()
        {
            return _connector;
        }

        /// <summary>
        /// Фунция работы с признаком того, что существует другой сегмент с такими же точками начала и окончания 
        /// </summary>
        public void SetDuplicate()
        {
            _duplicate = true;
        }

        /// <summary>
        /// Фунция работы с признаком того, что существует другой сегмент с такими же точками начала и окончания 
        /// </summary>
        /// <returns>Признак того, что существует другой сегмент с такими же точками начала и окончания </returns>
        public bool IsDuplicate()
        {
            return _duplicate;
        }

        /// <summary>
        /// Функция равенства сегментов по координатам точек
        /// </summary>
        /// <param name="a">Первый сегмент</param>
        /// <param name="b">Второй сегмент</param>
        /// <returns>Признак равенства сегментов</returns>
        public static bool operator ==(In4Segment a, In4Segment b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            else if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Equality ignores direction and Id: (1,2) equals (2,1). Equals and GetHashCode are
            // not overridden, so collections still compare by reference.
            return (a._beg == b._beg && a._end == b._end) || (a._beg == b._end && a._end == b._beg);
        }

        /// <summary>
        /// Функция неравенства сегментов по координатам точек
        /// </summary>
        /// <param name="a">Первый сегмент</param>
        /// <param name="b">Второй сегмент</param>
        /// <returns>Признак неравенства сегментов</returns>
        public static bool operator !=(In4Segment a, In4Segment b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
            {
                return false;
            }

            // If one is null, but not both, return true.
            else if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
            {
                return true;
            }

            // The exact negation of ==, written out with De Morgan's law. Keep the two operators
            // in step.
            return (a._beg != b._beg || a._end != b._end) && (a._beg != b._end || a._end != b._beg);
        }

        /// <summary>
        /// Свойство. Идентификатор
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Свойство. Идентификатор начальной точки
        /// </summary>
        public int Beg
        {
            get { return _beg; }
            set { _beg = value; }
        }

        /// <summary>
        /// Свойство. Идентификатор конечной точки
        /// </summary>
        public int End
        {
            get { return _end; }
            set { _end = value; }
        }
    }

    /// <summary>
    /// Класс, описывающий координату
    /// </summary>
    public class Coordinate : In4Geometry
    {
        /// <summary>
        /// Координата X
        /// </summary>
        private double _x;
        /// <summary>
        /// Координата Y
        /// </summary>
        private double _y;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Coordinate() : base(In4GeometryType.Point)
        {
            _x = 0;
            _y = 0;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами- координата X и координата Y
        /// </summary>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public Coordinate(double x, double y) : base(In4GeometryType.Point)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Свойство. Координата X
        /// </summary>
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Свойство. Координата Y
        /// </summary>
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Свойство. Список координат (точек) объекта геометрии
        /// </summary>
        public override Coordinate[] Coordinates
        {
            get
            {
                // Returns a new Coordinate copy, so changes to the result do not reach this
                // object. An In4Point returns a plain Coordinate, without Id or Name.
                Coordinate[] coordinates = new Coordinate[1];
                coordinates[0] = new Coordinate(_x, _y);
                return coordinates;
            }
        }
    }

    /// <summary>
    /// Класс, описывающий точку. Базируется на классе "координата".
    /// </summary>
    public class In4Point : Coordinate
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        private int _id;
        /// <summary>
        /// Обозначение точки
        /// </summary>
        private string _name = "";

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Point()
        {
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - координата X и координата Y
        /// </summary>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public In4Point(double x, double y) : base(x, y)
        {
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - идентификатор, координата X и координата Y
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public In4Point(int id, double x, double y) : base(x, y)
        {
            _id = id;
        }

        /// <summary>
        /// Конструктор класса с входными параметрами - идентификатор, обозначение точки, координата X и координата Y
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="name">Обозначение точки</param>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public In4Point(int id, string name, double x, double y) : base(x, y)
        {
            _id = id;
            _name = name;
        }

        /// <summary>
        /// Свойство. Идентификатор
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Свойство. Обозначение точки
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
