using System;
using System.Collections.Generic;
using System.Linq;
using Geometries;

namespace Shape
{
    /// <summary>
    /// Ориентация обхода контура
    /// </summary>
    public enum PolygonOrientation
    {
        /// <summary>
        /// По часовой стрелке
        /// </summary>
        Clockwise = -1,

        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknonw,

        /// <summary>
        /// Против часовой стрелки
        /// </summary>
        Counterclockwise
    }
}

namespace Shape
{
    /// <summary>
    /// Converts between shapefile records and the geometry model; only polygons, lines and points
    /// are handled, and any other type yields null.
    /// </summary>
    public static class Convertor
    {
        #region Конвертация из формата Shape

        /// <summary>
        /// Конвертация из объекта Shape
        /// </summary>
        /// <param name="shpObject">Объект Shape</param>
        /// <returns>Объект модели</returns>
        private static GeoObject FromShape(ShpObject shpObject)
        {
            // Stays null for shape types the switch does not handle, so callers must expect null
            // for unsupported input.
            GeoObject geoObject = null;

            switch (shpObject.ShpType)
            {
                case ShapeTypes.Polygon:
                    {
                        // Исходный объект
                        var shpPolygon = shpObject as ShpPolygon;

                        // Неориентированные вершины
                        // Список всех вершин для того, чтобы потом по частям их вытаскивать
                        List<PointD> points = new List<PointD>();
                        // NumPoints counts every vertex of every part, so this list holds the
                        // whole flat array that parts are later cut from.
                        int countOfAllPoints = shpPolygon.NumPoints;
                        for (int it = 0; it < countOfAllPoints; it++)
                        {
                            points.Add(new PointD(shpPolygon.Points[it].X, shpPolygon.Points[it].Y));
                        }

                        // Итоговая модель
                        var polygon = new GeoPolygon();
                        // Текущий родительский полигон
                        var currentParent = polygon;
                        // Количество частей
                        int countOfParts = shpPolygon.NumParts;
                        // Перебираем все части
                        for (int it = 0; it < countOfParts; it++)
                        {
                            // Позиция начала части
                            int partFirstPointPosition = shpPolygon.Parts[it];
                            // Позиция конца части
                            int partlastPointPosition = it + 1 < countOfParts ? shpPolygon.Parts[it + 1] : -1;
                            // Количество точек текущей части
                            int countOfPointsInShpPart = partlastPointPosition != -1 ? partlastPointPosition - partFirstPointPosition : countOfAllPoints - partFirstPointPosition;

                            // Это первая часть, она всегда внешняя
                            if (it == 0)
                            {
                                // Добавляем только эту часть
                                polygon.Points.AddRange(points.GetRange(partFirstPointPosition, countOfPointsInShpPart - 1)); // Последняя точка повторяет первую
                            }
                            else
                            {
                                // Часть
                                var part = new GeoPolygon(points.GetRange(partFirstPointPosition, countOfPointsInShpPart - 1));
                                // Тип обхода конутра
                                var orientation = Orientation(part);
                                // A part with fewer than three vertices gets Unknonw orientation
                                // and is dropped, being neither a hole nor an island.
                                if (orientation == PolygonOrientation.Counterclockwise)
                                {
                                    // Дырка - против часовой стрелки
                                    currentParent.AddHole(part);
                                }
                                else if (orientation == PolygonOrientation.Clockwise)
                                {
                                    // Остров - по часовой стрелке
                                    polygon.AddIsland(part);
                                    // Later counterclockwise parts become holes of this island
                                    // rather than of the outer ring, so part order in the record
                                    // decides nesting.
                                    currentParent = part;
                                }
                            }
                        }
                        // Every part's range drops its last vertex because the shapefile closes
                        // each ring by repeating the first point; e.g. a part of 5 points gives 4
                        // model vertices.
                        geoObject = polygon;
                    }
                    break;
                // Only single-part polylines are converted; with two or more parts geoObject stays
                // null.
                case ShapeTypes.PolyLine:
                    {
                        // Исходный объект
                        var shpPolyline = shpObject as ShpPolyLine;
                        // Неориентированные вершины
                        // Список всех вершин для того, чтобы потом вытаскивать нужные вершины
                        List<PointD> points = new List<PointD>();
                        // For a single part this count equals the part length, so GetRange(0,
                        // count) below takes every vertex.
                        int countOfPointsInPart = shpPolyline.NumPoints;
                        for (int it = 0; it < countOfPointsInPart; it++)
                        {
                            points.Add(new PointD(shpPolyline.Points[it].X, shpPolyline.Points[it].Y));
                        }
                        // Результат
                        var polyline = new GeoLine();
                        // Кол-во частей
                        int countOfParts = shpPolyline.NumParts;
                        // Только одна часть
                        if (countOfParts == 1)
                        {
                            // Добавляем все точки
                            polyline.Points.AddRange(points.GetRange(0, countOfPointsInPart));
                            // Результат
                            geoObject = polyline;
                        }
                    }
                    break;
                // Points carry no parts, so the coordinates are copied directly.
                case ShapeTypes.Point:
                    {
                        // Исходный объект
                        var shpPoint = shpObject as ShpPoint;
                        // Результат
                        geoObject = new GeoPoint(new PointD(shpPoint.X, shpPoint.Y));
                    }
                    break;
            }

            // May be null for unsupported types or multi-part polylines.
            return geoObject;
        }

