/*
 * Checks that an attribute value, or one numbered field of it, contains a reference string taken
 * from another attribute: at its start, at its end and/or at a fixed index. CheckIn4Data finds,
 * for each object named ObjectName, the nearest object named SubstringObjectName on its parent
 * chain, the object itself included. It reads the reference from that object's attribute or field
 * and passes each non-empty target value to CheckIn4Value, which adds one error per failing value.
 * PostLoading checks against the model that the reference object, attribute and field exist,
 * writing any miss to the text report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
	/// <summary>
	/// Правило перевірки наявності підрядка в атрибуті
	/// </summary>
	public class CheckAttributeSubstringRule : In4Rule
	{
		// Дополнительный объект, в котором задані точне значення, що потрапляє в результат або його частина
		private string _substringObjectName = null;
        /// <summary>
        /// Дополнительный объект, в котором задані точне значення, що потрапляє в результат або його частина
        /// </summary>
        [XmlElement("SubstringObjectName")]
        public string SubstringObjectName
		{
            // Name of the object searched for on the parent chain; PostLoading requires it to be
            // set and known to the model.
            get { return _substringObjectName; }
			set { _substringObjectName = value; }
		}

		// Дополнительный атрибут объекта - значение требуемого постфикса или префикса
		private string _substringAttributeName = null;
        /// <summary>
        /// Дополнительный атрибут объекта - значение требуемого постфикса или префикса
        /// </summary>
        [XmlElement("SubstringAttributeName")]
        public string SubstringAttributeName
		{
            // Attribute of that object holding the reference string; PostLoading requires it to be
            // set and to exist on the object model.
            get { return _substringAttributeName; }
			set { _substringAttributeName = value; }
		}

		// Номер поля
        int _substringFieldNumber = -1;
        /// <summary>
        /// Номер поля
        /// </summary>
        [XmlElement("SubstringFieldNumber")]
        public int SubstringFieldNumber
		{
            // Negative means the whole reference attribute's data is used; zero or more selects
            // that field, of which only the first one found is read.
            get { return _substringFieldNumber; }
			set { _substringFieldNumber = value; }
		}

		// Предмет - правосторонее значение подстроки
		private bool _isSubstringInBeginning = false;
        /// <summary>
        /// Предмет - правосторонее значение подстроки
        /// </summary>
        [XmlElement("IsSubstringInBeginning")]
        public bool IsSubstringInBeginning
		{
			// When true, each target value must begin with the reference string.
			get { return _isSubstringInBeginning; }
			set { _isSubstringInBeginning = value; }
		}

		// Предмет - левосторонее значение подстроки
		private bool _isSubstringInEnding = false;
        /// <summary>
        /// Предмет - левосторонее значение подстроки
        /// </summary>
        [XmlElement("IsSubstringInEnding")]
        public bool IsSubstringInEnding
		{
			// When true, each target value must end with the reference string.
			get { return _isSubstringInEnding; }
			set { _isSubstringInEnding = value; }
		}

		// Требуемая позиция подстроки (отриц. если нет требования)
        private int _firstSubstringIndex = -1;
        /// <summary>
        /// Требуемая позиция подстроки (отриц. если нет требования)
        /// </summary>
        [XmlElement("FirstSubstringIndex")]
        public int FirstSubstringIndex
		{
			// Zero or more requires the reference at exactly that index, e.g. index 2 with a
			// reference of length 2 compares characters 2 and 3; a negative value turns this test
			// off. All three tests are independent and may all apply.
			get { return _firstSubstringIndex; }
			set { _firstSubstringIndex = value; }
		}

        /// <summary>
        /// Конструктор
        /// </summary>
		public CheckAttributeSubstringRule()
		{
            // Errors from this rule carry the None category unless a rule definition sets its own.
            ErrCategory = ErrorCategory.None;
		}

        /// <summary>
        /// Доступ до екземпляра даних, що відповідають атрибуту
        /// </summary>
        /// <param name="in4Value">Екземпляр даних</param>
        /// <param name="parentValue">Строка, яка має міститись у атрибуті</param>
        /// <param name="listError">Список помилок</param>
        public bool CheckIn4Value(In4Value in4Value, string parentValue, ListError listError)
        {
            // result is never set to false here, so callers always get true; failures appear only
            // in listError.
            bool result = true;

            // A null value or null error list adds nothing.
            if ((in4Value != null) && (listError != null))
            {
                // Визначаємо значення місцезнаходження сутності, що є власником перевіряємого атрибуту
                int lineNumber = 0;
                int position = 0;
                string fullLine = "";
                string description = "";
                string subLine = "";

                // Line and full text come from the value; position and subLine are set per entry
                // below.
                lineNumber = in4Value.LineNumber;
                position = in4Value.Position;
                fullLine = in4Value.LineInFile;

                // One pass for a single value, one pass per entry of ListMultipleValue for a
                // multiple value.
                int valueNumber = 1;

                if (in4Value.Multiple)
                {
                    valueNumber = in4Value.ListMultipleValue.Count;
                }

                for (int value = 0; value < valueNumber; ++value)
                {
                    object valueObject = null;

                    if (in4Value.Multiple)
                    {
                        // ListMultiplePosition is read with the same index, so each error points
                        // at its own entry.
                        valueObject = in4Value.ListMultipleValue[value];
                        position = in4Value.ListMultiplePosition[value];
                        subLine = in4Value.GetMultipleStringValue(value);
                    }
                    else
                    {
                        // A single value uses the value's own position and text.
                        valueObject = in4Value.Value;
                        position = in4Value.Position;
                        subLine = in4Value.GetStringValue();
                    }


                    // Null, empty and hyphen entries are skipped without error.
                    if (valueObject != null)
                    {
                        // Визначаємо значення перевіряємого атрибуту
                        string stringValue = valueObject.ToString();
                        if ((stringValue.Length) > 0 && (stringValue != "-"))
                        {
                            // Формируем описание ошибки (начало в любом случае одинаковое).
                            if (FieldNumber >= 0)
                                description = "Помилка: об'єкт \"" + ObjectName + "\" атрибут \"" + AttributeName + "\" поле №" + FieldNumber + " - ";
                            else
                                description = "Помилка: об'єкт \"" + ObjectName + "\" атрибут \"" + AttributeName + "\" - ";

                            // Формируем вторую часть для сообщения об ошибке - описание того, чего в значении не хватает.
                            // Формируем строку с данными об объекте и атрибуте, содержащих требуемую подстроку
                            string substringPosition = "";
                            // Names where the reference came from, so the message points the
                            // reader at the source attribute or field.
                            if (SubstringFieldNumber >= 0)
                                substringPosition = "об'єкт \"" + SubstringObjectName + "\" атрибут \"" + SubstringAttributeName + "\" поле №" + SubstringFieldNumber;
                            else
                                substringPosition = "об'єкт \"" + SubstringObjectName + "\" атрибут \"" + SubstringAttributeName + "\"";

                            // isError gathers all failed tests into one message joined by "; ";
                            // the length tests before each Substring keep short values from
                            // throwing and count as failures.
                            bool isError = false;
                            if (IsSubstringInBeginning)
                            {
                                // Start test, e.g. value "AB12" with reference "AB" passes, while
                                // "A" fails on length before Substring is called.
                                if (stringValue.Length < parentValue.Length || stringValue.Substring(0, parentValue.Length) != parentValue)
                                {
                                    if (isError) description += "; ";
                                    description += "значення повинно починатися з \"" + parentValue + "\" (" + substringPosition + ")";
                                    isError = true;
                                }
                            }
                            if (IsSubstringInEnding)
                            {
                                // End test compares the last parentValue.Length characters, e.g.
                                // "12AB" ends with "AB".
                                if (stringValue.Length < parentValue.Length || stringValue.Substring(stringValue.Length - parentValue.Length) != parentValue)
                                {
                                    if (isError) description += "; ";
                                    description += "значення повинно закінчуватися на \"" + parentValue + "\" (" + substringPosition + ")";
                                    isError = true;
                                }
                            }
                            if (FirstSubstringIndex >= 0)
                            {
                                // Needs at least FirstSubstringIndex plus reference length
                                // characters, e.g. index 3 with a reference of length 2 on a value
                                // of length 4 fails on length before Substring is called.
                                if (stringValue.Length < parentValue.Length + FirstSubstringIndex || stringValue.Substring(FirstSubstringIndex, parentValue.Length)
                                    != parentValue)
                                {
                                    if (isError) description += "; ";
                                    description += "значення починаючи з позиції " + FirstSubstringIndex + "повинно містити \"" + parentValue + "\" (" + substringPosition + ")";
                                    isError = true;
                                }

                            }

                            // Формируем строку с ошибкой, если это необходимо
                            if (isError)
                            {
                                // The message gets a closing period and one error is added per
                                // failing value.
                                description += ".";
                                AddError(listError, lineNumber, position, fullLine, subLine, description);
                            }
                        }
                    }
                }
            }
            // Always true; see the note on result above.
            return result;

        }

		/// <summary>
		/// Метод перевіряє зазначений екземпляр даних
		/// </summary>
		/// <param name="in4Data">Перевірюваний екземляр даних</param>
		/// <param name="listError">Список помилок</param>
		/// <returns>true, якщо файл даних не містить помилок, false - якщо містить помилки</returns>
		public override bool CheckIn4Data(In4Data in4Data, ListError listError)
		{
			// Stays true, because CheckIn4Value always returns true.
			bool result = true;
			if ((in4Data != null) && (listError != null))
			{
                // Список объектов, подчиненных текущему. Нужно проверить все.
				List<In4DataObject> listObjects = in4Data.GetListAllObjectsByName(ObjectName);
				// No objects of the rule's name means nothing to check.
				if ((listObjects != null) && (listObjects.Count > 0))
				{
					// Перебираємо всі об'єкти даного типу
					for (int objectCounter = 0; objectCounter < listObjects.Count; ++objectCounter)
					{
                        // Визначаємо, чи є в об'єкту атрибут
                        In4DataAttribute in4DataAttribute = listObjects[objectCounter].GetAttribute(AttributeName);

						// Both stay null when no matching ancestor or attribute is found, which
						// leaves no reference and skips the object.
						In4DataObject substringObject = null;
						In4DataAttribute substringAttribute = null;

						// Якщо перевіряємо в поточному, то береться поточний
                        substringObject = listObjects[objectCounter];
						// Walks from the checked object up through its parents to the first object
						// named SubstringObjectName; the checked object itself counts if its name
						// matches.
						while (substringObject != null && substringObject.Name != SubstringObjectName)
						{
							substringObject = substringObject.Parent;
						}

						// The reference attribute is read from the ancestor found, or from the
						// object itself if its name matches.
						if (substringObject != null)
						{
							substringAttribute = substringObject.GetAttribute(SubstringAttributeName);
						}

						In4Value substringInValue = null;
						// An empty reference attribute gives no reference value.
						if ((substringAttribute != null) && (!substringAttribute.IsEmpty()))
						{
                            if (SubstringFieldNumber >= 0)
							{
								List<In4DataField> listSubstringField = substringAttribute.GetAllFieldByNumber(SubstringFieldNumber);
								// Only the first field returned is read, and only when it is
								// non-empty.
								if ((listSubstringField != null) && (listSubstringField.Count > 0) && (!listSubstringField[0].IsEmpty()))
								{
									substringInValue = listSubstringField[0].In4Data;
                                }
                            }
                            else
							{
								// Without a field number the attribute's whole data is the
								// reference source.
								substringInValue = substringAttribute.In4Data;
                            }
                        }

                        // Знайшли точне значення, що потрапляє в результат або його частину
						string parentValue = null;

						// For multiple reference data only the first entry is used; a null first
						// entry gives no reference.
						if (substringInValue != null)
						{
							if (substringInValue.Multiple)
							{
                                if (substringInValue.ListMultipleValue != null && substringInValue.ListMultipleValue.Count > 0 && substringInValue.ListMultipleValue[0] != null)
                                {
                                    parentValue = substringInValue.ListMultipleValue[0].ToString();
                                }
                            }
                            else
							{
								if (substringInValue.Value != null)
								{
									parentValue = substringInValue.Value.ToString();
                                }
                            }
                        }

						// The target is checked only with a non-empty reference other than a lone
						// hyphen and a non-empty target attribute; otherwise the object adds no
						// error.
						if ((parentValue != null) && (parentValue.Length > 0) && (parentValue != "-") &&
							(in4DataAttribute != null) && (!in4DataAttribute.IsEmpty()))
						{
                            if (FieldNumber >= 0)
							{
								// Every non-empty field with this number is checked against the
								// same reference.
								List<In4DataField> listField = in4DataAttribute.GetAllFieldByNumber(FieldNumber);
								if (listField != null)
								{
									for (int counter = 0; counter < listField.Count; ++counter)
									{
                                        if ((listField[counter] != null) && (!listField[counter].IsEmpty()))
										{
											if (!CheckIn4Value(listField[counter].In4Data, parentValue, listError))
											{
												result = false;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
								// Without a field number the attribute's own data is checked.
								if (!CheckIn4Value(in4DataAttribute.In4Data, parentValue, listError))
								{
									result = false;
                                }
                            }
                        }
                    }
                } // if ((listObjects != null) && (listObjects.Count > 0))
            }
			// Always true; errors are only in listError.
			return result;
		}

        /// <summary>
        /// Выполнение обработки в модели непосредственно после загрузки ее в объекты
        /// </summary>
        /// <param name="in4Model">Модель</param>
        /// <param name="report">Протокол</param>
		public override bool PostLoading(In4Model in4Model, ref StringBuilder report)
		{
            // A null report gets a new StringBuilder; it is passed by ref so the caller receives
            // it.
            if (report == null)
                report = new StringBuilder();
            bool result = true;
            string preNameString = "";
            // The rule's Name prefixes each report line when set; otherwise the prefix is empty.
            if (Name != null && Name.Length > 0)
            {
                preNameString = Name;
            }
            // This rule's own checks run only if base.PostLoading succeeds; a base failure returns
            // false with whatever the base wrote.
            if (!base.PostLoading(in4Model, ref report))
            {
                result = false;
            }
            else
            {
                // Both the reference object name and the attribute name must be set before the
                // model is searched.
                if (SubstringObjectName != null && SubstringObjectName.Length > 0 && SubstringAttributeName != null && SubstringAttributeName.Length > 0)
                {
                    // The reference object must exist in the model's common object list.
                    In4ModelObject substrObjectModel = in4Model.GetObjectModel(SubstringObjectName);
                    if (substrObjectModel != null)
                    {
                        In4ModelAttribute substrAttrModel = substrObjectModel.GetAttribute(SubstringAttributeName);
                        if (substrAttrModel != null)
                        {
                            // The field is looked up only when SubstringFieldNumber is set.
                            if (SubstringFieldNumber >= 0)
                            {
                                // The reference field is checked only when SubstringFieldNumber is
                                // zero or more.
                                In4ModelField substrFieldModel = substrAttrModel.GetField(SubstringFieldNumber);
                                if (substrFieldModel == null)
                                {
                                    result = false;
                                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_in_object_1_in_attribute_2_field_numer_3_not_found, preNameString, SubstringObjectName, SubstringAttributeName, SubstringFieldNumber));
                                }
                            }
                        }
                        else
                        {
                            // Reference attribute missing from the object model.
                            result = false;
                            report.AppendLine(String.Format(Resource.RuleDescriptionError_0_in_object_1_attribute_2_not_found, preNameString, SubstringObjectName, SubstringAttributeName));
                        }
                    }
                    else
                    {
                        // Reference object missing from the model.
                        result = false;
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, preNameString, SubstringObjectName));
                    }
                }
                else
                {
                    result = false;
                    // With both names unset, only the missing-object message is written.
                    if (SubstringObjectName == null || SubstringObjectName.Length <= 0)
                    {
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_additional_object_name_not_set, preNameString));
                    }
                    else
                    {
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_additional_attribute_name_not_set, preNameString));
                    }
                }
            }
            return result;

		}
	}
}
