namespace RALTAZO.DataProcessing
{
    using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Text;
	using System.Xml.Serialization;

    /// <summary>
    /// Общий класс, необходимый для хранения информации об объекте документа.
    /// Предназначен для сериализации, что бы не возникало проблем с информацией, которая находится в области System.Reflection.
    /// </summary>
    public class PropertyDescriptionHelper
    {
        /// <summary>
        /// Класс, для хранения информации о типе.
        /// </summary>
        internal class PropertyDescriptionContainer
        {
            private TypeDescription _typeDescription = null;

            /// <summary>
            /// Описание типа.
            /// </summary>
            public TypeDescription TypeDescription
            {
                get { return _typeDescription; }
                set { _typeDescription = value; }
            }

            private Type _type = null;

            /// <summary>
            /// Тип.
            /// </summary>
            public Type Type
            {
                get { return _type; }
            }

			/// <summary>
			/// Конструктор
			/// </summary>
			/// <param name="type">Тип объекта, описание которого нужно считать.</param>
			internal PropertyDescriptionContainer(Type type)
            {
				_type = type;

				// A null type leaves TypeDescription null. GetTypeDescription then caches this
				// container and returns null for it.
				if (type == null)
					return;

				_typeDescription = null;
					
                // Only the first TypeDescriptionAttribute counts. The attribute's description is
                // copied so that the per-type list set below never alters the attribute instance.
                Attribute[] attrs = Attribute.GetCustomAttributes(type);
                foreach (Attribute attr in attrs)
                {
                    if (attr is TypeDescriptionAttribute)
                    {
						_typeDescription = new TypeDescription(((TypeDescriptionAttribute)attr).TypeDescription);
						break;
					}
				}

				if (_typeDescription == null)
				{
					// Types without the attribute fall back to namespace as category and type name
					// as name.
					_typeDescription = new TypeDescription(type.Namespace, null, type.Name);
				}

				List<PropertyDescription> list = new List<PropertyDescription>();
				_typeDescription.ListProperties = list;
				_typeDescription.TypeInfo = type;

				// Описание свойств
				PropertyInfo[] pinfos = _type.GetProperties();
				// Category numbers count changes between neighbouring members, not distinct names.
				// Properties and then fields are scanned in reflection order. For example,
				// categories A, B, A get numbers 1, 2, 3, so the same name can end up with several
				// numbers.
				int iCategory = 0;
				string strCategory = "";
				foreach (PropertyInfo pinfo in pinfos)
				{
					Attribute[] pattrs = Attribute.GetCustomAttributes(pinfo);
					List<ValueDescription> ldv = null;
					PropertyDescription pd = null;
					foreach (Attribute attr in pattrs)
					{
						if (attr is ValueDescriptionAttribute)
						{
							ValueDescription dv = new ValueDescription(((ValueDescriptionAttribute)attr).ValueDescription);
							if (ldv == null)
								ldv = new List<ValueDescription>();
							ldv.Add(dv);
						}

						// A member is described only if it has PropertyDescriptionAttribute.
						// ValueDescription attributes on an undescribed member are gathered and
						// then dropped.
						if (attr is PropertyDescriptionAttribute)
						{
							pd = new PropertyDescription(((PropertyDescriptionAttribute)attr).PropertyDescription);
							pd.PropertyInfo = pinfo;
						}
					}

					if (pd != null)
					{
						list.Add(pd);

						if (strCategory != pd.Category)
						{
							strCategory = pd.Category;
							iCategory++;
						}

						pd.CategoryNumber = iCategory;

						if (ldv != null && ldv.Count > 0)
						{
							// Possible values are sorted by their integer conversion through
							// ValueDescription.CompareTo. An empty list stays null rather than
							// being assigned.
							ldv.Sort();
							pd.ListPossibleValues = ldv;
						}
					}
				}

				// Описание переменных
				FieldInfo[] pfields = _type.GetFields();
				foreach (FieldInfo pfield in pfields)
				{
					Attribute[] pattrs = Attribute.GetCustomAttributes(pfield);
					List<ValueDescription> ldv = null;
					PropertyDescription pd = null;
					foreach (Attribute attr in pattrs)
					{
						if (attr is ValueDescriptionAttribute)
						{
							ValueDescription dv = new ValueDescription(((ValueDescriptionAttribute)attr).ValueDescription);
							if (ldv == null)
								ldv = new List<ValueDescription>();
							ldv.Add(dv);
						}

						if (attr is PropertyDescriptionAttribute)
						{
							pd = new PropertyDescription(((PropertyDescriptionAttribute)attr).PropertyDescription);
							pd.FieldInfo = pfield;
						}
					}

					if (pd != null)
					{
						list.Add(pd);

						if (strCategory != pd.Category)
						{
							strCategory = pd.Category;
							iCategory++;
						}

						pd.CategoryNumber = iCategory;

						if (ldv != null && ldv.Count > 0)
						{
							ldv.Sort();
							pd.ListPossibleValues = ldv;
						}
					}
				}
            }
    }

		/// <summary>
		/// Таблица классов, описаний типов значений.
		/// </summary>
		private static readonly Dictionary<Type, PropertyDescriptionContainer> containers = new Dictionary<Type, PropertyDescriptionContainer>();

