/*
 * Rule that validates a co-owner share attribute on each object of the configured name. A value,
 * or each item of a multiple value, must be a percentage such as "25%" or a fraction such as
 * "1/4". Every item must use the same form as the first, and together the items must add up to
 * 100% or to one. checkOnPercent and checkOnFraction parse single items. CheckIn4Value walks the
 * items, accumulates the sums and reports at most one error per attribute. CheckIn4Data feeds it
 * every matching attribute.
 */
using System;
using System.Collections.Generic;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckVPRule : In4Rule
    {
        public CheckVPRule()
            : base()
        {
            // Findings are filed in the attribute error category.
            ErrCategory = ErrorCategory.AttributeError;
        }

        /// <summary>
        /// Returns true whenever the trimmed text has at least two characters and ends in %, even
        /// if the number then fails; the caller must look at strError to tell a valid percentage
        /// from a bad one. An integer parse is tried first, then a double, and a parse counts only
        /// if it stops exactly at the % sign. position is reset to 0, passed to StringProcess.Trim
        /// and, on success, advanced by the parse end.
        /// </summary>
        private bool checkOnPercent(string value, ref bool isDouble, ref int percent, ref double percentD, ref string strError, ref int position)
        {
            bool result = false;
            if (value != null)
            {
                position = 0;
                value = StringProcess.Trim(value, ref position);
                value = value.Trim();
                // Requiring two characters keeps a bare "%" from counting as a percentage.
                if (value.Length >= 2 && value[value.Length - 1] == '%')
                {
                    result = true;
                    int valueLength = value.Length;
                    string restValue = value;
                    bool checkFlag = false;
                    int parsePosition = 0;
                    long intValue = StringProcess.CheckInt(restValue, ref checkFlag, ref parsePosition, out restValue);
                    // The integer parse must consume everything before the %: for "25%" (length 3)
                    // it must stop at 2. Otherwise the double parse below is tried.
                    if (parsePosition == valueLength - 1)
                    {
                        // 100 or more is rejected, so a single owner written as "100%" is reported
                        // here rather than passing the sum check.
                        if (intValue >= 100)
                        {
                            strError = "Частка співвласника у відсотках повинна бути меншою за 100%.";
                        }
                        else
                        {
                            position = position + parsePosition;
                            percent = (int)intValue;
                            isDouble = false;
                            percentD = 0;
                        }
                        return result;
                    }

                    // Parsing restarts from the full text, because the integer attempt overwrote
                    // restValue.
                    restValue = value;
                    parsePosition = 0;
                    percentD = StringProcess.CheckDouble(restValue, ref checkFlag, ref parsePosition, out restValue);
                    if (parsePosition == valueLength - 1)
                    {
                        if (percentD >= 100)
                        {
                            strError = "Частка співвласника у відсотках повинна бути меншою за 100%.";
                        }
                        else
                        {
                            position = position + parsePosition;
                            isDouble = true;
                        }
                        return result;
                    }

                    // Neither parse reached the % sign. The value still counts as a percentage,
                    // but it carries an error message.
                    isDouble = false;
                    strError = "Частка співвласника у відсотках указана не коректно.";
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the trimmed text has at least three characters and a slash that is
        /// neither first nor last, so "1/4" qualifies. As with percentages, strError separates an
        /// invalid fraction from a valid one. Valid means the numerator ends exactly at the slash,
        /// the denominator runs to the end of the text, and 0 &lt; numerator &lt; denominator &lt;=
        /// 10000. For example, "3/4" passes, while "4/4" and "1/20000" fail.
        /// </summary>
        private bool checkOnFraction(string value, ref int numerator, ref int denominator, ref string strError, ref int position)
        {
            bool result = false;
            if (value != null)
            {
                position = 0;
                value = StringProcess.Trim(value, ref position);
                value = value.Trim();
                int slashIndex = value.IndexOf('/');
                if (value.Length >= 3 && slashIndex > 0 && slashIndex < value.Length - 1)
                {
                    result = true;
                    int valueLength = value.Length;
                    string restValue = value;
                    bool checkFlag = false;
                    int parsePosition = 0;
                    long numeratorValue = StringProcess.CheckInt(restValue, ref checkFlag, ref parsePosition, out restValue);
                    // The numerator must end exactly at the first slash; anything else, such as
                    // "1.5/4", gives the numerator message.
                    if (parsePosition == slashIndex)
                    {
                        // After the slash is consumed, the second integer is read. parsePosition
                        // must then equal the full length, meaning nothing follows the
                        // denominator.
                        StringProcess.CheckByString(restValue, "/", ref checkFlag, ref parsePosition, out restValue);
                        long denominatorValue = StringProcess.CheckInt(restValue, ref checkFlag, ref parsePosition, out restValue);
                        if (parsePosition == valueLength)
                        {
                            // The bounds are tested in order, so only the first failing bound is
                            // reported.
                            if (numeratorValue > 0 && numeratorValue < denominatorValue && denominatorValue <= 10000)
                            {
                                position = position + parsePosition;
                                numerator = (int)numeratorValue;
                                denominator = (int)denominatorValue;
                            }
                            else if (numeratorValue <= 0)
                            {
                                strError = "Чисельник частки співвласника повинен бути додатнім числом.";
                            }
                            else if (numeratorValue >= denominatorValue)
                            {
                                strError = "Чисельник частки співвласника повинен бути меншим за знаменник.";
                            }
                            else if (denominatorValue > 10000)
                            {
                                strError = "Знаменник частки співвласника не повинен бути більшим 10000.";
                            }
                        }
                        else
                        {
                            strError = "Знаменник частки співвласника вказаний не коректно.";
                        }
                    }
                    else
                    {
                        strError = "Чисельник частки співвласника вказаний не коректно.";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Validates one attribute's share value, adding an error and returning false on failure. A
        /// single value is treated as a one-item list. The loop stops at the first faulty item. If
        /// every item parses, the totals are checked once at the end, and any sum error is located
        /// at the whole value rather than at an item.
        /// </summary>
        public bool CheckIn4Value(In4DataEntity in4DataEntity, ListError listError)
        {
            bool result = true;
            In4Value in4Value = null;
            if (in4DataEntity != null)
            {
                in4Value = in4DataEntity.In4Data;
            }

            if (in4Value != null && listError != null)
            {
                int errorLine = 0;
                int errorPosition = 0;
                string errorLineInFile = "";
                string startValue = "";
                string description = "";
                errorLine = in4Value.LineNumber;
                errorLineInFile = in4Value.LineInFile;

                // Each item of a multiple value is checked with its own position and text.
                int countValues = 1;
                if (in4Value.Multiple)
                {
                    countValues = in4Value.ListMultipleValue.Count;
                }

                // The first item's form is remembered in firstIsPercent and firstIsFraction, and
                // every later item must match it.
                bool isPercent = false;
                bool isFraction = false;
                bool firstIsPercent = false;
                bool firstIsFraction = false;
                bool isDouble = false;
                int percent = 0;
                int sumPercent = 0;
                double percentD = 0;
                // Integer percentages go to sumPercent and decimal ones to sumPercentD, so an
                // all-integer list can be compared exactly with 100.
                double sumPercentD = 0;
                int numerator = 0;
                int denominator = 0;
                int sumNumerator = 0;
                // commonDenominator holds the first fraction's denominator, or -1 once a later
                // fraction uses a different one. sumFraction keeps a floating total for that mixed
                // case.
                int commonDenominator = 0;
                double sumFraction = 0;
                bool hasError = false;

                for (int i = 0; i < countValues; i++)
                {
                    object currentValue = null;
                    if (in4Value.Multiple)
                    {
                        currentValue = in4Value.ListMultipleValue[i];
                        errorPosition = in4Value.ListMultiplePosition[i];
                        startValue = in4Value.GetMultipleStringValue(i);
                    }
                    else
                    {
                        currentValue = in4Value.Value;
                        errorPosition = in4Value.Position;
                        startValue = in4Value.GetStringValue();
                    }

                    // A null item is skipped without an error.
                    if (currentValue != null)
                    {
                        string stringValue = currentValue.ToString();
                        string strError = "";
                        int valuePosition = 0;
                        isPercent = checkOnPercent(stringValue, ref isDouble, ref percent, ref percentD, ref strError, ref valuePosition);
                        if (isPercent)
                        {
                            if (strError != null && strError.Length > 0)
                            {
                                description = strError;
                                // The error position moves by the offset the parser returned
                                // within this item.
                                errorPosition += valuePosition;
                                hasError = true;
                            }
                            else if (i == 0 || firstIsPercent)
                            {
                                if (isDouble)
                                {
                                    sumPercentD += percentD;
                                }
                                else
                                {
                                    sumPercent += percent;
                                }
                            }
                            else
                            {
                                hasError = true;
                                description = "Всі частки співвласників повинні бути вказані у відсотках або у частках.";
                            }
                        }
                        else
                        {
                            isFraction = checkOnFraction(stringValue, ref numerator, ref denominator, ref strError, ref valuePosition);
                            if (isFraction)
                            {
                                if (strError != null && strError.Length > 0)
                                {
                                    description = strError;
                                    errorPosition += valuePosition;
                                    hasError = true;
                                }
                                else if (i == 0 || firstIsFraction)
                                {
                                    sumNumerator += numerator;
                                    if (i == 0)
                                    {
                                        commonDenominator = denominator;
                                    }
                                    else if (commonDenominator != denominator)
                                    {
                                        commonDenominator = -1;
                                    }
                                    sumFraction += (double)numerator / (double)denominator;
                                }
                                else
                                {
                                    hasError = true;
                                    description = "Всі частки співвласників повинні бути вказані у відсотках або у частках.";
                                }
                            }
                            else
                            {
                                // Text in neither form gets the percentage message.
                                hasError = true;
                                description = "Частка співвласника у відсотках указана не коректно.";
                            }
                        }

                        // The first item fixes the form for the rest. If it was in neither form,
                        // the error below has already ended the loop.
                        if (i == 0)
                        {
                            firstIsPercent = isPercent;
                            firstIsFraction = isFraction;
                        }

                        if (hasError)
                        {
                            description += ".";
                            if (listError != null)
                            {
                                AddError(listError, errorLine, errorPosition, errorLineInFile, startValue, description);
                            }
                            result = false;
                            // Only the first faulty item is reported.
                            break;
                        }
                    }
                }

                if (!hasError)
                {
                    // Sum errors point at the whole value rather than at one item.
                    errorPosition = in4Value.Position;
                    startValue = in4Value.GetStringValue();
                    if (firstIsPercent)
                    {
                        // An integer total of exactly 100 with no decimal part passes at once,
                        // e.g. 25% + 75%. Otherwise the combined total must lie within 0.01 of
                        // 100: 33.33% + 33.33% + 33.34% passes, while 50% + 49.5% = 99.5 fails.
                        if (sumPercent != 100 || sumPercentD != 0)
                        {
                            if (!(sumPercent + sumPercentD >= 99.99) || !(sumPercent + sumPercentD <= 100.01))
                            {
                                hasError = true;
                                description = "Сума часток співвласників у відсотках не дорівнює 100%.";
                            }
                        }
                    }
                    if (firstIsFraction)
                    {
                        // With one shared denominator, the numerators must sum to it exactly: 1/4
                        // + 3/4 gives 4 == 4. A shared denominator that the numerators miss always
                        // fails, because commonDenominator >= 0. Mixed denominators (-1) pass when
                        // the floating sum lies between 0.999 and 1.001, e.g. 1/2 + 2/4 or 1/3 +
                        // 2/3.
                        if (commonDenominator <= 0 || commonDenominator != sumNumerator)
                        {
                            if (commonDenominator >= 0 || !(sumFraction >= 0.999) || !(sumFraction <= 1.001))
                            {
                                hasError = true;
                                description = "Сума часток співвласників у частках не дорівнює одиниці.";
                            }
                        }
                    }
                    if (hasError)
                    {
                        description += ".";
                        if (listError != null)
                        {
                            AddError(listError, errorLine, errorPosition, errorLineInFile, startValue, description);
                        }
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs CheckIn4Value on the configured attribute of every object of the configured name,
        /// skipping objects that lack the attribute. Always returns true; results reach the caller
        /// only through listError.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> listAllObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (listAllObjects != null && listAllObjects.Count > 0)
                {
                    for (int i = 0; i < listAllObjects.Count; i++)
                    {
                        In4DataAttribute attribute = listAllObjects[i].GetAttribute(AttributeName);
                        if (attribute != null)
                        {
                            CheckIn4Value(attribute, listError);
                        }
                    }
                }
            }
            return result;
        }
    }
}
