using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Reflection;
using System.Xml.Serialization;

using XmlProcessing;

using IN4Processing;

namespace In4ToXmlProcessing
{
	/// <summary>
	/// Maps a numbered dependent field of the source model; ID is Number, which must exist among
	/// the parent source model's dependent fields.
	/// </summary>
	public class In4ToXmlModelDependentField : In4ToXmlModelComplexEntity
	{
		#region Поля

		/// <summary>
		/// -1 marks each numeric setting as unset.
		/// </summary>
		private int _number = -1;
		private string _attributeName;
		private int _numberField = -1;
		private int _valueLength = -1;
		private List<string> _valueForCheck;
		public string _programmCheckByValue;

		#endregion

		#region Конструктор

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public In4ToXmlModelDependentField()
		{
			//Встановлення розділювача між значеннями ознак по замовченню
			this.CompositeDelimiter = " ";
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Ключ модели.
		/// </summary>
		public override object ID
		{
			get { return this.Number; }
		}

		/// <summary>
		/// Получение или установка номера зависимого поля In4.
		/// </summary>
		[XmlElement("Number")]
		public int Number
		{
			get { return this._number; }
			set { this._number = value; }
		}

		/// <summary>
		/// Получение или установка имени атрибута In4.
		/// </summary>
		[XmlElement("AttributeName")]
		public string AttributeName
		{
			get { return this._attributeName; }
			set { this._attributeName = value; }
		}

		/// <summary>
		/// Получение или установка номера поля зависимого атрибута In4.
		/// </summary>
		[XmlElement("NumberField")]
		public int NumberField
		{
			get { return this._numberField; }
			set { this._numberField = value; }
		}

		/// <summary>
		/// Получение или установка необходимой длины значения зависимого атрибута In4.
		/// </summary>
		[XmlElement("ValueLength")]
		public int ValueLength
		{
			get { return this._valueLength; }
			set { this._valueLength = value; }
		}

		/// <summary>
		/// Получение или установка допустимых значений зависимого атрибута In4.
		/// </summary>
		[XmlElement("ValueForCheck")]
		public List<string> ValueForCheck
		{
			get { return this._valueForCheck; }
			set { this._valueForCheck = value; }
		}

		[XmlElement("ProgrammCheckByValue")]
		public string ProgrammCheckByValue
		{
			get { return this._programmCheckByValue; }
			set { this._programmCheckByValue = value; }
		}

		#endregion

		#region Методы

		/// <summary>
		/// Обработка загруженной модели.
		/// </summary>
		/// <param name="report">Отчет об обработке.</param>
		/// <returns>Возвращает результат выполнения.</returns>
		public bool PostLoading(ref StringBuilder report)
		{
			bool result = true;

			//Если отчет не создан, создаем его.
			if (report == null)
				report = new StringBuilder();

			//Если текущая сущность - навение ознаки
			if (this.ParentEntity is In4ToXmlModelComplexEntity)
			{
				//Если родительской модели родительского объекта - модель объекта, то ищем для полученной модели соответствующий атрибут
				if (this.GetParentIn4ModelEntity() is In4ModelComplexEntity)
				{
					// The lookup uses the parent's source model; a missing number is reported and
					// loading continues.
					In4ModelDependentField dependentField = ((In4ModelComplexEntity)this.GetParentIn4ModelEntity()).GetDependentField(this.Number);
					if (dependentField != null)
						this.In4ModelEntity = dependentField;
					else
					{
						report.AppendLine(this.FullNameToObject + " :- Помилка опису параметрів конвертації In4 в Xml - залежного поля з номером " +
								this.Number + " не знайдено в списку залежних полів моделі " + ((In4ModelComplexEntity)this.GetParentIn4ModelEntity()).FullNameToObjectInGenitive);
						result = false;
					}
				}

				//Выполняем процедуру загрузки родительской модели
				if (!base.PostLoading(ref report))
					result = false;
			}

			return result;
		}

		/// <summary>
		/// Установка соответствия между моделью In4 и XSD схемой формата Xml.
		/// </summary>
		/// <param name="xmlSchema">Описание XSD схемы, в которой может содержаться описание данного элемента.</param>
		/// <param name="xmlSchemaElement">Описание базового элемента.</param>
		/// <param name="report">Отчет об обработке.</param>
		/// <returns>Возвращает результат обработки.</returns>
		public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, XmlSchemaElement xmlSchemaElement, ref StringBuilder report)
		{
			bool result = true;

			//Выполняем поиск xml элемента атрибута в текущем элементе
			if (!base.ConnectIn4ModelWithXmlSchema(xmlSchema, xmlSchemaElement, ref report))
				result = false;

			return result;
		}

