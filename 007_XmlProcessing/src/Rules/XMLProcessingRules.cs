/*
 * Checks an XDocument against XML validation rules, loaded through XmlSerializer, and collects
 * XmlError entries. CheckXmlData picks the candidate elements. CheckXmlElement tests each one
 * against an optional gate condition and then against every check condition. Each failed check
 * goes to AddError, which decides which element the error points at and what it says. Conditions
 * form a tree joined by ConditionAnd and ConditionOr, and an errorElements list is passed by ref
 * down that tree so conditions can gather ErrorDefinition entries for AddError.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using RALTAZO.DataProcessing;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// A rule that applies its check conditions only to candidate elements that pass the gate
    /// condition, and reports an error for each check that fails.
    /// </summary>
    public class CheckConditionRule : XmlRule
    {
        /// <summary>
        /// Gate condition, tested with error collection off. When it is null, the rule applies to
        /// every candidate element.
        /// </summary>
        [XmlElement("ConditionForRuleApply")]
        public Condition ConditionForRuleApply
        {
            get;
            set;
        }

        /// <summary>
        /// Each condition here is checked on its own, so one element can produce errors from
        /// several conditions.
        /// </summary>
        [XmlElement("CheckCondition")]
        public List<Condition> CheckCondition
        {
            get;
            set;
        }

        [XmlElement("ElementError")]
        public ElementIdentifier ElementError
        {
            get;
            set;
        }

        /// <summary>
        /// When true, each check condition gets a fresh error list, ConditionAnd keeps evaluating
        /// after a failure, and AddError can report every collected definition.
        /// </summary>
        [XmlElement("GetAllErrorElements")]
        public bool GetAllErrorElements { get; set; }

        /// <summary>
        /// Error collection is on by default and the category starts as None until a rule or
        /// condition sets one.
        /// </summary>
        public CheckConditionRule() : base()
        {
            ConditionForRuleApply = null;
            CheckCondition = null;
            ElementError = null;
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.None;
            GetAllErrorElements = true;
        }

        /// <summary>
        /// Builds the errors for one failed condition. The first usable case wins: the condition's
        /// own ElementError targets, then the collected error definitions, then the condition's
        /// ErrorDefinition on the checked element, and finally a plain error on that element.
        /// </summary>
        public void AddError(XDocument xmlDocument, List<XmlError> listXmlErrors, XElement child, List<ErrorDefinition> errorElements, Condition condition)
        {
            // The steps below overwrite the rule's error properties with values from a condition.
            // These copies are put back in the finally block so the values do not leak into later
            // conditions or elements.
            var savedErrorDescription = ErrorDescription;
            var savedElementError = ElementError;
            var savedErrorType = ErrType;
            var savedErrorCategory = ErrCategory;

            try
            {
                // One error is added for each element that the condition's ElementError finds
                // relative to the checked element. If that search finds nothing, no error is added
                // at all.
                if (condition != null && condition.ElementError != null)
                {
                    var elements = condition.ElementError.Elements(xmlDocument, child);
                    foreach (var element in elements)
                    {
                        if (condition.ErrorDefinition != null)
                        {
                            if (!String.IsNullOrEmpty(condition.ErrorDefinition.ErrorDescription))
                                ErrorDescription = condition.ErrorDefinition.ErrorDescription;
                            if (condition.ErrorDefinition.ErrType != null)
                                ErrType = condition.ErrorDefinition.ErrType.Value;
                            if (condition.ErrorDefinition.ErrCategory != null)
                                ErrCategory = condition.ErrorDefinition.ErrCategory.Value;
                            // When the definition names its own Element, every matched element
                            // reports at that same element, so N matches give N errors at one
                            // location.
                            var newElement = element;
                            if (condition.ErrorDefinition.Element != null)
                            {
                                newElement = condition.ErrorDefinition.Element;
                            }
                            AddError(listXmlErrors, newElement, condition.ErrorDefinition.FullDescription);
                        }
                        else
                        {
                            AddError(listXmlErrors, element);
                        }                        
                    }
                }
                else if (GetAllErrorElements && errorElements != null && errorElements.Count > 0)
                {
                    // Only definitions that have an Element produce errors, and each may override
                    // the description, type and category. Because the overrides carry forward, a
                    // definition that sets no description reuses the one set by an earlier
                    // definition.
                    foreach (var error in errorElements)
                    {
                        if (error.Element != null)
                        {
                            if (!String.IsNullOrEmpty(error.ErrorDescription))
                                ErrorDescription = error.ErrorDescription;
                            if (error.ErrType != null)
                                ErrType = error.ErrType.Value;
                            if (error.ErrCategory != null)
                                ErrCategory = error.ErrCategory.Value;
                            AddError(listXmlErrors, error.Element, error.FullDescription);
                        }
                    }
                }
                else if (condition != null && condition.ErrorDefinition != null)
                {
                    if (!String.IsNullOrEmpty(condition.ErrorDefinition.ErrorDescription))
                        ErrorDescription = condition.ErrorDefinition.ErrorDescription;
                    if (condition.ErrorDefinition.ErrType != null)
                        ErrType = condition.ErrorDefinition.ErrType.Value;
                    if (condition.ErrorDefinition.ErrCategory != null)
                        ErrCategory = condition.ErrorDefinition.ErrCategory.Value;
                    if (condition.ErrorDefinition.Element != null)
                    {
                        // This only reassigns the local parameter and does not affect the caller's
                        // element.
                        child = condition.ErrorDefinition.Element;
                    }
                    AddError(listXmlErrors, child, condition.ErrorDefinition.FullDescription);
                }
                else
                    AddError(listXmlErrors, child);
            }
            finally
            {
                // This runs even when an AddError call throws, so the rule's defaults stay intact.
                ErrorDescription = savedErrorDescription;
                ElementError = savedElementError;
                ErrType = savedErrorType;
                ErrCategory = savedErrorCategory;
            }
        }

        public bool CheckXmlElement(XDocument xmlDocument, XElement child, List<XmlError> listXmlErrors)
        {
            // The result is false if any check condition fails. Every condition is still
            // evaluated, so all of their errors are collected.
            var bRes = true;
            List<ErrorDefinition> errorElements = null;
            // The gate is called with collection off, but it may still write to errorElements
            // through ref.
            if (ConditionForRuleApply == null || (ConditionForRuleApply != null && ConditionForRuleApply.Check(xmlDocument, child, false, ref errorElements)))
            {
                foreach(var condition in CheckCondition)
                {
                    if (GetAllErrorElements)
                    {
                        // A new list for each condition keeps one condition's definitions out of
                        // another's errors. With collection off, errorElements keeps whatever the
                        // gate call left in it.
                        errorElements = new List<ErrorDefinition>();
                    }
                    if (!condition.Check(xmlDocument, child, GetAllErrorElements, ref errorElements))
                    {
                        AddError(xmlDocument, listXmlErrors, child, errorElements, condition);
                        bRes = false;                       
                    }
                }
            }
            return bRes;
        }

        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            var bRes = true;
            // With no document or no check conditions, nothing is checked and the result is true.
            if (xmlDocument != null && CheckCondition != null)
            {                
                // Both branches handle their elements the same way and differ only in how the
                // candidate set is obtained.
                if (IsOnlyAttributePath)
                {
                    var allPossibleElements = GetAllPossibleElements(xmlDocument);
                    foreach (XElement child in allPossibleElements)
                    {

                        if (!CheckXmlElement(xmlDocument, child, listXmlErrors))
                            bRes = false;
                    }
                }
                else
                {
                    var allPossibleElements = GetPossibleParrentElements(xmlDocument);
                    foreach (XElement child in allPossibleElements)
                    {

                        if (!CheckXmlElement(xmlDocument, child, listXmlErrors))
                            bRes = false;
                    }
                }
            }
            return bRes;
        }
    }

    /// <summary>
    /// These attributes let XmlSerializer read any of the listed subclasses wherever a Condition is
    /// expected.
    /// </summary>
    [XmlInclude(typeof(ConditionGeometry))]
    [XmlInclude(typeof(ConditionAnd))]
    [XmlInclude(typeof(ConditionElementValue))]
    [XmlInclude(typeof(ConditionElementMandatory))]
    [XmlInclude(typeof(ConditionEqualElements))]
    [XmlInclude(typeof(ConditionOr))]    
    public class Condition
    {
        [XmlElement("ErrorDefinition")]
        public ErrorDefinition ErrorDefinition
        {
            get;
            set;
        }
        
        [XmlElement("ElementError")]
        public ElementIdentifier ElementError
        {
            get;
            set;
        }

        public Condition()
        {
            ErrorDefinition = null;
            ElementError = null;            
        }

        /// <summary>
        /// The base condition always fails. Subclasses override this to return true when the
        /// element satisfies them.
        /// </summary>
        public virtual bool Check(XDocument xmlDocument, XElement element, bool getAllErrorElements, ref List<ErrorDefinition> errorElements) 
        { 
            return false; 
        }
    }

    public class ConditionOr : Condition
    {
        private List<Condition> listConditions;


        [XmlArray("ListConditions"), XmlArrayItem("Condition")]
        public List<Condition> ListConditions
        {
            get { return listConditions; }
            set { listConditions = value; }
        }

        public override bool Check(XDocument xmlDocument, XElement element, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            // Stops at the first child that succeeds. A null or empty list counts as failure.
            if (ListConditions != null && ListConditions.Count > 0)
            {
                foreach (var condition in ListConditions)
                {
                    if (condition.Check(xmlDocument, element, getAllErrorElements, ref errorElements))
                        return true;
                }
            }
            return false;
        }
    }

    public class ConditionAnd : Condition
    {
        private List<Condition> listConditions;


        [XmlArray("ListConditions"), XmlArrayItem("Condition")]
        public List<Condition> ListConditions
        {
            get { return listConditions; }
            set { listConditions = value; }
        }

        public override bool Check(XDocument xmlDocument, XElement element, bool getAllErrorElements, ref List<ErrorDefinition> errorElements)
        {
            // With collection on, every child is evaluated so each one can add definitions. With
            // it off, the loop stops at the first failure.
            if (ListConditions != null && ListConditions.Count > 0)
            {
                bool bRes = true;
                foreach (var condition in ListConditions)
                {
                    if (!condition.Check(xmlDocument, element, getAllErrorElements, ref errorElements))
                    {
                        bRes = false;
                        if (!getAllErrorElements)
                            break;
                    }
                }
                return bRes;
            }
            // A null or empty list makes the AND fail rather than pass.
            return false;
        }
    }    
}
