/*
 * Decides whether a dependent field applies to one data object by reading a single value and
 * testing it against rules loaded from XML. IsDependentFieldAppropriate takes that value from one
 * of three sources: a passed field or attribute when ProgrammCheckByValue names a built-in check,
 * the object's attribute named by AttributeName, or the subfield numbered NumberField inside a
 * composite attribute or field. For multi-valued data, the multiple argument picks which instance
 * is read. The value is then turned into text and either put through the NaturalPerson or
 * LegalEntity shape test, matched against ValueForCheck, or checked by its length against
 * ValueLength.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IN4Processing
{
    public class In4ModelDependentField : In4ModelComplexEntity
    {
        private int _number = -1;
        private string _attributeName = null;
        /// <summary>
        /// The default of -1 switches the subfield lookup off; only a value of 0 or more starts the
        /// composite search.
        /// </summary>
        private int _numberField = -1;
        /// <summary>
        /// With the default of -1 the final length test can never pass, because no string has
        /// length -1.
        /// </summary>
        private int _valueLength = -1;
        /// <summary>
        /// When this list is non-empty it replaces the length test, and the value must equal one
        /// entry exactly, with case and spaces counted.
        /// </summary>
        private List<string> _valueForCheck = null;
        public string _programmCheckByValue = null;
    
        public In4ModelDependentField()
        {
        }

        [XmlElement("Number")]
        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        [XmlElement("AttributeName")]
        public string AttributeName
        {
            get { return _attributeName; }
            set { _attributeName = value; }
        }

        [XmlElement("NumberField")]
        public int NumberField
        {
            get { return _numberField; }
            set { _numberField = value; }
        }

        [XmlElement("ValueLength")]
        public int ValueLength
        {
            get { return _valueLength; }
            set { _valueLength = value; }
        }

        [XmlElement("ValueForCheck")]
        public List<string> ValueForCheck
        {
            get { return _valueForCheck; }
            set { _valueForCheck = value; }
        }

        [XmlElement("ProgrammCheckByValue")]
        public string ProgrammCheckByValue
        {
            get { return _programmCheckByValue; }
            set { _programmCheckByValue = value; }
        }
        
        /// <summary>
        /// Returns true only when the chosen value passes the configured test, and missing data at
        /// any step gives false. The multiple index selects an entry from ListMultipleValue or
        /// ListMultipleFieldData and is ignored for single-valued data; an index out of range
        /// leaves the value unset.
        /// </summary>
        public bool IsDependentFieldAppropriate(In4DataObject dataObject, In4DataAttribute dataAttribute, In4DataField dataField, int multiple)
        {
            object itemValue = null;
            // A named built-in check decides the result inside this block and returns there, so
            // AttributeName, NumberField, ValueForCheck and ValueLength are not consulted.
            if (ProgrammCheckByValue != null && ProgrammCheckByValue.Length > 0)
            {
                // The passed field is tried first. Its Value must be non-null even when the data
                // is multi-valued, and a multi-valued field with an out-of-range index yields
                // nothing here, which leaves the attribute as the fallback.
                if (dataField != null && dataField.In4Data != null && dataField.In4Data.Value != null)
                {
                    if (dataField.In4Data.Multiple && dataField.In4Data.ListMultipleValue != null && multiple >= 0 && multiple < dataField.In4Data.ListMultipleValue.Count && dataField.In4Data.ListMultipleValue[multiple] != null)
                    {
                        itemValue = dataField.In4Data.ListMultipleValue[multiple];
                    }
                    else if (!dataField.In4Data.Multiple)
                    {
                        itemValue = dataField.In4Data.Value;
                    }
                }
                // The attribute is read only when the field gave no value, so a field value takes
                // precedence.
                if (itemValue == null && dataAttribute != null && dataAttribute.In4Data != null && dataAttribute.In4Data.Value != null)
                {
                    if (dataAttribute.In4Data.Multiple && dataAttribute.In4Data.ListMultipleValue != null && multiple >= 0 && multiple < dataAttribute.In4Data.ListMultipleValue.Count && dataAttribute.In4Data.ListMultipleValue[multiple] != null)
                    {
                        itemValue = dataAttribute.In4Data.ListMultipleValue[multiple];
                    }
                    else if (!dataAttribute.In4Data.Multiple)
                    {
                        itemValue = dataAttribute.In4Data.Value;
                    }
                }
                if (itemValue != null)
                {
                    string value = null;
                    // Enum values are compared by their In4Value, dictionary items by their Key,
                    // and anything else by ToString().
                    if (itemValue is In4ModelEnumValue)
                    {
                        value = ((In4ModelEnumValue)itemValue).In4Value;
                    }
                    else if (itemValue is In4DictionaryItem)
                    {
                        value = ((In4DictionaryItem)itemValue).Key;
                    }
                    else
                    {
                        value = itemValue.ToString();
                    }

                    if (value != null && value.Trim().Length > 0)
                    {
                        value = value.Trim();
                        // A person's name passes when it has three capitalised parts with no
                        // double quotes and the plain split on spaces and dots gives at most four
                        // pieces. "Aa Bb Cc." splits into Aa, Bb, Cc and one empty piece, four in
                        // all, and passes; "Aa B. Cc." gives five pieces, because the dot-space
                        // pair leaves an empty one, and fails.
                        if (ProgrammCheckByValue == "NaturalPerson")
                        {
                            string[] strArray = Utils.Split(value, " .".ToCharArray(), 3);
                            string[] strArrayFull = value.Split(" .".ToCharArray());
                            // When the value ends with a separator, the plain split has exactly
                            // one extra, empty piece. In that case the last limited piece is
                            // replaced by the plain-split piece at the same index.
                            if (strArrayFull.Length == strArray.Length + 1 && strArrayFull[strArrayFull.Length - 1].Length == 0)
                            {
                                strArray[strArray.Length - 1] = strArrayFull[strArray.Length - 1];
                            }
                            string surname = null;
                            string name = null;
                            string patronymic = null;
                            if (strArray.Length > 0)
                            {
                                surname = strArray[0];
                            }
                            if (strArray.Length > 1)
                            {
                                name = strArray[1];
                            }
                            if (strArray.Length > 2)
                            {
                                patronymic = strArray[2];
                            }
                            if (strArrayFull.Length <= 4 && surname != null && surname.Length > 0 && Char.IsUpper(surname[0]) && surname.IndexOf('"') == -1 
                                && name != null && name.Length > 0 && Char.IsUpper(name[0]) && name.IndexOf('"') == -1
                                && patronymic != null && patronymic.Length > 0 && Char.IsUpper(patronymic[0]) && patronymic.IndexOf('"') == -1 && patronymic.IndexOf(' ') == -1)
                            {
                                return true;
                            }                          
                        }
                        // A legal-entity value passes if its first character is uppercase or a
                        // double quote. The value was trimmed and checked to be non-empty above,
                        // so value[0] exists.
                        if (ProgrammCheckByValue == "LegalEntity")
                        {
                            if (Char.IsUpper(value[0]) || value[0] == '"')
                            {
                                return true;
                            }
                        }
                    }
                }
                // Any other check name, an empty value or a failed test ends here with false.
                return false;
            }
            // Clearing the passed attribute and field makes the named attribute of dataObject the
            // only source. If that attribute is missing, the subfield search below has nothing to
            // search and the result is false.
            if (AttributeName != null && AttributeName.Length > 0)
            {
                dataAttribute = null;
                dataField = null;
                if (dataObject != null && dataObject.IsAttribute(AttributeName))
                {
                    In4DataAttribute dataAttributeAttribute = dataObject.GetAttribute(AttributeName);
                    if (dataAttributeAttribute != null)
                    {
                        // When a subfield number is set, the attribute is kept for the composite
                        // search rather than read directly.
                        if (NumberField >= 0)
                        {
                            dataAttribute = dataAttributeAttribute;
                        }
                        else if (dataAttributeAttribute.In4Data != null && dataAttributeAttribute.In4Data.Multiple && dataAttributeAttribute.In4Data.ListMultipleValue != null && multiple >= 0 && multiple < dataAttributeAttribute.In4Data.ListMultipleValue.Count && dataAttributeAttribute.In4Data.ListMultipleValue[multiple] != null)
                        {
                            itemValue = dataAttributeAttribute.In4Data.ListMultipleValue[multiple];
                        }
                        else if (dataAttributeAttribute.In4Data != null && !dataAttributeAttribute.In4Data.Multiple && dataAttributeAttribute.In4Data.Value != null)
                        {
                            itemValue = dataAttributeAttribute.In4Data.Value;
                        }
                    }
                }
            }
            if (NumberField >= 0)
            {
                // The subfield search needs a composite model, and the attribute wins when both
                // the attribute and the field are composite. Because of the OR, reaching the field
                // branches below means dataField is non-null.
                if ((dataAttribute != null && dataAttribute.AttributeModel != null && dataAttribute.AttributeModel.Composite) || (dataField != null && dataField.FieldModel != null && dataField.FieldModel.Composite))
                {
                    List<In4DataField> listFieldData = null;
                    if (dataAttribute != null && dataAttribute.AttributeModel != null && dataAttribute.AttributeModel.Composite)
                    {
                        // Multi-valued data uses the subfield list of the selected instance.
                        // Otherwise, including when the index is out of range, the single
                        // ListFieldData list is used.
                        if (dataAttribute.In4Data != null && dataAttribute.In4Data.Multiple && dataAttribute.ListMultipleFieldData != null && multiple >= 0 && multiple < dataAttribute.ListMultipleFieldData.Count)
                        {
                            listFieldData = dataAttribute.ListMultipleFieldData[multiple];
                        }
                        else
                        {
                            listFieldData = dataAttribute.ListFieldData;
                        }
                    }
                    else if (dataField.In4Data != null && dataField.In4Data.Multiple && dataField.ListMultipleFieldData != null && multiple >= 0 && multiple < dataField.ListMultipleFieldData.Count)
                    {
                        listFieldData = dataField.ListMultipleFieldData[multiple];
                    }
                    else
                    {
                        listFieldData = dataField.ListFieldData;
                    }

                    if (listFieldData != null)
                    {
                        for (int i = 0; i < listFieldData.Count; i++)
                        {
                            // Only the first subfield with the matching number is examined and the
                            // loop stops there whatever it holds, so a later subfield with the
                            // same number is never read.
                            if (listFieldData[i].FieldModel != null && listFieldData[i].FieldModel.Number == NumberField)
                            {
                                if (listFieldData[i].In4Data == null)
                                {
                                    break;
                                }
                                else if (!listFieldData[i].In4Data.Multiple && listFieldData[i].In4Data.Value != null)
                                {
                                    itemValue = listFieldData[i].In4Data.Value;
                                    break;
                                }
                                else if (listFieldData[i].In4Data.Multiple && listFieldData[i].In4Data.ListMultipleValue != null && multiple >= 0 && multiple < listFieldData[i].In4Data.ListMultipleValue.Count)
                                {
                                    // Unlike the other reads, this one accepts a null entry at the
                                    // index; itemValue then stays null and the result is false.
                                    itemValue = listFieldData[i].In4Data.ListMultipleValue[multiple];
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (itemValue != null)
            {
                string value = null;
                if (itemValue is In4ModelEnumValue)
                {
                    value = ((In4ModelEnumValue)itemValue).In4Value;
                }
                else if (itemValue is In4DictionaryItem)
                {
                    value = ((In4DictionaryItem)itemValue).Key;
                }
                else
                {
                    value = itemValue.ToString();
                }
                if (value != null)
                {
                    // Example: ValueForCheck ["01", "02"] accepts "02" but rejects " 02", since
                    // this value is not trimmed. With a null or empty list, a ValueLength of 10
                    // accepts exactly ten characters.
                    if (ValueForCheck != null && ValueForCheck.Count > 0)
                    {
                        for (int i = 0; i < ValueForCheck.Count; i++)
                        {
                            if (value == ValueForCheck[i])
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        return value.Length == ValueLength;
                    }
                }
            }
            return false;
        }
    }
}
