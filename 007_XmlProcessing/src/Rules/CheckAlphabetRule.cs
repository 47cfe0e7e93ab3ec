using System;
using System.Collections.Generic;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правило аналізу дійсності тексту в XML-документі, що містить числові дані відносно визначених в алфавіті символів.
    /// </summary>
    public class CheckAlphabetRule : XmlRule
    {
        /// <summary>
        /// Any character found in this string is accepted before any With* flag is consulted, so
        /// space, apostrophe and hyphen always pass regardless of configuration.
        /// </summary>
        private static string ukrAlphabet = " йцукенгшщзхїфівапролджєячсмитьбюґ\'-ЙЦУКЕНГШЩЗХЇФІВАПРОЛДЖЄЯЧСМИТЬБЮҐ";
        private static string allPunctuation = "_-,.';:/?!\"\\№%_@#$^&()`~";
        private static string symbols = "-+*/:=!<>()[]{}\\|&_%^`~№;";
        private static string point = ".";
        private static string koma = ",";
        private static string signNumber = "№";
        private static string slash = "/";
        private static string punctuation = "_-,.';:/?!\"\\№()";
        private static string digits = "1234567890";

        /// <summary>
        /// Paired by index with replacedUkraineSymbols: the Latin letter at position k is replaced
        /// by the Cyrillic letter at the same position, so both strings must keep equal length and
        /// matching order.
        /// </summary>
        private static string replacedLatinSymbols = "iIeEaAoOxXcCpPyYmMkKBHT";
        private static string replacedUkraineSymbols = "іІеЕаАоОхХсСрРуУмМкКВНТ";

        public CheckAlphabetRule()
            : base()
        {
            // The option flags below are set explicitly; WithKoma and WithSignNumber are not
            // assigned here and keep the bool default of false.
            this.ErrCategory = RALTAZO.DataProcessing.ErrorCategory.None;

            // дозволяти крапку "." (без додаткових умов)
            this.WithPoint = false;
            // дозволяти слеш "/" (без додаткових умов)
            this.WithSlash = false;
            // дозволяти арабські цифри (без додаткових умов)
            this.WithDigits = false;
            // дозволяти символи (таблиця ASCII) - "-+*\/:=!<>()[]{}\|&_%^`~№;" (без додаткових умов)
            this.WithSymbols = false;
            // дозволяти пунктуацію - "_-,.';:/?!\"\№()" (без додаткових умов)
            this.WithPunctuation = false;
            // дозволяти всю пунктуацію - "_-,.';:/?!\"\№%_@#$^&()`~" (без додаткових умов)
            this.WithAllPunctuation = false;
        }

        /// <summary>
        /// Дозволяти крапку "." (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithPoint")]
        public bool WithPoint { get; set; }

        /// <summary>
        /// Дозволяти кому "," (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithKoma")]
        public bool WithKoma { get; set; }

        /// <summary>
        /// Дозволяти знак номеру "№" (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithSignNumber")]
        public bool WithSignNumber { get; set; }

        /// <summary>
        /// Дозволяти слеш "/" (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithSlash")]
        public bool WithSlash { get; set; }

        /// <summary>
        /// Дозволяти арабські цифри (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithDigits")]
        public bool WithDigits { get; set; }

        /// <summary>
        /// Дозволяти символи (таблиця ASCII) - "-+*\/:=!<>()[]{}\|&_%^`~№;" (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithSymbols")]
        public bool WithSymbols { get; set; }

        /// <summary>
        /// Дозволяти пунктуацію - "_-,.';:/?!\"\№()" (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithPunctuation")]
        public bool WithPunctuation { get; set; }

        /// <summary>
        /// Дозволяти всю пунктуацію - "_-,.';:/?!\"\№%_@#$^&()`~" (без додаткових умов).
        /// </summary>
        [System.Xml.Serialization.XmlElement("WithAllPunctuation")]
        public bool WithAllPunctuation { get; set; }

        /// <summary>
        /// Обробка атрибутів аналізу даних.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ListErrorApplying")]
        public List<ErrorApplying> ListErrorApplying { get; set; }

        /// <summary>
        /// Returns a copy of the first ErrorApplying whose XmlPath is a suffix of the element's
        /// path, with Element set to this element; the list order decides which entry wins when
        /// several suffixes match. Returns null when the list or element is null or nothing
        /// matches.
        /// </summary>
        public ErrorDefinition CheckElementForErrorApplying(System.Xml.Linq.XElement xmlElement)
        {
            if (this.ListErrorApplying != null && xmlElement != null)
            {
                string path = XmlProcessing.GetXElementPath(xmlElement);
                foreach (ErrorApplying errAppl in this.ListErrorApplying)
                {
                    int lenXmlPath = errAppl.XmlPath != null ? errAppl.XmlPath.Length : 0;
                    int lenPath = path.Length;
                    // Suffix test: for path "/A/B/C" and XmlPath "B/C", the last 3 characters of
                    // path are compared. Entries with a null or empty XmlPath or a null
                    // ErrorDefinition are skipped.
                    if (errAppl.ErrorDefinition != null && errAppl.XmlPath != null && lenXmlPath > 0 &&
                        lenPath >= lenXmlPath && path.Substring(lenPath - lenXmlPath, lenXmlPath) == errAppl.XmlPath)
                    {
                        return new ErrorDefinition(errAppl.ErrorDefinition) { Element = xmlElement };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Перевірка документу XML на правильність записування даних.
        /// </summary>
        /// <param name="xmlDocument">Документ XML.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про неприпустимі комбінації символів (пунктуації).</param>
        /// <returns>True - перевірку успішно закінчено, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public override bool CheckXmlData(System.Xml.Linq.XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            // Starts true and becomes false as soon as any element with a non-empty value other
            // than "-" fails CheckXmlValue.
            bool res = true;

            if (xmlDocument != null)
            {
                List<System.Xml.Linq.XElement> listElements = new List<System.Xml.Linq.XElement>(GetAllPossibleElements(xmlDocument));

                // перебираємо рядки і шукаємо можливий неприпустимий розділовий знак і неприпустимий символ
                foreach (System.Xml.Linq.XElement element in listElements)
                {
                    if (!CheckXmlValue(element, listXmlErrors) && element != null && element.Value.Length > 0 && element.Value != "-")
                    {
                        res = false;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Перевірка дійсності значень елементу.
        /// </summary>
        /// <param name="element">XElement дійсність значень якого перевіряється.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про помилки символів.</param>
        /// <returns>True - перевірку успішно закінчено або документ не містить елементів з даними, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public bool CheckXmlValue(System.Xml.Linq.XElement element, List<XmlError> listXmlErrors)
        {
            // Stays false for a null element, a null error list, an empty value or the single
            // placeholder "-"; becomes true once a non-empty value is examined and drops back to
            // false when an offending character is found.
            bool res = false;
            bool noElement = true;

            if (element != null && element.Value != null && listXmlErrors != null)
            {
                string elVal = element.Value;
                string description = "";


                // An empty value and a value of exactly "-" are skipped without any check.
                if (elVal.Length > 0 && elVal != "-")
                {
                    if (noElement)
                    {
                        noElement = false;
                        res = true;
                    }

                    string parentName = "";
                    string childName = "";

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

                    // The prefix names the parent and the element, each followed by its app info
                    // in parentheses when present; the character message is appended to it.
                    description = string.Format(Resource.Object_0_attribute_1, parentName, childName) + " - ";

                    for (int i = 0; i < elVal.Length; i++)
                    {
                        // Every character outside ukrAlphabet must be allowed by at least one
                        // enabled flag; the first character that no flag allows produces one error
                        // and ends the scan, so at most one error is added per element.
                        if (ukrAlphabet.IndexOf(elVal[i]) < 0) // якщо не належить до розділових знаків (пунктуації)
                        {
                            if (WithPoint && point.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithKoma && koma.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithSignNumber && signNumber.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithSlash && slash.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithDigits && digits.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithSymbols && symbols.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithPunctuation && punctuation.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithAllPunctuation && allPunctuation.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }

                            // char.IsSymbol covers Unicode symbol categories such as math or
                            // currency signs; letters, digits and punctuation take the other
                            // message.
                            if (char.IsSymbol(elVal[i]))
                            {
                                description += "Символ \"" + elVal[i] + "\" не належить до українського алфавіту.";
                            }
                            else
                            {
                                description += "Символ \"" + elVal[i] + "\" не є допустимим.";
                            }

                            if (listXmlErrors != null)
                            {
                                // A matching ErrorApplying entry overrides the default error for
                                // this element; without one, the error is attached to the element
                                // itself.
                                ErrorDefinition err = CheckElementForErrorApplying(element);
                                if (err != null)
                                {
                                    AddError(listXmlErrors, err, description);
                                }
                                else
                                {
                                    AddError(listXmlErrors, element, description);
                                }
                            }

                            res = false;
                            break;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Заміна символів з латинського алфавіту на українські.
        /// </summary>
        /// <param name="xmlData">XML-документ.</param>
        /// <returns>Список змін.</returns>
        public List<ChangeItem> ChangeLatinSymbolsInData(XmlData xmlData)
        {
            // Changes from all elements are collected into one list; elements with nothing to
            // replace add nothing, so an empty list comes back when no element changed.
            List<ChangeItem> listChanges = new List<ChangeItem>();

            if (xmlData != null && xmlData.XmlDoc != null)
            {
                List<System.Xml.Linq.XElement> listElements = new List<System.Xml.Linq.XElement>(GetAllPossibleElements(xmlData.XmlDoc));

                // перебираємо рядки і міняємо можливий латинський символ на український
                foreach (System.Xml.Linq.XElement element in listElements)
                {
                    List<ChangeItem> tmp = ChangeLatinSymbolsInValue(element);
                    if (tmp != null && tmp.Count > 0)
                    {
                        listChanges.AddRange(tmp);
                    }
                }
            }

            return listChanges;
        }

        /// <summary>
        /// Заміна символів з латинського алфавіту на українські.
        /// </summary>
        /// <param name="element">XElement дійсність значень якого перевіряється.</param>
        /// <returns>Список змін.</returns>
        public List<ChangeItem> ChangeLatinSymbolsInValue(System.Xml.Linq.XElement element)
        {
            // Stays null when nothing is replaced, including when the replacement is rejected by
            // the ratio test below.
            List<ChangeItem> listChanges = null;

            if (element != null && element.Value != null)
            {
                string elVal = element.Value;

                if (elVal.Length > 0 && elVal != "-")
                {
                    int symbCount = 0;

                    for (int i = 0; i < elVal.Length; i++)
                    {
                        if (ukrAlphabet.IndexOf(elVal[i]) < 0) // якщо не належить до розділових знаків (пунктуації)
                        {
                            // WithKoma, WithSignNumber and WithSlash are not checked here as they
                            // are in CheckXmlValue, so those characters count toward symbCount
                            // when their flags alone would allow them.
                            if (WithPoint && point.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithDigits && digits.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithSymbols && symbols.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithPunctuation && punctuation.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }
                            else if (WithAllPunctuation && allPunctuation.IndexOf(elVal[i]) >= 0)
                            {
                                continue;
                            }

                            // symbCount counts every disallowed character, whether or not it has a
                            // Cyrillic counterpart.
                            symbCount++;
                            int pos = replacedLatinSymbols.IndexOf(elVal[i]);
                            if (pos >= 0)
                            {
                                if (listChanges == null)
                                {
                                    listChanges = new List<ChangeItem>();
                                }
                                // ValuePosition records the index in the original value; since
                                // each change replaces one char with one char, the length never
                                // changes and later indices stay valid.
                                listChanges.Add(new ChangeItem(element, i, replacedLatinSymbols[pos], replacedUkraineSymbols[pos]));
                            }
                        }
                    }

                    if (listChanges != null && listChanges.Count > 0)
                    {
                        // The value is rewritten only when at least half of the disallowed
                        // characters are replaceable look-alikes. Example: 2 replaceable out of 5
                        // disallowed gives 4 < 5, so nothing changes; 3 out of 5 gives 6 >= 5, so
                        // the replacements apply.
                        if ((listChanges.Count * 2) < symbCount)
                        {
                            listChanges.Clear();
                            listChanges = null;
                        }
                        else
                        {
                            int el_length = elVal.Length;
                            for (int i = 0; i < listChanges.Count; i++)
                            {
                                // Rebuilds the string around the single position: the prefix
                                // before ValuePosition, the new char, then the suffix after it;
                                // the boundary checks keep Substring in range at the first and
                                // last positions.
                                elVal = (listChanges[i].ValuePosition > 0 ? elVal.Substring(0, listChanges[i].ValuePosition) : "") +
                                    listChanges[i].NewValue +
                                    (listChanges[i].ValuePosition + 1 < el_length ? elVal.Substring(listChanges[i].ValuePosition + 1) : "");
                            }
                            // Writing Value back to the element alters the loaded document in
                            // place; the returned list describes what was altered.
                            element.Value = elVal;
                        }
                    }
                }
            }

            return listChanges;
        }
    }

    /// <summary>
    /// Елемент зміни даних.
    /// </summary>
    public class ChangeItem
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="element">XElement до значення якого внести.</param>
        /// <param name="valuePosition">Позиція в значення.</param>
        /// <param name="oldValue">Старе значення.</param>
        /// <param name="newValue">Нове значення.</param>
        public ChangeItem(System.Xml.Linq.XElement element, int valuePosition, char oldValue, char newValue)
        {
            this.Element = element;
            this.ValuePosition = valuePosition;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Позиція в значенні.
        /// </summary>
        public int ValuePosition { get; set; }

        /// <summary>
        /// XElement до значення якого внести.
        /// </summary>
        public System.Xml.Linq.XElement Element { get; set; }

        /// <summary>
        /// Старе значення.
        /// </summary>
        public char OldValue { get; set; }

        /// <summary>
        /// Нове значення.
        /// </summary>
        public char NewValue { get; set; }
    }
}
