/*
 * Validates the text of attribute or field values against up to five constraints: one regular
 * expression, a list of alternative expressions, an exact length, a min/max range and a list of
 * allowed lengths. A constraint is active only when it is set, meaning non-empty for patterns and
 * positive for lengths. CheckIn4Value joins all failed constraints of one value into a single
 * message and adds it as one error. It returns whether the values it saw passed. CheckIn4Data runs
 * that check over every object named ObjectName and records errors. IsIn4DataOK runs it for one
 * entity and index without recording anything, as a predicate.
 */
using RALTAZO.DataProcessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;


namespace IN4Processing.Rules
{
    /// <summary>
    /// Правило перевірки довжини атрибуту
    /// </summary>
    public class CheckAttributeLengthRule: In4Rule
    {
        int _needLength = -1;       //точна необхідна довжина
        int _minLength = -1;        //мінімально необхідна довжина
        int _maxLength = -1;        //максимально необхідна довжина
        List<int> _listPossibleLength;  //список можливих довжин
        string _pattern;            //регулярний вираз, якому повинне відповідати значення
        List<string> _listPossiblePatterns;  //список можливих регулярних виразів, якому повинне відповідати значення

        /// <summary>
        /// The lengths start at -1, which disables them; the pattern and list properties start as
        /// null.
        /// </summary>
        public CheckAttributeLengthRule() : base()
        { 
            ErrCategory= ErrorCategory.None;
        }

        /// <summary>
        /// Only a value above 0 is enforced; 0 and the default -1 are both ignored.
        /// </summary>
        [XmlElement("NeedLength")]
        public int NeedLength 
        {
            get { return _needLength; }
            set { _needLength = value; } 
        }

        /// <summary>
        /// Entries that are 0 or negative can never match, but they still appear in the error text.
        /// </summary>
        [XmlElement("PossibleLength")]
        public List<int>PossibleLength 
        {
            get { return _listPossibleLength; }
            set { _listPossibleLength = value; }
        }

        [XmlElement("MinLength")]
        public int MinLength { get { return _minLength; } set { _minLength = value; } }

        [XmlElement("MaxLength")]
        public int MaxLength { get { return _maxLength; } set { _maxLength = value; } }

        [XmlElement("Pattern")]
        public string Pattern { get { return _pattern; } set { _pattern = value; } }

        [XmlElement("PossiblePatterns")]
        public List<string> PossiblePatterns { get { return _listPossiblePatterns; } set { _listPossiblePatterns = value; } }

