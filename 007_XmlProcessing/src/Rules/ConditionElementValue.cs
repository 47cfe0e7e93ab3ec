/*
 * Checks the values of the elements an ElementIdentifier selects against an allowed list, a
 * forbidden list, or both. By default every selected element must pass; with OneElementEnough a
 * single passing element suffices. Each failing element can be appended to the caller's error
 * list. The result is false when Element is null, when both lists are empty, or when nothing is
 * selected.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ConditionElementValue : Condition
    {
        public ConditionElementValue()
        {
            PossibleValue = null;
            NotPossibleValue = null;
            Element = null;
            OneElementEnough = false;
        }
        [XmlElement("Element")]
        public ElementIdentifier Element { get; set; }
        [XmlElement("PossibleValue")]
        public List<string> PossibleValue { get; set; }
        [XmlElement("NotPossibleValue")]
        public List<string> NotPossibleValue { get; set; }
        [XmlElement("OneElementEnough")]
        public bool OneElementEnough { get; set; }
        public override bool Check(XDocument xmlDocument, XElement xmlElement, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            bool allElementsOk = false;
            if (Element != null)
            {
                if ((PossibleValue != null && PossibleValue.Count > 0) || (NotPossibleValue != null && NotPossibleValue.Count > 0))
                {
                    bool firstLoop = true;
                    foreach (XElement element in Element.Elements(xmlDocument, xmlElement))
                    {
                        if (element == null)
                            continue;

                        // The starting result is set only once a non-null element exists, so an
                        // empty selection stays false: it starts true when all must pass and false
                        // when one passing element is required.
                        if (firstLoop)
                        {
                            allElementsOk = true;
                            if (OneElementEnough)
                                allElementsOk = false;
                            firstLoop = false;
                        }

                        bool possibleValue = false;
                        if (PossibleValue != null && PossibleValue.Count > 0)
                        {
                            foreach (var possibleVal in PossibleValue)
                            {
                                if (element.Value == possibleVal)
                                {
                                    possibleValue = true;
                                    break;
                                }
                            }
                        }
                        // When NotPossibleValue is non-empty it decides alone and replaces any
                        // PossibleValue result: the value passes unless it appears in the
                        // forbidden list.
                        if (NotPossibleValue != null && NotPossibleValue.Count > 0)
                        {
                            possibleValue = true;
                            foreach (var notPossibleVal in NotPossibleValue)
                            {
                                if (element.Value == notPossibleVal)
                                {
                                    possibleValue = false;
                                    break;
                                }
                            }
                        }
                        if (!possibleValue)
                        {
                            // Failing elements are reported even in OneElementEnough mode, so the
                            // error list can fill while the check still returns true.
                            if (getAllErrorElements && errorElements != null)
                                errorElements.Add(new ErrorDefinition(ErrorDefinition, element));
                            if (!OneElementEnough)
                                allElementsOk = false;
                        }
                        // Example with OneElementEnough and PossibleValue ["B"]: values "A" then
                        // "B" give false with an error for A, then true.
                        if (OneElementEnough)
                            if (possibleValue)
                                allElementsOk = true;
                    }
                }
            }
            return allElementsOk;
        }
    }
}
