using System;
using System.Collections.Generic;
using System.Text;


namespace IN4Processing
{

    /// <summary>
    /// Комплексний об'єкт IN4  модель
    /// </summary>
    public class In4ModelComplexEntity : In4ModelEntity
    {
        /// <summary>
        /// Тип атрибута
        /// </summary>
        private In4AttributeType _type;
        /// <summary>
        /// Назва словника з якого читаюється значення
        /// </summary>
        private string _dictionaryName;
        /// <summary>
        /// Посилання на словник, атрибут є динамічним
        /// </summary>
        private In4Dictionary _dictionary;
        /// <summary>
        /// Атрибут представленний як мультиатрибут
        /// </summary>
        private bool _multiple;
        /// <summary>
        /// Роздільник мультиатрибути
        /// </summary>
        private string _multipleDelimiter = "|";
        /// <summary>
        /// Значення по замовченню для атрибута простого типу
        /// </summary>
        private In4ModelEnumValue _defaultEnumValue;
        /// <summary>
        /// Список значеннь атрибуту
        /// </summary>
        private List<In4ModelEnumValue> _listEnumValues;
        /// <summary>
        /// Дані по замовченню для залежного атрибуту
        /// </summary>
        private In4ModelDependentField _defaultDependentField;
        /// <summary>
        /// Список даних для залежного атрибута
        /// </summary>
        private List<In4ModelDependentField> _listDependentFields;
        /// <summary>
        /// Другий тип атрибута
        /// </summary>
        public In4AttributeType _type2;
        /// <summary>
        /// Чи є атрибут представленним як compsite
        /// </summary>
        private bool _composite;
        
        /// <summary>
        /// Чи перевіряти на одинаковість колють полів в залежних від множин атрибутах
        /// із урахуванням значення атрибута
        /// </summary>
        private bool _isCheckOnFieldsCount;
        
        /// <summary>
        /// Роздільник компосита
        /// </summary>
        
        private string _compositeDelimiter = ",";
        
        /// <summary>
        /// Список полів для полів композитних атрибутів
        /// </summary>
        private List<In4ModelField> _listFields;

        /// <summary>
        /// Конструктор IN4 об'єкта
        /// </summary>
        public In4ModelComplexEntity()
        {

        }

