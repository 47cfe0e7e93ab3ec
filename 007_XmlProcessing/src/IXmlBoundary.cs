using System;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Содержит поведение(действия и свойства/набор данных) класса 
    /// который обрабатывает кадастровую границу объекта
    /// </summary>
    public interface IXmlBoundary : IXmlGeometry
    {
        /// <summary>
        /// XmlPath к узлу с кадастровой границей объекта
        /// </summary>
        String XmlBoundaryPath
        {
            // The path comes from XmlProcessingConfig and is relative to the object's node.
            get;
        }
        /// <summary>
        /// Обрабтка и получение элемента содержащего кадастровую границу объекта
        /// </summary>
        /// <returns></returns>
        XmlBoundary GetBoundary();
    }
}
