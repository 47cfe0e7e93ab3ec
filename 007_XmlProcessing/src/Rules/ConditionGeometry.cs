/*
 * Rule condition that compares the geometry of two elements found through ElementIdentifier
 * relative to the checked element. It is serialized as the elements Element1, Element2 and
 * Relation. By default both identifiers are null and Relation is Inside. Check resolves both
 * elements, builds their polygons with GetXmlPolygon and passes only when
 * polygon1.CheckGeometryRelation(polygon2, Relation) holds.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ConditionGeometry : Condition
    {
        public ConditionGeometry()
        {
            Element1 = null;
            Element2 = null;
            Relation = GeometryRelationType.Inside;
        }
        [XmlElement("Element1")]
        public ElementIdentifier Element1 { get; set; }
        [XmlElement("Element2")]
        public ElementIdentifier Element2 { get; set; }
        [XmlElement("Relation")]
        public GeometryRelationType Relation { get; set; }
        /// <summary>
        /// Builds the polygons of the two identified elements and passes when the first one stands
        /// in Relation to the second (XmlPolygon.CheckGeometryRelation). A missing element or
        /// polygon fails the check.
        /// </summary>
        public override bool Check(XDocument xmlDocument, XElement xmlElement, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            // If either identifier is unset, the check fails and no error is recorded.
            if (Element1 != null && Element2 != null)
            {
                XElement element1 = Element1.GetElement(xmlDocument, xmlElement);
                XElement element2 = Element2.GetElement(xmlDocument, xmlElement);
                XmlPolygon polygon1 = null;
                XmlPolygon polygon2 = null;
                // Polygons are built only when both elements are found; otherwise they stay null
                // and the check fails.
                if (element1 != null && element2 != null)
                {
                    XmlProcessing.GetXmlPolygon(xmlDocument, element1, null, ref polygon1, null);
                    XmlProcessing.GetXmlPolygon(xmlDocument, element2, null, ref polygon2, null);
                }
                if (polygon1 != null && polygon2 != null && polygon1.CheckGeometryRelation(polygon2, Relation))
                    return true;
                // An error is recorded only when all errors are collected, a list is given and
                // there is a checked element. It points at element1 when that was found, otherwise
                // at the checked element.
                if (getAllErrorElements && errorElements != null && xmlElement != null)
                    errorElements.Add(new ErrorDefinition(ErrorDefinition, element1 ?? xmlElement));
            }
            return false;
        }
    }
}
