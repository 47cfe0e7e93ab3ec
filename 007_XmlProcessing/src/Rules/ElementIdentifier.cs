/*
 * Resolves an XPath expression to elements, either against the whole document or relative to a
 * context element. A path longer than two characters that starts with "//" is evaluated on the
 * document. Any other path is evaluated on the context element, after first moving to the element
 * ParentXmlPath selects if that is set. An empty XmlPath stands for the context element itself.
 * GetElement returns only the first hit, while Elements yields every hit and can filter them by a
 * nested ElementPossibleValue lookup.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    public class ElementIdentifier
    {
        public ElementIdentifier()
        {
            XmlPath = null;
            ParentXmlPath = null;
        }
        [XmlElement("ParentXmlPath")]
        public string ParentXmlPath { get; set; }
        [XmlElement("XmlPath")]
        public string XmlPath { get; set; }
        public XElement GetElement(XDocument xmlDocument, XElement xmlElement)
        {
            // Checked before the null test below: an empty path returns the context element
            // unchanged, even when it is null.
            if (XmlPath == string.Empty)
                return xmlElement;
            // Proceeds only if the source the path needs exists: the document for absolute paths,
            // the context element for relative ones; a null path gives null.
            if (XmlPath != null && (
                (XmlPath.Length > 2 && XmlPath.Substring(0, 2) == "//" && xmlDocument != null) ||
                ((XmlPath.Length <= 2 || !(XmlPath.Substring(0, 2) == "//")) && xmlElement != null)))
            {
                if (XmlPath.Length > 2 && XmlPath.Substring(0, 2) == "//" && xmlDocument != null)
                {
                    foreach (XElement element in xmlDocument.XPathSelectElements(XmlPath))
                        return element;
                }
                else
                {
                    // Reassigns the local context, so XmlPath becomes relative to the first
                    // ParentXmlPath match; no match yields null.
                    if (ParentXmlPath != null && ParentXmlPath.Length > 0)
                        xmlElement = xmlElement.XPathSelectElement(ParentXmlPath);
                    if (xmlElement != null)
                    {
                        foreach (XElement element in xmlElement.XPathSelectElements(XmlPath))
                            return element;
                    }
                }
            }
            return null;
        }
        [XmlElement("ElementPossibleValue")]
        public ElementIdentifier ElementPossibleValue { get; set; }
        /// <summary>
        /// Used only by Elements, not by GetElement: an element is kept if any element that
        /// ElementPossibleValue selects relative to it has a value equal to one of these strings.
        /// </summary>
        [XmlElement("PossibleValue")]
        public List<string> PossibleValue { get; set; }
        /// <summary>
        /// Lazy iterator: nothing is evaluated until enumeration, and every enumeration re-runs the
        /// XPath queries.
        /// </summary>
        public IEnumerable<XElement> Elements(XDocument xmlDocument, XElement xmlElement)
        {
            if (XmlPath == string.Empty && xmlElement != null)
                yield return xmlElement;
            else if (XmlPath != null && (
                (XmlPath.Length > 2 && XmlPath.Substring(0, 2) == "//" && xmlDocument != null) ||
                ((XmlPath.Length <= 2 || !(XmlPath.Substring(0, 2) == "//")) && xmlElement != null)))
            {
                if (XmlPath.Length > 2 && XmlPath.Substring(0, 2) == "//" && xmlDocument != null)
                {
                    foreach (XElement element in xmlDocument.XPathSelectElements(XmlPath))
                    {
                        // Example: XmlPath "//Item", an ElementPossibleValue with XmlPath "Code"
                        // and PossibleValue ["X"] yield only Item elements having a Code child
                        // whose value is X; a null or empty PossibleValue turns the filter off.
                        if (ElementPossibleValue != null && PossibleValue != null && PossibleValue.Count > 0)
                        {
                            bool possibleValue = false;
                            foreach (var element2 in ElementPossibleValue.Elements(xmlDocument, element))
                            {
                                foreach (var possibleVal in PossibleValue)
                                {
                                    if (element2.Value == possibleVal)
                                    {
                                        possibleValue = true;
                                        break;
                                    }
                                }
                                if (possibleValue)
                                    break;
                            }
                            if (!possibleValue)
                                continue;
                        }
                        yield return element;
                    }
                }
                else
                {
                    if (ParentXmlPath != null && ParentXmlPath.Length > 0)
                        xmlElement = xmlElement.XPathSelectElement(ParentXmlPath);
                    if (xmlElement != null)
                    {
                        foreach (XElement element in xmlElement.XPathSelectElements(XmlPath))
                        {
                            // Same filter as the absolute branch; the nested lookup still receives
                            // the document, so it may use an absolute path too.
                            if (ElementPossibleValue != null && PossibleValue != null && PossibleValue.Count > 0)
                            {
                                bool possibleValue = false;
                                foreach (var element2 in ElementPossibleValue.Elements(xmlDocument, element))
                                {
                                    foreach (var possibleVal in PossibleValue)
                                    {
                                        if (element2.Value == possibleVal)
                                        {
                                            possibleValue = true;
                                            break;
                                        }
                                    }
                                    if (possibleValue)
                                        break;
                                }
                                if (!possibleValue)
                                    continue;
                            }
                            yield return element;
                        }
                    }
                }
            }
        }
    }
}
