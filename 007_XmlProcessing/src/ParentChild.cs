/*
 * Holds a parent name, a child name and an optional parent id name as plain strings, each exposed
 * through a read-write property with no checks.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class ParentChild
    {
        private string _parentName;
        private string _childName;
        private string _parentIdName;

        /// <summary>
        /// This form leaves ParentIdName null, so code reading it must allow for a missing id name.
        /// </summary>
        public ParentChild(string parentName, string childName)
        {
            _parentName = parentName;
            _childName = childName;
        }
        public ParentChild(string parentName, string childName, string parentIdName)
        {
            _parentName = parentName;
            _childName = childName;
            _parentIdName = parentIdName;
        }
        public string ChildName
        {
            get { return _childName; }
            set { _childName = value; }
        }
        public string ParentName
        {
            get { return _parentName; }
            set { _parentName = value; }
        }
        public string ParentIdName
        {
            get { return _parentIdName; }
            set { _parentIdName = value; }
        }
    }
}
