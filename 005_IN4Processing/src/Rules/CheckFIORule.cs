/*
 * Checks that a full-name value (surname, given name and patronymic) is written as exactly three
 * parts. CheckIn4Data finds each object named ObjectName and hands its non-empty attribute, its
 * numbered fields or its dependent field data to CheckIn4Value. CheckIn4Value splits each entry on
 * spaces and dots and adds an error when the part count isn't three, the surname is one character
 * or shorter, a part does not begin with an upper-case letter, or, with IsFullFIO, the given name
 * or patronymic is an initial.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
	/// <summary>
	/// Правило для контроля формирования ФИО
	/// </summary>
	public class CheckFIORule : In4Rule
	{
        /// <summary>
        /// Конструктор
        /// </summary>
        public CheckFIORule()
        {
            // Errors from this rule carry the None category unless a rule definition sets its own.
            ErrCategory = ErrorCategory.None;
            // With IsFullFIO false, given name and patronymic may be single-letter initials.
            IsFullFIO = false;
        }

        /// <summary>
        /// Ознака того, що ПІП мають бути задані ПОВНІСТЮ (без скорочень та ініціалів)
        /// </summary>
        [XmlElement("IsFullFIO")]
        public bool IsFullFIO
        {
            get;
            set;
        }

        /// <summary>
        /// Контрольний метод для правила.
        /// </summary>
        /// <param name="in4DataEntity">Перевіряюче значення</param>
        /// <param name="listError">Список помилок</param>
        public bool CheckIn4Value(In4DataEntity in4DataEntity, ListError listError)
        {
            // Never set to false, so this method always returns true; problems appear only in
            // listError.
            bool result = true;
            // When Condition applies to the whole entity and rejects it at -1, nothing is checked;
            // in the index-restricted mode it is tested per entry below instead.
            if ((Condition != null) && (!Condition.CheckOnlyMultipleIndex) && (!Condition.IsConditionOK(in4DataEntity, -1)))
            {
                return result;
            }
            In4Value in4Value = null;
            if (in4DataEntity != null)
            {
                in4Value = in4DataEntity.In4Data;
            }
            
            // Nothing is checked without data or an error list.
            if (in4Value != null && listError != null)
            {
                int lineNumber = 0;
                int position = 0;
                string fullLine = "";
                string subLine = "";
                string description = "";

                lineNumber = in4Value.LineNumber;
                position = in4Value.Position;
                fullLine = in4Value.LineInFile;
                // One pass for a single value, one per entry of ListMultipleValue for a multiple
                // value.
                int valueNumber = 1;

                if (in4Value.Multiple)
                {
                    valueNumber = in4Value.ListMultipleValue.Count;
                }

                for (int value = 0; value < valueNumber; ++value)
                {
                    if (Condition == null || !Condition.CheckOnlyMultipleIndex || Condition.IsConditionOK(in4DataEntity, value))
                    {
                        object valueObject = null;

                        if (in4Value.Multiple)
                        {
                            valueObject = in4Value.ListMultipleValue[value];
                            // A multiple entry uses its own position and text for the error.
                            position = in4Value.ListMultiplePosition[value];
                            subLine = in4Value.GetMultipleStringValue(value);
                        }
                        else
                        {
                            // A single value keeps the entity's position, and subLine stays empty.
                            valueObject = in4Value.Value;
                        }

                        if (valueObject != null)
                        {
                            string stringObject = valueObject.ToString();
                            // Enum values are checked by their In4Value text and dictionary items
                            // by their Key instead of ToString.
                            if (valueObject is In4ModelEnumValue)
                            {
                                stringObject = ((In4ModelEnumValue)valueObject).In4Value;
                            }
                            if (valueObject is In4DictionaryItem)
                            {
                                stringObject = ((In4DictionaryItem)valueObject).Key;
                            }
                            // Surrounding spaces are trimmed first; an empty result or a lone
                            // hyphen is skipped without error.
                            stringObject = stringObject.Trim();

                            if (stringObject.Length > 0 && stringObject != "-")
                            {
                                bool isError = false;
                                // Spaces and dots both separate parts and empty pieces are
                                // dropped, so "Abc D. E." gives three parts: Abc, D, E.
                                string[] fioParts = stringObject.Split(" .".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                if (fioParts.Length == 3)
                                {
                                    // The order of the tests decides the message: a short surname
                                    // first, then initials when IsFullFIO is set, then
                                    // capitalisation.
                                    if (fioParts[0].Length <= 1 || (IsFullFIO && (fioParts[1].Length <= 1 || fioParts[2].Length <= 1)) || !char.IsUpper(fioParts[0][0]) || !char.IsUpper(fioParts[1][0]) || !char.IsUpper(fioParts[2][0]))
                                    {
                                        isError = true;
                                        if (fioParts[0].Length <= 1)
                                        {
                                            description = "Прізвище не задано коректно.";
                                        }
                                        else if (IsFullFIO && (fioParts[1].Length <= 1 || fioParts[2].Length <= 1))
                                        {
                                            description = "Ім’я та/або по батькові повинні записуватись повністю без скорочень.";
                                        }
                                        else
                                        {
                                            description = "Прізвище, ім’я та/або по батькові пишуться з великої літери.";
                                        }
                                    }
                                }
                                else
                                {
                                    // Any count other than three, e.g. two parts with no
                                    // patronymic, gets the general message.
                                    isError = true;
                                    description = "Прізвище, ім’я та по батькові не задані коректно.";
                                }
                                if (isError)
                                {
                                    // One error per failing entry.
                                    AddError(listError, lineNumber, position, fullLine, subLine, description);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Метод перевіряє зазначений екземпляр даних
		/// </summary>
		/// <param name="in4Data">Перевірюваний екземляр даних</param>
		/// <param name="listError">Список помилок</param>
		public override bool CheckIn4Data(In4Data in4Data, ListError listError)
		{
			bool result = true;
			if ((in4Data != null) && (listError != null))
			{
				// Every object with the rule's name is checked; none found means no errors.
				List<In4DataObject> listObjects = in4Data.GetListAllObjectsByName(ObjectName);
				if ((listObjects != null) && (listObjects.Count > 0))
				{
					for (int objectCounter = 0; objectCounter < listObjects.Count; ++objectCounter)
					{
						In4DataAttribute in4DataAttribute = listObjects[objectCounter].GetAttribute(AttributeName);

                        if (in4DataAttribute != null && !in4DataAttribute.IsEmpty())
						{
                            // With a field number, each non-empty field of that number is checked
                            // separately.
                            if (FieldNumber >= 0)
							{
								List<In4DataField> listField = in4DataAttribute.GetAllFieldByNumber(FieldNumber);
								if (listField != null)
								{
									for (int fieldCounter = 0; fieldCounter < listField.Count; ++fieldCounter)
									{
                                        if (listField[fieldCounter] != null && !listField[fieldCounter].IsEmpty())
										{
                                            if (!CheckIn4Value(listField[fieldCounter], listError))
											{
												result = false;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // ФІП задано повністю в одному полі
								if (IsAttributeDependent)
								{
									// Dependent attributes are checked through their single
									// dependent set, or else through each set in the list.
									if (in4DataAttribute.DependentFieldData != null)
									{
										if (!CheckIn4Value(in4DataAttribute.DependentFieldData, listError))
										{
											result = false;
                                        }
                                    }
									else
									{
										if (in4DataAttribute.ListMultipleDependentFieldData != null)
										{
											for (int i = 0; i < in4DataAttribute.ListMultipleDependentFieldData.Count; ++i)
											{
												if (!CheckIn4Value(in4DataAttribute.ListMultipleDependentFieldData[i], listError))
												{
													result = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
								{
									// A plain attribute is checked as a whole value.
									if (!CheckIn4Value(in4DataAttribute, listError))
									{
										result = false;
                                    }
                                }
                            }
						}
					}
				}
			}
			// Always true, since CheckIn4Value always returns true.
			return result;
        }
	}
}
