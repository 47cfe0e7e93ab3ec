/*
 * Describes one validation error: a short and a full description, an optional type and category,
 * and the XElement it refers to. The constructors build a definition from scratch or copy an
 * existing one. This lets a rule's template error be stamped onto each offending element, as the
 * condition classes do with new ErrorDefinition(ErrorDefinition, element).
 */
using RALTAZO.DataProcessing;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ErrorDefinition
    {
        public ErrorDefinition() 
        {
            init();
        }
        public ErrorDefinition(string errorDescription)
        {
            init();
            ErrorDescription = errorDescription;
        }
        public ErrorDefinition(string errorDescription, ErrorType errType) 
        {
            init();
            ErrorDescription = errorDescription;
            ErrType = errType;
        }
        public ErrorDefinition(string errorDescription, ErrorType errType, ErrorCategory errCategory)
        {
            init();
            ErrorDescription = errorDescription;
            ErrType = errType;
            ErrCategory = errCategory;
        }
        /// <summary>
        /// Does not call init; FullDescription keeps its default null.
        /// </summary>
        public ErrorDefinition(string errorDescription, ErrorType errType, ErrorCategory errCategory, XElement element)
        {
            ErrorDescription = errorDescription;
            ErrType = errType;
            ErrCategory = errCategory;
            Element = element;
        }
        public ErrorDefinition(XElement element)
        {
            init();
            Element = element;
        }
        /// <summary>
        /// Copies every field, including Element, which then refers to the same XElement; a null
        /// source leaves everything null.
        /// </summary>
        public ErrorDefinition(ErrorDefinition sourceError) 
        {
            init();
            if (sourceError != null)
            {
                ErrorDescription = sourceError.ErrorDescription;
                FullDescription = sourceError.FullDescription;
                ErrType = sourceError.ErrType;
                ErrCategory = sourceError.ErrCategory;
                Element = sourceError.Element;
            }
        }
        /// <summary>
        /// Takes type, category and short description from the template but the full description
        /// and element from the arguments; a null template still sets those two.
        /// </summary>
        public ErrorDefinition(ErrorDefinition sourceError, string fullDescription, XElement element)
        {
            init();
            if (sourceError != null)
            {
                ErrorDescription = sourceError.ErrorDescription;
                ErrType = sourceError.ErrType;
                ErrCategory = sourceError.ErrCategory;
            }
            FullDescription = fullDescription;
            Element = element;
        }
        /// <summary>
        /// Copies the template's text, type and category and replaces only Element; this is the
        /// form the Check methods use to attach errors.
        /// </summary>
        public ErrorDefinition(ErrorDefinition sourceError, XElement element)
        {
            init();
            if (sourceError != null)
            {
                ErrorDescription = sourceError.ErrorDescription;
                FullDescription = sourceError.FullDescription;
                ErrType = sourceError.ErrType;
                ErrCategory = sourceError.ErrCategory;
            }
            Element = element;
        }
        private void init()
        {
            ErrorDescription = null;
            FullDescription = null;
            ErrType = null;
            ErrCategory = null;
            Element = null;
        }
        [XmlElement("ErrorDescription")]
        public string ErrorDescription { get; set; }
        [XmlElement("FullDescription")]
        public string FullDescription { get; set; }
        /// <summary>
        /// Nullable so an unset type or category stays null rather than taking the enum's zero
        /// value.
        /// </summary>
        [XmlElement("ErrType")]
        public ErrorType? ErrType { get; set; }
        [XmlElement("ErrCategory")]
        public ErrorCategory? ErrCategory { get; set; }
        /// <summary>
        /// Excluded from XML serialization, so a deserialized definition has no element until one
        /// is attached.
        /// </summary>
        [XmlIgnore]
        public XElement Element { get; set; }

    }
}
