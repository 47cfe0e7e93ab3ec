/*
 * Extends the base geometry attributes with three untyped references named Parent, Child and
 * Source. They can be supplied together through the three-argument constructor or set one at a
 * time through the properties, and the shown code only stores and returns them.
 */
namespace In4ToXmlProcessing
{
    /// <summary>
    /// Атрибуты геометрического объекта
    /// </summary>
    public class IN4GeoObjectAttributes : Geometries.GeoObjectAttributes
    {
        // Родитель
        private object _parent;
        // Потомок
        private object _child;
        // Источник
        private object _source;

        /// <summary>
        /// Конструктор
        /// </summary>
        public IN4GeoObjectAttributes()
            : base()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parent">Родитель</param>
        /// <param name="child">Потомок</param>
        /// <param name="source">Источник</param>
        public IN4GeoObjectAttributes(object parent, object child, object source)
            : base()
        {
            // The values are stored as given, with no type or null check. The parameterless
            // constructor leaves all three references null.
            _parent = parent;
            _child = child;
            _source = source;
        }

        /// <summary>
        /// Родитель
        /// </summary>
        public object Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
        /// <summary>
        /// Потомок
        /// </summary>
        public object Child
        {
            get
            {
                return _child;
            }
            set
            {
                _child = value;
            }
        }
        /// <summary>
        /// Источник
        /// </summary>
        public object Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }
    }
}
