/*
 * Reports objects whose required attribute, or one numbered field of it, has no value, including
 * single empty entries inside multiple-valued data. CheckIn4Data walks every object found by
 * ObjectName and applies Condition. It then hands each field to CheckField when FieldNumber is
 * zero or more; otherwise it hands the attribute or its dependent field data to
 * CheckMultipleEntity. An entry counts as unset when it is null, empty text or a lone hyphen.
 * IsIn4DataOK and CheckOnMultiple answer a separate question: whether the attribute or field is
 * present and, when IsMultiple is set, holds more than one value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    /// <summary>
    /// Правило  перевірки наявності обов'язкового атрибута з можливістю заданої перевірки на множину
    /// </summary>
	public class CheckAttributeRequiredRule : In4Rule
	{
        /// <summary>
        /// Конструктор
        /// </summary>
        public CheckAttributeRequiredRule()
        {
            // Reported under the None category, so a missing required value carries no category
            // unless a rule definition sets its own.
            ErrCategory = ErrorCategory.None;
            // With IsMultiple false, CheckOnMultiple accepts any entity, so IsIn4DataOK only asks
            // for presence unless a rule definition switches the value-count test on.
            IsMultiple = false;
        }

        /// <summary>
        /// Метод перевіряє зазначений екземпляр моделі
        /// </summary>
        /// <param name="in4Data">Перевірюваний екземпляр</param>
        /// <param name="listError">Список помилок</param>
        /// <returns>true, якщо екземпляр не містить помилок, false - якщо містить помилки</returns>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            // result is never changed afterwards, so this method returns true whenever it runs;
            // missing values show up only as entries added to listError.
            bool result = true;
            // A null data instance or a null error list skips all checking and still returns true.
            if ((in4Data != null) && (listError != null))
            {
                // Всі об'єкти даного типу на поточному рівні
                List<In4DataObject> listObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if ((listObjects != null) && (listObjects.Count > 0))
                {
                    // Перебираємо всі об'єкти даного типу
                    for (int objectCounter = 0; objectCounter < listObjects.Count; ++objectCounter)
                    {
                        // Location values start as zero and empty strings, are replaced by the
                        // owning object's location, and later by the attribute's or field's
                        // location when that exists, so each error points at the most specific
                        // place known.
                        int lineNumber = 0;
                        int position = 0;
                        string fullLine = "";
                        string subLine = "";
                        string description = "";
                        // Визначаємо значення місцезнаходження сутності, що є власником перевіряємого атрибуту
                        if (listObjects[objectCounter].In4Data != null)
                        {
                            lineNumber = listObjects[objectCounter].In4Data.LineNumber;
                            position = listObjects[objectCounter].In4Data.Position;
                            fullLine = listObjects[objectCounter].In4Data.LineInFile;
                            subLine = listObjects[objectCounter].In4Data.GetStringValue();
                        }

                        // Перевірка умови перевірки правила
                        if (Condition == null || Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(listObjects[objectCounter], -1))
                        {
                                // Визначаємо значення перевірюваного атрибуту
                                In4DataAttribute in4DataAttribute = listObjects[objectCounter].GetAttribute(AttributeName);
                                // Reached when Condition is absent, when it is limited to multiple
                                // indices (those are tested per entry further down), or when it
                                // accepts the whole object at index -1. A present, non-empty
                                // attribute is searched for empty fields or entries; an absent or
                                // empty one goes to the else branch.
                                if ((in4DataAttribute != null) && (!in4DataAttribute.IsEmpty()))
                                {
                                    if (in4DataAttribute.In4Data != null)
                                    {
                                        // The attribute's own location replaces the object's for
                                        // all errors raised inside this attribute.
                                        lineNumber = in4DataAttribute.In4Data.LineNumber;
                                        position = in4DataAttribute.In4Data.Position;
                                        fullLine = in4DataAttribute.In4Data.LineInFile;
                                        subLine = in4DataAttribute.In4Data.GetStringValue();
                                    }

                                    // Порахуємо, на скільки значення потрібно розбивати цей атрибут
                                    if (FieldNumber >= 0)
                                    {
                                        // A single-valued attribute is checked once; a multiple
                                        // one is checked once per entry of ListMultipleValue, e.g.
                                        // three values give value = 0, 1, 2 and messages naming
                                        // the 1st, 2nd and 3rd value.
                                        int valueNumber = 1;
                                        if (in4DataAttribute.In4Data.Multiple)
                                        {
                                            valueNumber = in4DataAttribute.In4Data.ListMultipleValue.Count;
                                        }
                                        // розбиваємо на values значення атрибуту та перевіряємо по кожному
                                        for (int value = 0; value < valueNumber; ++value)
                                        {
                                            // Stays null when neither lookup below applies, and
                                            // CheckField then reports the field as missing.
                                            In4DataField in4DataField = null;
                                            // Визначимо, bulo значення кратним чи не кратним                                            
                                            if (in4DataAttribute.In4Data.Multiple)
                                            {
                                                // Визначимо, в атрибуті поля залежні чи не залежні                                            
                                                if (in4DataAttribute.AttributeModel != null &&
                                                    in4DataAttribute.AttributeModel.Type == In4AttributeType.Dependent &&
                                                    in4DataAttribute.ListMultipleDependentFieldData != null && value < in4DataAttribute.ListMultipleDependentFieldData.Count)
                                                {
                                                    // A dependent multiple attribute holds one field set
                                                    // per value; the bounds test on value keeps this
                                                    // from reading past ListMultipleDependentFieldData
                                                    // when it has fewer sets than values.
                                                    in4DataField = in4DataAttribute.ListMultipleDependentFieldData[value].GetFieldByNumber(FieldNumber);
                                                }
                                                else
                                                    if (in4DataAttribute.ListMultipleFieldData != null)
                                                    {
                                                        // A non-dependent multiple attribute: field
                                                        // FieldNumber is taken from the value-th entry.
                                                        in4DataField = in4DataAttribute.GetMultipleFieldByNumber(value, FieldNumber);
                                                    }
                                                // The prefix carries the 1-based value number (value
                                                // 0 is written as 1); CheckField appends the rest of
                                                // the message.
                                                description = "В атрибуті \"" + AttributeName + "\" об'єкту \"" + ObjectName + "\" в " + (value + 1) + "-му значенні атрибуту ";
                                            }
                                            else
                                            {
                                                // Визначимо, в атрибуті поля залежні чи не залежні                                            
                                                if (in4DataAttribute.AttributeModel != null &&
                                                    in4DataAttribute.AttributeModel.Type == In4AttributeType.Dependent &&
                                                    in4DataAttribute.DependentFieldData != null)
                                                {
                                                    // A single-valued dependent attribute reads the
                                                    // field from its one dependent field set.
                                                    in4DataField = in4DataAttribute.DependentFieldData.GetFieldByNumber(FieldNumber);
                                                }
                                                else
                                                {
                                                    // A plain attribute reads the field directly from
                                                    // itself.
                                                    in4DataField = in4DataAttribute.GetFieldByNumber(FieldNumber);
                                                }

                                                // Single-valued prefix without a value number.
                                                description = "В атрибуті \"" + AttributeName + "\" об'єкту \"" + ObjectName + "\" ";
                                            }

                                            // если поле обязательное 
                                            CheckField(listError, in4DataField, lineNumber, position, fullLine, subLine, description);

                                            // перевірємо у відповідному списку поле на заданість (якщо обов'язкове)
                                        }
                                    }
                                    else
                                    {
                                        // якщо обов'язковий атрибут (не обов'язкове поле)
                                        description = "В атрибуті \"" + AttributeName + "\" об'єкту \"" + ObjectName + "\" ";
                                        // Визначимо, в атрибуті поля залежні чи не залежні
                                        if (in4DataAttribute.AttributeModel != null &&
                                            in4DataAttribute.AttributeModel.Type == In4AttributeType.Dependent)
                                        {
                                            // A dependent attribute carries either one
                                            // DependentFieldData or a list of them, one per value;
                                            // the single form is tried first.
                                            if (in4DataAttribute.DependentFieldData != null)
                                            {
                                                CheckMultipleEntity(listError, in4DataAttribute.DependentFieldData, lineNumber, position, fullLine, subLine, description);
                                            }
                                            else
                                                if (in4DataAttribute.ListMultipleDependentFieldData != null)
                                                {
                                                    for (int value = 0; value < in4DataAttribute.ListMultipleDependentFieldData.Count; ++value)
                                                    {
                                                        // Condition is tested per value index here only when
                                                        // CheckOnlyMultipleIndex is set; otherwise it was
                                                        // already applied to the whole object above and
                                                        // every set is checked.
                                                        if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(listObjects[objectCounter], value))
                                                        {
                                                            description = "В атрибуті \"" + AttributeName + "\" об'єкту \"" + ObjectName + "\" в " + (value + 1) + "-му значенні атрибуту ";
                                                            // Each dependent set gets its own prefix so the
                                                            // message names which value is incomplete.
                                                            CheckMultipleEntity(listError, in4DataAttribute.ListMultipleDependentFieldData[value], lineNumber, position, fullLine, subLine, description);
                                                        }
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            // The attribute itself is passed; CheckMultipleEntity
                                            // adds errors only if its model is a multiple complex
                                            // entity with multiple data, otherwise this adds
                                            // nothing.
                                            CheckMultipleEntity(listError, in4DataAttribute, lineNumber, position, fullLine, subLine, description);
                                        }
                                    }
                                }
                                else
                                {
                                    // A missing or empty attribute is reported only when the rule
                                    // targets the attribute itself; with FieldNumber set, an
                                    // absent attribute raises no error in this method.
                                    if (FieldNumber < 0)
                                    {
                                        if (in4DataAttribute == null)
                                        {
                                            // Attribute absent: the error keeps the owning
                                            // object's location.
                                            description = "В об'єкті \"" + ObjectName + "\" відсутній обов'язковий атрибут \"" + AttributeName + "\".";
                                        }
                                        else
                                        {
                                            // Attribute present but empty: its own location, when
                                            // known, is used instead.
                                            if (in4DataAttribute.In4Data != null)
                                            {
                                                lineNumber = in4DataAttribute.In4Data.LineNumber;
                                                position = in4DataAttribute.In4Data.Position;
                                                fullLine = in4DataAttribute.In4Data.LineInFile;
                                                subLine = in4DataAttribute.In4Data.GetStringValue();
                                            }
                                            description = "В об'єкті \"" + ObjectName + "\" значення обов'язкового атрибуту \"" + AttributeName + "\" не задано.";
                                        }
                                        // One error per object for an absent or empty required
                                        // attribute.
                                        AddError(listError, lineNumber, position, fullLine, subLine, description);
                                    }
                                }
                        }


                    } // for (int objectCounter = 0; objectCounter < listObjects.Count; ++objectCounter)
                }

            }

            // Always true; see the note on result above.
            return result;
        }

        /// <summary>
        /// Перевіряє на заданість записи для кожного значення об'єкту 
        /// </summary>
        /// <param name="listError">Список помилок</param>
        /// <param name="in4DataEntity">Значення об'єкту з наборами даних</param>
        /// <param name="lineNumber">Номер рядку для помилки</param>
        /// <param name="position">Позиція для помилки</param>
        /// <param name="fullLine">Рядок, в якому знаходиться помилка</param>
        /// <param name="subLine">Частина рядку, в якій знаходиться помилка</param>
        /// <param name="description">Опис помилки</param>
        public void CheckMultipleEntity(ListError listError, In4DataEntity in4DataEntity, int lineNumber, int position, string fullLine, string subLine, string description)
        {
            // Acts only on entities whose model is an In4ModelComplexEntity marked Multiple and
            // whose data is multiple with a value list; any other entity, including a single value
            // or a null one, adds no error.
            if ((listError != null) && (in4DataEntity != null) &&
                (in4DataEntity.ModelEntity is In4ModelComplexEntity) && ((In4ModelComplexEntity)in4DataEntity.ModelEntity).Multiple &&
                (in4DataEntity.In4Data != null) && (in4DataEntity.In4Data.Multiple) && (in4DataEntity.In4Data.ListMultipleValue != null))
            {
                // Each entry is checked, so several unset entries give several errors.
                for (int i = 0; i < in4DataEntity.In4Data.ListMultipleValue.Count; ++i)
                {
                    // Перевіряємо умову
                    if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataEntity, i))
                    {
                        // An entry is unset when it is null, when its ToString is empty, or when
                        // it is a lone hyphen.
                        if ((in4DataEntity.In4Data.ListMultipleValue[i] == null) ||
                            (in4DataEntity.In4Data.ListMultipleValue[i] != null && (in4DataEntity.In4Data.ListMultipleValue[i].ToString() == ""
                            || in4DataEntity.In4Data.ListMultipleValue[i].ToString() == "-")))
                        {
                            // Message ends with the 1-based entry number, e.g. i = 0 is reported
                            // as 1.
                            string subDescription = description + (i + 1) + "-е значення не задано.";
                            // position and subLine are overwritten per entry so each error points
                            // at that entry; ListMultiplePosition is read with the same index as
                            // ListMultipleValue.
                            position = in4DataEntity.In4Data.ListMultiplePosition[i];
                            subLine = in4DataEntity.In4Data.GetMultipleStringValue(i);
                            AddError(listError, lineNumber, position, fullLine, subLine, subDescription);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Backing field for IsMultiple, which is read from the rule definition through the
        /// XmlElement on the property.
        /// </summary>
        bool isMultipleField;
        /// <summary>
        /// Ознака - обов'язкове поле може мати кратні значення
        /// </summary>
        [XmlElement("IsMultiple")]
        public bool IsMultiple
        {
            get { return isMultipleField; }
            set { isMultipleField = value; }
        }

        /// <summary>
        /// Перевіряє, чи дозволяє правило обробляти екземпляр
        /// </summary>
        /// <param name="in4DataEntity">Екземпляр, для якого перевіряється правило</param>
        /// <param name="multipleIndex">Порядковий номер значення кратного атрибута (або -1, якщо атрибут однокр.)</param>
        /// <returns>true, якщо правило поширюється, false - якщо не поширюється</returns>
        public override bool IsIn4DataOK(In4DataEntity in4DataEntity, int multipleIndex)
        {
            // Starts false; it turns true only when the entity belongs to an object named
            // ObjectName whose attribute AttributeName is non-empty at multipleIndex and whose
            // relevant part passes CheckOnMultiple.
            bool isOk = false;
            if (in4DataEntity != null)
            {
                // The object that owns the entity; a different object name means the rule does not
                // apply.
                In4DataObject in4DataObject = in4DataEntity.GetCurrentIn4DataObject();
                if ((in4DataObject != null) && (in4DataObject.Name == ObjectName))
                {
                    In4DataAttribute in4DataAttribute = null;
                    // An object has no current attribute, so the lookup by name below is used; for
                    // a nested entity its current attribute is tried first.
                    if (!(in4DataEntity is In4DataObject))
                    {
                        in4DataAttribute = in4DataEntity.GetCurrentIn4DataAttribute();
                    }
                    // A current attribute with a different name is replaced by the object's
                    // attribute named AttributeName.
                    if ((in4DataAttribute == null) || (in4DataAttribute.Name != AttributeName))
                    {
                        in4DataAttribute = in4DataObject.GetAttribute(AttributeName);
                    }
                    if ((in4DataAttribute != null) && !(in4DataAttribute.IsEmpty(multipleIndex)))
                    {
                        if (FieldNumber >= 0)
                        {
                            // GetAllFieldByNumber may return several fields; the first non-empty
                            // one that passes CheckOnMultiple makes the result true.
                            List<In4DataField> listField = in4DataAttribute.GetAllFieldByNumber(FieldNumber);
                            if ((listField != null) && (listField.Count > 0))
                            {
                                for (int i = 0; i < listField.Count; ++i)
                                {
                                    if ((listField[i] != null) && !(listField[i].IsEmpty(multipleIndex)))
                                    {
                                        if (CheckOnMultiple(listField[i]))
                                        {
                                            isOk = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a field number, dependent attributes are judged by their
                            // dependent field data and plain ones by the attribute itself.
                            if (IsAttributeDependent)
                            {
                                if (in4DataAttribute.DependentFieldData != null)
                                {
                                    // The single dependent set must be non-empty at multipleIndex
                                    // and pass the multiple test.
                                    if (!in4DataAttribute.DependentFieldData.IsEmpty(multipleIndex) &&
                                        CheckOnMultiple(in4DataAttribute.DependentFieldData))
                                    {
                                        isOk = true;
                                    }
                                }
                                else
                                    if (in4DataAttribute.ListMultipleDependentFieldData != null)
                                    {
                                        for (int i = 0; i < in4DataAttribute.ListMultipleDependentFieldData.Count; ++i)
                                        {
                                            // multipleIndex below zero lets any dependent set
                                            // match; otherwise only the set at that index is
                                            // considered.
                                            if ((multipleIndex < 0) || (i == multipleIndex))
                                            {
                                                if (CheckOnMultiple(in4DataAttribute.ListMultipleDependentFieldData[i]))
                                                {
                                                    isOk = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                            }
                            else
                            {
                                // A plain attribute is judged directly by the multiple test.
                                if (CheckOnMultiple(in4DataAttribute))
                                {
                                    isOk = true;
                                }
                            }
                        }
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// Посилальний метод перевіря поле/атрибут/значення об'єкту на відповідність вимогам кратності
        /// </summary>
        /// <param name="in4DataEntity">Поле/атрибут/значення об'єкту</param>
        /// <returns>true - якщо перевірка успішна, атрибут кратний, з кількістю значень > 1, 
        /// або перевірка не задана, false - в інших випадках</returns>
        public bool CheckOnMultiple(In4DataEntity in4DataEntity)
        {
            // With IsMultiple off everything passes, even null. With it on, the entity needs
            // multiple data with more than one entry: one value returns false, two return true.
            if (!IsMultiple ||
                (IsMultiple && (in4DataEntity != null) &&
                (in4DataEntity.In4Data != null) && (in4DataEntity.In4Data.Multiple) && (in4DataEntity.In4Data.ListMultipleValue != null)
                && (in4DataEntity.In4Data.ListMultipleValue.Count > 1)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Метод перевіряє заданість конкретного поля і при потребі додає помилку
        /// </summary>
        /// <param name="listError">Список помилок</param>
        /// <param name="in4DataField">Поле з даними про об'єкт (null, якщо відсутнє)</param>
        /// <param name="lineNumber">Номер рядка інициалізації поля </param>
        /// <param name="position">Позиція інициалізації поля</param>
        /// <param name="fullLine">Рядок з описом об'єкта</param>
        /// <param name="subLine">Частина рядка з описом об'єкта</param>
        /// <param name="description">Опис помилки</param>
        public void CheckField(ListError listError, In4DataField in4DataField, int lineNumber, int position, string fullLine, string subLine, string description)
        {
            // A null error list makes this method do nothing.
            if (listError != null)
            {
                // A null field means field FieldNumber was not found; it is reported with the
                // location the caller passed.
                if (in4DataField == null)
                {
                    description = description + "відсутнє обов'язкове поле №" + FieldNumber + ".";
                    AddError(listError, lineNumber, position, fullLine, subLine, description);
                }
                else
                {
                    // The field's line, position and text replace the caller's; fullLine keeps the
                    // caller's value.
                    if (in4DataField.In4Data != null)
                    {
                        lineNumber = in4DataField.In4Data.LineNumber;
                        position = in4DataField.In4Data.Position;
                        subLine = in4DataField.In4Data.GetStringValue();
                    }
                    // Якщо поле не задано - помилка
                    if (in4DataField.IsEmpty())
                    {
                        // An empty field raises no error when Condition is restricted to multiple
                        // indices and rejects this field at index -1.
                        if (Condition != null && Condition.CheckOnlyMultipleIndex && !Condition.IsConditionOK(in4DataField, -1))
                        {
                            return;
                        }
                        // Error for a field that exists but holds no value.
                        description = description + "значення обов'язкового поля №" + FieldNumber + " не задано.";
                        AddError(listError, lineNumber, position, fullLine, subLine, description);
                    }
                    else
                    {
                        // A non-empty field whose model and data are both multiple is checked
                        // entry by entry, with the same unset test as CheckMultipleEntity.
                        if ((in4DataField.FieldModel != null) && (in4DataField.FieldModel.Multiple) &&
                            (in4DataField.In4Data != null) && (in4DataField.In4Data.Multiple) && (in4DataField.In4Data.ListMultipleValue != null))
                        {
                            // Для кожного значення окремо перевіряємо, чи задано
                            int valueCounter;
                            for (valueCounter = 0; valueCounter < in4DataField.In4Data.ListMultipleValue.Count; ++valueCounter)
                            {
                                // Перевіряємо умову
                                if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataField, valueCounter))
                                {
                                    if (in4DataField.In4Data.ListMultipleValue[valueCounter] == null ||
                                        (in4DataField.In4Data.ListMultipleValue[valueCounter] != null && (in4DataField.In4Data.ListMultipleValue[valueCounter].ToString() == ""
                                        || in4DataField.In4Data.ListMultipleValue[valueCounter].ToString() == "-")))
                                    {
                                        // Message names the 1-based entry and the field number,
                                        // e.g. valueCounter 2 is reported as the 3rd value.
                                        string subDescription = description + (valueCounter + 1) + "-е значення обов'язкового поля №" + FieldNumber + " не задано.";
                                        // Each error points at its own entry's position and text.
                                        position = in4DataField.In4Data.ListMultiplePosition[valueCounter];
                                        subLine = in4DataField.In4Data.GetMultipleStringValue(valueCounter);
                                        AddError(listError, lineNumber, position, fullLine, subLine, subDescription);
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
