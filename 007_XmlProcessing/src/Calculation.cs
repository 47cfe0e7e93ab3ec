/*
 * An area-determination method in which the coordinates come from calculation; it adds the
 * coordinate system used, read from a CoordinateSystem element.
 */
using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>    
    /// Координаты в результате вычислений 
    /// </summary>
    public class Calculation : AreaDeterminationMethodType
    {
        private CoordinateSystem _coordinateSystem;

        /// <summary>
        /// Система координат
        /// </summary>
        [XmlElement("CoordinateSystem")]
        public CoordinateSystem CoordinateSystem
        {
            get { return _coordinateSystem; }
            set { _coordinateSystem = value; }
        }
    }
}