        #endregion

        #region Конвертация в формат Shape

        /// <summary>
        /// Конвертация в объект Shape
        /// </summary>
        /// <param name="geoObject">Объкт моедли</param>
        /// <returns>Shape-объект</returns>
        private static ShpObject ToShape(GeoObject geoObject)
        {
            // Stays null for model types other than polygon, line or point.
            ShpObject shpObject = null;

            switch (geoObject.GeoType)
            {
                // Writes the outer ring, then holes and islands depth-first, each closed by
                // repeating its first vertex.
                case GeoTypes.Polygon:
                    {
                        // Исходный объект
                        var polygon = geoObject as GeoPolygon;

                        // Кол-во частей
                        int numParts = 1 + polygon.Holes.Count + polygon.Islands.Count;
                        // Кол-во всех точек
                        int numPoints = CalculateCountOfAllPoints(polygon);
                        // Начальные позиции частей (их индексы в массиве точек)
                        int[] parts = new int[numParts];
                        // Все точки
                        ShpPoint[] points = new ShpPoint[numPoints];
                        // Вся точек все предыдущие части
                        int countPointsOfPreviuosPart = 0;
                        // Позиция для записи в массив позиций
                        int index = 0;
                        // Рекурсивный вызов заполнения данных о частях
                        FillShapePartPointInfo(polygon, ref countPointsOfPreviuosPart, ref index, parts, points);
                        // Получаем границы 
                        GeoRectangle bb = polygon.BoundingBox;
                        // Массив границ
                        double[] boundingBox = new double[4];
                        // Bounding box order is Xmin, Ymin, Xmax, Ymax, as the shapefile header
                        // expects.
                        boundingBox[0] = bb.Xmin;
                        boundingBox[1] = bb.Ymin;
                        boundingBox[2] = bb.Xmax;
                        boundingBox[3] = bb.Ymax;
                        // Возвращаем результат
                        shpObject = new ShpPolygon(boundingBox, numParts, numPoints, parts, points);
                    }
                    break;
                // A line is written as one part starting at index 0, which the zero-filled parts
                // array already holds.
                case GeoTypes.Line:
                    {
                        // Исходный объект
                        var line = geoObject as GeoLine;

                        // Кол-во частей
                        int numParts = 1;
                        // Кол-во точек
                        int numPoints = line.Points.Count;
                        // Начальные позиции частей (их индексы в массиве точек)
                        int[] parts = new int[numParts];
                        // Все точки
                        ShpPoint[] points = new ShpPoint[numPoints];
                        // Заполняем
                        for (int it = 0; it < line.Points.Count; it++)
                        {
                            // Unlike polygon rings, line vertices are copied as they are, with no
                            // closing point added.
                            points[it] = new ShpPoint(line.Points[it].X, line.Points[it].Y);
                        }
                        // Получаем границы 
                        GeoRectangle bb = line.BoundingBox;
                        // Массив границ
                        double[] boundingBox = new double[4];
                        boundingBox[0] = bb.Xmin;
                        boundingBox[1] = bb.Ymin;
                        boundingBox[2] = bb.Xmax;
                        boundingBox[3] = bb.Ymax;
                        // Возвращаем результат
                        shpObject = new ShpPolyLine(boundingBox, numParts, numPoints, parts, points);
                    }
                    break;
                // A point needs no bounding box or parts.
                case GeoTypes.Point:
                    {
                        // Исходный объект
                        var point = geoObject as GeoPoint;
                        // Преобразуем
                        shpObject = new ShpPoint(point.X, point.Y);
                    }
                    break;
            }

            return shpObject;
        }

