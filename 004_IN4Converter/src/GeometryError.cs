using System;
using Geometries;

namespace IN4Converter
{
    /// <summary>
    /// Містить інформацію про помилки у геометрії
    /// </summary>
    public class GeometryError: RALTAZO.DataProcessing.Error
    {
        /// <summary>
        /// Stays null unless a constructor that takes a GeoObject, or the setter, supplies one.
        /// </summary>
        private GeoObject _geoObject=null;
        private RALTAZO.DataProcessing.ErrorSource _source;

        public GeometryError() : base() { }
        /// <summary>
        /// This overload alone forces the Geometry category; the others take whatever category the
        /// caller passes.
        /// </summary>
        public GeometryError(RALTAZO.DataProcessing.ErrorType errorType, String description)
            : base(errorType, description) 
        {
            this.Category = RALTAZO.DataProcessing.ErrorCategory.GeometryError;
        }
        /// <summary>
        /// Passes an empty full description to the base class.
        /// </summary>
        public GeometryError(RALTAZO.DataProcessing.ErrorType errorType, String description, RALTAZO.DataProcessing.ErrorCategory category, GeoObject geoObject)
            : base(errorType, description, "", category)
        {
            _geoObject = geoObject;
        }
        public GeometryError(RALTAZO.DataProcessing.ErrorType errorType, String description, String fullDescription, RALTAZO.DataProcessing.ErrorCategory category, GeoObject geoObject)
            : base(errorType, description, fullDescription, category)
        {
            _geoObject = geoObject;
        }
        /// <summary>
        /// Географічний объект
        /// </summary>
        [RALTAZO.DataProcessing.PropertyDescription(
            "", "Географічний объект", "Географічний объект", VisibleInTable = false)]
        public GeoObject GeoObject
        {
            get { return _geoObject; }
            set { _geoObject = value; }
        }
        /// <summary>
        /// Приклад заповнення атрибуту
        /// </summary>
        [RALTAZO.DataProcessing.PropertyDescription(
            "", "Приклад заповнення", "Приклад заповнення атрибуту", VisibleInTable = false)]
        public virtual string ExampleOfFilling
        {
            // Always empty, and the setter discards its value. Derived types may override both.
            get { return ""; }
            set { }
        }
        /// <summary>
        /// Джерело помилки
        /// </summary>
        [RALTAZO.DataProcessing.PropertyDescription(
            "", "Джерело", "Джерело помилки", VisibleInTable = false)]
        public virtual RALTAZO.DataProcessing.ErrorSource Source
        {
            get { return _source; }
            set { _source = value; }
        }
        /// <summary>
        /// Місцезнаходження помилки
        /// </summary>
        [RALTAZO.DataProcessing.PropertyDescription(
            "", "Місцезнаходження", "Місцезнаходження помилки", VisibleInTable = false)]
        public override string Location
        {
            // Always empty, and assignments are ignored, so geometry errors report no location
            // text through this property.
            get 
            {
                    return "";
            }
            set {}
        }
    }
}
