/*
 * Base for nodes of the In4 model tree. It holds the XML-serialized Name and Description and walks
 * the ParentEntity chain from In4Entity. The Get* methods return the nearest enclosing model,
 * object or attribute, starting with the entity itself. The remaining properties build readable
 * path labels from Resource format strings. They visit each ancestor up to an object or model
 * boundary and add one label per recognised entity kind. Entities that match no check contribute
 * nothing.
 */
using System.Text;
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4ModelEntity : In4Entity
    {
        public In4ModelEntity() { }

        private string _name;
        [XmlElement("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _description;
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public virtual string FullName
        {
            // Missing Name or Description produce empty text inside the pattern rather than
            // failing.
            get { return GetType().Name + " - " + Name + " (" + Description + ")"; }
        }

        /// <summary>
        /// The entity itself counts, so a model returns itself. The result is null if the chain
        /// ends without an In4Model.
        /// </summary>
        public In4Model GetModel()
        {
            In4Entity entity = this;
            while (entity != null && !(entity is In4Model))
            {
                entity = entity.ParentEntity;
            }
            return entity as In4Model;
        }

        public In4ModelObject GetModelObject()
        {
            In4Entity entity = this;
            while (entity != null && !(entity is In4ModelObject))
            {
                entity = entity.ParentEntity;
            }
            return entity as In4ModelObject;
        }

        public In4ModelAttribute GetModelAttribute()
        {
            In4Entity entity = this;
            while (entity != null && !(entity is In4ModelAttribute))
            {
                entity = entity.ParentEntity;
            }
            return entity as In4ModelAttribute;
        }

        /// <summary>
        /// Performs no work and always reports success.
        /// </summary>
        public bool PostLoading(ref StringBuilder report)
        {
            return true;
        }

        /// <summary>
        /// Stops before the enclosing object, so the object is never named. Labels are prepended,
        /// which puts the outermost element first. Example: field 2 inside field 5 inside attribute
        /// X gives the Attribute_0 text for X, then field_N_0 with 5, then subfield_N_0 with 2.
        /// </summary>
        public string SimpleNameToAttribute
        {
            get
            {
                string str = "";
                In4Entity entity = this;
                while (entity != null && !(entity is In4ModelObject))
                {
                    string str2 = "";
                    if (entity is In4ModelField)
                    {
                        // A field directly under an attribute, or under a dependent field that
                        // sits directly under an attribute, is labelled as a field. Any deeper
                        // field is labelled a subfield.
                        if (entity.ParentEntity is In4ModelAttribute ||
                            (entity.ParentEntity is In4ModelDependentField &&
                             entity.ParentEntity.ParentEntity is In4ModelAttribute))
                        {
                            str2 = string.Format(Resource.field_N_0, ((In4ModelField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.subfield_N_0, ((In4ModelField)entity).Number);
                        }
                    }
                    if (entity is In4ModelAttribute)
                    {
                        str2 = string.Format(Resource.Attribute_0, ((In4ModelAttribute)entity).Name);
                    }
                    if (str2.Length > 0)
                    {
                        if (str.Length > 0)
                        {
                            // A single space joins labels only when both sides are non-empty, so
                            // skipped entities leave no double spaces.
                            str = " " + str;
                        }
                        str = str2 + str;
                    }
                    entity = entity.ParentEntity;
                }
                return str;
            }
        }

        /// <summary>
        /// Like SimpleNameToAttribute, but it also labels dependent fields. A field counts as a
        /// field only when its direct parent is an attribute.
        /// </summary>
        public string FullNameToAttribute
        {
            get
            {
                string str = "";
                In4Entity entity = this;
                while (entity != null && !(entity is In4ModelObject))
                {
                    string str2 = "";
                    if (entity is In4ModelField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.field_N_0, ((In4ModelField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.subfield_N_0, ((In4ModelField)entity).Number);
                        }
                    }
                    // This check runs after the field check, so an entity matching both gets the
                    // dependent-field label.
                    if (entity is In4ModelDependentField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.dependent_field_N_0, ((In4ModelDependentField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.dependent_subfield_N_0,
                                ((In4ModelDependentField)entity).Number);
                        }
                    }
                    if (entity is In4ModelAttribute)
                    {
                        str2 = string.Format(Resource.Attribute_0, ((In4ModelAttribute)entity).Name);
                    }
                    if (str2.Length > 0)
                    {
                        if (str.Length > 0)
                        {
                            str = " " + str;
                        }
                        str = str2 + str;
                    }
                    entity = entity.ParentEntity;
                }
                return str;
            }
        }

        /// <summary>
        /// Walks past the object up to the model and labels the object too. Attributes here use
        /// Resource._attribute_0 instead of Attribute_0.
        /// </summary>
        public string FullNameToObject
        {
            get
            {
                string str = "";
                In4Entity entity = this;
                while (entity != null && !(entity is In4Model))
                {
                    string str2 = "";
                    if (entity is In4ModelField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.field_N_0, ((In4ModelField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.subfield_N_0, ((In4ModelField)entity).Number);
                        }
                    }
                    if (entity is In4ModelDependentField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.dependent_field_N_0, ((In4ModelDependentField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.dependent_subfield_N_0,
                                ((In4ModelDependentField) entity).Number);
                        }
                    }
                    if (entity is In4ModelAttribute)
                    {
                        str2 = string.Format(Resource._attribute_0, ((In4ModelAttribute)entity).Name);
                    }
                    if (entity is In4ModelObject)
                    {
                        str2 = string.Format(Resource.Object_0, ((In4ModelObject)entity).Name);
                    }
                    if (str2.Length > 0)
                    {
                        if (str.Length > 0)
                        {
                            str = " " + str;
                        }
                        str = str2 + str;
                    }
                    entity = entity.ParentEntity;
                }
                return str;
            }
        }
        /// <summary>
        /// Genitive form of FullNameToObject, using the of_* resources. Labels are appended, so the
        /// order runs from the innermost element out to the object. The object label is formatted
        /// with both its Name and Description.
        /// </summary>
        public string FullNameToObjectInGenitive
        {
            get
            {
                string str = "";
                In4Entity entity = this;
                while (entity != null && !(entity is In4Model))
                {
                    string str2 = "";
                    if (entity is In4ModelField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.of_field_N_0, ((In4ModelField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.of_subfield_N_0, ((In4ModelField)entity).Number);
                        }
                    }
                    if (entity is In4ModelDependentField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.of_dependent_field_N_0, ((In4ModelDependentField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.of_dependent_subfield_N_0,
                                ((In4ModelDependentField) entity).Number);
                        }
                    }
                    if (entity is In4ModelAttribute)
                    {
                        str2 = string.Format(Resource.of_attribute_0, ((In4ModelAttribute)entity).Name);
                    }
                    if (entity is In4ModelObject)
                    {
                        str2 = string.Format(Resource.of_Object_0_1, ((In4ModelObject)entity).Name,
                            ((In4ModelObject)entity).Description);
                    }
                    if (str2.Length > 0)
                    {
                        if (str.Length > 0)
                        {
                            str += " ";
                        }
                        str += str2;
                    }
                    entity = entity.ParentEntity;
                }
                return str;
            }
        }

        /// <summary>
        /// Genitive form of FullNameToAttribute. Labels are appended innermost first, and the walk
        /// stops before the enclosing object.
        /// </summary>
        public string FullNameToAttributeInGenitive
        {
            get
            {
                string str = "";
                In4Entity entity = this;
                while (entity != null && !(entity is In4ModelObject))
                {
                    string str2 = "";
                    if (entity is In4ModelField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.of_field_N_0, ((In4ModelField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.of_subfield_N_0, ((In4ModelField)entity).Number);
                        }
                    }
                    if (entity is In4ModelDependentField)
                    {
                        if (entity.ParentEntity is In4ModelAttribute)
                        {
                            str2 = string.Format(Resource.of_dependent_field_N_0, ((In4ModelDependentField)entity).Number);
                        }
                        else
                        {
                            str2 = string.Format(Resource.of_dependent_subfield_N_0,
                                ((In4ModelDependentField) entity).Number);
                        }
                    }
                    if (entity is In4ModelAttribute)
                    {
                        str2 = string.Format(Resource.of_attribute_0, ((In4ModelAttribute)entity).Name);
                    }
                    if (str2.Length > 0)
                    {
                        if (str.Length > 0)
                        {
                            str += " ";
                        }
                        str += str2;
                    }
                    entity = entity.ParentEntity;
                }
                return str;
            }
        }
    }
}
