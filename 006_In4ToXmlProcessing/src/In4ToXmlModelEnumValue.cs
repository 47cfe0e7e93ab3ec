using System;
using System.Text;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.Serialization;

using XmlProcessing;

using IN4Processing;

namespace In4ToXmlProcessing
{
	/// <summary>
	/// Maps one enumerated source value, keyed by In4Value, to the XML text written for it.
	/// </summary>
	public class In4ToXmlModelEnumValue : In4ToXmlModelEntity
	{
		#region Поля

		private string _in4Value;
		private string _xmlValue;
		/// <summary>
		/// DefaultValue has no XmlElement attribute; XmlSerializer still handles it by its property
		/// name as an object.
		/// </summary>
		private Object _defaultValue;

		#endregion
	
		#region Конструктор

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public In4ToXmlModelEnumValue()
		{
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Ключ модели.
		/// </summary>
		public override object ID
		{
			get { return this.In4Value; }
		}

		/// <summary>
		/// Получение или установка значения In4.
		/// </summary>
		[XmlElement("In4Value")]
		public string In4Value
		{
			get { return this._in4Value; }
			set { this._in4Value = value; }
		}

		/// <summary>
		/// Получение или установка значения, которое устанавливается у xml-элемента по умолчанию.
		/// </summary>
		public Object DefaultValue
		{
			get { return this._defaultValue; }
			set { this._defaultValue = value; }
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

			//Если текущая сущность - значение атрибута
			if (this.ParentEntity is In4ToXmlModelComplexEntity)
			{
				//Если родительской сущностью является атрибут, то ищем для полученной модели соответствующее значение
				if (this.GetParentIn4ModelEntity() is In4ModelComplexEntity)
				{
					// In4Value must appear among the parent source model's enumerated values;
					// otherwise an error is reported.
					In4ModelEnumValue enumModel = ((In4ModelComplexEntity)this.GetParentIn4ModelEntity()).GetEnumValueByIn4Value(this.In4Value);
					if (enumModel != null)
						this.In4ModelEntity = enumModel;
					else
					{
						report.AppendLine(this.FullNameToObject + " :- Помилка опису параметрів конвертації In4 в Xml - значення '" + this.In4Value +
								"' не знайдено в списку можливих значень моделі " + ((In4ModelComplexEntity)this.GetParentIn4ModelEntity()).FullNameToObjectInGenitive);
						result = false;
					}
				}
			}

			//Выполняем процедуру загрузки родительской модели
			if (!base.PostLoading(ref report))
				result = false;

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
		/// <param name="in4DataEntity">In4 сущность данных.</param>
		/// <param name="in4DataValue">In4 значение атрибута.</param>
		/// <param name="xmlDocument">Xml документ.</param>
		/// <param name="baseElement">Текущий загрузочный Xml-элемент.</param>
		/// <returns>Возвращает результат обработки.</returns>
		public bool LoadToXmlDocument(In4DataEntity in4DataEntity, In4ModelEnumValue in4DataValue, XDocument xmlDocument, XElement baseElement)
		{
			//Если существую необходимые данные
			if (in4DataValue == null || (xmlDocument == null && baseElement == null))
				return false;

			// Common properties get XmlValue even when export is off, so they are always set
			// before the exit below.
			SetCommonXmlProperties(in4DataEntity, this.XmlValue);

			//Если выгрузка данных атрибута не выполняется, выходим из выгрузки
			if (!this.ConvertToXML)
				return true;

			bool result = true;

			//Получение xml-элемента для записи значения
			XElement eventElement = GetXElementForLoadIn4Data(in4DataValue.In4Value, xmlDocument, baseElement);

			//Если удалось получить xml-элемент для записи значений
			if (eventElement != null)
			{
				// XmlValue wins over DefaultValue; with both null the element keeps whatever text
				// it already has.
				if (this.XmlValue != null || this.DefaultValue != null)
				{
					//Выполняем установку значения для xml-элемента
					if (this.XmlValue != null)
						eventElement.Value = XmlValue;
					else
						eventElement.Value = this.DefaultValue.ToString();
				}
			}

			return result;
		}

		#endregion
	}
}
