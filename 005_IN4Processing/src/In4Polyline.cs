using System;
using System.Collections.Generic;

using RALTAZO.DataProcessing;

namespace IN4Processing
{
    /// <summary>
    /// об'єкт, що представляє лінію
    /// </summary>
    public class In4Polyline : In4DataObject
    {

        /// <summary>
        /// Чи встановлені мінімуми і максимуми
        /// </summary>
        private bool _isMinMaxSet = false;
        /// <summary>
        /// Мінімальне значення x
        /// </summary>
        private double _minX = 0;
        /// <summary>
        /// Мінімальне значення y
        /// </summary>
        private double _minY = 0;
        /// <summary>
        /// Максимальне значення x
        /// </summary>
        private double _maxX = 0;
        /// <summary>
        /// Максимальне значення y
        /// </summary>
        private double _maxY = 0;

        /// <summary>
        /// id полілінії
        /// </summary>
        private int _id = -1;

        /// <summary>
        /// Точки
        /// </summary>
        private List<In4DataObject> _listPoints = new List<In4DataObject>(20);

        /// <summary>
        /// номери точок
        /// </summary>
        private List<int> _listPointIds = new List<int>(20);

        /// <summary>
        /// Конструктор класу
        /// </summary>
        /// <param name="in4ObjectModel">Модель об'єкта</param>
        /// <param name="id"></param>
        /// <param name="points"></param>
        /// <param name="pointIds"></param>
        public In4Polyline(In4ModelObject in4ObjectModel, int id, List<In4DataObject> points, List<int> pointIds) : base(in4ObjectModel)
        {
            // The lists are stored by reference, so the caller's lists and this object stay
            // shared. Points and PointIds are matched by index and may differ in length.
            _id = id;
            _listPoints = points;
            _listPointIds = pointIds;
        }