        #endregion

        #region Приводимые варианты

        /// <summary>
        /// Преобразование в Shape-полигон
        /// </summary>
        /// <param name="geoObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static ShpPolygon ToShape(GeoPolygon geoObject)
        {
            // The result is null if the model object does not report the matching GeoType.
            return ToShape((GeoObject)geoObject) as ShpPolygon;
        }

        /// <summary>
        /// Преобразование в Shape-ломаную
        /// </summary>
        /// <param name="geoObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static ShpPolyLine ToShape(GeoLine geoObject)
        {
            // The result is null if the line's GeoType is not Line.
            return ToShape((GeoObject)geoObject) as ShpPolyLine;
        }

        /// <summary>
        /// Преобразование в Shape-точку
        /// </summary>
        /// <param name="geoObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static ShpPoint ToShape(GeoPoint geoObject)
        {
            // The result is null if the point's GeoType is not Point.
            return ToShape((GeoObject)geoObject) as ShpPoint;
        }

        /// <summary>
        /// Преобразование из Shape-полигона
        /// </summary>
        /// <param name="shpObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static GeoPolygon FromShape(ShpPolygon shpObject)
        {
            // Returns null for records whose ShpType is not Polygon.
            return FromShape((ShpObject)shpObject) as GeoPolygon;
        }

        /// <summary>
        /// Преобразование из Shape-ломаной
        /// </summary>
        /// <param name="shpObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static GeoLine FromShape(ShpPolyLine shpObject)
        {
            // Returns null for multi-part polylines or other shape types.
            return FromShape((ShpObject)shpObject) as GeoLine;
        }

        /// <summary>
        /// Преобразование из Shape-точки
        /// </summary>
        /// <param name="shpObject">Исходный объект</param>
        /// <returns>Преобразованный объект</returns>
        public static GeoPoint FromShape(ShpPoint shpObject)
        {
            // Returns null when the record is not a point.
            return FromShape((ShpObject)shpObject) as GeoPoint;
        }

        #endregion

        #region Вспомогательные методы и функции

        /// <summary>
        /// Подсчет кол-ва всех точек для полигона
        /// </summary>
        /// <param name="polygon">Полигон</param>
        /// <returns>Кол-во всех точек</returns>
        public static int CalculateCountOfAllPoints(GeoPolygon polygon)
        {
            // The +1 is the closing vertex each ring gets on export; e.g. a square with one
            // triangular hole gives (4+1)+(3+1)=9.
            int count = polygon.Points.Count + 1;
            foreach (var item in polygon.Holes)
            {
                // Nested holes and islands are counted recursively so the total matches what
                // FillShapePartPointInfo writes.
                count += CalculateCountOfAllPoints(item);
            }
            foreach (var item in polygon.Islands)
            {
                count += CalculateCountOfAllPoints(item);
            }

            return count;
        }