        /// <summary>
        /// Returns true only if at least one non-empty value was checked and none of the checked
        /// values failed. It returns false when nothing was checked or the entity-level condition
        /// fails. Errors are added only when listError is not null.
        /// </summary>
        public bool CheckIn4Value(In4DataEntity in4DataEntity, int multipleIndex, ListError listError)
        {
            bool result = false;
            bool firstError = true;

            if(Condition != null && !Condition.CheckOnlyMultipleIndex && !Condition.IsConditionOK(in4DataEntity, -1))
                return result;
            
            In4Value iv = null;
            if (in4DataEntity != null)
                iv = in4DataEntity.In4Data;

            if (iv != null)
            {
                int lineNumber = 0;
                int position = 0;
                string lineInFile = "";
                string badPartOfValue = "";
                string msg = "";
                string errorMessage = "";
                lineNumber = iv.LineNumber;
                position = iv.Position;
                lineInFile = iv.LineInFile;

                int count = 1;
                if (iv.Multiple)
                    count = iv.ListMultipleValue.Count;

                for (int ind = 0; ind < count; ind++)
                {
                    if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataEntity, ind))
                    {
                        // A negative multipleIndex checks every item; otherwise only the item with
                        // that index is checked.
                        if (multipleIndex < 0 || multipleIndex == ind)
                        {
                            object val = null;
                            if (iv.Multiple)
                            {
                                val = iv.ListMultipleValue[ind];
                                position = iv.ListMultiplePosition[ind];
                                // badPartOfValue holds the value's display text. It is the error's
                                // bad part and is also the checked text for values that are
                                // neither strings, enumerations nor dictionary items.
                                badPartOfValue = iv.GetMultipleStringValue(ind);
                            }
                            else
                            {
                                val = iv.Value;
                                position = iv.Position;
                                badPartOfValue = iv.GetStringValue();
                            }

                            if (val != null)
                            {
                                string sVal = "";

                                // Enumerations are measured by their In4Value and dictionary items
                                // by their Key, so the length is that of the stored code.
                                if (val is In4ModelEnumValue)
                                    sVal = ((In4ModelEnumValue)val).In4Value;
                                else if (val is In4DictionaryItem)
                                    sVal = ((In4DictionaryItem)val).Key;
                                else if (!(val is string))
                                    sVal = badPartOfValue;
                                else
                                    sVal = val.ToString();

                                // Empty values and a single "-" are not checked and do not affect
                                // the result.
                                if (sVal.Length > 0 && sVal != "-")
                                {
                                    // The result becomes true at the first checked value; any
                                    // later failure sets it back to false, and it is never set
                                    // true again.
                                    if (firstError)
                                    {
                                        firstError = false;
                                        result = true;
                                    }

                                    // The message starts with the object and attribute, plus the
                                    // field number when one is used, followed by " - ".
                                    if (FieldNumber >= 0)
                                        errorMessage = string.Format(Resource.Object_0_attribute_1_field_2, ObjectName, AttributeName, FieldNumber.ToString()) + " - ";
                                    else
                                        errorMessage = string.Format(Resource.Object_0_attribute_1, ObjectName, AttributeName) + " - ";

                                    // firstMessage becomes true once any failure text is appended;
                                    // it adds the "; " separator and triggers the error at the
                                    // end.
                                    bool firstMessage = false;

                                    if (Pattern != null && Pattern.Length > 0)
                                    {
                                        string patternEnd1 = "";
                                        string patternEnd2 = "";
                                        if (Pattern[Pattern.Length - 1] != ' ')
                                            patternEnd1 = "$";
                                        if (Pattern[Pattern.Length - 1] != '^')
                                            patternEnd2 = "^";

                                        // The pattern is wrapped in a non-capturing group so that
                                        // an alternation is anchored as a whole. For example,
                                        // "\d{3}|\d{5}" becomes "^(?:\d{3}|\d{5})$", so "1234"
                                        // fails.
                                        Regex r1 = new Regex(patternEnd2 + "(?:" + Pattern + ")" + patternEnd1);
                                        if (!r1.IsMatch(sVal))
                                        {
                                            if (firstMessage)
                                                errorMessage += "; ";
                                            errorMessage += string.Format(Resource.value_is_not_correspond_pattern_0, Pattern);
                                            firstMessage= true;
                                        }
                                    }

                                    if (PossiblePatterns != null && PossiblePatterns.Count > 0)
                                    {
                                        int j = 0;
                                        string strPatt = "";
                                        string quote = Resource.quote;
                                        // The loop stops at the first matching pattern. The
                                        // patterns that failed before it are collected in quotes
                                        // for the message, and null or empty entries are skipped.
                                        for (j = 0; j < PossiblePatterns.Count; j++)
                                        {
                                            if (PossiblePatterns[j] != null && PossiblePatterns[j].Length > 0)
                                            {
                                                string patternEnd1 = "";
                                                string patternEnd2 = "";
                                                if (PossiblePatterns[j][PossiblePatterns[j].Length - 1] != ' ')
                                                    patternEnd1 = "$";
                                                if (PossiblePatterns[j][PossiblePatterns[j].Length - 1] != '^')
                                                    patternEnd2 = "^";

                                                Regex r1 = new Regex(patternEnd2 + "(?:" + PossiblePatterns[j] + ")" + patternEnd1);
                                                if (r1.IsMatch(sVal))
                                                    break;
                                                else
                                                {
                                                    if (strPatt.Length > 0)
                                                        strPatt += ", ";
                                                    strPatt += quote + PossiblePatterns[j] + quote; 
                                                }
                                            }
                                        }
                                        // j reaches the count only when no pattern matched.
                                        if (j == PossiblePatterns.Count)
                                        {
                                            if (firstMessage)
                                                errorMessage += "; ";
                                            errorMessage += string.Format(Resource.value_is_not_correspond_any_possible_patterns_0, strPatt);
                                            firstMessage= true;
                                        }
                                    }

                                    // Each length check is independent, so a value can collect
                                    // several messages. For example, with MinLength 5 and
                                    // MaxLength 3, every value fails at least one of them.
                                    if (NeedLength > 0 && sVal.Length != NeedLength)
                                    {
                                        if (firstMessage)
                                            errorMessage += "; ";
                                        errorMessage += string.Format(Resource.length_of_value_must_be_0, NeedLength.ToString());
                                        firstMessage= true;
                                    }

                                    if (MinLength > 0 && sVal.Length < MinLength)
                                    {
                                        if (firstMessage)
                                            errorMessage += "; ";
                                        errorMessage += string.Format(Resource.length_of_value_must_not_be_less_then_0, MinLength.ToString());
                                        firstMessage = true;
                                    }

                                    if (MaxLength > 0 && sVal.Length > MaxLength)
                                    {
                                        if (firstMessage)
                                            errorMessage += "; ";
                                        errorMessage += string.Format(Resource.length_of_value_must_not_be_more_then_0, MaxLength.ToString());
                                        firstMessage = true;
                                    }

                                    if (PossibleLength != null && PossibleLength.Count > 0)
                                    {
                                        int j = 0;
                                        string strPL = "";
                                        for (j = 0; j < PossibleLength.Count; j++)
                                        {
                                            // Example: with PossibleLength {8, 10}, a 9-character
                                            // value matches neither, j ends at 2, and the message
                                            // lists "8, 10".
                                            if (PossibleLength[j] > 0 && sVal.Length == PossibleLength[j])
                                                break;
                                            if(strPL.Length>0)
                                                strPL += ", ";
                                            strPL += PossibleLength[j].ToString();
                                        }
                                        if (j == PossibleLength.Count)
                                        {
                                            if (firstMessage)
                                                errorMessage += "; ";
                                            errorMessage += string.Format(Resource.length_of_value_not_correspond_any_possible_lengths_0, strPL);
                                            firstMessage = true;
                                        }
                                    }

                                    // One error per value carries every failed constraint,
                                    // positioned at the value's start.
                                    if (firstMessage)
                                    {
                                        errorMessage += ".";

                                        if (listError != null)
                                            AddError(listError, lineNumber, position, lineInFile, badPartOfValue, errorMessage);

                                        result = false;
                                    }
                                }
                            }
                        } //if (multipleIndex ==ind)
                    }
                } //for
            }

