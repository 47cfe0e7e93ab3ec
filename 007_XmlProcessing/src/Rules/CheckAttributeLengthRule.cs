/*
 * Checks each filled element value against the configured rules: a regular expression, a list of
 * alternative expressions, an exact length, a minimum, a maximum and a list of allowed lengths.
 * CheckXmlData gets the candidate elements from GetAllPossibleElements and passes each one to
 * CheckXmlValue. CheckXmlValue tests every configured rule, joins all failures for one element
 * into a single message, and records at most one error per element through AddError. Empty values
 * and the value "-" are treated as unfilled and are never tested.
 */
using System;
using System.Collections.Generic;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правило аналізу довжини атрибуту XML-документу.
    /// </summary>
    public class CheckAttributeLengthRule : XmlRule
    {
        /// <summary>
        /// -1 is the "not set" value. NeedLength, MinLength and MaxLength are applied only when
        /// greater than zero, so both -1 and 0 turn a limit off.
        /// </summary>
        private int _needLength = -1;
        /// <summary>
        /// A null or empty list turns its check off. A null or empty Pattern does the same.
        /// </summary>
        private List<int> _listPossibleLength = null;
        private int _minLength = -1;
        private int _maxLength = -1;
        private string _pattern = null;
        private List<string> _listPossiblePatterns = null;


        /// <summary>
        /// Конструктор.
        /// </summary>
        public CheckAttributeLengthRule()
            : base()
        {
            // Length and pattern failures are recorded with ErrorCategory.None.
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.None;
        }

        /// <summary>
        /// Необхідна довжина.
        /// </summary>
        [System.Xml.Serialization.XmlElement("NeedLength")]
        public int NeedLength
        {
            get { return this._needLength; }
            set { this._needLength = value; }
        }

        /// <summary>
        /// Можливий значення довжини.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PossibleLength")]
        public List<int> PossibleLength
        {
            get { return this._listPossibleLength; }
            set { this._listPossibleLength = value; }
        }

        /// <summary>
        /// Мінімальна довжина.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MinLength")]
        public int MinLength
        {
            get { return this._minLength; }
            set { this._minLength = value; }
        }

        /// <summary>
        /// Максимальна довжина.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MaxLength")]
        public int MaxLength
        {
            get { return this._maxLength; }
            set { this._maxLength = value; }
        }

        /// <summary>
        /// Шаблон очікуваного значення.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Pattern")]
        public string Pattern
        {
            get { return this._pattern; }
            set { this._pattern = value; }
        }

        /// <summary>
        /// Шаблони для перевірки тих довільних значень (значення користувача наприклад: "0 1 2 3 4 5 6 7 8 9 a b c d e f" - для ідентифікаторів; "A B Ґ Д Ж I Й Л П Ф Ц Ч Щ Ь Ю Я" - для категорій земель).
        /// </summary>
        [System.Xml.Serialization.XmlElement("PossiblePatterns")]
        public List<string> PossiblePatterns
        {
            get { return this._listPossiblePatterns; }
            set { this._listPossiblePatterns = value; }
        }

        /// <summary>
        /// Перевірка документу XML на правильність записування даних.
        /// </summary>
        /// <param name="xmlDocument">Документ XML.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про неприпустимі комбінації символів (пунктуації).</param>
        /// <returns>True - перевірку успішно закінчено, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public override bool CheckXmlData(System.Xml.Linq.XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool res = true;

            // If the document is null or either base path is null, nothing is checked and the
            // method returns true.
            if (xmlDocument != null && ObjectXmlPath != null && AttributeXmlPath != null)
            {
                List<System.Xml.Linq.XElement> listElements = new List<System.Xml.Linq.XElement>(GetAllPossibleElements(xmlDocument));

                // перебираємо рядки і перевіряємо значення
                foreach (System.Xml.Linq.XElement element in listElements)
                {
                    // CheckXmlValue is called before the other conditions, so errors are recorded
                    // for every element. Its false result for an empty or "-" value does not
                    // change res. If listXmlErrors is null, CheckXmlValue returns false for every
                    // element, so any filled value makes the result false.
                    if (!CheckXmlValue(element, listXmlErrors) && element != null && element.Value.Length > 0 && element.Value != "-")
                    {
                        res = false;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Перевірка правильності довжини значень елементу.
        /// </summary>
        /// <param name="element">XElement довжина значень якого перевіряється.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про неприпустимі комбінації символів (пунктуації).</param>
        /// <returns>True - перевірку успішно закінчено або документ не містить правил для перевірки, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public bool CheckXmlValue(System.Xml.Linq.XElement element, List<XmlError> listXmlErrors)
        {
            // The method starts at false. A null element, a null error list, an empty value or "-"
            // all return false. Only a filled value that passes every rule returns true.
            bool res = false;
            bool noElement = true;

            if (element != null && element.Value != null && listXmlErrors != null)
            {
                string elVal = element.Value;
                string errMessage = "";
                if (elVal.Length > 0 && elVal != "-")
                {
                    // noElement is always true at this point, so every filled value starts as
                    // passing, and any failed rule below sets it back to false.
                    if (noElement)
                    {
                        noElement = false;
                        res = true;
                    }

                    string parentName = "";
                    string childName = "";

                    // The prefix looks like "Parent (appinfo)" and "Child (appinfo)". The appinfo
                    // part is added only when GetXElementAppInfo returns a non-empty string. The
                    // child name is filled only when the element has a parent.
                    if (element.Parent != null && element.Parent.Name != null)
                    {
                        parentName = element.Parent.Name.LocalName;
                        string app = XmlProcessing.GetXElementAppInfo(element.Parent, null);
                        if (app != null && app.Length > 0)
                        {
                            parentName += " (" + app + ")";
                        }
                    }

                    if (element.Parent != null && element.Name != null)
                    {
                        childName = element.Name.LocalName;
                        string app = XmlProcessing.GetXElementAppInfo(element, null);
                        if (app != null && app.Length > 0)
                        {
                            childName += " (" + app + ")";
                        }
                    }

                    errMessage = string.Format(Resource.Object_0_attribute_1, parentName, childName) + " - ";
                    bool isErr = false;

                    if (this.Pattern != null && this.Pattern.Length > 0)
                    {
                        string regEnd = "";
                        string regStart = "";
                        // "$" is appended unless the pattern ends with a space. "^" is prefixed
                        // unless the pattern's last character is '^'. For example, "\d{4}" becomes
                        // "^(?:\d{4})$", so "12345" fails. The non-capturing group keeps an
                        // alternation such as "a|b" inside the anchors.
                        if (this.Pattern[this.Pattern.Length - 1] != ' ')
                        {
                            regEnd = "$";
                        }
                        if (this.Pattern[this.Pattern.Length - 1] != '^')
                        {
                            regStart = "^";
                        }

                        // A new Regex is built for every element. An invalid pattern makes the
                        // constructor throw, and nothing here catches it.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(regStart + "(?:" + this.Pattern + ")" + regEnd);
                        if (!regex.IsMatch(elVal))
                        {
                            // isErr is still false here. The check keeps the "; " joining the same
                            // for every rule, so the rules can be reordered safely.
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.value_is_not_correspond_pattern_0, this.Pattern);
                            isErr = true;
                        }
                    }

                    // The value passes when it matches any one entry. The anchoring is the same as
                    // for Pattern.
                    if (this.PossiblePatterns != null && this.PossiblePatterns.Count > 0)
                    {
                        int pos = 0;
                        string listPatterns = "";
                        // Each pattern that does not match is wrapped in this resource quote for
                        // the message.
                        string quote = Resource.quote;

                        for (pos = 0; pos < this.PossiblePatterns.Count; pos++)
                        {
                            // Null or empty entries are skipped. They are not listed and never
                            // match. A list that holds only such entries still ends with pos equal
                            // to Count, so it reports an error with an empty pattern list.
                            if (this.PossiblePatterns[pos] != null && this.PossiblePatterns[pos].Length > 0)
                            {
                                string regEnd = "";
                                string regStart = "";
                                if (this.PossiblePatterns[pos][this.PossiblePatterns[pos].Length - 1] != ' ')
                                {
                                    regEnd = "$";
                                }
                                if (this.PossiblePatterns[pos][this.PossiblePatterns[pos].Length - 1] != '^')
                                {
                                    regStart = "^";
                                }

                                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(regStart + "(?:" + this.PossiblePatterns[pos] + ")" + regEnd);
                                if (regex.IsMatch(elVal))
                                {
                                    // Breaking leaves pos below Count, and the test after the loop
                                    // uses that to tell a match from no match.
                                    break;
                                }
                                else
                                {
                                    if (listPatterns.Length > 0)
                                    {
                                        listPatterns += ", ";
                                    }
                                    listPatterns += quote + this.PossiblePatterns[pos] + quote;
                                }
                            }
                        }

                        // For example, with patterns ["\d+", "[A-Z]+"] and the value "abc",
                        // neither matches, so both appear in the message.
                        if (pos == this.PossiblePatterns.Count)
                        {
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.value_is_not_correspond_any_possible_patterns_0, listPatterns);
                            isErr = true;
                        }
                    }

                    // Length counts UTF-16 code units of the element's Value, which includes the
                    // text of all its descendants.
                    if (this.NeedLength > 0)
                    {
                        if (elVal.Length != this.NeedLength)
                        {
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.length_of_value_must_be_0, this.NeedLength.ToString());
                            isErr = true;
                        }
                    }

                    // MinLength and MaxLength are tested on their own, apart from NeedLength. For
                    // example, with NeedLength 10 and MaxLength 8, a 12-character value reports
                    // two failures joined by "; ".
                    if (this.MinLength > 0)
                    {
                        if (elVal.Length < this.MinLength)
                        {
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.length_of_value_must_not_be_less_then_0, this.MinLength.ToString());
                            isErr = true;
                        }
                    }

                    if (this.MaxLength > 0)
                    {
                        if (elVal.Length > this.MaxLength)
                        {
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.length_of_value_must_not_be_more_then_0, this.MaxLength.ToString());
                            isErr = true;
                        }
                    }

                    if (this.PossibleLength != null && this.PossibleLength.Count > 0)
                    {
                        int pos = 0;
                        string lengthsStr = "";

                        for (pos = 0; pos < this.PossibleLength.Count; pos++)
                        {
                            // Entries that are zero or negative can never match, but they are
                            // still listed in the message.
                            if (this.PossibleLength[pos] > 0 && elVal.Length == this.PossibleLength[pos])
                            {
                                break;
                            }
                            else
                            {
                                if (lengthsStr.Length > 0)
                                {
                                    lengthsStr += ", ";
                                }
                                lengthsStr += this.PossibleLength[pos].ToString();
                            }
                        }

                        // For example, with PossibleLength [8, 10] and a 9-character value, the
                        // loop ends with pos equal to 2, and the message lists "8, 10".
                        if (pos == this.PossibleLength.Count)
                        {
                            if (isErr)
                            {
                                errMessage += "; ";
                            }
                            errMessage += string.Format(Resource.length_of_value_not_correspond_any_possible_lengths_0, lengthsStr);
                            isErr = true;
                        }
                    }

                    if (isErr)
                    {
                        // The full stop closes the combined message, so each element gets exactly
                        // one error entry however many rules it fails.
                        errMessage += ".";

                        if (listXmlErrors != null)
                        {
                            // The error is attached to the checked element itself.
                            AddError(listXmlErrors, element, errMessage);
                        }

                        res = false;
                    }
                }
            }

            return res;
        }
    }
}
