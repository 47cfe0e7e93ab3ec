/*
 * Resolves a model object, attribute and optional field by name, then reads the matching value
 * from the data tree. PostLoading must run first. It fills ModelObject, ModelAttribute and
 * ModelField from the parent entity's model, and without them GetIn4DataValue returns null. At
 * conversion time GetIn4DataValue starts at the current data object and climbs to the nearest
 * ancestor with the resolved object's name. It returns the fixed ElementValue, the raw data value,
 * or the title of a dictionary item whose key is rebuilt from the source key through the masks.
 */
using IN4Processing;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace In4ToXmlProcessing
{
    /// <summary>
    /// Определяет предопределённое значение из атрибута родительского объекта модели
    /// </summary>
    public class GetValueFromParentObject : In4ToXmlModelPredefinedValue
    {
        /// <summary>
        /// Name of the ancestor model object to look for; when null, empty or equal to the parent
        /// entity's own object name, that own object is used.
        /// </summary>
        private string _objectName = null;
        private string _attributeName = null;
        private string _elementValue = null;
        /// <summary>
        /// Compared character by character with the source dictionary key; 'X' positions are
        /// skipped, and any other character equal to the key's character at that position makes the
        /// result null.
        /// </summary>
        private string _ifIsNotCheckingMask = null;
        /// <summary>
        /// Compared character by character with the source dictionary key; 'X' positions are
        /// skipped, and any other character that differs from the key's character at that position
        /// makes the result null.
        /// </summary>
        private string _ifIsCheckingMask = null;
        /// <summary>
        /// Template for the lookup key: an 'X' copies the source key's character at that position,
        /// any other character is copied as is, so the built key always has the template's length.
        /// </summary>
        private string _dictionaryTitleValueByKeyMask = null;
        /// <summary>
        /// The three model references below are not serialized; PostLoading fills them from the
        /// names above.
        /// </summary>
        private In4ModelObject _modelObject = null;
        private In4ModelAttribute _modelAttribute = null;
        private In4ModelField _modelField = null;
        /// <summary>
        /// Stays -1 unless set from XML; only a value above zero makes PostLoading resolve a field,
        /// otherwise the whole attribute value is used.
        /// </summary>
        private int _fieldNumber = -1;

        public GetValueFromParentObject()
        { 
        }
        [XmlElement("ObjectName")]
        public string ObjectName
        {
            get { return this._objectName; }
            set { this._objectName = value; }
        }
        [XmlElement("AttributeName")]
        public string AttributeName
        {
            get { return this._attributeName; }
            set { this._attributeName = value; }
        }
        [XmlElement("FieldNumber")]
        public int FieldNumber
        {
            get { return this._fieldNumber; }
            set { this._fieldNumber = value; }
        }         
        [XmlElement("ElementValue")]
        public string ElementValue
        {
            get { return this._elementValue; }
            set { this._elementValue = value; }
        }
        [XmlElement("IfIsCheckingMask")]
        public string IfIsCheckingMask
        {
            get { return this._ifIsCheckingMask; }
            set { this._ifIsCheckingMask = value; }
        }
        [XmlElement("IfIsNotCheckingMask")]
        public string IfIsNotCheckingMask
        {
            get { return this._ifIsNotCheckingMask; }
            set { this._ifIsNotCheckingMask = value; }
        }
        [XmlElement("DictionaryTitleValueByKeyMask")]
        public string DictionaryTitleValueByKeyMask
        {
            get { return this._dictionaryTitleValueByKeyMask; }
            set { this._dictionaryTitleValueByKeyMask = value; }
        }
        [XmlIgnore]
        public In4ModelObject ModelObject
        {
            get { return this._modelObject; }
            set { this._modelObject = value; }
        }
        [XmlIgnore]
        public In4ModelAttribute ModelAttribute
        {
            get { return this._modelAttribute; }
            set { this._modelAttribute = value; }
        }
        [XmlIgnore]
        public In4ModelField ModelField
        {
            get { return this._modelField; }
            set { this._modelField = value; }
        }
        /// <summary>
        /// Returns null when the entity is null or empty, or no matching ancestor exists. It also
        /// returns null when the attribute or field is missing or empty, a mask check fails, or the
        /// built dictionary key has no item.
        /// </summary>
        public override object GetIn4DataValue(In4DataEntity in4DataEntity)
        {
            if ((in4DataEntity != null) && (in4DataEntity.IsEmpty() == false))
            {
                In4DataObject in4DataObject = in4DataEntity.GetCurrentIn4DataObject();
                if (this._modelObject != null)
                {
                    // The climb ends at the first ancestor whose name matches, or at null when
                    // none does, which leads to a null result.
                    while ((in4DataObject != null) && (in4DataObject.Name != this._modelObject.Name))
                    {// Поиск требуемого объекта
                        in4DataObject = in4DataObject.Parent;
                    }
                    if (in4DataObject != null && this._modelAttribute != null)
                    {
                        In4DataAttribute in4DataAttribute = in4DataObject.GetAttribute(this._modelAttribute.Name);
                        if (in4DataAttribute != null && in4DataAttribute.IsEmpty() == false)
                        {
                            // With a resolved model field the value comes from that field, looked
                            // up by its number; otherwise it comes from the attribute itself.
                            if (this._modelField != null)
                            {
                                In4DataField in4DataField = in4DataAttribute.GetFieldByNumber(this._modelField.Number);
                                if (in4DataField != null && in4DataField.IsEmpty() == false)
                                {
                                    // ElementValue overrides the data, but only once the field has
                                    // been found and is not empty.
                                    if (this.ElementValue != null && this.ElementValue.Length > 0)
                                    {
                                        return this.ElementValue;
                                    }
                                    else if (in4DataField.In4Data != null)
                                    {
                                        if (this._dictionaryTitleValueByKeyMask != null && this._dictionaryTitleValueByKeyMask.Length > 0)
                                        {// 7. Преобразование типа Dictionary
                                            // A template is used only with a dictionary-typed
                                            // field that has a dictionary; in any other case the
                                            // result is null rather than the raw value.
                                            if (this._modelField.Type == In4AttributeType.Dictionary && this._modelField.Dictionary != null)
                                            {
                                                if (in4DataField.In4Data.Value is In4DictionaryItem)
                                                {
                                                    In4DictionaryItem dictionarySourceItem = in4DataField.In4Data.Value as In4DictionaryItem;
                                                    String dictionaryResultKey = "";
                                                    int keyCounter;
                                                    // The loop runs over the template's length, so
                                                    // check-mask positions beyond it are never tested.
                                                    // Example: key "12345", IfIsCheckingMask "12XXX",
                                                    // template "1XX00". Positions 0 and 1 match, and the
                                                    // built key is "1"+"2"+"3"+"0"+"0" = "12300".
                                                    for (keyCounter = 0; keyCounter < this._dictionaryTitleValueByKeyMask.Length; keyCounter++)
                                                    {
                                                        // Example: IfIsNotCheckingMask "XX3XX" against key
                                                        // "12345" returns null at position 2, because '3'
                                                        // equals the key's third character.
                                                        if (this._ifIsNotCheckingMask != null && keyCounter < _ifIsNotCheckingMask.Length && _ifIsNotCheckingMask[keyCounter] != 'X'
                                                            && keyCounter < dictionarySourceItem.Key.Length && _ifIsNotCheckingMask[keyCounter] == dictionarySourceItem.Key[keyCounter])
                                                        {
                                                            return null;
                                                        }
                                                        if (this._ifIsCheckingMask != null && keyCounter < _ifIsCheckingMask.Length && _ifIsCheckingMask[keyCounter] != 'X'
                                                            && keyCounter < dictionarySourceItem.Key.Length && _ifIsCheckingMask[keyCounter] != dictionarySourceItem.Key[keyCounter])
                                                        {
                                                            return null;
                                                        }
                                                        // Past the end of the source key the template
                                                        // character is appended as is, even when it is 'X'.
                                                        if (keyCounter < dictionarySourceItem.Key.Length && this._dictionaryTitleValueByKeyMask[keyCounter] == 'X')
                                                        {
                                                            dictionaryResultKey += dictionarySourceItem.Key[keyCounter];
                                                        }
                                                        else
                                                        {
                                                            dictionaryResultKey += this._dictionaryTitleValueByKeyMask[keyCounter];
                                                        }
                                                    }
                                                    // The title of the rebuilt key is returned; a
                                                    // missing item, or a source value that is not a
                                                    // dictionary item, yields null.
                                                    In4DictionaryItem dictionaryResultItem = this._modelField.Dictionary.GetItem(dictionaryResultKey);
                                                    if (dictionaryResultItem != null)
                                                    { 
                                                        return dictionaryResultItem.Title;
                                                    }
                                                }
                                                return null;
                                            }
                                            else
                                            { 
                                                return null;
                                            }
                                        }
                                        else
                                        { 
                                            // Without a template the raw value is returned
                                            // unchanged; LoadToXmlDocument formats it as text.
                                            return in4DataField.In4Data.Value;
                                        }
                                    }
                                }
                            }
                            else
                            { 
                            
                            /*--Если поле атрибута не задано, то заносятся все возможные поля*/
                                // Добавлена проверка In4Data на null для MODX_EMAIL.
                                // Это вызвано тем, что встречаются фразы вида
                                // MODX_EMAIL["ZAKAZ_EMAIL"] "" 
                                // при которых In4Data оказывается равным null, и поэтому возникает исключение.
                                // Данная фраза интересна тем, что она в In4 должна вернуть пустую строку

                                //Предопределённое значение, которое имеет приоритет над случаем, когда In4Data равен null
                                if (this.ElementValue != null && this.ElementValue.Length > 0)
                                {
                                    // Unlike the field case, this is returned even when the
                                    // attribute's In4Data is null, as long as the attribute is not
                                    // empty.
                                    return this.ElementValue;
                                }
                                else if (in4DataAttribute.In4Data != null)
                                {
                                    if (this._dictionaryTitleValueByKeyMask != null && this._dictionaryTitleValueByKeyMask.Length > 0)
                                    {// 7. Преобразование типа Dictionary
                                        // Same mask procedure as for fields, but driven by the
                                        // attribute's own type and dictionary.
                                        if (this._modelAttribute.Type == In4AttributeType.Dictionary && this._modelAttribute.Dictionary != null)
                                        {
                                            if (in4DataAttribute.In4Data.Value is In4DictionaryItem)
                                            {
                                                In4DictionaryItem dictionarySourceItem = in4DataAttribute.In4Data.Value as In4DictionaryItem;
                                                String dictionaryResultKey = "";
                                                int keyCounter;
                                                for (keyCounter = 0; keyCounter < this._dictionaryTitleValueByKeyMask.Length; keyCounter++)
                                                {
                                                    if (this._ifIsNotCheckingMask != null && keyCounter < _ifIsNotCheckingMask.Length && _ifIsNotCheckingMask[keyCounter] != 'X'
                                                        && keyCounter < dictionarySourceItem.Key.Length && _ifIsNotCheckingMask[keyCounter] == dictionarySourceItem.Key[keyCounter])
                                                    {
                                                        return null;
                                                    }
                                                    if (this._ifIsCheckingMask != null && keyCounter < _ifIsCheckingMask.Length && _ifIsCheckingMask[keyCounter] != 'X'
                                                        && keyCounter < dictionarySourceItem.Key.Length && _ifIsCheckingMask[keyCounter] != dictionarySourceItem.Key[keyCounter])
                                                    {
                                                        return null;
                                                    }
                                                    if (keyCounter < dictionarySourceItem.Key.Length && this._dictionaryTitleValueByKeyMask[keyCounter] == 'X')
                                                    {
                                                        dictionaryResultKey += dictionarySourceItem.Key[keyCounter];
                                                    }
                                                    else
                                                    {
                                                        dictionaryResultKey += this._dictionaryTitleValueByKeyMask[keyCounter];
                                                    }
                                                }
                                                In4DictionaryItem dictionaryResultItem = this._modelAttribute.Dictionary.GetItem(dictionaryResultKey);
                                                if (dictionaryResultItem != null)
                                                {
                                                    return dictionaryResultItem.Title;
                                                }
                                            }
                                            return null;
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        // Without a template the raw attribute value is returned.
                                        return in4DataAttribute.In4Data.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resolves the model references and appends a message to report for each step that fails,
        /// returning false if any did. A null report is replaced by a new builder, so the caller
        /// gets it back through ref. With no ParentEntity or model entity nothing is resolved and
        /// true is returned.
        /// </summary>
        public override bool PostLoading(ref StringBuilder report)
        {
            base.PostLoading(ref report);
            if (report == null)
                report = new StringBuilder();
            bool result = true;
            if (ParentEntity != null && ParentEntity.In4ModelEntity != null)
            {
                this._modelObject = ParentEntity.In4ModelEntity.GetModelObject();
                // The climb ends at the nearest ancestor named ObjectName, or at null, which is
                // reported below.
                if (this._objectName != null && this._objectName.Length > 0 && this._modelObject != null && _modelObject.Name != _objectName)
                {
                    //--Указан требуемый объект для свойства. Если моделируемое свойство не принадлежит данному объекту, то осуществляется поиск ближайшего такого объекта
                    while (this._modelObject != null && this._modelObject.Name != _objectName)
                    {
                        this._modelObject = this._modelObject.Parent;
                    }
                }
                if (this._modelObject != null)
                {
                    // With no AttributeName the lookup is skipped, so a ModelAttribute set
                    // directly through the property is kept.
                    if (this._attributeName != null && this._attributeName.Length > 0)
                    {
                        this._modelAttribute = this._modelObject.GetAttribute(this._attributeName);
                    }
                    if (this._modelAttribute != null)
                    {
                        // A missing field is reported, but the resolved object and attribute stay
                        // in place.
                        if (_fieldNumber > 0)
                        {
                            this._modelField = this._modelAttribute.GetField(_fieldNumber);
                            if (this._modelField == null)
                            {
                                report.AppendLine(@"Поле №" + this._fieldNumber.ToString() + @" не найдено в числе полей атрибута '" + this._modelAttribute.Name
                                                    + @"' объекта '" + this._modelObject.Name + @"' модели предопределённого значения '"
                                                    + this.ParentEntity.FullName + @"'.");
                                result = false;
                            }
                        }
                    }
                    else
                    {
                        // The message names the wanted attribute when one was given; otherwise it
                        // reports that no attribute could be resolved.
                        if (this._attributeName != null)
                        {
                            report.AppendLine(@"Атрибут '" + this._attributeName + @"' не найден в числе атрибутов объекта '" + this._modelObject.Name
                                + @"' модели предопределённого значения '" + this.ParentEntity.FullName + @"'.");
                        }
                        else
                        {
                            report.AppendLine(@"Не найден родительский атрибут модели предопределённого значения '" + this.ParentEntity.FullName + @"'.");
                        }
                        result = false;
                    }
                }
                else
                {
                    // The message names the wanted object when one was given; otherwise it reports
                    // that no model object was available.
                    if (this._objectName != null)
                    {
                        report.AppendLine(@"Объект '" + this._objectName + @"' не найден в числе родительских объектов модели предопределённого значения '" + this.ParentEntity.FullName + @"'.");
                    }
                    else
                    {
                        report.AppendLine(@"Не найден родительский объект модели предопределённого значения '" + this.ParentEntity.FullName + @"'.");
                    }
                    result = false;
                }
            }
            return result;
        }
    }
}
