/*
 * Wraps a single XmlRule, written as the Rule element when serialized, and tests exchange data
 * against it.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class RuleCondition
    {
        private XmlRule rule;

        public RuleCondition()
        {
            Rule = null;
        }

        [XmlElement("Rule")]
        public XmlRule Rule
        {
            get
            {
                return rule;
            }
            set
            {
                rule = value;
            }
        }

        /// <summary>
        /// With no rule set the condition counts as failed and returns false; otherwise the rule's
        /// own check on the same index decides.
        /// </summary>
        public bool IsConditionOK(BaseXmlExhangeClass xmlExhangeClass, int multipleIndex)
        {
            if (Rule != null)
            {
                return Rule.IsXmlDataOK(xmlExhangeClass, multipleIndex);
            }

            return false;
        }
    }
}