            return result;
        }

        /// <summary>
        /// Resolves the object and attribute for the entity, then checks the value at multipleIndex
        /// without reporting errors. It returns false when the object name differs or the attribute
        /// is empty or missing.
        /// </summary>
        public override bool IsIn4DataOK(In4DataEntity in4DataEntity, int multipleIndex)
        {
            bool result = false;

            if (in4DataEntity != null)
            {
                In4DataObject obj = in4DataEntity.GetCurrentIn4DataObject();
                if (obj != null && obj.Name == ObjectName)
                {
                    In4DataAttribute attr = null;
                    // An object entity has no current attribute, so its attribute is looked up by
                    // name.
                    if (!(in4DataEntity is In4DataObject))
                        attr = in4DataEntity.GetCurrentIn4DataAttribute();
                    // The current attribute is used only if it is the rule's attribute; otherwise
                    // the object's attribute named AttributeName is used.
                    if (attr == null || attr.Name != AttributeName)
                        attr = obj.GetAttribute(AttributeName);

                    if (attr != null && !attr.IsEmpty(multipleIndex))
                    {
                        if (FieldNumber >= 0)
                        {
                            List<In4DataField> listDF = attr.GetAllFieldByNumber(FieldNumber);
                            if (listDF != null && listDF.Count > 0)
                            {
                                for (int i = 0; i < listDF.Count; i++)
                                {
                                    if (listDF[i] != null && !listDF[i].IsEmpty(multipleIndex))
                                    {
                                        // With fields, the result is true if any one non-empty
                                        // field with that number passes.
                                        if (CheckIn4Value(listDF[i], multipleIndex, null))
                                            result = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            result = CheckIn4Value(attr, multipleIndex, null);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks every object named ObjectName across all items (multipleIndex -1), recording
        /// errors in listError. It returns false if any check failed. Unlike the alphabet rule,
        /// there is no dependent-field branch.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool res = true;

            // Without a ListError nothing is checked and true is returned.
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> listObj = in4Data.GetListAllObjectsByName(ObjectName);
                
                if(listObj != null&& listObj.Count>0)
                {
                    for (int i = 0; i < listObj.Count; i++)
                    {
                        In4DataAttribute attr = listObj[i].GetAttribute(AttributeName);
                        if (attr != null && !attr.IsEmpty())
                        {
                            if(FieldNumber>= 0)
                            {
                                List<In4DataField> listIDF = attr.GetAllFieldByNumber(FieldNumber);
                                if (listIDF != null)
                                {
                                    for (int j = 0; j < listIDF.Count; j++)
                                    {
                                        if (listIDF[j] != null && !listIDF[j].IsEmpty())
                                        {
                                            if (!CheckIn4Value(listIDF[j], -1, listError))
                                                res = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!CheckIn4Value(attr, -1, listError))
                                    res = false;
                            }
                        }
                    }
                }
            }
            return res;
        }
    }
}