        /// <summary>
        /// id лінії
        /// </summary>
        public int Id {
            get {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Точки
        /// </summary>
        public List<In4DataObject> Points {
            get {
                return _listPoints;
            }
            set
            {
                _listPoints = value;
            }
        }

        /// <summary>
        /// Номери точок
        /// </summary>
        public List<int> PointIds {
            get {
                return _listPointIds;
            }
            set
            {
                _listPointIds = value;
            }
        }

        /// <summary>
        /// Метод отримання списку точок
        /// </summary>
        /// <returns>Список всіх точок</returns>
        public List<In4Point> GetListPoints()
        {
            List<In4Point> list = new List<In4Point>();

            if (Points != null)
            {
                for (int i = 0; i < Points.Count; i++)
                {
                    // Points that yield no coordinate are dropped, so indexes in the result may
                    // not line up with Points.
                    In4Point point = Points[i].GetPoint();

                    if (point != null)
                    {
                        list.Add(point);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Метод що дозволяє дізнатися чи об'єкт знаходиться у BoundingBox для даної полілінії
        /// </summary>
        /// <param name="in4DataObject">об'єкт то можливо котрий лежить у BoundingBox для даної полілінії</param>
        /// <returns>true - об'єкт лежить у BoundingBox для даної полілінії</returns>
        public bool InBoundingBox(In4DataObject in4DataObject)
        {
            if (in4DataObject != null)
            {
                In4Point point = in4DataObject.GetPoint();

                return InBoundingBox(point);
            }
            return false;
        }

        /// <summary>
        /// Метод що дозволяє дізнатися чи точка знаходиться у BoundingBox для даної полілінії
        /// </summary>
        /// <param name="in4Point">Точка то можливо котрий лежить у BoundingBox для даної полілінії</param>
        /// <returns>true - точка лежить у BoundingBox для даної полілінії</returns>
        public bool InBoundingBox(In4Point in4Point)
        {
            // Without a prior successful SetMinMax every query returns false. The bounds are
            // inclusive, so a point on the edge counts as inside.
            if (_isMinMaxSet && (in4Point != null))
            {

                if ((in4Point.X >= _minX) && (in4Point.X <= _maxX) && (in4Point.Y >= _minY) && (in4Point.Y <= _maxY))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Метод встановлення найбільших і найменших координат
        /// </summary>
        public void SetMinMax()
        {
            if (Points != null)
            {
                // The bounds are reset only when Points is non-null; with a null list any earlier
                // bounds and flag are left unchanged.
                _isMinMaxSet = false;
                _minX = 0;
                _maxX = 0;
                _minY = 0;
                _maxY = 0;
                In4ModelObject objectModel = null;
                In4ModelAttribute attributeY = null;
                In4ModelAttribute attributeX = null;

                for (int count = 0; count < Points.Count; count++)
                {
                    // The X and Y attribute models are looked up once from the first point and
                    // reused for all later points, on the assumption that every point shares one
                    // object model.
                    if (count == 0)
                    {
                        objectModel = Points[count].ObjectModel;
                        if (objectModel != null)
                        {
                            attributeY = objectModel.GetAttribute("Y");
                            attributeX = objectModel.GetAttribute("X");
                        }
                    }

                    if ((attributeY != null) && (attributeX != null))
                    {
                        object valueY = Points[count].GetAttributeValue(attributeY.Name);
                        object valueX = Points[count].GetAttributeValue(attributeX.Name);

                        if ((valueY is double) && (valueX is double))
                        {
                            // The Y attribute value is assigned to x and the X value to y, so
                            // MinX/MaxX hold the model's Y range. InBoundingBox compares
                            // in4Point.X against that range.
                            double x = (double)valueY;
                            double y = (double)valueX;
                            // The bounds are seeded by the first point that has numeric values;
                            // later points widen them.
                            if (!_isMinMaxSet)
                            {
                                _minX = x;
                                _maxX = x;
                                _minY = y;
                                _maxY = y;
                                _isMinMaxSet = true;
                            }
                            else
                            {
                                if (_minX > x)
                                {
                                    _minX = x;
                                }
                                if (_maxX < x)
                                {
                                    _maxX = x;
                                }
                                if (_minY > y)
                                {
                                    _minY = y;
                                }
                                if (_maxY < y)
                                {
                                    _maxY = y;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Чи встановлені мінімальні і максимальні значення
        /// </summary>
        public bool IsMinMaxSet {
            get {
                return _isMinMaxSet;
            }
            set {
                _isMinMaxSet = value;
            }
        }

        /// <summary>
        /// Мінімальне значення x
        /// </summary>
        public double MinX {
            get {
                return _minX;
            }
            set {
                _minX = value;
            }
        }

        /// <summary>
        ///  Мінімальне значення y
        /// </summary>
        public double MinY {
            get {
                return _minY;
            }
            set {
                _minY = value;
            }
        }

        /// <summary>
        /// Максимальне значення x
        /// </summary>
        public double MaxX {
            get {
                return _maxX;
            }
            set {
                _maxX = value;
            }
        }

        /// <summary>
        /// Максимальне значення y
        /// </summary>
        public double MaxY {
            get {
                return _maxY;
            }
            set {
                _maxY = value;
            }
        }

        /// <summary>
        /// метод, що дозволяє додати потрібні атрибути для полілінії і вирахувати довжину кривої
        /// </summary>
        /// <param name="listError">список помилок</param>
        internal void PostLoadingProcess(ListError listError)
        {
            if (ObjectModel != null)
            {
                In4ModelAttribute attributeULID = ObjectModel.GetAttribute("ULID");
                In4ModelAttribute attributePoint = ObjectModel.GetAttribute("Point");
                In4ModelAttribute attributeLen = ObjectModel.GetAttribute("Length");
                // Nothing is added unless the model defines all three attributes ULID, Point and
                // Length.
                if ((attributeULID != null) && (attributePoint != null) && (attributeLen != null))
                {
                    In4DataAttribute dataAttribute = new In4DataAttribute(attributeULID);
                    In4Value value = new In4Value();
                    value.Value = Id;
                    dataAttribute.In4Data = value;
                    AddAttributeData(dataAttribute);
                    double len = 0;
                    // One Point attribute is added for every id, even where no matching point
                    // object exists; such ids simply add nothing to the length.
                    if (PointIds != null)
                    {
                        In4Point point;
                        In4Point pointOld = null;

                        for (int i = 0; i < PointIds.Count; i++)
                        {
                            dataAttribute = new In4DataAttribute(attributePoint);

                            value = new In4Value();
                            value.Value = PointIds[i];

                            dataAttribute.In4Data = value;
                            if (i < Points.Count)
                            {
                                if (Points[i] != null)
                                {
                                    // Length is the sum of straight segments between consecutive
                                    // points. For example, (0,0), (3,4) and (3,10) give 5 + 6 =
                                    // 11.
                                    if (i == 0)
                                    {
                                        pointOld = Points[i].GetPoint();
                                    }
                                    else
                                    {
                                        point = Points[i].GetPoint();
                                        if (point != null)
                                        {
                                            if (pointOld != null)
                                            {
                                                len += Math.Sqrt((point.X - pointOld.X) * (point.X - pointOld.X) + (point.Y - pointOld.Y) * (point.Y - pointOld.Y));
                                            }
                                        }
                                        // A point with no coordinates resets pointOld to null, so
                                        // the segments on both sides of it are skipped instead of
                                        // being bridged.
                                        pointOld = point;
                                    }
                                }
                            }
                            AddAttributeData(dataAttribute);
                        }

                    }
                    // Length is always written, and it is 0 when PointIds is null or fewer than
                    // two points carry coordinates.
                    dataAttribute = new In4DataAttribute(attributeLen);

                    value = new In4Value();
                    value.Value = len;

                    dataAttribute.In4Data = value;
                    AddAttributeData(dataAttribute);
                }
            }
        }
    }
}
