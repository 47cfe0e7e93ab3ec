/*
 * Model entry for one attribute, loaded from XML together with a Required flag, that recognises
 * its own input lines by a name prefix.
 */
using System;
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4ModelAttribute : In4ModelComplexEntity
    {
        private bool _required;

        public In4ModelAttribute()
        {
        }

        [XmlElement("Required")]
        public bool Required
        {
            get { return _required; }
            set { _required = value; }
        }

        public bool GetCurrentObj(string line, In4ModelObject previousObject, ref In4ModelEntity currentObject)
        {
            // Matches whenever the trimmed line starts with Name and puts no condition on what
            // follows, so a Name of "AB" also claims "ABC 1".
            if (line != null && Name != null && line.Trim().Length >= Name.Length && line.Trim().Substring(0, Name.Length) == Name)
            {
                currentObject = this;
                return true;
            }
            return false;
        }
    }
}
