using System.Collections.Generic;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Базовый интерфейс содержащий контракт классов обрабтки геометрических объектов
    /// </summary>
    public interface IXmlGeometry
    {
        /// <summary>
        /// Получить проекцию для текущего геометрического объета
        /// </summary>
        /// <returns></returns>
        DataProjection GetProjection();
        /// <summary>
        /// Получить список координат точек текущего объекта
        /// </summary>
        /// <returns></returns>
        List<XmlPoint> GetListPointsOfObject();
        /// <summary>
        /// Получить список координат точек объекта без координатной трансформации
        /// </summary>
        /// <returns></returns>
        List<XmlPoint> GetListPointsOfObjectWithoutTransform();
    }
}
