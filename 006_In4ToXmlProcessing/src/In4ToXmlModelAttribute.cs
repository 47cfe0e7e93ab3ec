using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.Serialization;

using XmlProcessing;

using IN4Processing;

namespace In4ToXmlProcessing
{
	/// <summary>
	/// Maps one source attribute onto XSD elements; keyed by Name, which must match an attribute of
	/// the parent object's source model for PostLoading to succeed.
	/// </summary>
	public class In4ToXmlModelAttribute : In4ToXmlModelComplexEntity
	{
		#region Поля

		/// <summary>
		/// -1 means no field controls the element count; any value &gt;= 0 is matched against field
		/// Number values in the attribute's data.
		/// </summary>
		private int _creatingPolygonFieldNumber = -1;

		private bool _required;
		private bool _isAttributeOfParentObject;
		private bool _isCreatePolygon;
		private string _xmlPathForPolygon;

		private List<In4ToXmlModelPredefinedValue> _listPredefinedValues;

		#endregion

		#region Конструктор

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public In4ToXmlModelAttribute()
		{
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Ключ модели.
		/// </summary>
		public override object ID
		{
			get { return this.Name; }
		}

		/// <summary>
		/// Признак, что атрибут является атрибутом родительского объекта.
		/// </summary>
		[XmlElement("IsAttributeOfParentObject")]
		public bool IsAttributeOfParentObject
		{
			get { return this._isAttributeOfParentObject; }
			set { this._isAttributeOfParentObject = value; }
		}

		/// <summary>
		/// Признак, что необходимо создать полигон.
		/// </summary>
		[XmlElement("IsCreatePolygon")]
		public bool IsCreatePolygon
		{
			get { return this._isCreatePolygon; }
			set { this._isCreatePolygon = value; }
		}

		/// <summary>
		/// Номер поля, которое отвечает за количество создаваемых полигонов.
		/// </summary>
		[XmlElement("CreatingPolygonFieldNumber")]
		public int CreatingPolygonFieldNumber
		{
			get { return this._creatingPolygonFieldNumber; }
			set { this._creatingPolygonFieldNumber = value; }
		}

		/// <summary>
		/// XPath для получения полигона геометрических данных.
		/// </summary>
		[XmlElement("XmlPathForPolygon")]
		public string XmlPathForPolygon
		{
			get { return this._xmlPathForPolygon; }
			set { this._xmlPathForPolygon = value; }
		}

		/// <summary>
		/// Обязательность заполнения атрибута.
		/// </summary>
		[XmlElement("Required")]
		public bool Required
		{
			get { return this._required; }
			set { this._required = value; }
		}

		/// <summary>
		/// Each predefined value is attached as a child entity in PostLoading, so entries must
		/// exist before that call.
		/// </summary>
		[XmlArray("ListPredefinedValues")]
		[XmlArrayItem("PredefinedValue")]
		public List<In4ToXmlModelPredefinedValue> ListPredefinedValues
		{
			get { return this._listPredefinedValues; }
			set { this._listPredefinedValues = value; }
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

			//Если текущая сущность - атрибут объекта
			if (this.ParentEntity is In4ToXmlModelObject)
			{
				//Если родительская модель - модель объекта, то ищем для полученной модели соответствующий атрибут
				if (this.ParentEntity.In4ModelEntity is In4ModelObject)
				{
					// Lookup is by Name; a missing attribute is reported but loading continues so
					// every mismatch lands in one report.
					In4ModelAttribute in4ModelAttribute = ((In4ModelObject)this.ParentEntity.In4ModelEntity).GetAttribute(this.Name);
					if (in4ModelAttribute != null)
						this.In4ModelEntity = in4ModelAttribute;
					else
					{
						report.AppendLine(this.FullNameToObject + " :- Помилка опису параметрів конвертації In4 в Xml - атрибут '" + this.Name +
							"' не знайдено в списку атрибутів моделі об'єкту '" + ((In4ModelObject)this.ParentEntity.In4ModelEntity).Name + "'.");
						result = false;
					}
				}

				//Выполняем процедуру загрузки родительской модели
				if (!base.PostLoading(ref report))
					result = false;
					
				//Обрабатываем модели предопределенных значений
				if (this.ListPredefinedValues != null)
				{
					// Predefined values are attached and post-loaded only when the parent is an
					// object model; under any other parent they are never linked.
					for (int i = 0; i < this.ListPredefinedValues.Count; i++)
					{
						AddChildEntity(this.ListPredefinedValues[i]);
						if (!this.ListPredefinedValues[i].PostLoading(ref report))
							result = false;
					}
				}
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

			//Если атрибут является атрибутом родительского объекта, то...
			if (this._isAttributeOfParentObject && this.ParentEntity is In4ToXmlModelObject &&
					((In4ToXmlModelObject)this.ParentEntity).Parent != null && ((In4ToXmlModelObject)this.ParentEntity).Parent.BaseXmlSchemaElement != null)
			{
				//... выполняем поиск xml элемента атрибута в родительских элементах
				if (!base.ConnectIn4ModelWithXmlSchema(xmlSchema, ((In4ToXmlModelObject)this.ParentEntity).Parent.BaseXmlSchemaElement, ref report))
					result = false;
			}
			else
			{
				//... иначе выполняем поиск xml элемента атрибута в текущем элементе
				if (!base.ConnectIn4ModelWithXmlSchema(xmlSchema, xmlSchemaElement, ref report))
					result = false;
			}

			//Выполняем загрузку параметров XSD для предопределенных значений
			if (this.ListPredefinedValues != null)
			{
				// Runs after the base call because predefined values resolve against this
				// attribute's BaseXmlSchemaElement, which that call sets.
				for (int i = 0; i < this.ListPredefinedValues.Count; i++)
				{
					if (!this.ListPredefinedValues[i].ConnectIn4ModelWithXmlSchema(xmlSchema, this.BaseXmlSchemaElement, ref report))
						result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Загрузка In4 атрибута в формат Xml.
		/// </summary>
		/// <param name="in4DataAttribute">In4 атрибут.</param>
		/// <param name="xmlDocument">Xml-документ.</param>
		/// <param name="baseElement">Текущий загрузочный Xml-элемент.</param>
		/// <returns>Возвращает результат обработки.</returns>
		public bool LoadToXmlDocument(In4DataAttribute in4DataAttribute, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading)
		{
			return LoadToXmlDocument(in4DataAttribute, xmlDocument, baseElement, ListForLastLoading, false);
		}

		public bool LoadToXmlDocument(In4DataAttribute in4DataAttribute, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading,
				bool ignoreSetLastOrder)
		{
			// A null attribute model or having neither document nor base element fails the load;
			// an empty or non-exported attribute instead returns true below.
			if (in4DataAttribute == null || in4DataAttribute.AttributeModel == null || (xmlDocument == null && baseElement == null))
				return false;

			//Если выгрузка данных атрибута не выполняется ИЛИ данные отсутствуют, 
			//то выполняем создание только общих свойств (для того чтобы они не создавались в других методах)
			if (!this.ConvertToXML || in4DataAttribute.IsEmpty())
			{
				// Common properties are still set here so other code does not create them again.
				SetCommonXmlProperties(in4DataAttribute, null);
				return true;
			}

			// Deferred attributes are queued and reported as success; the later pass must call
			// with ignoreSetLastOrder true or the item is queued again.
			if (this.SetLastOrder && ignoreSetLastOrder == false)
			{
				if (ListForLastLoading != null)
					ListForLastLoading.Add(new In4ToXmlDataItem(this, in4DataAttribute, baseElement));

				return true;
			}
				

			bool result = true;
			// Self-assignment with no effect on the data.
			if (in4DataAttribute.Name == "CM")
				in4DataAttribute.AttributeModel.Name = in4DataAttribute.AttributeModel.Name;
			
			//Если данные не являются множественными И номер создаваемого поля полигона ВЫКЛЮЧЕН И признак создания полигона ВЫКЛЮЧЕН
			if (!in4DataAttribute.In4Data.Multiple && this._creatingPolygonFieldNumber == -1 && !this.IsCreatePolygon)
			{
				//И список зависимых полей ПУСТОЙ ИЛИ список значений ПУСТОЙ
				if ((this.ListPredefinedValues == null || (this.ListPredefinedValues != null && this.ListPredefinedValues.Count == 0)) &&
						(in4DataAttribute.ListFieldData == null || (in4DataAttribute.ListFieldData != null && in4DataAttribute.ListFieldData.Count == 0)))
				{
					//И тип атрибута НЕ "зависимое поле"
					if (in4DataAttribute.AttributeModel.Type != In4AttributeType.Dependent)
					{
						//То выполняем непосредственную запись значения атрибута в Xml формат и завершаем обработку
						Object value = in4DataAttribute.In4Data.Value;
						XElement eventElement = GetXElementForLoadIn4Data(value, xmlDocument, baseElement);

						LoadIn4ValueToXElement(in4DataAttribute, value, xmlDocument, eventElement);

						return result;
					}
				}
			}
			//Иначе

			//Количество значений атрибута для записи в Xml формат
			//(Если данные не являются множественными, то количество равно 1, иначе - элементов в списке)
			int attributeValuesCount = 1;
			if (in4DataAttribute.In4Data.Multiple)
				attributeValuesCount = in4DataAttribute.In4Data.ListMultipleValue.Count;

			for (int i = 0; i < attributeValuesCount; i++)
			{
				//Выполняем копию данных в атрибуте In4 для независимой обработки при множественных данных
				Object currentValue = null;
				List<In4DataField> currentListFieldData = null;
				In4DataDependentField currentDependentFieldData = null;
				if (in4DataAttribute.In4Data.Multiple)
				{
					currentValue = in4DataAttribute.In4Data.ListMultipleValue[i];
					// Per-value field and dependent-field lists may be shorter than the value
					// list; missing entries stay null instead of throwing.
					if (in4DataAttribute.ListMultipleFieldData != null && i < in4DataAttribute.ListMultipleFieldData.Count)
						currentListFieldData = in4DataAttribute.ListMultipleFieldData[i];
					if (in4DataAttribute.ListMultipleDependentFieldData != null && i < in4DataAttribute.ListMultipleDependentFieldData.Count)
						currentDependentFieldData = in4DataAttribute.ListMultipleDependentFieldData[i];
				}
				else
				{
					currentValue = in4DataAttribute.In4Data.Value;
					currentListFieldData = in4DataAttribute.ListFieldData;
					currentDependentFieldData = in4DataAttribute.DependentFieldData;
				}

				//Если значение существует и его значение НЕ равно прочерку (устаревший способ)
				if (currentValue != null && currentValue.ToString() != "-")
				{
					XElement eventElement = null;//Элемент, в который будет выпоняться запись значения атрибута In4 в Xml формат

					List<XElement> ListEventElement = new List<XElement>();

					In4ToXmlModelObject in4ToXmlModelObject = GetIn4ToXmlModelObject();

					int ListEventElementCount = 1;

					// Count comes from the multiple values of the field whose Number equals
					// _creatingPolygonFieldNumber; with 3 such values, 3 target elements are
					// prepared. If that field is single-valued or empty, the count stays 1.
					if (_creatingPolygonFieldNumber >= 0 && currentListFieldData != null)
					{
						for (int m = 0; m < currentListFieldData.Count; m++)
						{
							if (currentListFieldData[m] != null)
								if (currentListFieldData[m].Number != null)
									if (currentListFieldData[m].Number != null)
										if (currentListFieldData[m].Number.Value == _creatingPolygonFieldNumber)
										{
											if(currentListFieldData[m].In4Data != null &&
												currentListFieldData[m].In4Data.Multiple &&
												currentListFieldData[m].In4Data.ListMultipleValue != null &&
												currentListFieldData[m].In4Data.ListMultipleValue.Count > 0)
											{
												ListEventElementCount = currentListFieldData[m].In4Data.ListMultipleValue.Count;
												break;
											}
											else
												break;									
										}

						}

					}

					// With a count above 1 but non-multiple data, the same index-free lookup
					// repeats; duplicates depend on GetXElementForLoadIn4Data.
					for (int ListEventElementIndex = 0; ListEventElementIndex < ListEventElementCount; ListEventElementIndex++)
					{
						//Если текущий атрибут является атрибутом родительского объекта
						if (this.IsAttributeOfParentObject)
						{
							//Выполняем получение Xml-элемента из In4-элемента родительского атрибута, в который будет выгружаться значения данного атрибута
							//(Если данные были множественными, то учитывается номер текущей обрабатываемой итерации цикла)
							In4DataObject parentObjectData = in4DataAttribute.ParentObjectData;
							if (parentObjectData != null && parentObjectData.Parent != null && parentObjectData.Parent.Tag is XElement)
							{
								if (in4DataAttribute.In4Data.Multiple)
									eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, (XElement)parentObjectData.Parent.Tag, i);
								else
									eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, (XElement)parentObjectData.Parent.Tag);
							}
						}
						else if (in4DataAttribute.In4Data.Multiple)
						{
							eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, baseElement, i);
							// Element taken by index loses its BlankElement mark so it counts as
							// filled.
							if (eventElement != null && eventElement.Annotations<BlankElement>().Count() > 0)
							{
								eventElement.RemoveAnnotations<BlankElement>();
							}
						}
						else//Иначе, непосредственная запись значения In4 элемента в Xml формат
							eventElement = GetXElementForLoadIn4Data(currentValue, xmlDocument, baseElement);

						// Null elements are dropped, so ListEventElement may hold fewer items than
						// ListEventElementCount.
						if (eventElement != null)
							ListEventElement.Add(eventElement);
					}


					// Every collected element gets the polygon, predefined values, fields or
					// direct value in turn.
					for (int ListEventElementIndex = 0; ListEventElementIndex < ListEventElement.Count; ListEventElementIndex++)
					{

						eventElement = ListEventElement[ListEventElementIndex];

						//Создание полигона из геометрических данных атрибута.
						if (this.IsCreatePolygon)
							if (in4ToXmlModelObject != null)
								if (!in4ToXmlModelObject.LoadPolygonToXmlDocument(in4DataAttribute.ParentObjectData, xmlDocument, eventElement, this.XmlPathForPolygon,
										this.BaseXmlSchemaElement))
									result = false;

						//Если присутсвуют модели предопределенных значений
						if (this.ListPredefinedValues != null && this.ListPredefinedValues.Count > 0)
						{
							//Выполняем обработку каждой модель
							for (int k = 0; k < this.ListPredefinedValues.Count; k++)
							{
								//Передаем атрибут, xml-документ и eventElement для создания предопределнного элемента
								if (!this.ListPredefinedValues[k].LoadToXmlDocument(in4DataAttribute, xmlDocument, eventElement))
									result = false;
							}
						}
						//Иначе если присутсвуют зависимые поля
						else if (currentListFieldData != null && currentListFieldData.Count > 0)
						{
							//Выполняем обработку каждого элемента данных
							for (int j = 0; j < currentListFieldData.Count; j++)
							{
								if (currentListFieldData[j] != null && currentListFieldData[j].Number != null)
								{
									List<In4ToXmlModelField> listField = this.GetListField(currentListFieldData[j].Number.Value);
									if (listField != null)
									{
										for (int jj = 0; jj < listField.Count; jj++)
										{
											In4ToXmlModelField field = listField[jj];
											if (field != null)
											{
												In4Value value = currentListFieldData[j].In4Data;
												In4DataDependentField dependentValue = currentListFieldData[j].DependentFieldData;
												List<In4DataField> dependentListFieldData = currentListFieldData[j].ListFieldData;

												// For element k of several, the field's multiple
												// values are temporarily replaced with value k (and
												// its k-th sub-data) so each element gets its own
												// slice.
												if (this._creatingPolygonFieldNumber >= 0 && ListEventElement.Count > 1)
													if (currentListFieldData[j].In4Data != null &&
															currentListFieldData[j].In4Data.Multiple &&
															currentListFieldData[j].In4Data.ListMultipleValue != null &&
															ListEventElementIndex < currentListFieldData[j].In4Data.ListMultipleValue.Count)
													{
														currentListFieldData[j].In4Data = new In4Value();
														currentListFieldData[j].In4Data.LineInFile = value.LineInFile;
														currentListFieldData[j].In4Data.LineNumber = value.LineNumber;
														currentListFieldData[j].In4Data.Position = value.Position;
														currentListFieldData[j].In4Data.Value = value.ListMultipleValue[ListEventElementIndex];

														if (currentListFieldData[j].ListMultipleDependentFieldData != null &&
																	ListEventElementIndex < currentListFieldData[j].ListMultipleDependentFieldData.Count)
														{
															currentListFieldData[j].DependentFieldData = currentListFieldData[j].ListMultipleDependentFieldData[ListEventElementIndex];
														}

														if (currentListFieldData[j].ListMultipleFieldData != null && ListEventElementIndex < currentListFieldData[j].ListMultipleFieldData.Count)
														{
															currentListFieldData[j].ListFieldData = currentListFieldData[j].ListMultipleFieldData[ListEventElementIndex];
														}
													}


												if (!field.LoadToXmlDocument(currentListFieldData[j], xmlDocument, eventElement, ListForLastLoading))
													result = false;

												// Originals are restored after each call, because
												// the same field data is reused for the next element
												// and next model field.
												currentListFieldData[j].In4Data = value;
												currentListFieldData[j].DependentFieldData = dependentValue;
												currentListFieldData[j].ListFieldData = dependentListFieldData;
												
											}
										}
									}
								}
							}
						}
						//Если тип атрибута - зависимое поле, то выполняем обработку такого поля.
						else if (((In4ModelComplexEntity)in4DataAttribute.AttributeModel).Type == In4AttributeType.Dependent)
						{
							// A dependent field without a Number, or without a matching model, is
							// silently skipped.
							if (currentDependentFieldData != null && currentDependentFieldData.Number != null)
							{
								//Выполняем поиск модели зависимого поля.
								In4ToXmlModelDependentField dependentField = this.GetDependentField(currentDependentFieldData.Number.Value);
								if (dependentField != null)
									if (!dependentField.LoadToXmlDocument(currentDependentFieldData, xmlDocument, eventElement, ListForLastLoading))
										result = false;
							}
						}
						else//Иначе непосредственная запись значения
							LoadIn4ValueToXElement(in4DataAttribute, currentValue, xmlDocument, eventElement);
					}
				}
			}

			return result;
		}

		#endregion
	}
}
