/*
 * Checks that every character of a rule's target values is a Ukrainian letter, space, apostrophe
 * or hyphen, or belongs to a set that one of the With* flags admits. It can also replace Latin
 * letters that look like Cyrillic ones. CheckIn4Data and ChangeLatinSymbolsInData find every
 * object named ObjectName and take its AttributeName attribute. From that attribute they use the
 * fields numbered FieldNumber, the dependent field data or the attribute itself, and pass each
 * entity to the matching per-value method. The checking path adds at most one error per value to
 * the ListError. The changing path rewrites the value in place, updates enclosing parent values at
 * the same line position and returns ChangeItem records describing each replaceable character.
 */
using RALTAZO.DataProcessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IN4Processing.Rules
{
    public class CheckAlphabetRule: In4Rule
    {
        /// <summary>
        /// The base allowed set. A character found here passes whatever the flags are, so the
        /// hyphen and apostrophe are always accepted.
        /// </summary>
        static string ukrAlphabet = " йцукенгшщзхїфівапролджєячсмитьбюґ'-ЙЦУКЕНГШЩЗХЇФІВАПРОЛДЖЄЯЧСМИТЬБЮҐ";
        static string allPunctuation = "_-,.';:/?!\"\\№%_@#$^&()`~";
        static string symbols = "-+*/:=!<>()[]{}\\|&_%^`~№;";
        static string point = ".";
        static string punctuation = "_-,.';:/?!\"\\№()";
        static string digits = "1234567890";
        /// <summary>
        /// This string runs in parallel with replacedUkraineSymbols: the Latin character at index k
        /// is replaced by the Cyrillic character at the same index. For example, 'p' at index 12
        /// becomes 'р'. Both strings must keep the same length and order.
        /// </summary>
        static string replacedLatinSymbols = "iIeEaAoOxXcCpPyYmMkKBHT";
        static string replacedUkraineSymbols = "іІеЕаАоОхХсСрРуУмМкКВНТ";

        /// <summary>
        /// With every flag false, only characters in ukrAlphabet pass, so digits, dots and other
        /// punctuation are all reported.
        /// </summary>
        public CheckAlphabetRule():base()
        {
            ErrCategory = ErrorCategory.None;
            WithPoint = false;
            WithDigits = false;
            WithSymbols = false;
            WithPunctuation = false;
            WithAllPunctuation = false;
        }

        /// <summary>
        /// Each flag widens the allowed set by the union of its string. WithPoint adds only '.'.
        /// </summary>
        [XmlElement("WithPoint")]
        public bool WithPoint { get; set; }


        [XmlElement("WithDigits")]
        public bool WithDigits { get; set; }

        [XmlElement("WithSymbols")]
        public bool WithSymbols { get; set; }


        [XmlElement("WithPunctuation")]
        public bool WithPunctuation { get; set; }

        /// <summary>
        /// allPunctuation is a wider set than punctuation and also admits characters such as '@',
        /// '#', '$', '&amp;' and '~'.
        /// </summary>
        [XmlElement("WithAllPunctuation")]
        public bool WithAllPunctuation { get; set; }

        /// <summary>
        /// Walks one entity's value, or each item of a multiple value. It reports the first
        /// disallowed character of each value through AddError.
        /// </summary>
        public bool CheckIn4Value(In4DataEntity in4DataEntity, ListError listError)
        {
            bool res = true;

            // When a condition applies to the whole entity (CheckOnlyMultipleIndex false), it is
            // tested once with index -1 and a failure skips the whole entity.
            if (Condition != null && !Condition.CheckOnlyMultipleIndex && !Condition.IsConditionOK(in4DataEntity, -1))
                return res;
            
            In4Value iv = null;
            if (in4DataEntity != null)
                iv = in4DataEntity.In4Data;

            if (iv != null && listError != null)
            {
                int lineNumber = 0;
                int position = 0;
                string lineInFile = "";
                string badPartOfValue = "";
                string msg = "";
                lineNumber = iv.LineNumber;
                position = iv.Position;
                lineInFile = iv.LineInFile;

                // A multiple value is checked item by item. A single value counts as one item.
                int count = 1;
                if (iv.Multiple)
                    count = iv.ListMultipleValue.Count;

                for (int ind = 0; ind < count; ind++)
                {
                    // When the condition is per item, it is tested with the item's index, and only
                    // items that pass are checked.
                    if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataEntity, ind))
                    {
                        object val = null;
                        if (iv.Multiple)
                        {
                            val = iv.ListMultipleValue[ind];
                            // Each item of a multiple value carries its own start position in the
                            // line, so position is reset for every item before an offset is added.
                            position = iv.ListMultiplePosition[ind];
                        }
                        else
                        {
                            val = iv.Value;
                        }

                        if (val != null)
                        {
                            // Enumeration values are checked by their In4Value text and dictionary
                            // items by their Key. Anything else is checked by its ToString text.
                            string sVal = val.ToString();
                            if (val is In4ModelEnumValue)
                                sVal = ((In4ModelEnumValue)val).In4Value;
                            if (val is In4DictionaryItem)
                                sVal = ((In4DictionaryItem)val).Key;

                            // An empty value or a single "-" is not checked.
                            if (sVal.Length > 0 && sVal != "-")
                            {
                                int quoteCount = 0;
                                for (int j = 0; j < sVal.Length; j++)
                                {
                                    char ch = sVal[j];
                                    // Double quotes are counted up to and including the current
                                    // character, so the reported position can be shifted by their
                                    // number.
                                    if (ch == '\"')
                                        quoteCount++;

                                    if (ukrAlphabet.IndexOf(ch) < 0)
                                    {
                                        // The character is rejected only when it is outside
                                        // ukrAlphabet and also outside every set whose flag is on.
                                        if (!(WithPoint && point.IndexOf(ch) >= 0) &&
                                            !(WithDigits && digits.IndexOf(ch) >= 0) &&
                                            !(WithSymbols && symbols.IndexOf(ch) >= 0) &&
                                            !(WithPunctuation && punctuation.IndexOf(ch) >= 0) &&
                                            !(WithAllPunctuation && allPunctuation.IndexOf(ch) >= 0))
                                        {
                                            // char.IsSymbol is true for Unicode symbol categories
                                            // such as '+', '$' or '№'; these get the "not in the
                                            // Ukrainian alphabet" message. A Latin letter, a digit
                                            // or punctuation gets the "not permissible" message.
                                            if (char.IsSymbol(ch))
                                                msg = "Символ \"" + ch + "\" не належить до українського алфавіту.";
                                            else
                                                msg = "Символ \"" + ch + "\" не є допустимим.";

                                            // Example: the value "О\"Z" at position 10 with
                                            // WithPunctuation on. The quote at index 1 is allowed
                                            // and raises quoteCount to 1. 'Z' at index 2 is
                                            // rejected, so the reported position is 10 + 2 + 1 =
                                            // 13.
                                            position += j + quoteCount;
                                            badPartOfValue = sVal.Substring(j, 1);

                                            AddError(listError, lineNumber, position, lineInFile, badPartOfValue, msg);
                                            // Only the first bad character of a value is reported.
                                            // The scan then moves to the next item.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } //for
            }

            return res;
        }

        /// <summary>
        /// Applies CheckIn4Value to every matching entity of every object named ObjectName. Empty
        /// attributes and empty fields are skipped.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool res = true;

            // Without a ListError nothing is checked and true is returned.
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> listObj = in4Data.GetListAllObjectsByName(ObjectName);

                if (listObj != null && listObj.Count > 0)
                {
                    for (int i = 0; i < listObj.Count; i++)
                    {
                        In4DataAttribute attr = listObj[i].GetAttribute(AttributeName);
                        if (attr != null && !attr.IsEmpty())
                        {
                            // A non-negative FieldNumber selects every field with that number in
                            // the attribute. Otherwise the dependent data or the attribute itself
                            // is checked.
                            if (FieldNumber >= 0)
                            {
                                List<In4DataField> listIDF = attr.GetAllFieldByNumber(FieldNumber);
                                if (listIDF != null)
                                {
                                    for (int j = 0; j < listIDF.Count; j++)
                                    {
                                        if (listIDF[j] != null && !listIDF[j].IsEmpty())
                                        {
                                            if (!CheckIn4Value(listIDF[j], listError))
                                                res = false;
                                        }
                                    }
                                }
                            }
                            else if (IsAttributeDependent)
                            {
                                // A single DependentFieldData takes precedence; the list of
                                // dependent field data is used only when it is null.
                                if (attr.DependentFieldData != null)
                                {
                                    if (!CheckIn4Value(attr.DependentFieldData, listError))
                                        res = false;
                                }
                                else if (attr.ListMultipleDependentFieldData != null)
                                {
                                    for (int ind = 0; ind < attr.ListMultipleDependentFieldData.Count; ind++)
                                    {
                                        if (!CheckIn4Value(attr.ListMultipleDependentFieldData[ind], listError))
                                            res = false;
                                    }
                                }
                            }
                            else
                            {
                                if (!CheckIn4Value(attr, listError))
                                    res = false;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Finds the disallowed characters in a string value that have a Cyrillic lookalike and
        /// returns one ChangeItem for each. It returns null when there are none or when the
        /// entity-level condition fails. The value is rewritten only when at least half of its
        /// disallowed characters are replaceable.
        /// </summary>
        public List<ChangeItem> ChangeLatinSymbolsInValue(In4DataEntity in4DataEntity)
        {
            List<ChangeItem> res = null;

            if (Condition != null && !Condition.CheckOnlyMultipleIndex && !Condition.IsConditionOK(in4DataEntity, -1))
                return res;
            
            In4Value iv = null;
            if (in4DataEntity != null)
                iv = in4DataEntity.In4Data;

            if (iv != null)
            {
                int lineNumber = 0;
                int position = 0;
                lineNumber = iv.LineNumber;
                position = iv.Position;

                int count = 1;
                if (iv.Multiple)
                    count = iv.ListMultipleValue.Count;

                for (int ind = 0; ind < count; ind++)
                {
                    List<ChangeItem> listCiV = null;
                    if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataEntity, ind))
                    {
                        object val = null;
                        if (iv.Multiple)
                        {
                            val = iv.ListMultipleValue[ind];
                            position = iv.ListMultiplePosition[ind];
                        }
                        else
                        {
                            val = iv.Value;
                        }

                        // Only plain string values are changed; enumeration and dictionary values
                        // are left as they are.
                        if (val is string)
                        {
                            string sVal = val as string;
                            if (sVal.Length > 0 && sVal != "-")
                            {
                                int countSymbols = 0;
                                int quoteCount = 0;
                                for (int j = 0; j < sVal.Length; j++)
                                {
                                    char ch = sVal[j];
                                    if (ch == '\"')
                                        quoteCount++;

                                    if (ukrAlphabet.IndexOf(ch) < 0)
                                    {
                                        if (!(WithPoint && point.IndexOf(ch) >= 0) &&
                                            !(WithDigits && digits.IndexOf(ch) >= 0) &&
                                            !(WithSymbols && symbols.IndexOf(ch) >= 0) &&
                                            !(WithPunctuation && punctuation.IndexOf(ch) >= 0) &&
                                            !(WithAllPunctuation && allPunctuation.IndexOf(ch) >= 0))
                                        {
                                            // countSymbols counts every disallowed character,
                                            // replaceable or not. It is used as the denominator of
                                            // the rewrite threshold below.
                                            countSymbols++;
                                            int ind2 = replacedLatinSymbols.IndexOf(ch);
                                            if (ind2 >= 0)
                                            {
                                                if (listCiV == null)
                                                    listCiV = new List<ChangeItem>();
                                                // LinePosition is the item's start position plus the
                                                // index. Unlike the checking path, it does not add
                                                // the quote count, which is stored separately in the
                                                // ChangeItem.
                                                listCiV.Add(new ChangeItem(lineNumber, position + j, j, replacedLatinSymbols[ind2], replacedUkraineSymbols[ind2],quoteCount));
                                            }
                                        }
                                    }
                                }

                                if (listCiV != null && listCiV.Count > 0)
                                {
                                    if (res == null)
                                        res = new List<ChangeItem>();
                                    // The found changes are added to the result whether or not the
                                    // value is rewritten below.
                                    res.AddRange(listCiV);

                                    // Example: "Kyiv" has 4 disallowed characters, of which K, y
                                    // and i are replaceable. Since 3*2 is not less than 4, it
                                    // becomes "Куіv". "Lviv" has 4 disallowed characters but only
                                    // 1 replaceable, and 1*2 < 4, so it stays unchanged even
                                    // though its item is still returned.
                                    if (listCiV.Count * 2 < countSymbols)
                                    {
                                        listCiV.Clear();
                                        listCiV = null;
                                    }
                                    else
                                    {
                                        int len = sVal.Length;
                                        for (int i = 0; i < listCiV.Count; i++)
                                        {
                                            int j = listCiV[i].ValuePosition;
                                            // Each replacement swaps one character for one
                                            // character, so len and every recorded ValuePosition
                                            // stay valid while sVal is rebuilt.
                                            if (sVal[j] == listCiV[i].OldValue)
                                            {
                                                sVal = (j > 0 ? sVal.Substring(0,j) : "") + listCiV[i].NewValue + ((j + 1 < len) ? sVal.Substring(j+1) : "");
                                                // Walks up the parent chain until it reaches an
                                                // In4DataObject. Each enclosing value whose text
                                                // covers the same line position gets the same
                                                // character swap, which keeps the parents consistent
                                                // with the changed value.
                                                if (in4DataEntity.ParentEntity is In4DataEntity)
                                                {
                                                    In4DataEntity ide = in4DataEntity.ParentEntity as In4DataEntity;
                                                    while(ide != null && !(ide is In4DataObject))
                                                    {
                                                        In4Value iv2 = ide.In4Data;
                                                        if (iv2.Multiple)
                                                        {
                                                            // Items and positions are matched by index, so the
                                                            // parent's lists are touched only when their counts
                                                            // agree.
                                                            if (iv2.ListMultipleValue != null && iv2.ListMultiplePosition != null && iv2.ListMultipleValue.Count == iv2.ListMultiplePosition.Count)
                                                            {
                                                                for (int ind2 = 0; ind2 < iv2.ListMultipleValue.Count; ind2++)
                                                                {
                                                                    if (iv2.ListMultipleValue[ind2] is string)
                                                                    {
                                                                        string s2 = iv2.ListMultipleValue[ind2].ToString();
                                                                        int len2 = s2.Length;
                                                                        int lp = iv2.ListMultiplePosition[ind2];
                                                                        // The parent item's local index is derived from the
                                                                        // line position. For example, a change at line
                                                                        // position 15 in a parent item starting at 12 hits
                                                                        // index 3. The swap happens only if the old
                                                                        // character is really there.
                                                                        int ind3 = listCiV[i].LinePosition - lp;
                                                                        if (ind3 >= 0 && ind3 < len2)
                                                                        {
                                                                            if (s2[ind3] == listCiV[i].OldValue)
                                                                            {
                                                                                s2 = (ind3 > 0 ? s2.Substring(0, ind3) : "") + listCiV[i].NewValue + ((ind3 + 1 < len2) ? s2.Substring(ind3 + 1) : "");
                                                                                iv2.ListMultipleValue[ind2] = s2;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (iv2.Value is string)
                                                            {
                                                                string s2 = iv2.Value.ToString();
                                                                int len2 = s2.Length;
                                                                int lp = iv2.Position;
                                                                int ind3 = listCiV[i].LinePosition - lp;
                                                                if (ind3 >= 0 && ind3 < len2)
                                                                {
                                                                    if (s2[ind3] == listCiV[i].OldValue)
                                                                    {
                                                                        s2 = (ind3 > 0 ? s2.Substring(0, ind3) : "") + listCiV[i].NewValue + ((ind3 + 1 < len2) ? s2.Substring(ind3 + 1) : "");
                                                                        iv2.Value = s2;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The walk stops at the first parent that is not an
                                                        // In4DataEntity.
                                                        if (!(ide.ParentEntity is In4DataEntity))
                                                            break;
                                                        ide= ide.ParentEntity as In4DataEntity;
                                                    }
                                                }
                                            }
                                        }
                                        // The rebuilt text replaces the original item or value in
                                        // place.
                                        if (iv.Multiple)
                                            iv.ListMultipleValue[ind] = sVal;
                                        else
                                            iv.Value = sVal;
                                    }
                                }
                            }
                        }
                    }
                } //for
            }

            return res;
        }

        /// <summary>
        /// Same traversal as CheckIn4Data, but it collects the ChangeItems from
        /// ChangeLatinSymbolsInValue instead of reporting errors.
        /// </summary>
        public List<ChangeItem> ChangeLatinSymbolsInData(In4Data in4Data)
        {
            // The result is never null; it is empty when nothing matches or in4Data is null.
            List<ChangeItem> res = new List<ChangeItem>();

            if (in4Data != null)
            {
                List<In4DataObject> listObj = in4Data.GetListAllObjectsByName(ObjectName);

                if (listObj != null && listObj.Count > 0)
                {
                    for (int i = 0; i < listObj.Count; i++)
                    {
                        In4DataAttribute attr = listObj[i].GetAttribute(AttributeName);
                        if (attr != null && !attr.IsEmpty())
                        {
                            if (FieldNumber >= 0)
                            {
                                List<In4DataField> listIDF = attr.GetAllFieldByNumber(FieldNumber);
                                if (listIDF != null)
                                {
                                    for (int j = 0; j < listIDF.Count; j++)
                                    {
                                        if (listIDF[j] != null && !listIDF[j].IsEmpty())
                                        {
                                            List < ChangeItem > changeValue = ChangeLatinSymbolsInValue(listIDF[j]);
                                            if (changeValue != null && changeValue.Count > 0)
                                                res.AddRange(changeValue);
                                        }
                                    }
                                }
                            }
                            else if (IsAttributeDependent)
                            {
                                if (attr.DependentFieldData != null)
                                {
                                    List<ChangeItem> changeValue = ChangeLatinSymbolsInValue(attr.DependentFieldData);
                                    if (changeValue != null && changeValue.Count > 0)
                                        res.AddRange(changeValue);
                                }
                                else if (attr.ListMultipleDependentFieldData != null)
                                {
                                    for (int ind = 0; ind < attr.ListMultipleDependentFieldData.Count; ind++)
                                    {
                                        List<ChangeItem> changeValue = ChangeLatinSymbolsInValue(attr.ListMultipleDependentFieldData[ind]);
                                        if (changeValue != null && changeValue.Count > 0)
                                            res.AddRange(changeValue);
                                    }
                                }
                            }
                            else
                            {
                                List<ChangeItem> changeValue = ChangeLatinSymbolsInValue(attr);
                                if (changeValue != null && changeValue.Count > 0)
                                    res.AddRange(changeValue);
                            }
                        }
                    }
                }
            }
            return res;
        }
    }

    /// <summary>
    /// Describes one Latin-to-Cyrillic replacement found by ChangeLatinSymbolsInValue.
    /// </summary>
    public class ChangeItem
    {
        public int LineNumber { get; set; }
        /// <summary>
        /// LinePosition is the value's start position in the line plus ValuePosition, and does not
        /// include QuoteCount.
        /// </summary>
        public int LinePosition { get; set; }
        public int ValuePosition { get; set; }
        public char OldValue { get; set; }
        public char NewValue { get; set; }
        /// <summary>
        /// QuoteCount is the number of double quotes in the value up to and including
        /// ValuePosition.
        /// </summary>
        public int QuoteCount { get; set; }

        public ChangeItem(int lineNumber, int linePosition, int valuePosition, char oldValue, char newValue, int quoteCount)
        {
            LineNumber = lineNumber;
            LinePosition = linePosition;
            ValuePosition = valuePosition;
            OldValue = oldValue;
            NewValue = newValue;
            QuoteCount = quoteCount;
        }
    }
}
