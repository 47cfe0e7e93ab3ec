/*
 * Compares the elements selected by two ElementIdentifiers as multisets: each element from
 * Element1 must be matched by a distinct, not yet used element from Element2, in any order. Equal
 * decides whether two elements match, comparing leaf values and child counts. When
 * EqualWithChildElements is set, it also compares the children themselves, recursively. Check
 * resolves both selections, rejects differing counts, then consumes matches from the second list.
 * Only the top-level comparison may ignore element names; nested children always compare local
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlProcessing.Rules
{
    public class ConditionEqualElements : Condition
    {
        /// <summary>
        /// Off by default, so elements with children then match on child count alone, whatever the
        /// children contain.
        /// </summary>
        private bool equalWithChildElements = false;
        private bool mustBeEqual = true;
        /// <summary>
        /// This one field backs both EqualIfPresent and EqualAndMustBePresent, which are inverses
        /// of each other, so setting either overwrites the other.
        /// </summary>
        private bool equalIfPresent = true;

        public ConditionEqualElements()
        {
            Element1 = null;
            Element2 = null;
            OneFromElement2 = false;
            // Top-level names are ignored by default, so Element1 and Element2 may select
            // differently named elements.
            IgnoreFirstElementName = true;
        }
        [XmlElement("Element1")]
        public ElementIdentifier Element1 { get; set; }
        [XmlElement("Element2")]
        public ElementIdentifier Element2 { get; set; }
        [XmlElement("OneFromElement2")]
        public bool OneFromElement2 { get; set; }
        [XmlElement("IgnoreFirstElementName")]
        public bool IgnoreFirstElementName { get; set; }
        [XmlElement("EqualIfPresent")]
        public bool EqualIfPresent 
        {
            get 
            {
                return equalIfPresent;
            }
            set 
            {
            
                equalIfPresent = value; 
            }
        }
        [XmlElement("EqualAndMustBePresent")]
        public bool EqualAndMustBePresent 
        { 
            get
            {
                return !equalIfPresent;
            }
            set
            {
                equalIfPresent = !value;
            }
        }
        [XmlElement("EqualWithChildElements")]
        public bool EqualWithChildElements { 
            get
            {
                return equalWithChildElements;
            }
            set
            {
                equalWithChildElements = value;
            }
        }
        public bool Equal(XElement element1, XElement element2, bool ignoreFirstElementName) 
        {
            bool equal = false;
            // Two nulls match; exactly one null falls through and returns false.
            if (element1 == null && element2 == null)
                return true;
            if (element1 != null && element2 != null)
            {
                if (ignoreFirstElementName || (!ignoreFirstElementName && element1.Name.LocalName == element2.Name.LocalName))
                {
                    // Value is the concatenated text of all descendants; empty text is normalised
                    // to null so two empty leaves compare equal.
                    bool element1HasValue = (!string.IsNullOrEmpty(element1.Value));
                    string element1Value = null;
                    if (element1HasValue)
                        element1Value = element1.Value;
                    int element1ChildsCount = element1.Elements().Count();
                    bool element2HasValue = (!string.IsNullOrEmpty(element2.Value));
                    string element2Value = null;
                    if (element2HasValue)
                        element2Value = element2.Value;
                    int element2ChildsCount = element2.Elements().Count();
                    // Two leaves match on equal text, and two elements with the same non-zero
                    // child count match provisionally; a leaf never matches an element that has
                    // children.
                    if ((element1ChildsCount == element2ChildsCount && element1ChildsCount == 0 && element1HasValue == element2HasValue && element1Value == element2Value) ||
                        (element1ChildsCount == element2ChildsCount && element1ChildsCount > 0))
                    {
                        equal = true;
                        if (EqualWithChildElements)
                        {
                            if (element1ChildsCount > 0)
                            {
                                List<XElement> child1Elements = element1.Elements().ToList();
                                List<XElement> child2Elements = element2.Elements().ToList();
                                if (child1Elements != null && child2Elements != null && child1Elements.Count == child2Elements.Count && child1Elements.Count > 0)
                                {
                                    // Each child of element1 must find an equal child of element2,
                                    // compared with names and in any order; the match is removed
                                    // so duplicates need duplicates, e.g. children (a,a) against
                                    // (a,b) fail on the second a.
                                    for (int l = 0; l < child1Elements.Count; l++)
                                    {
                                        int foundedChild2Index = -1;
                                        for (int ll = 0; ll < child2Elements.Count; ll++)
                                        {
                                            if (Equal(child1Elements[l], child2Elements[ll], false))
                                            {
                                                foundedChild2Index = ll;
                                                break;
                                            }
                                        }
                                        if (foundedChild2Index >= 0)
                                            child2Elements.RemoveAt(foundedChild2Index);
                                        else
                                        {
                                            equal = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                    equal = false;
                            }
                        }
                    }
                }
            }
            return equal;
        }
        public override bool Check(XDocument xmlDocument, XElement xmlElement, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            bool equal = false;
            if (Element1 != null && Element2 != null)
            {
                List<XElement> element1 = Element1.Elements(xmlDocument, xmlElement).ToList();
                List<XElement> element2 = Element2.Elements(xmlDocument, xmlElement).ToList();
                if (EqualAndMustBePresent)
                {
                    if (element1 != null || element2 != null)
                    {
                        if (element1 == null || element2 == null)
                            return false;
                        // Selections of different sizes cannot be equal.
                        if (element1.Count != element2.Count)
                            return false;
                    }
                }
                // Both lists come from ToList and are non-null here, so a count mismatch returns
                // false on either path, and two empty selections return true because the loop
                // never runs.
                if (element1 != null && element2 != null)
                {
                    if (element1.Count != element2.Count && !EqualAndMustBePresent)
                        return false;
                    equal = true;
                    // Matching consumes element2 entries; for example [a,b] against [b,a] matches
                    // a at index 1 and removes it, then matches b at index 0 and returns true.
                    for (int i = 0; i < element1.Count; i++)
                    {
                        int position = -1;
                        for (int l = 0; l < element2.Count; l++)
                        {
                            if (Equal(element1[i], element2[l], IgnoreFirstElementName))
                            {
                                position = l;
                                break;
                            }
                        }
                        if (position >= 0)
                        {
                            element2.RemoveAt(position);
                            // With OneFromElement2 the check succeeds once the first Element1
                            // entry finds a partner; the rest are not examined.
                            if (OneFromElement2)
                                break;
                        }
                        else
                        {
                            equal = false;
                            break;
                        }
                    }
                }
            }
            return equal;
        }
    }
}