        /// <summary>
        /// Устанавливает описание типа в некоторое свойство. Для сериализации описания типов в экземпляре объекта, который содержит свойства.
        /// </summary>
        /// <param name="obj">Некоторый экземпляр объекта.</param>
        /// <param name="typeDescription">Описание типа.</param>
        public static void SetTypeDescription(object obj, TypeDescription typeDescription)
        {
            // Does nothing unless there is an object and a description with at least one member.
            // An empty list is a no-op, not an error.
            if (obj != null && typeDescription != null && typeDescription.ListProperties != null && typeDescription.ListProperties.Count > 0)
            {
				List<PropertyDescription> list = typeDescription.ListProperties;
                for (int i = 0; i < list.Count; i++)
                {
                    // Each member is set independently. One failure does not stop the others, and
                    // there is no report of which ones failed.
                    try
                    {
                        if (list[i].PropertyInfo != null)
                        {
							object objValue = list[i].Value;
							// A null Value is set as is, without any conversion.
							if (objValue != null && list[i].PropertyInfo.PropertyType != list[i].Value.GetType())
							{
								// Convert.ChangeType handles IConvertible types only, for example
								// double 3.0 to int 3. Enums and other non-convertible targets
								// fail and are skipped silently.
								objValue = Convert.ChangeType(list[i].Value, list[i].PropertyInfo.PropertyType);
							}
							list[i].PropertyInfo.SetValue(obj, objValue, null);
						}
                        else if (list[i].FieldInfo != null)
                        {
							object objValue = list[i].Value;
							if (objValue != null && list[i].FieldInfo.FieldType != list[i].Value.GetType())
							{
								objValue = Convert.ChangeType(list[i].Value, list[i].FieldInfo.FieldType);
							}
							list[i].FieldInfo.SetValue(obj, objValue);
						}
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает описание типа данных. Для сериализации описания типов в экземпляре объекта, который содержит свойства.
        /// </summary>
        /// <param name="obj">Некоторый экземпляр объекта.</param>
        /// <returns></returns>
        public static TypeDescription GetTypeDescription(object obj)
        {
			TypeDescription _retType = null;
            if (obj != null)
            {
                try
                {
                    TypeDescription tb = GetTypeDescription(obj.GetType());
                    if (tb != null)
                    {
						// The copy is taken again here even though the overload above already
						// returned a copy. Values are read into this copy only.
						_retType = new TypeDescription(tb);
						for (int i = 0; i < _retType.ListProperties.Count; i++)
						{
							PropertyDescription p = _retType.ListProperties[i];
							if (p.PropertyInfo != null)
							{
								// Every member is read in list order. Any getter that throws
								// aborts the loop, and the catch makes the whole method return
								// null rather than a partial description.
								p.Value = p.PropertyInfo.GetValue(obj, null);
							}
							else if (p.FieldInfo != null)
							{
								p.Value = p.FieldInfo.GetValue(obj);
							}
						}
					}
                }
                catch
                {
                }
            }
			return _retType;
		}

		/// <summary>
		/// Возвращает описание типа данных.
		/// </summary>
		/// <param name="objType">Тип объекта.</param>
		/// <returns></returns>
		public static TypeDescription GetTypeDescription(Type objType)
		{
			TypeDescription _retType = null;
			if (objType != null)
			{
				try
				{
					TypeDescription tb = null;
					if (containers.ContainsKey(objType))
					{
						tb = containers[objType].TypeDescription;
					}
					else
					{
						// The cache is a plain static Dictionary with no locking. Concurrent first
						// calls for one type can corrupt it or throw on the duplicate Add, and the
						// catch below would then return null.
						PropertyDescriptionContainer t = new PropertyDescriptionContainer(objType);
						containers.Add(objType, t);
						tb = t.TypeDescription;
					}

					if (tb != null)
					{
						// Callers always get a deep copy. Filling in Values on the result never
						// touches the cached description shared by all callers.
						_retType = new TypeDescription(tb);
					}
				}
				catch
				{
				}
			}
			return _retType;
		}
	}

	/// <summary>
	/// Класс атрибута TypeDescriptionAttribute, предназначенного для хранения описания типа данных, поля, друвозначного свойства.
	/// Например:
	/// [PropertyDescriptionAttribute("Additional", "Название", Description="Должно совпадать с названием карты")]
	/// public string MapName
	///	{
	///		get { return get_mapName(); }
	///		set { set_mapName(value); }
	/// }
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
	public class TypeDescriptionAttribute : System.Attribute
	{
		/// <summary>
		/// Описание класса, структуры.
		/// </summary>
		private TypeDescription typeDescription;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="category">Категория.</param>
		/// <param name="name">Название.</param>
		public TypeDescriptionAttribute(string category, string name)
		{
			typeDescription = new TypeDescription(category, null, name);
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="category">Категория.</param>
		/// <param name="name">Название.</param>
		/// <param name="description">Описание.</param>
		public TypeDescriptionAttribute(string category, string name, string description)
		{
			typeDescription = new TypeDescription(category, null, name, description);
		}

		/// <summary>
		/// Признак: является ли свойство только для чтения.
		/// </summary>
		public bool ReadOnly
		{
			get { return typeDescription.ReadOnly; }
			set { typeDescription.ReadOnly = value; }
		}

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		public Object DefaultValue
		{
			get { return typeDescription.DefaultValue; }
			set { typeDescription.DefaultValue = value; }
		}

		/// <summary>
		/// Описание типа.
		/// </summary>
		public TypeDescription TypeDescription
		{
			get { return this.typeDescription; }
		}
	}

	/// <summary>
	/// Класс атрибута PropertyDescriptionAttribute, предназначенного для хранения описания простого типа данных, поля, свойства.
	/// Например:
	/// [PropertyDescriptionAttribute("Additional", "Название", Description="Должно совпадать с названием карты")]
	/// public string MapName
	///	{
	///		get { return get_mapName(); }
	///		set { set_mapName(value); }
	/// }
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PropertyDescriptionAttribute : System.Attribute
	{
		/// <summary>
		/// Описание свойства, для дальнейшей сериализации для разных объектов.
		/// </summary>
		private PropertyDescription propertyDescription;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="category">Категория.</param>
		/// <param name="name">Название.</param>
		public PropertyDescriptionAttribute(string category, string name)
		{
			propertyDescription = new PropertyDescription(category, null, name);
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="category">Категория.</param>
		/// <param name="name">Название.</param>
		/// <param name="description">Описание.</param>
		public PropertyDescriptionAttribute(string category, string name, string description)
		{
			propertyDescription = new PropertyDescription(category, null, name, description);
		}

		/// <summary>
		/// Признак: является ли свойство только для чтения.
		/// </summary>
		public bool ReadOnly
		{
			get { return propertyDescription.ReadOnly; }
			set { propertyDescription.ReadOnly = value; }
		}

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		public Object DefaultValue
		{
			get { return propertyDescription.DefaultValue; }
			set { propertyDescription.DefaultValue = value; }
		}

		/// <summary>
		/// Видимость свойства в таблицах.
		/// </summary>
		public bool VisibleInTable
		{
			get { return propertyDescription.VisibleInTable; }
			set { propertyDescription.VisibleInTable = value; }
		}

		/// <summary>
		/// Описание свойства.
		/// </summary>
		public PropertyDescription PropertyDescription
		{
			get { return this.propertyDescription; }
		}
	}

	/// <summary>
	/// Класс атрибута ValueDescriptionAttribute, предназначенного для хранения возможных значений простой переменной перечисления, поля, свойства.
	/// Например:
	/// [ValueDescription(0, "Монохромный")]
	/// Monoghrome = 0,
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
	public class ValueDescriptionAttribute : System.Attribute
	{
		/// <summary>
		/// Описание значения, для дальнейшей сериализации для разных объектов.
		/// </summary>
		private ValueDescription valueDescription;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="value">Значение.</param>
		/// <param name="name">Название.</param>
		public ValueDescriptionAttribute(object value, string name)
		{
			valueDescription = new ValueDescription(value, name);
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="value">Значение.</param>
		/// <param name="name">Название.</param>
		/// <param name="description">Описание, коментарии.</param>
		public ValueDescriptionAttribute(object value, string name, string description)
		{
			valueDescription = new ValueDescription(value, name, description);
		}

		/// <summary>
		/// Описание значения.
		/// </summary>
		public ValueDescription ValueDescription
		{
			get { return this.valueDescription; }
		}
	}

	/// <summary>
	/// Класс TypeDescription, необходимый для хранения информации об типе значения, с полями, максимально независимыми от других, чтобы можно было сериализовать их при передаче и хранении.
	/// </summary>
	public class TypeDescription
	{
		/// <summary>
		/// Конструктор копирования.
		/// </summary>
		public TypeDescription(TypeDescription source)
		{
			propertyInfo = source.propertyInfo;
			fieldInfo = source.fieldInfo;
			typeInfo = source.typeInfo;

			_category = source._category;
			Value = source.Value;
			_name = source.Name;
			_description = source.Description;
			readOnly = source.ReadOnly;
			defaultValue = source.DefaultValue;
			// The property list is copied deeply so that filling Values on a copy leaves the
			// source untouched. The object list set through SetListObjects is not copied.
			if (source.ListProperties != null)
			{
				_lisProperties = new List<PropertyDescription>();
				for (int i = 0; i < source.ListProperties.Count; i++)
				{
					_lisProperties.Add(new PropertyDescription(source.ListProperties[i]));
				}
			}
		}

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        public TypeDescription(string category, object value, string name)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = "";
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        /// <param name="description">Описание.</param>
        public TypeDescription(string category, object value, string name, string description)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = description;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        /// <param name="description">Описание.</param>
        /// <param name="listProperties">Список свойств описания себя.</param>
        public TypeDescription(string category, object value, string name, string description, List<PropertyDescription> listProperties)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = description;
            _lisProperties = listProperties;
        }

		/// <summary>
		/// Общее название типов объектов.
		/// </summary>
		private string _commonName;

		/// <summary>
		/// Общее название типов объектов.
		/// </summary>
		public string CommonName
		{
			get { return _commonName; }
			set { _commonName = value; }
		}

		/// <summary>
		/// Описание типов объектов.
		/// </summary>
		private string _objectsDescription;	// Описание типов объектов.

		/// <summary>
		/// Описание типов объектов.
		/// </summary>
		public string ObjectsDescription
		{
			get { return _objectsDescription; }
			set { _objectsDescription = value; }
		}

		/// <summary>
		/// Название типов объектов.
		/// </summary>
		private string _objectsName;

		/// <summary>
		/// Название типов объектов.
		/// </summary>
		public string ObjectsName
		{
			get { return _objectsName; }
			set { _objectsName = value; }
		}

		/// <summary>
		/// Список объектов.
		/// </summary>
		private ArrayList _listObjects;

		/// <summary>
		/// Список объектов.
		/// </summary>
		public object[] ListObjects
		{
			get
			{
				if (_listObjects == null)
					return null;
				// Returns a fresh array on every call, so changes to the result do not reach the
				// stored list.
				return _listObjects.ToArray();
			}
		}

		/// <summary>
		/// Заменяет список объектов.
		/// </summary>
		/// <param name="objects">Список объектов.</param>
		public void SetListObjects(IList objects)
		{
			// The list is copied element by element. Later changes to the source list are not
			// seen, and null clears the stored list.
			_listObjects = null;
			if (objects != null)
			{
				_listObjects = new ArrayList();
				for (int i = 0; i < objects.Count; i++)
				{
					_listObjects.Add(objects[i]);
				}
			}
		}

		/// <summary>
		/// Категория.
		/// </summary>
		private string _category;

		/// <summary>
		/// Категория.
		/// </summary>
		public string Category
		{
			get { return _category; }
		}

		/// <summary>
		/// Название.
		/// </summary>
		private string _name;

		/// <summary>
		/// Название.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Описание.
		/// </summary>
		private string _description;

		/// <summary>
		/// Описание.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

        /// <summary>
        /// Значение.
        /// </summary>
        public object Value
        {
            get;
            set;
        }

		/// <summary>
		/// Признак: является ли свойства "только для чтения".
		/// </summary>
		private bool readOnly;

		/// <summary>
		/// Признак: является ли свойства "только для чтения".
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		private object defaultValue;

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		public Object DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}

        /// <summary>
        /// Список свойств, описание.
        /// </summary>
        private List<PropertyDescription> _lisProperties;

        /// <summary>
        /// Список свойств, описание.
        /// </summary>
        public List<PropertyDescription> ListProperties
        {
            get { return _lisProperties; }
            set { _lisProperties = value; }
        }

		/// <summary>
		/// Количество категорий отдного типа.
		/// </summary>
		public int CategoriesCount
		{
			get
			{
				int _ret = 0;
				if (_lisProperties != null)
				{
					List<int> ref_list = new List<int>();
					for (int i = 0; i < _lisProperties.Count; i++)
					{
						// Members with a null or empty category are left out of the count. For
						// example, numbers 1, 2, 2, 3 give 3.
						if (_lisProperties[i].Category != null && _lisProperties[i].Category.Length > 0)
						{
							if (!ref_list.Contains(_lisProperties[i].CategoryNumber))
								ref_list.Add(_lisProperties[i].CategoryNumber);
						}
					}
					_ret = ref_list.Count;
				}
				return _ret;
			}
		}

		/// <summary>
		/// Добавляет описание свойства
		/// </summary>
		/// <param name="propertyDescription"></param>
		public void AddPropertyDescription(PropertyDescription propertyDescription)
		{
			if (_lisProperties == null)
			{
				_lisProperties = new List<PropertyDescription>();
			}
			_lisProperties.Add(propertyDescription);
		}

		/// <summary>
		/// Данные Reflection о свойстве.
		/// </summary>
		private PropertyInfo propertyInfo;

		/// <summary>
		/// Данные Reflection о свойстве.
		/// </summary>
		public PropertyInfo PropertyInfo
		{
			get { return this.propertyInfo; }
			set { this.propertyInfo = value; }
		}

		/// <summary>
		/// Данные Reflection о поле.
		/// </summary>
		private FieldInfo fieldInfo;

		/// <summary>
		/// Данные Reflection о поле.
		/// </summary>
		public FieldInfo FieldInfo
		{
			get { return this.fieldInfo; }
			set { this.fieldInfo = value; }
		}

		/// <summary>
		/// Данные Reflection о типе.
		/// </summary>
		private Type typeInfo;

		/// <summary>
		/// Данные Reflection о типе.
		/// </summary>
		public Type TypeInfo
		{
			get { return this.typeInfo; }
			set { this.typeInfo = value; }
		}
	}

	/// <summary>
	/// Класс PropertyDescription, необходимый для хранения информации об свойстве, с полями, максимально независимыми от других, чтобы можно было сериализовать их при передаче и хранении.
	/// </summary>
	public class PropertyDescription
	{
		/// <summary>
		/// Конструктор копирования.
		/// </summary>
		public PropertyDescription(PropertyDescription source)
		{
			propertyInfo = source.propertyInfo;
			fieldInfo = source.fieldInfo;

			_category = source._category;
			CategoryNumber = source.CategoryNumber;
			Value = source.Value;
			_name = source.Name;
			_description = source.Description;
			_isViewInTable = source._isViewInTable;
			readOnly = source.ReadOnly;
			defaultValue = source.DefaultValue;
			// The possible values are deep-copied too, but the reflection members are shared,
			// since they describe the same member.
			if (source.ListPossibleValues != null)
			{
				_listPossibleValues = new List<ValueDescription>();
				for (int i = 0; i < source.ListPossibleValues.Count; i++)
				{
					_listPossibleValues.Add(new ValueDescription(source.ListPossibleValues[i]));
				}
			}
		}

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        public PropertyDescription(string category, object value, string name)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = "";
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        /// <param name="description">Описание.</param>
        public PropertyDescription(string category, object value, string name, string description)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = description;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <param name="name">Название.</param>
        /// <param name="description">Описание.</param>
        /// <param name="listPossibleValues">Список значений.</param>
        public PropertyDescription(string category, object value, string name, string description, List<ValueDescription> listPossibleValues)
        {
            _category = category;
            Value = value;
            _name = name;
            _description = description;
            _listPossibleValues = listPossibleValues;
        }

		/// <summary>
		/// Категория.
		/// </summary>
		private string _category;

		/// <summary>
		/// Категория.
		/// </summary>
		public string Category
		{
			get { return _category; }
		}

		/// <summary>
		/// Номер категории в константном порядке.
		/// </summary>
		public int CategoryNumber
		{
			get;
			set;
		}

		/// <summary>
		/// Название.
		/// </summary>
		private string _name;

		/// <summary>
		/// Название.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Описание.
		/// </summary>
		private string _description;

		/// <summary>
		/// Описание.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Признак видимости в таблице.
		/// </summary>
		private bool _isViewInTable = true;

		/// <summary>
		/// Признак видимости в таблице.
		/// </summary>
		public bool VisibleInTable
		{
			get { return _isViewInTable; }
			set { _isViewInTable = value; }
		}

		/// <summary>
		/// Значение.
		/// </summary>
		public object Value
		{
			get;
			set;
		}

		/// <summary>
		/// Признак: является ли свойства "только для чтения".
		/// </summary>
		private bool readOnly;

		/// <summary>
		/// Признак: является ли свойства "только для чтения".
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		private object defaultValue;

		/// <summary>
		/// Значение по умолчанию.
		/// </summary>
		public Object DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}
		/// <summary>
		/// Список возможных значений.
		/// </summary>
		private List<ValueDescription> _listPossibleValues;

		/// <summary>
		/// Список возможных значений.
		/// </summary>
		public List<ValueDescription> ListPossibleValues
		{
			get { return _listPossibleValues; }
			set { _listPossibleValues = value; }
		}

		/// <summary>
		/// Данные Reflection о свойстве.
		/// </summary>
		private PropertyInfo propertyInfo;

		/// <summary>
		/// Данные Reflection о свойстве.
		/// </summary>
		public PropertyInfo PropertyInfo
		{
			get { return this.propertyInfo; }
			set { this.propertyInfo = value; }
		}

		/// <summary>
		/// Данные Reflection о переменной.
		/// </summary>
		private FieldInfo fieldInfo;

		/// <summary>
		/// Данные Reflection о переменной.
		/// </summary>
		public FieldInfo FieldInfo
		{
			get { return this.fieldInfo; }
			set { this.fieldInfo = value; }
		}
	}

	/// <summary>
	/// Класс ValueDescription, необходимый для хранения информации о возможных значениях переменной, свойства или константы, с полями, максимально независимыми от других, чтобы можно было сериализовать их при передаче и хранении.
	/// </summary>
	public class ValueDescription : IComparable
	{
		/// <summary>
		/// Конструктор копирования.
		/// </summary>
		public ValueDescription(ValueDescription source)
		{
			_value = source.Value;
			_name = source.Name;
			_description = source.Description;
		}

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="name">Название.</param>
        public ValueDescription(object value, string name)
        {
            _value = value;
            _name = name;
            _description = "";
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="name">Название.</param>
        /// <param name="description">Описание.</param>
        public ValueDescription(object value, string name, string description)
        {
            _value = value;
            _name = name;
            _description = description;
        }

		/// <summary>
		/// Название.
		/// </summary>
		private string _name;

		/// <summary>
		/// Название.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Описание.
		/// </summary>
		private string _description;

		/// <summary>
		/// Описание.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Значение.
		/// </summary>
		private object _value;

		/// <summary>
		/// Значение.
		/// </summary>
		public Object Value
		{
			get { return _value; }
		}

        /// <summary>
        /// Строковое представление.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string sRet = this.Name;
            if (this.Description != null && this.Description.Length > 0)
            {
                sRet = this.Name + " (" + this.Description + ")";
            }
            return sRet;
        }

		/// <summary>
		/// Реализует алгоритм сравнения значимых описаний.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(Object obj)
		{
			// Any non-ValueDescription argument, including null, compares as equal.
			if (obj is ValueDescription)
			{
				int ix = 0;
				int iy = 0;
				try
				{
					// Values that cannot be converted to Int32 compare as 0. Because of this,
					// non-numeric values never reorder and mixed lists sort as if those entries
					// were zero. If only the second conversion fails, ix keeps its converted
					// value.
					ix = Convert.ToInt32(this._value);
					iy = Convert.ToInt32(((ValueDescription)obj)._value);
				}
				catch
				{
				}

				if (ix < iy)
					return -1;
				if (ix > iy)
					return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Геоэкстент - класс для хранения геоэкстента.
	/// </summary>
	public class GeoExtent
	{
		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public GeoExtent()
		{
			// A default extent is all zeros, which cannot be told apart from a real zero-sized box
			// at the origin.
			this.MinX = 0;
			this.MinY = 0;
			this.MaxX = 0;
			this.MaxY = 0;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="minX">Координата минимума по X.</param>
		/// <param name="minY">Координата минимума по Y.</param>
		/// <param name="maxX">Координата максимума по X.</param>
		/// <param name="maxY">Координата максимума по Y.</param>
		public GeoExtent(double minX, double minY, double maxX, double maxY)
		{
			this.MinX = minX;
			this.MinY = minY;
			this.MaxX = maxX;
			this.MaxY = maxY;
		}

		/// <summary>
		/// Координата минимума по X.
		/// </summary>
		[XmlElement("MinX")]
		public double MinX
		{
			get;
			set;
		}

		/// <summary>
		/// Координата минимума по Y.
		/// </summary>
		[XmlElement("MinY")]
		public double MinY
		{
			get;
			set;
		}

		/// <summary>
		/// Координата максимума по X.
		/// </summary>
		[XmlElement("MaxX")]
		public double MaxX
		{
			get;
			set;
		}

		/// <summary>
		/// Координата максимума по Y.
		/// </summary>
		[XmlElement("MaxY")]
		public double MaxY
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Проекционный экстент - класс для хранения проекционного экстента.
	/// </summary>
	public class ProjectionExtent : GeoExtent
	{
		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public ProjectionExtent()
		{
			Projection = null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public ProjectionExtent(double minX, double minY, double maxX, double maxY)
			: base(minX, minY, maxX, maxY)
		{
			Projection = null;
		}

		/// <summary>
		/// Проекция.
		/// </summary>
		[XmlElement("Projection")]
		public DataProjection Projection
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Класс для хранения экстента КОАТУУ.
	/// </summary>
	public class CoatuuExtent
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public CoatuuExtent()
		{
			COATUU = null;
			Name_UA = null;
			Name_RU = null;
			Name_EN = null;
			GeoExtent = null;
			ProjectionExtents = null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <param name="name_UA">Имя на украинском.</param>
		/// <param name="name_RU">Имя на русском.</param>
		/// <param name="name_EN">Имя на английском.</param>
		public CoatuuExtent(string _COATUU, string name_UA, string name_RU, string name_EN)
		{
			COATUU = _COATUU;
			Name_UA = name_UA;
			Name_RU = name_RU;
			Name_EN = name_EN;
			GeoExtent = null;
			ProjectionExtents = null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <param name="name_UA">Имя на украинском.</param>
		/// <param name="name_RU">Имя на русском.</param>
		/// <param name="name_EN">Имя на английском.</param>
		/// <param name="geoMinX">Координата минимума по X.</param>
		/// <param name="geoMinY">Координата минимума по Y.</param>
		/// <param name="geoMaxX">Координата максимума по X.</param>
		/// <param name="geoMaxY">Координата максимума по Y.</param>
		public CoatuuExtent(string _COATUU, string name_UA, string name_RU, string name_EN, double geoMinX, double geoMinY, double geoMaxX, double geoMaxY)
			: this(_COATUU, name_UA, name_RU, name_EN)
		{
			GeoExtent = new GeoExtent(geoMinX, geoMinY, geoMaxX, geoMaxY);
		}

		/// <summary>
		/// КОАТУУ.
		/// </summary>
		[XmlElement("COATUU")]
		public string COATUU
		{
			get;
			set;
		}

		/// <summary>
		/// Имя на украинском.
		/// </summary>
		[XmlElement("Name_UA")]
		public string Name_UA
		{
			get;
			set;
		}

		/// <summary>
		/// Имя на русском.
		/// </summary>
		[XmlElement("Name_RU")]
		public string Name_RU
		{
			get;
			set;
		}

		/// <summary>
		/// Имя на английском.
		/// </summary>
		[XmlElement("Name_EN")]
		public string Name_EN
		{
			get;
			set;
		}

		/// <summary>
		/// Геоэкстент.
		/// </summary>
		[XmlElement("GeoExtent")]
		public GeoExtent GeoExtent
		{
			get;
			set;
		}

		/// <summary>
		/// Проекционные экстенты.
		/// </summary>
		[XmlArray("ProjectionExtents")]
		[XmlArrayItem("ProjectionExtent")]
		public List<ProjectionExtent> ProjectionExtents
		{
			get;
			set;
		}

	}

	/// <summary>
	/// Класс для хранения экстента района.
	/// </summary>
	public class DistrictExtent : CoatuuExtent
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public DistrictExtent()
			: base()
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <param name="name_UA">Имя на украинском.</param>
		/// <param name="name_RU">Имя на русском.</param>
		/// <param name="name_EN">Имя на английском.</param>
		/// <param name="geoMinX">Координата минимума по X.</param>
		/// <param name="geoMinY">Координата минимума по Y.</param>
		/// <param name="geoMaxX">Координата максимума по X.</param>
		/// <param name="geoMaxY">Координата максимума по Y.</param>
		public DistrictExtent(string _COATUU, string name_UA, string name_RU, string name_EN, double geoMinX, double geoMinY, double geoMaxX, double geoMaxY)
			: base(_COATUU, name_UA, name_RU, name_EN, geoMinX, geoMinY, geoMaxX, geoMaxY)
		{
		}
	}

	/// <summary>
	/// Класс для хранения экстента области.
	/// </summary>
	public class RegionExtent : CoatuuExtent
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public RegionExtent()
			: base()
		{
			// Districts start null rather than empty. Readers must check for null, and AddDistrict
			// creates the list on first use.
			Districts = null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <param name="name_UA">Имя на украинском.</param>
		/// <param name="name_RU">Имя на русском.</param>
		/// <param name="name_EN">Имя на английском.</param>
		public RegionExtent(string _COATUU, string name_UA, string name_RU, string name_EN)
			: base(_COATUU, name_UA, name_RU, name_EN)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <param name="name_UA">Имя на украинском.</param>
		/// <param name="name_RU">Имя на русском.</param>
		/// <param name="name_EN">Имя на английском.</param>
		/// <param name="geoMinX">Координата минимума по X.</param>
		/// <param name="geoMinY">Координата минимума по Y.</param>
		/// <param name="geoMaxX">Координата максимума по X.</param>
		/// <param name="geoMaxY">Координата максимума по Y.</param>
		public RegionExtent(string _COATUU, string name_UA, string name_RU, string name_EN, double geoMinX, double geoMinY, double geoMaxX, double geoMaxY)
			: base(_COATUU, name_UA, name_RU, name_EN, geoMinX, geoMinY, geoMaxX, geoMaxY)
		{
		}

		/// <summary>
		/// Экстенты районов.
		/// </summary>
		[XmlArray("Districts")]
		[XmlArrayItem("District")]
		public List<DistrictExtent> Districts
		{
			get;
			set;
		}

		/// <summary>
		/// Получает экстент района по КОАТУУ.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <returns>Экстент района.</returns>
		public DistrictExtent GetDistrict(string _COATUU)
		{
			if (Districts != null)
			{
				foreach (DistrictExtent ds in Districts)
				{
					// This is an exact string match, and only the first match is returned.
					// AddDistrict's duplicate check keeps codes unique anyway.
					if (ds.COATUU == _COATUU)
					{
						return ds;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Добавляет экстент района.
		/// </summary>
		/// <param name="district">Экстент района.</param>
		public void AddDistrict(DistrictExtent district)
		{
			// The code must be exactly ten characters, so that the two-digit prefix and the
			// eight-zero suffix line up with the region code format.
			if (district != null && district.COATUU != null && district.COATUU.Length == 10)
			{
				// A district is accepted only if its first two code digits match this region's
				// code, which must be those two digits followed by eight zeros. For example,
				// district "3210100000" belongs only to region "3200000000". A mismatch throws
				// instead of skipping the district.
				if (COATUU == district.COATUU.Substring(0, 2) + "00000000")
				{
					// A district code already present is silently ignored, so adding the same
					// district twice neither duplicates it nor widens the extent again.
					if (GetDistrict(district.COATUU) == null)
					{
						if (Districts == null)
							Districts = new List<DistrictExtent>();

						Districts.Add(district);

						if (district.GeoExtent != null)
						{
							// The first district that has an extent seeds the region's box as a
							// copy, not a shared reference. The later in-place widening must not
							// alter the district's own extent.
							if (GeoExtent == null)
							{
								GeoExtent = new GeoExtent(district.GeoExtent.MinX, district.GeoExtent.MinY, district.GeoExtent.MaxX, district.GeoExtent.MaxY);
							}
							else
							{
								// The box only grows. For example, a region at X 30..32 plus a
								// district at X 29.5..31 becomes X 29.5..32. Removing a district
								// would never shrink it back.
								if (GeoExtent.MinX > district.GeoExtent.MinX)
									GeoExtent.MinX = district.GeoExtent.MinX;
								if (GeoExtent.MinY > district.GeoExtent.MinY)
									GeoExtent.MinY = district.GeoExtent.MinY;
								if (GeoExtent.MaxX < district.GeoExtent.MaxX)
									GeoExtent.MaxX = district.GeoExtent.MaxX;
								if (GeoExtent.MaxY < district.GeoExtent.MaxY)
									GeoExtent.MaxY = district.GeoExtent.MaxY;
							}
						}
					}
				}
				else
				{
					throw new Exception("КОАТУУ району \"" + district.COATUU + "\" не відповідає КОАТУУ області \"" + ((COATUU != null) ? COATUU : "") + "\"");
				}
			}
			else
			{
				// The null and bad-code cases share the else branch and are told apart here. Only
				// a null district gives ArgumentNullException.
				if (district == null)
				{
					throw new ArgumentNullException();
				}
				else
				{
					throw new Exception("Помилка КОАТУУ району \"" + ((district.COATUU != null) ? district.COATUU : "") + "\"");
				}
			}
		}
	}

    /// <summary>
    /// Класс для хранения информации о списке регионов.
    /// </summary>
    public class ListRegionExtents : IXmlLoading
    {
		/// <summary>
		/// Структура об областях. Расширенная информация об областях.
		/// </summary>
		private static ListRegionExtents regionExtents;

		/// <summary>
		/// Структура об областях. Расширенная информация об областях.
		/// </summary>
		public static ListRegionExtents RegionExtents
		{
			get { return regionExtents; }
		}

    	/// <summary>
    	/// Конструктор.
    	/// </summary>
    	static ListRegionExtents()
    	{
    		try
    		{
                StringBuilder sb = new StringBuilder();
                // The static constructor runs once per AppDomain. If loading fails, the wrapped
                // exception surfaces as TypeInitializationException on every later use of this
                // type, and RegionExtents is never retried.
                regionExtents = XmlLoader.LoadFromAssemblyObject<ListRegionExtents>("RALTAZO.DataProcessing.RegionExtents.xml", ref sb);

				// A null result without an exception is turned into an error carrying the loader's
				// message buffer. The catch below then wraps that error again.
				if (regionExtents == null)
					throw new Exception("Помилка завантаження екстентів областей." + ((sb.Length > 0) ? " " + sb.ToString() : ""));
    		}
    		catch (Exception ex)
    		{
				throw new Exception("Помилка завантаження екстентів областей.", ex);
    		}
		}

    	/// <summary>
		/// Конструктор.
		/// </summary>
		public ListRegionExtents()
        {
            this.Regions = null;
        }

        /// <summary>
        /// Список регионов.
        /// </summary>
        [XmlArray("Regions")]
        [XmlArrayItem("Region")]
        public List<RegionExtent> Regions
        {
            get;
            set;
        }

		/// <summary>
		/// Добавляет регион.
		/// </summary>
		/// <param name="reg">Регион.</param>
		public void AddRegion(RegionExtent reg)
		{
			// A null region is ignored here, unlike RegionExtent.AddDistrict, which throws. No
			// duplicate-code check is made, so GetRegion would return the first of two regions
			// with the same code.
			if (reg != null)
			{
				if (Regions == null)
					Regions = new List<RegionExtent>();
				Regions.Add(reg);
			}
		}

		/// <summary>
		/// Получает экстент области по КОАТУУ.
		/// </summary>
		/// <param name="_COATUU">КОАТУУ.</param>
		/// <returns>Экстент области.</returns>
		public RegionExtent GetRegion(string _COATUU)
		{
			if (Regions != null)
			{
				foreach (RegionExtent rs in Regions)
				{
					// Plain string equality on the full code. A district code will not match its
					// region here.
					if (rs.COATUU == _COATUU)
					{
						return rs;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Добавляет район.
		/// </summary>
		/// <param name="districtCOATUU">КОАТУУ района.</param>
		/// <param name="districtNAME_UA">Имя на украинском района.</param>
		/// <param name="districtNAME_RU">Имя на русском района.</param>
		/// <param name="districtNAME_EN">Имя на английском района.</param>
		/// <param name="regionNAME_UA">Имя на украинском региона.</param>
		/// <param name="regionNAME_RU">Имя на русском региона.</param>
		/// <param name="regionNAME_EN">Имя на английском региона.</param>
		/// <param name="districtGeoMinX">Координата минимума по X района.</param>
		/// <param name="districtGeoMinY">Координата минимума по Y района.</param>
		/// <param name="districtGeoMaxX">Координата максимума по X района.</param>
		/// <param name="districtGeoMaxY">Координата максимума по Y района.</param>
		public void AddDistrict(string districtCOATUU, string districtNAME_UA, string districtNAME_RU, string districtNAME_EN, string regionNAME_UA, string regionNAME_RU, string regionNAME_EN, double districtGeoMinX, double districtGeoMinY, double districtGeoMaxX, double districtGeoMaxY)
		{
			if (districtCOATUU != null && districtCOATUU.Length == 10)
			{
				// The region is derived from the district code rather than passed in. For example,
				// "3210100000" gives region "3200000000". The region name arguments are used only
				// when this region does not exist yet.
				string regionCOATUU = districtCOATUU.Substring(0, 2) + "00000000";
				RegionExtent reg = GetRegion(regionCOATUU);
				if (reg == null)
				{
					reg = new RegionExtent(regionCOATUU, regionNAME_UA, regionNAME_RU, regionNAME_EN);
					AddRegion(reg);
				}
				DistrictExtent ds = new DistrictExtent(districtCOATUU, districtNAME_UA, districtNAME_RU, districtNAME_EN, districtGeoMinX, districtGeoMinY, districtGeoMaxX, districtGeoMaxY);
				// This can still throw if the region was found but its extent rules reject the
				// district. A region created just above stays in the list even then.
				reg.AddDistrict(ds);
			}
			else
			{
				if (districtCOATUU == null)
				{
					throw new ArgumentNullException();
				}
				else
				{
					throw new Exception("Помилка КОАТУУ района \"" + districtCOATUU + "\"");
				}
			}
		}
    }
}