        /// <summary>
        /// Заполнение информации о частях
        /// </summary>
        /// <param name="polygon">Исходный полигон</param>
        /// <param name="countPointsOfPreviuosPart">Кол-во точек предыдущих частей</param>
        /// <param name="index">Индекс позиции в массиве</param>
        /// <param name="parts">Массив позиций для записи</param>
        /// <param name="points">Массив всех точек в виде формата Shape</param>
        private static void FillShapePartPointInfo(GeoPolygon polygon, ref int countPointsOfPreviuosPart, ref int index, int[] parts, ShpPoint[] points)
        {
            // Позиция начала части
            parts[index] = index > 0 ? (index > 1 ? parts[index - 1] : 0) + countPointsOfPreviuosPart : 0;
            // Записываем все точки
            for (int it = 0; it < polygon.Points.Count; it++)
            {
                // Each ring starts at its parts entry; rings are laid out in the same order as
                // their part indices.
                points[parts[index] + it] = new ShpPoint(polygon.Points[it].X, polygon.Points[it].Y);
            }
            // Первая точка может быть последней и наоборот!
            points[parts[index] + polygon.Points.Count] = points[parts[index]];
            // Если это дырка - то она против часовой стрелки
            PolygonOrientation orientation = Orientation(polygon);
            // Обход контура для дырки
            if (polygon.IsHole)
            {
                // Holes are stored counterclockwise and outer rings and islands clockwise,
                // matching the rule FromShape uses to tell them apart.
                if (orientation != PolygonOrientation.Counterclockwise)
                {
                    // Главный полигон
                    if (index > 0)
                    {
                        // Перевернуть вершины
                        Array.Reverse(points, parts[index], polygon.Points.Count + 1);
                    }
                    else
                    {
                        // Перевернуть вершины главного полигона
                        Array.Reverse(points, 0, polygon.Points.Count + 1);
                    }
                }
            }
            else
            {
                // Outer rings and islands must be clockwise; a ring with Unknonw orientation is
                // also reversed here.
                if (orientation != PolygonOrientation.Clockwise)
                {
                    // Главный полигон
                    if (index > 0)
                    {
                        // Перевернуть вершины
                        Array.Reverse(points, parts[index], polygon.Points.Count + 1);
                    }
                    else
                    {
                        // Перевернуть вершины главного полигона
                        Array.Reverse(points, 0, polygon.Points.Count + 1);
                    }
                }
            }
            // Переходим к следующей
            index++;
            // Holds only the size of the ring just written, including the closing vertex; the next
            // start adds it to the previous start.
            countPointsOfPreviuosPart = polygon.Points.Count + 1;
            // Рекурсивный вызов для дырок
            foreach (var item in polygon.Holes)
            {
                // Holes go first, then islands, and this order fixes the part order on reading
                // back.
                FillShapePartPointInfo(item, ref countPointsOfPreviuosPart, ref index, parts, points);
            }
            // Рекурсивный вызов для островов
            foreach (var item in polygon.Islands)
            {
                FillShapePartPointInfo(item, ref countPointsOfPreviuosPart, ref index, parts, points);
            }
        }

        /// <summary>
        /// Получение ориентации контура
        /// </summary>
        /// <param name="polygon">Полигон</param>
        /// <returns>Ориентация</returns>
        public static PolygonOrientation Orientation(GeoPolygon polygon)
        {
            // Fewer than three vertices enclose no area, so orientation cannot be decided.
            if (polygon.Points.Count < 3)
            {
                return PolygonOrientation.Unknonw;
            }
            double area = 0d;
            int j = polygon.Points.Count - 1;
            // j trails i by one and starts at the last vertex, so the closing edge from last to
            // first is included.
            for (int i = 0; i < polygon.Points.Count; j = i++)
            {
                // Trapezoid sum over edges: for the square (0,0),(1,0),(1,1),(0,1) the sum is -2,
                // read as counterclockwise.
                area += (polygon.Points[i].X - polygon.Points[j].X) * (polygon.Points[i].Y + polygon.Points[j].Y);
            }
            // A zero area, such as a degenerate ring, is reported as Clockwise.
            return area < 0 ? PolygonOrientation.Counterclockwise : PolygonOrientation.Clockwise;
        }

        #endregion
    }
}
