using System;
using System.Text;

using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace IN4Processing
{
    /// <summary>
    /// Абстрактний клас логічних правил для об'єктів, атрибутів і їх полів
    /// </summary>
    //підключення нестандартных елементів схеми
    [XmlInclude(typeof(Rules.CheckFIORule))]
    [XmlInclude(typeof(Rules.CheckAlphabetRule))]
    [XmlInclude(typeof(Rules.CheckMultipleCountRule))]
    [XmlInclude(typeof(Rules.CheckObjectZeroCoordinatesRule))]
    [XmlInclude(typeof(Rules.CheckObjectRequiredRule))]
    [XmlInclude(typeof(Rules.CheckAttributeRequiredRule))]
    [XmlInclude(typeof(Rules.CheckOneOfAttributeRequiredRule))]
    [XmlInclude(typeof(Rules.CheckAttributeLengthRule))]
    [XmlInclude(typeof(Rules.CheckAttributeSubstringRule))]
    [XmlInclude(typeof(Rules.CheckObjectAreaRule))]
    [XmlInclude(typeof(Rules.CheckObjectBourderRule))]
    [XmlInclude(typeof(Rules.CheckObjectPerimeterRule))]
    [XmlInclude(typeof(Rules.CheckObjectAreaBalanceRule))]
    [XmlInclude(typeof(Rules.CheckVPRule))]
    public class In4Rule
    {
        /// <summary>
        /// Назва логічного правила
        /// </summary>
        private string _name;
        /// <summary>
        /// Опис логічного правила
        /// </summary>
        private string _description;
        /// <summary>
        /// Назва об'єкта що повязаний з логічним правилом
        /// </summary>
        private string _objectName;
        /// <summary>
        /// Назва атрибута, що повязаний з логічним правилом
        /// </summary>
        private string _attributeName;
        /// <summary>
        /// Чи атрибут є залежний
        /// </summary>
        private bool _isAttributeDependent = false;
        /// <summary>
        /// Номер поля атрибута, що повязаний з логічним правилом
        /// </summary>
        private int _fieldNumber = -1;
        
        
        private ErrorType errLevel;

        private ErrorCategory errCategory;

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public In4Rule()
        {
            // None serves as the "not set" value; AddError turns a None level into Error when it
            // builds the report entry.
            errLevel = ErrorType.None;
            errCategory = ErrorCategory.None;
            ErrorDescription = null;
        }

        /// <summary>
        /// Назва логічного правила
        /// </summary>
        [System.Xml.Serialization.XmlElement("Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Опис логічного правила
        /// </summary>
        [System.Xml.Serialization.XmlElement("Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// примітка до логічного правила
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorDescription")]
        public string ErrorDescription {
            get;
            set;
        }

        /// <summary>
        /// Приклад заповнення
        /// </summary>
        [System.Xml.Serialization.XmlElement("ExampleOfFilling")]
        public string ExampleOfFilling {
            get;
            set;
        }

        /// <summary>
        /// Назва об'єкта що повязаний з логічним правилом
        /// </summary>
        [System.Xml.Serialization.XmlElement("ObjectName")]
        public string ObjectName
        {
            get
            {
                return _objectName;
            }
            set
            {
                _objectName = value;
            }
        }

        /// <summary>
        /// Назва атрибута, що повязаний з логічним правилом
        /// </summary>
        [System.Xml.Serialization.XmlElement("AttributeName")]
        public string AttributeName
        {
            get
            {
                return _attributeName;
            }
            set
            {
                _attributeName = value;
            }
        }

        /// <summary>
        /// Чи атрибут є залежний
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsAttributeDependent")]
        public bool IsAttributeDependent
        {
            get
            {
                return _isAttributeDependent;
            }
            set
            {
                _isAttributeDependent = value;
            }
        }

        /// <summary>
        /// Номер поля атрибута, що повязаний з логічним правилом
        /// </summary>
        [System.Xml.Serialization.XmlElement("FieldNumber")]
        public int FieldNumber
        {
            get
            {
                return _fieldNumber;
            }
            set
            {
                _fieldNumber = value;
            }
        }

        /// <summary>
        /// умова виконнаннна правила
        /// якщо умова задана, то вона має виконуватися, інакше - перевіряти не треба
        /// </summary>
        [System.Xml.Serialization.XmlElement("Condition")]
        public RuleCondition Condition
        {
            get;
            set;
        }

        


        /// <summary>
        /// перевірка, відповідності даних об'єкту IN4 вимогам моделі
        /// </summary>
        /// <param name="in4Data">перевірювані дані</param>
        /// <param name="listError">перелік помилок</param>
        /// <returns>результат перевірки</returns>
        public virtual bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            // The base rule accepts all data; concrete rules are expected to override this.
            bool result = true;
            return result;
        }

        /// <summary>
        /// Метод логічної перевірки на відповідність IN4 данних
        /// </summary>
        /// <param name="in4DataEntity">перевіряємі дані</param>
        /// <param name="multipleIndex">
        /// Номер декомпозиції перевіяємих даних якщо 
        /// логічну перевірку проводити на множину даних</param>
        /// <returns>результат перевірки</returns>
        public virtual bool IsIn4DataOK(In4DataEntity in4DataEntity, int multipleIndex)
        {
            // The base condition check always fails, so a condition whose rule does not override
            // IsIn4DataOK is never met.
            bool result = false;
            return result;
        }
	
        /// <summary>
        /// Метод встанволення додаткових посилань для логічних правил
        /// </summary>
        /// <param name="in4Model">Модель об'єкта з якою проходить перевірка</param>
        /// <param name="report">Повідомлення про встановлення посилань</param>
        /// <returns>true - посилання встановлено успішно</returns>
        public virtual bool PostLoading(In4Model in4Model, ref StringBuilder report)
        {
			// A null report is replaced locally so messages can be appended, but the caller gets
			// the new builder back only through the ref parameter.
			if(report==null)
			{
				report = new StringBuilder();
			}
            bool result = true;
            string rule = "";
            if (_name != null)
            {
                if (_name.Length > 0)
                {
                    rule = _name;
                }
            }
            // Object and attribute names are both required; if either is missing, the rule fails
            // validation with a single message saying which part is absent.
            if ((in4Model != null) && (ObjectName != null) && (ObjectName.Length > 0) && (AttributeName != null) && (AttributeName.Length > 0))
            {
                In4ModelObject objectModel = in4Model.GetObjectModel(ObjectName);
                if (objectModel != null)
                {
                    In4ModelAttribute attributeModel = objectModel.GetAttribute(AttributeName);
                    if (attributeModel != null)
                    {
                        //якщо вказано, що атрибут є залежний, але атрибут не залежний - помилка
                        if (IsAttributeDependent && (attributeModel.Type != In4AttributeType.Dependent))
                        {
                            report.AppendLine(string.Format(Resource.RuleDescriptionError_0_in_object_1_attribute_2_is_not_dependent, rule, ObjectName, AttributeName));
                        }
                        if (FieldNumber >= 0)
                        {
                            // перевірка, що правило заноситься на залежні дані атрибуту
                            if (attributeModel.Type == In4AttributeType.Dependent)
                            {
                                if (attributeModel.DefaultDependentField != null)
                                {
                                    In4ModelField field = attributeModel.DefaultDependentField.GetField(FieldNumber);
                                    if (field == null)
                                    {
                                        result = false;
                                        report.AppendLine(string.Format(Resource.RuleDescriptionError_0_in_object_1_in_attribute_2_in_default_dependent_field_field_numer_3_not_found, rule, ObjectName, AttributeName, FieldNumber));
                                    }
                                }
                                if (attributeModel.DependentFields != null)
                                {
                                    for (int i = 0; i < attributeModel.DependentFields.Count; i++)
                                    {
                                        In4ModelField field = attributeModel.DependentFields[i].GetField(FieldNumber);
                                        if (field == null)
                                        {
                                            result = false;
                                            report.AppendLine(string.Format(Resource.RuleDescriptionError_0_in_object_1_in_attribute_2_in_dependent_field_numer_3_field_numer_4_not_found, rule, ObjectName, AttributeName, attributeModel.DependentFields[i].Number, FieldNumber));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                In4ModelField field = attributeModel.GetField(FieldNumber);
                                if (field == null)
                                {
                                    result = false;
                                    report.AppendLine(string.Format(Resource.RuleDescriptionError_0_in_object_1_in_attribute_2_field_numer_3_not_found, rule, ObjectName, AttributeName, FieldNumber));
                                }
                            }
                        }
                    }
                    else
                    {
                        result = false;
                        report.AppendLine(string.Format(Resource.RuleDescriptionError_0_in_object_1_attribute_2_not_found, rule, ObjectName, AttributeName));
                    }
                }
                else
                {
                    result = false;
                    report.AppendLine(string.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, rule, ObjectName));
                }
                
                // The condition's rule is validated against the same model only when the rule's
                // own object and attribute names are set.
                if ((Condition != null) && (Condition.Rule != null) && (!Condition.Rule.PostLoading(in4Model, ref report)))
                {
                    result = false;
                }
            }
            else
            {
                result = false;
                if (in4Model == null)
                {
                    report.AppendLine(string.Format(Resource.RuleDescriptionError_0, rule));
                }
                else if ((ObjectName == null) || (ObjectName.Length <= 0))
                {
                    report.AppendLine(string.Format(Resource.RuleDescriptionError_0_object_name_not_set, rule));
                }
                else
                {
                    report.AppendLine(string.Format(Resource.RuleDescriptionError_0_attribute_name_not_set, rule));
                }
            }
            return result;
        }

        /// <summary>
        /// метод, що додає помилку до переліку помилок
        /// </summary>
        /// <param name="listError">перелік помилок</param>
        /// <param name="lineNumber">номер лінії</param>
        /// <param name="position">позиція</param>
        /// <param name="fullLine">повна лінія</param>
        /// <param name="subLine">неповна лінія</param>
        /// <param name="description">опис</param>
        public void AddError(ListError listError, int lineNumber, int position, string fullLine, string subLine, string description)
        {
            if (listError != null)
            {
                ErrorType errType = ErrType;
                if (errType == ErrorType.None)
                {
                    errType = ErrorType.Error;
                }

                // The text computed by the rule is kept as the full description, while a
                // configured ErrorDescription replaces the short text shown to the user.
                string fullDescription = description;
                if ((ErrorDescription != null) && (ErrorDescription.Length > 0)) {
                    description = ErrorDescription;
                }

                In4Error error = new In4Error(errType, lineNumber, position, fullLine, subLine, 
                    description, fullDescription, ErrCategory);

                error.ExampleOfFilling = ExampleOfFilling;
                listError.AddError(error);
            }
        }

        /// <summary>
        /// метод, що додає помилку до переліку помилок
        /// </summary>
        /// <param name="listError">перелік помилок</param>
        /// <param name="lineNumber">номер лінії</param>
        /// <param name="position">позиція</param>
        /// <param name="fullLine">повна лінія</param>
        /// <param name="subLine">неповна лінія</param>
        /// <param name="description">опис</param>
        /// <param name="fullDescription">повний опис</param>
        public void AddError(ListError listError, int lineNumber, int position, string fullLine, string subLine, string description, string fullDescription)
        {
            if (listError != null)
            {
                ErrorType errType = ErrType;
                if (errType == ErrorType.None)
                {
                    errType = ErrorType.Error;
                }
                // Unlike the overload above, this one never substitutes ErrorDescription; the
                // caller's texts are used as given.
                In4Error error = new In4Error(errType, lineNumber, position, fullLine, subLine, 
                    description, fullDescription, ErrCategory);

                error.ExampleOfFilling = ExampleOfFilling;
                listError.AddError(error);
            }
        }

        /// <summary>
        /// Error level
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrType")]
        public ErrorType ErrType
        {
            get { return errLevel; }
            set { errLevel = value; }
        }

        /// <summary>
        /// Error category
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrCategory")]
        public ErrorCategory ErrCategory
        {
            get { return errCategory; }
            set { errCategory = value; }
        }
    }


    /// <summary>
    /// Умова виконнання правила для конкретних даних
    /// </summary>
    public class RuleCondition
    {
        /// <summary>
        /// Конструктор для об'єкта, що представляє умову
        /// </summary>
        public RuleCondition()
        {
            CheckOnlyMultipleIndex = false;
            Rule = null;
        }

        /// <summary>
        /// правило, що показує умову
        /// </summary>
        private In4Rule rule;
        /// <summary>
        /// правило, що показує умову
        /// </summary>
        [System.Xml.Serialization.XmlElement("Rule")]
        public In4Rule Rule
        {
            get { return rule; }
            set { rule = value; }
        }
        

        /// <summary>
        /// Мітка, що вказує, що при визначенні умови дотримання
        /// додаткового  правила потрібно враховувати лише індекси мультиатрибутів, а не зйого значення
        /// (необхідне вказувати лише для мультиатрибутів)
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnlyMultipleIndex")]
        public bool CheckOnlyMultipleIndex
        {
            get;
            set;
        }




        /// <summary>
        /// метод перевірки умов дотримання правила для даного об'єкта
        /// </summary>
        /// <param name="in4DataEntity">об'єкт, для якого перевіряється умова</param>
        /// <param name="multipleIndex">ідекс ітерації для мультиатрибута</param>
        /// <returns>умова дотриманна</returns>
        public bool IsConditionOK(In4DataEntity in4DataEntity, int multipleIndex)
        {
            // A condition without a rule counts as not met, so the rule that owns it is not
            // applied.
            return ((Rule != null) && (Rule.IsIn4DataOK(in4DataEntity, multipleIndex)));
        }
    }

}
