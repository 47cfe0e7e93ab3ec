/*
 * Model entry for one object type, loaded from XML with its geometry type, attributes, child
 * object names and parent name. ChildObjects and Parent are object links kept beside the names
 * ChildObjectNames and ParentName, and nothing in this class fills them. PostLoading registers
 * each attribute as a child entity after loading. GetCurrentObj works out which model entity an
 * input line begins, using the same exact-name matching as the attribute and child lookups.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Text;

namespace IN4Processing
{
    public class In4ModelObject : In4ModelEntity
    {
        private In4GeometryType _geometryType;
        private List<In4ModelAttribute> _listAttributes = null;
        private List<string> _listChildObjectNames = null;
        private List<In4ModelObject> _listChildObjects = null;
        private string _parentName = null;
        private In4ModelObject _parent = null;
        private List<In4ModelObject> _listAllParentObjects = null;

        public In4ModelObject()
        {
        }

        [XmlElement("GeometryType")]
        public In4GeometryType GeometryType
        {
            get { return _geometryType; }
            set { _geometryType = value; }
        }

        [XmlArray("Attributes")]
        public List<In4ModelAttribute> Attributes
        {
            get { return _listAttributes; }
            set { _listAttributes = value; }
        }

        [XmlArray("ChildObjectNames")]
        public List<string> ChildObjectNames
        {
            get { return _listChildObjectNames; }
            set { _listChildObjectNames = value; }
        }

        public List<In4ModelObject> ChildObjects
        {
            get { return _listChildObjects; }
            set { _listChildObjects = value; }
        }

        [XmlElement("ParentName")]
        public string ParentName
        {
            get { return _parentName; }
            set { _parentName = value; }
        }

        public In4ModelObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// The loop keeps going after a failed attribute, so every attribute is registered and can
        /// append to report. The result is true only if all attributes succeed, and it is also true
        /// when there are no attributes.
        /// </summary>
        public bool PostLoading(ref StringBuilder report)
        {
            bool result = true;
            if (_listAttributes != null)
            {
                for (int i = 0; i < _listAttributes.Count; i++)
                {
                    AddChildEntity(_listAttributes[i]);
                    if (!_listAttributes[i].PostLoading(ref report))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        public bool IsAttribute(In4ModelAttribute attribute)
        {
            return Attributes != null && Attributes.Contains(attribute);
        }

        public bool IsChildObject(In4ModelObject in4ObjectModel)
        {
            return ChildObjects != null && ChildObjects.Contains(in4ObjectModel);
        }

        /// <summary>
        /// The name match is exact and case-sensitive, and the first match wins if names repeat.
        /// Null is returned when the list is null or nothing matches.
        /// </summary>
        public In4ModelAttribute GetAttribute(string nameAttributModel)
        {
            if (_listAttributes != null)
            {
                for (int i = 0; i < _listAttributes.Count; i++)
                {
                    if (_listAttributes[i].Name == nameAttributModel)
                    {
                        return _listAttributes[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same first-match rule as GetAttribute, applied to ChildObjects.
        /// </summary>
        public In4ModelObject GetChildObject(string nameChildObject)
        {
            if (_listChildObjects != null)
            {
                for (int i = 0; i < _listChildObjects.Count; i++)
                {
                    if (_listChildObjects[i].Name == nameChildObject)
                    {
                        return _listChildObjects[i];
                    }
                }
            }            
            return null;
        }

        /// <summary>
        /// Decides whether the line begins this object or, when this object was the previous one,
        /// one of its attributes or child objects. On success it sets currentEntity and returns
        /// true; otherwise currentEntity is left unchanged.
        /// </summary>
        public bool GetCurrentObj(string line, In4ModelObject previousObject, ref In4ModelEntity currentEntity)
        {
            if (line == null)
            {
                return false;
            }
            line = line.Trim();
            int lenLine = line.Length;
            if (lenLine == 0)
            {
                return false;
            }
            string shortName = "";
            bool shortNameIsOk = false;
            string longName = "";
            bool longNameIsOk = false;
            // A two-letter prefix is taken when the first two characters are letters, and a
            // one-letter prefix otherwise, never both. So for the line "AB 5", a member named "A"
            // is not found by the member search.
            if (lenLine >= 2 && Char.IsLetter(line[0]) && Char.IsLetter(line[1]))
            {
                longName = line.Substring(0, 2);
                longNameIsOk = true;
            }
            else if (lenLine >= 1 && Char.IsLetter(line[0]))
            {
                shortName = line.Substring(0, 1);
                shortNameIsOk = true;
            }

            // Members are searched only when previousObject is this same instance. Attributes are
            // tried before child objects, and both are tried before the object's own name.
            if (object.ReferenceEquals(previousObject, this))
            {
                if (Attributes != null)
                {
                    for (int i = 0; i < Attributes.Count; i++)
                    {
                        if ((Attributes[i].Name == longName && longNameIsOk != false) || (Attributes[i].Name == shortName && shortNameIsOk != false))
                        {
                            currentEntity = Attributes[i];
                            return true;
                        }
                    }
                }
                if (ChildObjects != null)
                {
                    for (int i = 0; i < ChildObjects.Count; i++)
                    {
                        if ((ChildObjects[i].Name == longName && longNameIsOk != false) || (ChildObjects[i].Name == shortName && shortNameIsOk != false))
                        {
                            currentEntity = ChildObjects[i];
                            return true;
                        }
                    }
                }
            }            

            // A multi-character Name needs only a prefix match. A one-character Name must be the
            // whole line or be followed by a space, '=' or ',': for Name "X", the line "X=5"
            // matches and "XY" does not.
            if (Name != null && line.Length >= Name.Length && line.Substring(0, Name.Length) == Name)
            {
                if (Name.Length > 1 || (Name.Length == 1 && (line.Length == 1 || 
                    (line.Length > 1 && (line[1] == ' ' || line[1] == '=' || line[1] == ',')))))
                {
                    currentEntity = this;
                    return true;
                }
            }
            return false;
        }
        
    }
}
