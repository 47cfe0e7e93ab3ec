/*
 * Counts the elements an ElementIdentifier selects from the document or context element and
 * compares that count with MinCount and MaxCount. It can count only elements whose sub-element
 * holds one of the PossibleValue strings. A negative MaxCount means no upper bound, and zero means
 * the element must be absent. Failures go into the caller's error list, either once per offending
 * element or once for the context element.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ConditionElementMandatory : Condition
    {
        /// <summary>
        /// Defaults require exactly one matching element.
        /// </summary>
        public ConditionElementMandatory()
        {
            MinCount = 1;
            MaxCount = 1;
            Element = null;
            SetFoundedElementAsError = false;
            PossibleValue = null;
        }
        [XmlElement("Element")]
        public ElementIdentifier Element { get; set; }
        [XmlElement("MinCount")]
        public int MinCount { get; set; }
        [XmlElement("MaxCount")]
        public int MaxCount { get; set; }
        [XmlElement("SetFoundedElementAsError")]
        public bool SetFoundedElementAsError { get; set; }
        [XmlElement("ElementPossibleValue")]
        public ElementIdentifier ElementPossibleValue { get; set; }
        [XmlElement("PossibleValue")]
        public List<string> PossibleValue { get; set; }
        public override bool Check(XDocument xmlDocument, XElement xmlElement, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            if (Element != null)
            {
                int elementCount = 0;
                foreach (XElement element in Element.Elements(xmlDocument, xmlElement))
                {
                    // An element counts only if some element selected relative to it by
                    // ElementPossibleValue has a value equal to one of the PossibleValue strings.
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
                    elementCount++;
                    // With no upper bound the check succeeds as soon as MinCount is reached; for
                    // example MinCount 2 and MaxCount -1 return true on the second match without
                    // scanning further.
                    if (elementCount >= MinCount && MinCount > 0 && MaxCount < 0)
                        return true;
                    // When the element is forbidden, the loop stops at the first hit, or with
                    // SetFoundedElementAsError keeps going so each found element becomes its own
                    // error.
                    if (MaxCount == 0)
                    {
                        if (!SetFoundedElementAsError)
                            break;
                        if (getAllErrorElements && errorElements != null)
                            errorElements.Add(new ErrorDefinition(ErrorDefinition, element));
                    }
                }
                if (MaxCount >= 0 && elementCount <= MaxCount && elementCount >= MinCount)
                    return true;
                // A single error on the context element is added only when found elements were not
                // already reported one by one.
                if (getAllErrorElements && !SetFoundedElementAsError && errorElements != null && xmlElement != null)
                    errorElements.Add(new ErrorDefinition(ErrorDefinition, xmlElement));
            }
            return false;
        }
    }
}