		/// <summary>
		/// Загрузка In4 значения в формат Xml.
		/// </summary>
		/// <param name="in4DataDependentField">Данные зависимого поля In4.</param>
		/// <param name="xmlDocument">Xml документ.</param>
		/// <param name="baseElement">Текущий загрузочный Xml-элемент.</param>
		/// <returns>Возвращает результат обработки.</returns>
		public bool LoadToXmlDocument(In4DataDependentField in4DataDependentField, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading)
		{
			return LoadToXmlDocument(in4DataDependentField, xmlDocument, baseElement, ListForLastLoading, false);
		}

		public bool LoadToXmlDocument(In4DataDependentField in4DataDependentField, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading,
			bool ignoreSetLastOrder)
		{
			// Null data or model, or no document and no base element, is a failure; empty or
			// non-exported data returns true.
			if (in4DataDependentField == null || in4DataDependentField.DependentFieldModel == null || (xmlDocument == null && baseElement == null))
				return false;

			//Если выгрузка данных атрибута не выполняется ИЛИ данные отсутствуют, выходим из выгрузки
			if (!this.ConvertToXML || in4DataDependentField.IsEmpty())
				return true;

			bool result = true;

			// Deferred fields are queued for a later pass, which must pass ignoreSetLastOrder true
			// to write them.
			if (this.SetLastOrder && ignoreSetLastOrder == false)
			{
				if (ListForLastLoading != null)
					ListForLastLoading.Add(new In4ToXmlDataItem(this, in4DataDependentField, baseElement));

				return true;
			}

			//Количество значений атрибута для записи в Xml формат
			//(Если данные не являются множественными, то количество равно 1, иначе - элементов в списке)
			int attributeValuesCount = 1;
			// Multiple values must be a List<Object>; each value is written to its own element
			// chosen by index.
			if (in4DataDependentField.In4Data.Multiple)
				attributeValuesCount = in4DataDependentField.In4Data.ListMultipleValue.Count;

			for (int valueIndex = 0; valueIndex < attributeValuesCount; valueIndex++)
			{
				Object currentValue = null;
				List<In4DataField> currentListFieldData = null;
				In4DataDependentField currentDependentFieldData = null;
				if (in4DataDependentField.In4Data.Multiple)
				{
					currentValue = in4DataDependentField.In4Data.ListMultipleValue[valueIndex];

					if (in4DataDependentField.ListMultipleFieldData != null && valueIndex < in4DataDependentField.ListMultipleFieldData.Count)
						currentListFieldData = in4DataDependentField.ListMultipleFieldData[valueIndex];

					if (in4DataDependentField.ListMultipleDependentFieldData != null && valueIndex < in4DataDependentField.ListMultipleDependentFieldData.Count)
						currentDependentFieldData = in4DataDependentField.ListMultipleDependentFieldData[valueIndex];
				}
				else
				{
					currentValue = in4DataDependentField.In4Data.Value;
					currentListFieldData = in4DataDependentField.ListFieldData;
					currentDependentFieldData = in4DataDependentField.DependentFieldData;
				}

				//Если значение существует и его значение НЕ равно прочерку (устаревший способ)
				if (currentValue != null && currentValue.ToString() != "-")
				{
					//Выполняем обработку значения атрибута In4 для записи в Xml формат
					XElement eventElement = null;
					if (in4DataDependentField.In4Data.Multiple)
						eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, baseElement, valueIndex);
					else
						eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, baseElement);

					//Если получен Xml-элемент для записи значения атрибута
					if (eventElement != null)
					{
						//Если список полей для атрибута не является пустым, необходимо выполнить выгрузку значений иначе выгружаем непосредственное значение
						if (currentListFieldData != null && currentListFieldData.Count > 0)
						{
							//Выполняем обработку каждого элемента данных
							for (int j = 0; j < currentListFieldData.Count; j++)
							{
								if (currentListFieldData[j] != null && currentListFieldData[j].Number != null)
								{
									//Выполняем поиск модели элемента данных
									In4ToXmlModelField field = this.GetField(currentListFieldData[j].Number.Value);
									if (field != null)
										if (!field.LoadToXmlDocument(currentListFieldData[j], xmlDocument, eventElement, ListForLastLoading))
											result = false;
								}
							}
						}
						//Иначе если тип атрибута - зависимое поле, то выполняем обработку такого поля.
						else if (((In4ModelComplexEntity)in4DataDependentField.DependentFieldModel).Type == In4AttributeType.Dependent)
						{
							if ((currentDependentFieldData != null) && (currentDependentFieldData.Number != null))
							{
								//Выполняем поиск модели зависимого поля.
								In4ToXmlModelDependentField dependentField = this.GetDependentField(currentDependentFieldData.Number.Value);
								// The nested call's result is ignored, so its failures do not turn
								// this method's result false.
								if (dependentField != null)
									dependentField.LoadToXmlDocument(currentDependentFieldData, xmlDocument, eventElement, ListForLastLoading);
							}
						}
						else//Иначе непосредственная запись значения
							LoadIn4ValueToXElement(in4DataDependentField, currentValue, xmlDocument, eventElement);
					}
				}
			}

			return result;
		}

		#endregion
	}
}
