/*
 * Describes one validation finding: its severity type, its category, a short and a full
 * description, and an example of a correct value. Display properties turn the type and category
 * enums into Ukrainian labels for table output. Source and Location are virtual and empty in the
 * base class, so overriding classes can supply them. Errors compare by Location, which decides
 * their order when a list of them is sorted.
 */
using System;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing
{
	public class Error : IComparable
	{
		private ErrorType _type;
		private ErrorCategory _category;
		private string _description;
		private string _fullDescription;
		private string _exampleOfFilling;

		public Error()
		{
			
		}

		public Error(ErrorType type, string description)
		{
			_type = type;
			_description = description;
		}

		public Error(ErrorType type, string description, string fullDescription)
		{
			_type = type;
			_description = description;
			_fullDescription = fullDescription;
		}

		public Error(ErrorType type, string description, string fullDescription, ErrorCategory category)
		{
			_type = type;
			_description = description;
			_fullDescription = fullDescription;
			_category = category;
		}
		/// <summary>
		/// Ошибка (для строки)
		/// </summary>
		/// <param name="type">Тип ошибки</param>
		/// <param name="description">Краткое описание ошибки</param>
		/// <param name="fullDescription">Полное описание ошибки</param>
		/// <param name="category">Категория ошибки</param>
		/// <param name="exampleOfFilling">Пример заполнения</param>
		public Error(ErrorType type, string description, string fullDescription, ErrorCategory category, string exampleOfFilling)
		{
			_type = type;
			_description = description;
			_fullDescription = fullDescription;
			_category = category;
			_exampleOfFilling = exampleOfFilling;
		}

		/// <summary>
		/// The raw enum is hidden from tables by its attribute flag; StrType shows the readable
		/// label in its place.
		/// </summary>
		[PropertyDescriptionAttribute("", "Тип", "Тип помилки", VisibleInTable = false)]
		public ErrorType Type
		{
			get { return _type; }
			set { this._type = value; }
		}

		[PropertyDescriptionAttribute("", "Тип", "Тип помилки")]
		[XmlIgnore()]
		public string StrType {
			get
			{
				// Any type other than Critical, Error or Warning, None included, falls to the
				// default information label.
				switch (_type)
				{
					case ErrorType.Critical:
						return " Критична помилка";
					case ErrorType.Error:
						return "Помилка";
					case ErrorType.Warning:
						return "Попередження";
					default:
						return "Інформація";
				}
			}
		}
		
		[PropertyDescriptionAttribute("", "Категорія", "Категорія помилки", VisibleInTable = false)]
		public ErrorCategory Category
		{
			get { return _category; }
			set { _category = value; }
		}

		[PropertyDescriptionAttribute("", "Категорія", "Категорія помилки")]
		public string StrCategory
		{
			get {
				// None and any category not listed here both map to an empty string.
				switch (_category)
				{
					case ErrorCategory.AreaError:
						return "Помилка площі";
					case ErrorCategory.AttributeError:
						return "Помилка значення";
					case ErrorCategory.CadastralNumberError:
						return "Помилка кадастрового номеру";
					case ErrorCategory.CoordinateError:
						return "Помилка координат";
					case ErrorCategory.CoordinateSystemError:
						return "Помилка координатної системи";
					case ErrorCategory.FormatError:
						return "Помилка формату";
					case ErrorCategory.FileStructureError:
						return "Помилка структури файлу";
					case ErrorCategory.GeometryError:
						return "Помилка геометрії";
					case ErrorCategory.MissingAttribute:
						return "Відсутнє значення";
					case ErrorCategory.MissingObject:
						return "Відсутній об'єкт";
					case ErrorCategory.None:
						return "";
					case ErrorCategory.PerimeterError:
						return "Помилка периметру";
					case ErrorCategory.ProgramExeption:
						return "Помилка програми";
					case ErrorCategory.TopologyError:
						return "Помилка топології";
					default:
						return "";
				}
			}
		}
		
		[PropertyDescriptionAttribute("", "Джерело", "Джерело помилки", VisibleInTable = false)]
		public virtual ErrorSource Source
		{
			// The base error has no source, and the setter discards the value, so assigning it on
			// a plain Error has no effect.
			get { return ErrorSource.None; }
			set {}
		}

		[PropertyDescriptionAttribute("", "Місцезнаходження", "Місцезнаходження помилки")]
		public virtual string Location
		{
			// Always empty in the base class, and input is discarded, so comparing two plain Error
			// objects returns 0.
			get { return ""; }
			set { }
		}
		
		[PropertyDescriptionAttribute("", "Опис", "Опис помилки")]
		public string Description
		{
			get { return this._description; }
			set { this._description = value; }
		}
		
		[PropertyDescriptionAttribute("", "Додатковий опис", "Додатковий опис помилки")]
		public string FullDescription
		{
			get { return this._fullDescription; }
			set { this._fullDescription = value; }
		}
		
		/// <summary>
		/// Пример заполнения значения атрибута
		/// </summary>
		[PropertyDescriptionAttribute("", "Приклад заповнення", "Приклад заповнення атрибуту")]
		public virtual string ExampleOfFilling
		{
      get { return _exampleOfFilling; }
			set { _exampleOfFilling = value; }
		}
		
		/// <summary>
		/// Сравниваем ошибки для сериализации
		/// </summary>
		/// <param name="obj">Ошибка с которой сравниваем</param>
		/// <returns>сериализация по умолчанию - по месту нахождения ошибки</returns>
		public virtual int CompareTo(object obj)
		{
			if (obj is Error)
			{
				Error err = (Error)obj;
				// Orders by culture-sensitive comparison of Location. A null own Location or a
				// non-Error argument counts as equal, while a null Location on the other error
				// makes this one compare greater.
				return Location == null ? 0 : Location.CompareTo(err.Location);
			}
			return 0;
		}
	}
}
