using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace In4ToXmlProcessing
{
    /// <summary>
    /// Описание сложного элемента
    /// </summary>
    public class In4ToXmlModelComplexEntity : In4ToXmlModelEntity
    {
        // SetLastOrder - Устанавливать атрибут order для последнего полияи объекта
        private bool _setLastOrder;
        // Composite - составной, строка формируется из нескольких полей
        private bool _composite;
        /// <summary>
        /// Joins the parts of a composite value when written, unless the description gives another
        /// delimiter.
        /// </summary>
        private string _compositeDelimiter = ",";
        // список полей, которые формируют строку
        private List<In4ToXmlModelField> _listFields; 
        // значение по умолчанию
        private In4ToXmlModelEnumValue _defaultEnumValue;
        // список значений 
        private List<In4ToXmlModelEnumValue> _listEnumValues;
        // определитель зависимого поля по умолчанию
        private In4ToXmlModelDependentField _defaultDependentField;
        // список определителей зависимого поля
        private List<In4ToXmlModelDependentField> _dependentFields;

        /// <summary>
        /// Конструктор
        /// </summary>
        public In4ToXmlModelComplexEntity() :
            base()
        {
        }

        /// <summary>
        /// SetLastOrder - Устанавливать атрибут order для последнего полияи объекта
        /// </summary>
        [XmlElement("SetLastOrder")]
        public bool SetLastOrder
        {
            get
            {
                return _setLastOrder;
            }
            set
            {
                _setLastOrder = value;
            }
        }
        /// <summary>
        /// Composite - составной, строка формируется из нескольких полей
        /// </summary>
        [XmlElement("Composite")]
        public bool Composite
        {
            get
            {
                return _composite;
            }
            set
            {
                _composite = value;
            }
        }
        /// <summary>
        /// разделитель при записи составного значения
        /// </summary>
        [XmlElement("CompositeDelimiter")]
        public string CompositeDelimiter
        {
            get
            {
                return _compositeDelimiter;
            }
            set
            {
                _compositeDelimiter = value;
            }
        }
        /// <summary>
        /// список полей, которые формируют строку
        /// </summary>
        [XmlArray("Fields")]
        public List<In4ToXmlModelField> Fields
        {
            get
            {
                return _listFields;
            }
            set
            {
                _listFields = value;
            }
        }
        /// <summary>
        /// значение по умолчанию
        /// </summary>
        [XmlElement("DefaultEnumValue")]
        public In4ToXmlModelEnumValue DefaultEnumValue
        {
            get
            {
                return _defaultEnumValue;
            }
            set
            {
                _defaultEnumValue = value;
            }
        }
        /// <summary>
        /// список значений 
        /// </summary>
        [XmlArray("EnumValues")]
        public List<In4ToXmlModelEnumValue> EnumValues
        {
            get
            {
                return _listEnumValues;
            }
            set
            {
                _listEnumValues = value;
            }
        }

        /// <summary>
        /// определитель зависимого поля по умолчанию
        /// </summary>
        [XmlElement("DefaultDependentField")]
        public In4ToXmlModelDependentField DefaultDependentField
        {
            get
            {
                return _defaultDependentField;
            }
            set
            {
                _defaultDependentField = value;
            }
        }
        /// <summary>
        /// список определителей зависимого поля
        /// </summary>
        [XmlArray("DependentFields")]
        public List<In4ToXmlModelDependentField> DependentFields
        {
            get
            {
                return _dependentFields;
            }
            set
            {
                _dependentFields = value;
            }
        }
        /// <summary>
        /// получить описание поля для номера поля
        /// </summary>
        /// <param name="fieldNumber">Номер поля</param>
        /// <returns>Описание поля</returns>
        public In4ToXmlModelField GetField(int fieldNumber)
        {
            if (Fields != null)
            {
                for (int i = 0; i < Fields.Count; i++)
                {
                    if (Fields[i].Number == fieldNumber)
                        return Fields[i];
                }
            }
            return null;
        }
        /// <summary>
        /// получить описания полей для данного номера поля
        /// </summary>
        /// <param name="fieldNumber">Номер поля</param>
        /// <returns>Список полей описания поля</returns>
        public List<In4ToXmlModelField> GetListField(int fieldNumber)
        {
            List<In4ToXmlModelField> listField = new List<In4ToXmlModelField>();
            if (Fields != null)
            {
                for (int i = 0; i < Fields.Count; i++)
                {
                    if (Fields[i].Number == fieldNumber)
                        listField.Add(Fields[i]);
                }
            }
            return listField;
        }
        /// <summary>
        /// Получить описание определителя зависимого поля для номера поля
        /// </summary>
        /// <param name="dependentFieldNumber">Номер определителя зависимого поля</param>
        /// <returns>Описание определителя зависимого поля</returns>
        public In4ToXmlModelDependentField GetDependentField(int dependentFieldNumber)
        {
            if (DependentFields != null)
            {
                for (int i = 0; i < DependentFields.Count; i++)
                {
                    if (DependentFields[i].Number == dependentFieldNumber)
                        return DependentFields[i];
                }
            }
            return DefaultDependentField;
        }
        /// <summary>
        /// Определить, входит ли данное описание поля в Fields
        /// </summary>
        /// <param name="field">Описание поля</param>
        /// <returns>результат определения</returns>
        public bool IsField(In4ToXmlModelField field)
        {
            if (Fields != null)
            {
                if (Fields.Contains(field))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Определить, входит ли данное значение в EnumValues
        /// </summary>
        /// <param name="enumValue">значение</param>
        /// <returns>результат определения</returns>
        public bool IsEnumValue(In4ToXmlModelEnumValue enumValue)
        {
            if (EnumValues != null)
            {
                if (EnumValues.Contains(enumValue))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Получить описание значения перечислимого типа по значению в in4
        /// </summary>
        /// <param name="in4Value">значение в in4</param>
        /// <returns>Описание значения перечислимого типа</returns>
        public In4ToXmlModelEnumValue GetEnumValueByIn4Value(string in4Value)
        {
            if (_listEnumValues != null)
            {
                for (int i = 0; i < _listEnumValues.Count; i++)
                {
                    if (_listEnumValues[i].In4Value == in4Value)
                        return _listEnumValues[i];
                }
            }
            return DefaultEnumValue;
        }
        /// <summary>
        /// Определить, входит ли данное описание определителя зависимого поля в DependentFields
        /// </summary>
        /// <param name="dependentField">Описание определителя зависимого поля</param>
        /// <returns>результат определения</returns>
        public bool IsDependentField(In4ToXmlModelDependentField dependentField)
        {
            if (DependentFields != null)
            {
                // When DependentFields is null the default determiner is not recognised either,
                // since this test is inside the null check.
                if (DependentFields.Contains(dependentField) || dependentField == DefaultDependentField)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Post-обработка загруженной модели
        /// </summary>
        /// <param name="report">Строка с результатом выполнения операции</param>
        /// <returns>Результат выполнения операции</returns>
        public bool PostLoading(ref StringBuilder report)
        {
            bool result = true;
            if (report == null)
                report = new StringBuilder();
            // The base is processed first; the children then follow in a fixed order: default enum
            // value, enum values, fields, default determiner, determiners.
            if (!base.PostLoading(ref report))
                result = false;
            // обработка значения по умолчанмю перечислимого типа
            if (DefaultEnumValue != null)
            {
                // кореневой объект
                AddChildEntity(DefaultEnumValue);
                // обработка объекта
                if (!DefaultEnumValue.PostLoading(ref report))
                    result = false;
            }
            // обработка значений перечислимого типа
            if (EnumValues != null)
            {
                for (int i = 0; i < EnumValues.Count; i++)
                {
                    // кореневой объект
                    AddChildEntity(EnumValues[i]);
                    // обработка объекта
                    if (!EnumValues[i].PostLoading(ref report))
                        result = false;
                }
            }
            // обработка полей
            if (Fields != null)
            {
                for (int i = 0; i < Fields.Count; i++)
                {
                    // кореневой объект
                    AddChildEntity(Fields[i]);
                    // обработка объекта
                    if (!Fields[i].PostLoading(ref report))
                        result = false;
                }
            }
            // обработка определителей зависимых полей по умолчанмю
            if (DefaultDependentField != null)
            {
                // кореневой объект
                AddChildEntity(DefaultDependentField);
                // обработка объекта
                if (!DefaultDependentField.PostLoading(ref report))
                    result = false;
            }
            // обработка определителей зависимых полей
            if (DependentFields != null)
            {
                for (int i = 0; i < DependentFields.Count; i++)
                {
                    // кореневой объект
                    AddChildEntity(DependentFields[i]);
                    // обработка объекта
                    if (!DependentFields[i].PostLoading(ref report))
                        result = false;
                }
            }
            return result;
        }

        // связывание модели и схемы Xml
        public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, XmlSchemaElement xmlSchemaElement, ref StringBuilder report)
        {
            bool result = true;

            if (!base.ConnectIn4ModelWithXmlSchema(xmlSchema, xmlSchemaElement, ref report))
                result = false;

            // обработка элементов моделей
            if (Fields != null)
            {
                for (int i = 0; i < Fields.Count; i++)
                {
                    // Children are bound against BaseXmlSchemaElement, set by the base call above,
                    // so that call must run first.
                    if (!Fields[i].ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report))
                        result = false;
                }
            }

            // обработка описания значения перечислимого типа по умолчанию
            if (DefaultEnumValue != null)
            {
                if (!DefaultEnumValue.ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report))
                    result = false;
            }

            // обработка описаний значений перечислимых типов
            if (EnumValues != null)
            {
                for (int i = 0; i < EnumValues.Count; i++)
                {
                    if (!EnumValues[i].ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report))
                        result = false;
                }
            }

            // обработка определителей зависимого поля по умолчанию
            if (DefaultDependentField != null)
            {
                // A failed binding of the default determiner is reported and fails the result.
                if (!DefaultDependentField.ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report))
                    result = false;
            }

            // обработка определителей зависимого поля
            if (DependentFields != null)
            {
                for (int i = 0; i < DependentFields.Count; i++)
                {
                    if (!DependentFields[i].ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report))
                        result = false;
                }
            }

            return result;
        }
    }
}