        /// <summary>
        /// Тип атрибута
        /// </summary>
        [System.Xml.Serialization.XmlElement("Type")]
        public In4AttributeType Type {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Другий тип атрибута
        /// </summary>
        [System.Xml.Serialization.XmlElement("Type2")]
        public In4AttributeType Type2 {
            get
            {
                return _type2;
            }
            set
            {
                _type2 = value;
            }
        }

        /// <summary>
        /// Назва словника
        /// </summary>
        [System.Xml.Serialization.XmlElement("DictionaryName")]
        public string DictionaryName {
            get
            {
                return _dictionaryName;
            }
            set
            {
                _dictionaryName = value;
            }
        }

        /// <summary>
        /// Посилання на словник
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public In4Dictionary Dictionary {
            get
            {
                return _dictionary;
            }
            set
            {
                _dictionary = value;
            }
        }

        /// <summary>
        /// Представлення атрибута як мультиатрибута
        /// </summary>
        [System.Xml.Serialization.XmlElement("Multiple")]
        public bool Multiple {
            get
            {
                return _multiple;
            }
            set
            {
                _multiple = value;
            }
        }

        /// <summary>
        /// Роздільник даних атрибута на поле
        /// </summary>
        [System.Xml.Serialization.XmlElement("MultipleDelimiter")]
        public string MultipleDelimiter {
            get
            {
                return _multipleDelimiter;
            }
            set
            {
                _multipleDelimiter = value;
            }
        }

        /// <summary>
        /// Значення по замовченню для атрибута простого типу
        /// </summary>
        [System.Xml.Serialization.XmlElement("DefaultEnumValue")]
        public In4ModelEnumValue DefaultEnumValue {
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
        /// Список значеннь атрибуту
        /// </summary>
        [System.Xml.Serialization.XmlArray("EnumValues")]
        public List<In4ModelEnumValue> EnumValues {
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
        /// Дані по замовченню для залежного атрибуту
        /// </summary>
        [System.Xml.Serialization.XmlElement("DefaultDependentField")]
        public In4ModelDependentField DefaultDependentField {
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
        /// Список даних для залежного атрибута
        /// </summary>
        [System.Xml.Serialization.XmlArray("DependentFields")]
        public List<In4ModelDependentField> DependentFields {
            get
            {
                return _listDependentFields;
            }
            set
            {
                _listDependentFields = value;
            }
        }

        /// <summary>
        /// Чи є атрибут представленним як compsite
        /// </summary>
        [System.Xml.Serialization.XmlElement("Composite")]
        public bool Composite {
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
        /// Чи перевіряти на одинаковість колють полів в залежних від множин атрибутах
        /// із урахуванням значення атрибута
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsCheckOnFieldsCount")]
        public bool IsCheckOnFieldsCount
        {
            get
            {
                return _isCheckOnFieldsCount;
            }
            set
            {
                _isCheckOnFieldsCount = value;
            }
        }

        /// <summary>
        /// Роздільник компосита
        /// </summary>
        [System.Xml.Serialization.XmlElement("CompositeDelimiter")]
        public string CompositeDelimiter {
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
        /// Список полів для полів композитних атрибутів
        /// </summary>
        [System.Xml.Serialization.XmlArray("Fields")]
        public List<In4ModelField> Fields {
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
        /// Метод отримання опису поля залежного атрибуту за його номером
        /// </summary>
        /// <param name="dependentFieldNumber">Номер залежного поля</param>
        /// <returns>Опис поля залежного атрибуту</returns>
        public In4ModelDependentField GetDependentField(int dependentFieldNumber)
        {
            // If no entry carries this number, or the list is null, the default dependent field is
            // returned, and that may itself be null.
            if (DependentFields != null)
            {
                for (int count = 0; count < DependentFields.Count; count++)
                {
                    if (DependentFields[count].Number == dependentFieldNumber)
                    {
                        return DependentFields[count];
                    }
                }
            }
            return DefaultDependentField;
        }

        /// <summary>
        /// Метод, що дозволяє отримати відповідне модельне залежне поле для параметрів у цьому полі
        /// </summary>
        /// <param name="dataObject">об'єкт, атрибут з якого перевіряється</param>
        /// <param name="dataAttribute">атрибут, поле з якого перевіряється</param>
        /// <param name="dataField">поле, що перевіряється</param>
        /// <param name="multiple"></param>
        /// <returns>відповідне моделен залежне поле</returns>
        public In4ModelDependentField GetAppropriateDependentField(In4DataObject dataObject, In4DataAttribute dataAttribute, In4DataField dataField, int multiple)
        {
            In4ModelDependentField field = null;

            // Non-dependent attributes always get null. Dependent ones get the first entry whose
            // conditions match the data, so list order decides between overlapping entries, and
            // the default is used when none match.
            if (Type == In4AttributeType.Dependent)
            {
                if ((DependentFields != null) && (DependentFields.Count > 0))
                {
                    for (int count = 0; count < DependentFields.Count; count++)
                    {
                        if (DependentFields[count].IsDependentFieldAppropriate(dataObject, dataAttribute, dataField, multiple))
                        {
                            field = DependentFields[count];
                            break;
                        }
                    }
                }

                if (field == null)
                {
                    field = DefaultDependentField;
                }
            }

            return field;
        }

        /// <summary>
        /// Метод отримання опису поля для композитного атрибуту за його номером
        /// </summary>
        /// <param name="fieldNumber">Номер поля</param>
        /// <returns>Опис поля композитного атрибуту</returns>
        public In4ModelField GetField(int fieldNumber)
        {
            if (Fields != null)
            {
                for (int count = 0; count < Fields.Count; count++)
                {
                    if (Fields[count].Number == fieldNumber)
                    {
                        return Fields[count];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// встановлення батьківських звязків і посилань
        /// </summary>
        /// <param name="report">звіт</param>
        /// <returns>результат встановлення</returns>
        public bool PostLoading(ref StringBuilder report)
        {
            // Failures are collected rather than returned early, so a single call reports every
            // broken reference in the subtree at once.
            bool result = true;
            //встановлення батькістських зв'язків
            base.PostLoading(ref report);
            //встановлення посилання на словник
            if ((_type == In4AttributeType.Dictionary) && (_dictionaryName != null) && (_dictionaryName.Length > 0))
            {
                //витягуємо посилання на модель
                In4Model model = GetModel();
                if (model != null)
                {
                    //отримуємо посилання на словник
                    _dictionary = model.GetDictionary(_dictionaryName);
                    if (_dictionary == null)
                    {
                        //якщо не знайдено, то помилка налаштування
                        report.AppendLine(string.Format(Resource.Source_0_Description_Error__dictionary_1_not_found_in_common_list_of_dictionaries, FullNameToObject, _dictionaryName));
                        result = false;
                    }
                }
            }
            //встановлення батьківських звязків для простих типів по замовченню
            if (DefaultEnumValue != null)
            {
                //встановлення батьківських зв'язків
                AddChildEntity(DefaultEnumValue);
            }
            // встановлення батьківських зв'язків для простих типів
            if (EnumValues != null)
            {
                //перебираємо значення атрибута
                for (int count = 0; count < EnumValues.Count; count++)
                {
                    //встановлення батьківських зв'язків
                    AddChildEntity(EnumValues[count]);
                }
            }
            //встановлення батьківських зв'язків для залежних даних по замовченню
            if (DefaultDependentField != null)
            {
                //встановлення батьківських зв'язків
                AddChildEntity(DefaultDependentField);
                //встановлення батьківських звязків і посилань для цього залежного поля
                if (!DefaultDependentField.PostLoading(ref report))
                {
                    result = false;
                }
            }
            //встановлення батьківських зв'язків для залежних даних
            if (DependentFields != null)
            {
                //витягуємо залежні значення
                for (int countFields = 0; countFields < DependentFields.Count; countFields++)
                {
                    //встановлення батьківських зв'язків
                    AddChildEntity(DependentFields[countFields]);
                    //встановлення батьківських звязків і посилань для цього залежного поля
                    if (!DependentFields[countFields].PostLoading(ref report))
                    {
                        result = false;
                    }
                }
            }
            //встановлення батьківських зв'язків для полів композитних атрибутів
            if (Fields != null)
            {
                //витягуємо поля атрибута
                for (int count = 0; count < Fields.Count; count++)
                {
                    //встановлення батьківських зв'язків
                    AddChildEntity(Fields[count]);
                    //встановлення батьківських звязків і посилань для цього поля
                    if (!Fields[count].PostLoading(ref report))
                    {
                        result = false;
                    }
                }
            }
            //повертаєм результат
            return result;
        }

        /// <summary>
        /// Визначення чи зазначене значення атрибута до атрибутів простих типів
        /// </summary>
        /// <param name="enumValue">Перевіряється значення</param>
        /// <returns>true - атрибут до простих типів</returns>
        public bool IsEnumValue(In4ModelEnumValue enumValue)
        {
            // Contains uses the enum value type's equality, which is reference equality unless
            // In4ModelEnumValue overrides Equals.
            return ((EnumValues != null) && (enumValue != null) && (EnumValues.Contains(enumValue)));
        }

        /// <summary>
        /// метод, що дозволяє отримати значення атрибута за його  іn4 значенням
        /// </summary>
        /// <param name="in4Value"></param>
        /// <returns></returns>
        public In4ModelEnumValue GetEnumValueByIn4Value(string in4Value)
        {
            // The match is exact and case-sensitive. An unknown or null in4Value falls back to
            // DefaultEnumValue rather than returning null.
            if (_listEnumValues != null)
            {
                for (int i = 0; i < _listEnumValues.Count; i++)
                {
                    if (_listEnumValues[i].In4Value == in4Value)
                    {
                        return _listEnumValues[i];
                    }
                }
            }
            return DefaultEnumValue;
        }


        /// <summary>
        /// Визначення чи зазначене значення атрибута до атрибутів залежного
        /// </summary>
        /// <param name="dependentField">Перевіряється значення</param>
        /// <returns>true - атрибут до залежних атрибутів</returns>
        public bool IsDependentField(In4ModelDependentField dependentField)
        {
            // The default dependent field counts as a member only while DependentFields is
            // non-null; with a null list this returns false even for the default.
            return ((DependentFields != null) && (dependentField != null) &&
                (DependentFields.Contains(dependentField) || (dependentField == DefaultDependentField)));
        }

        /// <summary>
        /// Визначення, чи зазначене значення є атрибутом композитного атрибута
        /// </summary>
        /// <param name="field">Перевіряється значення</param>
        /// <returns>true - атрибут є атрибутом композитного атрибута</returns>
        public bool IsField(In4ModelField field)
        {
            // Unlike GetDependentField, GetField has no default fallback and returns null for an
            // unknown number.
            return ((Fields != null) && (field != null) && (Fields.Contains(field)));
        }
    }
}
