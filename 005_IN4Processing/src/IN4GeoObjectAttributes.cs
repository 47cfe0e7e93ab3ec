/*
 * Extends GeoObjectAttributes with two untyped links, Parent and Child. Both start null and are
 * set either by the two-argument constructor or through their properties, and nothing here
 * inspects or validates them.
 */
using Geometries;

namespace IN4Processing
{
    internal class IN4GeoObjectAttributes : GeoObjectAttributes
    {
        private object _parent = null;
        private object _child = null;
        
        public IN4GeoObjectAttributes()
        {
        }

        public IN4GeoObjectAttributes(object parent, object child)
        {
            _parent = parent;
            _child = child;
        }

        public object Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public object Child
        {
            get { return _child; }
            set { _child = value; }
        }
    }
}
