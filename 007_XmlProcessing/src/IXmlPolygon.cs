using System;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Same pattern as IXmlBoundary, but for polygon nodes.
    /// </summary>
    public interface IXmlPolygon : IXmlGeometry
    {
         /// <summary>
        /// XmlPath к узлу с кадастровым полигоном
        /// </summary>
        String XmlPolygonPath
        {
            get;
        }
        /// <summary>
        /// Обработка и получение элемента содержащего кадастровый полигон объекта
        /// </summary>
        /// <returns></returns>
        XmlPolygon GetPolygon();
    }
}
