using System;
using System.Collections.Generic;

namespace XmlProcessing
{
    /// <summary>
    /// The root object of one loaded file; point ids are resolved against the whole file.
    /// </summary>
    public interface IRootXmlExhangeClass : IBaseXmlExhangeClass
    {
        /// <summary>
        /// Полный путь к файлу, с которым работает класс
        /// </summary>
        String FileName { get;  set; }
        /// <summary>
        /// Получить список всех точек объекта
        /// </summary>
        /// <returns></returns>
        List<XmlPoint> GetListAllPoints();
        /// <summary>
        /// Получить точку по Identidicator!
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        XmlPoint GetPointById(int id);
        /// <summary>
        /// Получить точку по Identidicator! + без координатной трансформации
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        XmlPoint GetPointByIdWithoutTransform(int id);
        /// <summary>
        /// Получить координаты экстернала всего объекта
        /// </summary>
        /// <param name="minX"></param>
        /// <param name="minY"></param>
        /// <param name="maxX"></param>
        /// <param name="maxY"></param>
        void GetMinMaxCoordinate(ref double minX, ref double minY, ref double maxX, ref double maxY);
    }
}
