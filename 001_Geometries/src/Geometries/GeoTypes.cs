namespace Geometries
{
    /// <summary>
    /// Типы геометрических моделей
    /// </summary>
    public enum GeoTypes
    {
        /// <summary>
        /// Неизвестный тип
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Прямоугольник
        /// </summary>
        Rectangle = 0,

        /// <summary>
        /// Точка
        /// </summary>
        Point = 1,

        /// <summary>
        /// Сегмент
        /// </summary>
        Segment = 2,

        /// <summary>
        /// Прямая линия
        /// </summary>
        Line = 3,

        /// <summary>
        /// Многоугольник
        /// </summary>
        Polygon = 4,

        /// <summary>
        /// Ломаная
        /// </summary>
        Polyline = 5,

        /// <summary>
        /// Окружность (условный знак легенды радиусом Radius)
        /// </summary>
        Circle = 6
    }
}
