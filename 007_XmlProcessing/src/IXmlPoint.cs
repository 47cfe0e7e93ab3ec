using System;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// Интерфейс, содержащий контрт классов, 
    /// которые работают с поинтовыми геометическими объектами
    /// </summary>
    public interface IXmlPoint : IXmlGeometry
    {
        /// <summary>
        /// XmlPath к элементу(узлу) XML файла, 
        /// содержащий геометрический объект типа "точка"
        /// </summary>
        String XmlPointPath
        {
            // The path comes from XmlProcessingConfig.
            get;
        }
        /// <summary>
        /// Вытаскивает координаты объекта из XML Файла
        /// </summary>
        /// <returns></returns>
        XmlPoint GetPoint();
    }
}
