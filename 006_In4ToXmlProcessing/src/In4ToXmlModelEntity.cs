using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using IN4Processing;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml;
using XmlProcessing;
using System.Xml.XPath;
using RALTAZO.DataProcessing;

namespace In4ToXmlProcessing
{
  /// <summary>
  /// базовый класс для описания элементов модели 
  /// </summary>
  public class In4ToXmlModelEntity
  {
    #region Конструкторы

    /// <summary>
    /// Создать объект <see cref="In4ToXmlModelEntity"/>  .
    /// </summary>
    public In4ToXmlModelEntity()
    { 
    }
    #endregion Конструкторы 

    #region Свойства
    /// <summary>
    /// ID объекта в БД
    /// </summary>
    public virtual object ID
    {
      get
      {
        return null;
      }
    }
    /// <summary>
    /// Ссылка на соответствующий объект модели In4
    /// </summary>
    private IN4Processing.In4ModelEntity _modelEntity;
    /// <summary>
    /// Ссылка на соответствующий объект модели In4
    /// </summary>
    [XmlIgnore]
    public In4ModelEntity In4ModelEntity
    {
      get { return _modelEntity; }
      set { _modelEntity = value; }
    }

    /// <summary>
    /// Ссылка на родительский элемент
    /// </summary>
    private In4ToXmlModelEntity _parentEntity;
    /// <summary>
    /// Ссылка на родительский элемент
    /// </summary>
    public In4ToXmlModelEntity ParentEntity
    {
      get { return _parentEntity; }
      set { _parentEntity = value; }
    }
    #endregion Свойства 

    #region Поля 
    /// <summary>
    /// Имя 
    /// </summary>
    private string _name;
    /// <summary>
    /// Имя 
    /// </summary>
    [XmlElement("Name")]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    
    #region Общие поля для записи/загрузки значения в/из Xml документа

    /// <summary>
    /// Путь для общего атрибута Xml документа
    /// </summary>
    private string _setCommonXmlPath;
    /// <summary>
    /// Путь для общего атрибута Xml документа
    /// </summary>
    [XmlElement("SetCommonXmlPath")]
    public string SetCommonXmlPath
    {
      get { return _setCommonXmlPath; }
      set { _setCommonXmlPath = value; }
    }

    /// <summary>
    /// Название общего атрибута Xml документа
    /// </summary>
    private string _setCommonXmlElement;
    /// <summary>
    /// Название общего атрибута Xml документа
    /// </summary>
    [XmlElement("SetCommonXmlElement")]
    public string SetCommonXmlElement
    {
      get { return _setCommonXmlElement; }
      set { _setCommonXmlElement = value; }
    }

    /// <summary>
    /// Значение общего атрибута Xml документа
    /// </summary>
    private string _setCommonXmlValue;
    /// <summary>
    /// Значение общего атрибута Xml документа
    /// </summary>
    [XmlElement("SetCommonXmlValue")]
    public string SetCommonXmlValue
    {
      get { return _setCommonXmlValue; }
      set { _setCommonXmlValue = value; }
    }

    /// <summary>
    /// Признак того, что вместо общего атрибута Xml документа будет определяться его значение
    /// </summary>
    private bool _setCurrentXmlValue;
    /// <summary>
    /// Признак того, что вместо общего атрибута Xml документа будет определяться его значение
    /// </summary>
    [XmlElement("SetCurrentXmlValue")]
    public bool SetCurrentXmlValue
    {
      get { return _setCurrentXmlValue; }
      set { _setCurrentXmlValue = value; }
    }
    /// <summary>
    /// Записать атрибуты для Xml документа
    /// </summary>
    /// <param name="in4DataEntity">Объект <see cref="In4DataEntity"/></param>
    /// <param name="currentXmlValue">Текущее значение</param>
    internal void SetCommonXmlProperties(In4DataEntity in4DataEntity, string currentXmlValue)
    {
      // Common properties are written only when a path is set and there is an element name, a
      // fixed value, or a usable current value; the current value wins when enabled.
      if (in4DataEntity != null)
      {
        if (_setCommonXmlPath != null && _setCommonXmlPath.Length != 0)
        {
          if ((_setCommonXmlElement != null && _setCommonXmlElement.Length > 0) ||
            (_setCommonXmlValue != null && _setCommonXmlValue.Length > 0) ||
            (_setCurrentXmlValue && currentXmlValue != null && currentXmlValue.Length > 0))
          {
            In4Data in4Data = in4DataEntity.GetCurrentIn4Data();
            if (in4Data != null)
            {
              if (_setCurrentXmlValue && currentXmlValue != null && currentXmlValue.Length > 0)
              {
                in4Data.SetCommonXmlProperties(_setCommonXmlPath, _setCommonXmlElement, currentXmlValue);
              }
              else
              {
                in4Data.SetCommonXmlProperties(_setCommonXmlPath, _setCommonXmlElement, _setCommonXmlValue);
              }
            }
          }
        }
      }
    }
    #endregion Общие поля для записи/загрузки значения в/из Xml документа

    /// <summary>
    /// Путь в Xml документе.
    /// Если начинается на '/' - то загружается непосредственно к родителю. Если нет, то ищется элемент с этим именем внутри родителя. 
    /// </summary>
    private string _xmlPath;
    /// <summary>
    /// Путь в Xml документе.
    /// Если начинается на '/' - то загружается непосредственно к родителю. Если нет, то ищется элемент с этим именем внутри родителя. 
    /// </summary>
    [XmlElement("XmlPath")]
    public string XmlPath
    {
      get { return _xmlPath; }
      set { _xmlPath = value; }
    }

    /// <summary>
    /// Альтернативный путь в Xml документе.    
    /// </summary>
    private string _xmlPathAlternative;
    /// <summary>
    /// Альтернативный путь в Xml документе.
    /// </summary>
    [XmlElement("XmlPathAlternative")]
    public string XmlPathAlternative
    {
      get { return _xmlPathAlternative; }
      set { _xmlPathAlternative = value; }
    }

    /// <summary>
    /// Путь в Xml документе, если данные типа <see cref="_type2"/>.
    /// Если начинается на '/' - то загружается непосредственно к родителю. Если нет, то ищется элемент с этим именем внутри родителя. 
    /// </summary>
    private string _xmlPathForType2;
    /// <summary>
    /// Путь в Xml документе, если данные типа <see cref="Type2"/>.
    /// Если начинается на '/' - то загружается непосредственно к родителю. Если нет, то ищется элемент с этим именем внутри родителя. 
    /// </summary>
    [XmlElement("XmlPathForType2")]
    public string XmlPathForType2
    {
      get { return _xmlPathForType2; }
      set { _xmlPathForType2 = value; }
    }
    /// <summary>
    /// Дополнительный тип элемента в модели IN4.
    /// </summary>
    public In4AttributeType _type2;

    /// <summary>
    /// Значение для занесения в Xml документ.
    /// Если задано, то всегда заносим это значение, 
    /// игнорируя значения из IN4 документа.
    /// </summary>
    private string _xmlValue;
    /// <summary>
    /// Значение для занесения в Xml документ.
    /// Если задано, то всегда заносим это значение, 
    /// игнорируя значения из IN4 документа.
    /// </summary>
    [XmlElement("XmlValue")]
    public string XmlValue
    {
      get { return _xmlValue; }
      set { _xmlValue = value; }
    }

    /// <summary>
    /// Путь в Xml документе для создания если не найдется первый, основной путь пути.
    /// </summary>
    private string _xmlPathForCreate;
    /// <summary>
    /// Путь в Xml документе для создания если не найдется первый, основной путь пути.
    /// </summary>
    [XmlElement("XmlPathForCreate")]
    public string XmlPathForCreate
    {
      get { return _xmlPathForCreate; }
      set { _xmlPathForCreate = value; }
    }

    /// <summary>
    /// Признак того, что при создании нового элемента (groupElement) 
    /// его надо добавить не к родительскому элементу, а к
    /// следующему родительскому элементу (parentElement).
    /// </summary>
    /// <remarks>
    /// в результате нужно что должно получится 
    /// (добавление нового элемента groupElement)
    ///                         parentElement--> root
    ///                         groupElement -->root
    ///  вместо 
    ///                         parentElement --> root
    ///                                     groupElement --> parentElement
    /// </remarks>
    private bool _addCreatedToEndOfParent;
    /// <summary>
    /// Признак того, что при создании нового элемента (groupElement) 
    /// его надо добавить не к родительскому элементу, а к
    /// следующему родительскому элементу (parentElement).
    /// </summary>
    /// <remarks>
    /// в результате нужно что должно получится 
    /// (добавление нового элемента groupElement)
    ///                         parentElement--> root
    ///                         groupElement -->root
    ///  вместо 
    ///                         parentElement --> root
    ///                                     groupElement --> parentElement
    /// </remarks>
    [XmlElement("AddCreatedToEndOfParent")]
    public bool AddCreatedToEndOfParent
    {
      get { return _addCreatedToEndOfParent; }
      set { _addCreatedToEndOfParent = value; }
    }

    /// <summary>
    /// Описание 
    /// </summary>
    private string _description;
    /// <summary>
    /// Описание 
    /// </summary>
    [XmlElement("Description")]
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// Конвертировать ли этот элемент в Xml
    /// </summary>
    private bool _convertToXML = true;
    /// <summary>
    /// Конвертировать ли этот элемент в Xml
    /// </summary>
    [XmlElement("ConvertToXML")]
    public bool ConvertToXML
    {
      get { return _convertToXML; }
      set { _convertToXML = value; }
    }

    /// <summary>
    /// Тип элемента 
    /// </summary>
    private In4AttributeType _type;
    /// <summary>
    /// Тип элемента 
    /// </summary>
    [XmlElement("Type")]
    public In4AttributeType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Дополнительный тип элемента в модели IN4.
    /// </summary>    
    [XmlElement("Type2")]
    public In4AttributeType Type2
    {
      get { return _type2; }
      set { _type2 = value; }
    }

    /// <summary>
    /// Признак множественного элемента 
    /// </summary>
    private bool _multiple;
    /// <summary>
    /// Признак множественного элемента 
    /// </summary>
    [XmlElement("Multiple")]
    public bool Multiple
    {
      get { return _multiple; }
      set { _multiple = value; }
    }

    /// <summary>
    /// Имя множественного элемента 
    /// </summary>
    private string _multipleElementName;
    /// <summary>
    /// Имя множественного элемента 
    /// </summary>
    [XmlElement("MultipleElementName")]
    public string MultipleElementName
    {
      get { return _multipleElementName; }
      set { _multipleElementName = value; }
    }

    /// <summary>
    /// Разделитель для множественного элемента на паре строк, хранимых в IN-файле
    /// </summary>
    private string _multipleDelimiter = "|";
    /// <summary>
    /// Разделитель для множественного элемента на паре строк, хранимых в IN-файле
    /// </summary>
    [XmlElement("MultipleDelimiter")]
    public string MultipleDelimiter
    {
      get { return _multipleDelimiter; }
      set { _multipleDelimiter = value; }
    }

    /// <summary>
    /// Список множественных пар в Xml документе
    /// </summary>
    private List<string> _multipleXmlPaths;
    /// <summary>
    /// Список множественных пар в Xml документе
    /// </summary>
    [XmlArray("MultipleXmlPaths"), XmlArrayItem("MultipleXmlPath")]
    public List<string> MultipleXmlPaths
    {
      get { return _multipleXmlPaths; }
      set { _multipleXmlPaths = value; }
    }

    /// <summary>
    /// Список множественных пар в Xml документе
    /// </summary>
    private List<string> _multipleElementNamesForMultipleXmlPaths;
    /// <summary>
    /// Список множественных пар в Xml документе
    /// </summary>
    [XmlArray("MultipleElementNamesForMultipleXmlPaths"), XmlArrayItem("MultipleElementNameForMultipleXmlPath")]
    public List<string> MultipleElementNamesForMultipleXmlPaths
    {
      get { return _multipleElementNamesForMultipleXmlPaths; }
      set { _multipleElementNamesForMultipleXmlPaths = value; }
    }

    /// <summary>
    /// Имя словаря 
    /// </summary>
    private string _dictionaryName;
    /// <summary>
    /// Имя словаря 
    /// </summary>
    [XmlElement("DictionaryName")]
    public string DictionaryName
    {
      get { return _dictionaryName; }
      set { _dictionaryName = value; }
    }

    /// <summary>
    /// Признак того, что элементы словаря нужно предствлять с помощью их имени (Title), а не ключом в словаре (Key).
    /// </summary>
    private bool _isTitleViewOnly;
    /// <summary>
    /// Признак того, что элементы словаря нужно представлять с помощью их имени (Title), а не ключом в словаре (Key).
    /// </summary>
    [XmlElement("IsTitleViewOnly")]
    public bool IsTitleViewOnly
    {
      get { return _isTitleViewOnly; }
      set { _isTitleViewOnly = value; }
    }

    /// <summary>
    /// Ссылка на словарь, связанный с этим атрибутом - виртуальное поле
    /// </summary>
    private In4Dictionary _dictionary;
    /// <summary>
    /// Ссылка на словарь, связанный с этим атрибутом - виртуальное поле
    /// </summary>
    [XmlIgnore]
    public In4Dictionary Dictionary
    {
      get { return _dictionary; }
      set { _dictionary = value; }
    }

    /// <summary>
    /// Что будем делать со строкой, для полной проверки предварительно используется <see cref="IfCondition"/>.
    /// </summary>
    private SubString _subString;
    /// <summary>
    /// Что будем делать со строкой, для полной проверки предварительно используется <see cref="IfCondition"/>.
    /// </summary>    
    [XmlElement("SubString")]
    public SubString SubString
    {
      get { return _subString; }
      set { _subString = value; }
    }

    /// <summary>
    /// Условия проверки значения атрибута для того, чтобы его загружать или нет, а также как его грузить.
    /// </summary>
    private IfCondition _ifCondition;
    /// <summary>
    /// Условия проверки значения атрибута для того, чтобы его загружать или нет, а также как его грузить.
    /// Обязательно GroupCondition.
    /// </summary>    
    [XmlElement("IfCondition")]
    public IfCondition IfCondition
    {
      get { return _ifCondition; }
      set { _ifCondition = value; }
    }
    #endregion Поля 

    #region Методы

    /// <summary>
    /// Определить ближайший родительский объект <see cref="IN4Processing.In4ModelEntity"/>.
    /// </summary>
    /// <returns>Ближайший родительский объект <see cref="IN4Processing.In4ModelEntity"/>.</returns>
    public IN4Processing.In4ModelEntity GetNearestIn4ModelEntity()
    { 
      IN4Processing.In4ModelEntity in4ModelEntity = null;
      // Walks up from this entity and returns the first linked IN4 entity, or null if none is
      // linked.
      for (In4ToXmlModelEntity entity = this;
           in4ModelEntity == null && entity != null;
           in4ModelEntity = entity.In4ModelEntity, entity = entity.ParentEntity)
      {
      }
      return in4ModelEntity;
    }

    /// <summary>
    /// Определить родительский объект <see cref="IN4Processing.In4ModelEntity"/>.
    /// </summary>
    /// <returns>Родительский объект <see cref="IN4Processing.In4ModelEntity"/>.</returns>
    public IN4Processing.In4ModelEntity GetParentIn4ModelEntity()
    {
      IN4Processing.In4ModelEntity in4ModelEntity = null;
      // Same walk as above but starting at the parent, so this entity's own link is ignored.
      for (In4ToXmlModelEntity entity = ParentEntity;
          in4ModelEntity == null && entity != null;
          in4ModelEntity = entity.In4ModelEntity, entity = entity.ParentEntity)
      {
      }
      return in4ModelEntity;
    }

    /// <summary>
    /// Вывести полное имя объекта и его расположения в параметрах конвертации <see cref="In4ToXmlModel"/>.
    /// </summary>
    public string FullNameToObject
    {
      get
      {
        string returnString = "";
        // Builds the name from the nearest part up to the model, joined by spaces; example:
        // "атрибут 'A' поле №2".
        for (In4ToXmlModelEntity entity = this; 
          entity != null && (!(entity is In4ToXmlModel));
          entity = entity.ParentEntity)
        {
          string entityNamePart = "";
          if(entity is In4ToXmlModelField)
          {
            if(entity.ParentEntity is In4ToXmlModelAttribute)
            {
              entityNamePart = "поле №" + ((In4ToXmlModelField)entity).Number;
            }
            else
            {
              entityNamePart = "підполе №" + ((In4ToXmlModelField)entity).Number;
            }
          }
          if(entity is In4ToXmlModelDependentField)
          {
            if(entity.ParentEntity is In4ToXmlModelAttribute)
            {
              entityNamePart = "залежне поле №" + ((In4ToXmlModelDependentField)entity).Number;
            }
            else
            {
              entityNamePart = "залежне підполе №" + ((In4ToXmlModelDependentField)entity).Number;
            }
          }
          if(entity is In4ToXmlModelAttribute)
          {
            entityNamePart = "атрибут '" + ((In4ToXmlModelAttribute)entity).Name + "'";
          }
          if(entity is In4ToXmlModelObject)
          {
            entityNamePart = "Об'єкт '" + ((In4ToXmlModelObject)entity).Name + "'";
          }
          if (entityNamePart.Length > 0)
          {
            if (returnString.Length > 0)
            { 
              returnString = " " + returnString;
            }
            returnString = entityNamePart + returnString;
          }
        }
        return returnString;
      }
    }

    /// <summary>
    /// PostLoading объекта после загрузки из файла.
    /// </summary>
    /// <param name="report">Текстовый отчет</param>
    /// <returns>Был или нет успешным post loading <see cref="In4ToXmlModel"/>.</returns>
    public bool PostLoading(ref System.Text.StringBuilder report)
    {
      bool returnBool = true;
      if (IfCondition != null)
      {
        if (IfCondition.ThenResultEntity != null)
        {
          if (!IfCondition.ThenResultEntity.PostLoading(ref report))
          {
            returnBool = false;
          }
        }
        if (IfCondition.ElseResultEntity != null)
        {
          if (!IfCondition.ElseResultEntity.PostLoading(ref report))
          {
            returnBool = false;
          }
        }
      }
      // A dictionary is stored only when it differs from the IN4 entity's own; otherwise that one
      // is reused. A missing name is reported and fails loading.
      if (In4ModelEntity is IN4Processing.In4ModelComplexEntity &&
        Type == In4AttributeType.Dictionary &&
        DictionaryName != null && DictionaryName.Length > 0)
      {
        IN4Processing.In4ModelComplexEntity in4ModelComplexEntity = In4ModelEntity as IN4Processing.In4ModelComplexEntity;
        if (in4ModelComplexEntity.Type == Type &&
          in4ModelComplexEntity.DictionaryName == DictionaryName)
        {
          _dictionary = in4ModelComplexEntity.Dictionary;
        }
        else
        {
          In4ToXmlModel in4ToXmlModel = GetIn4ToXmlModel();
          if (in4ToXmlModel != null)
          {
            In4Model in4Model = in4ToXmlModel.In4ModelEntity as In4Model;
            if (in4Model != null)
            {
              _dictionary = in4Model.GetDictionary(_dictionaryName);
              if (_dictionary == null)
              {
                report.Append(string.Format("\r\n{0} :- Помилка опису параметрів конвертації In4 в Xml - словник '{1}' не знайдено в загальному списку словників.",
                  FullNameToObject, _dictionaryName));
                returnBool = false;
              }
            }
          }
        }
      }
      return returnBool;
    }

    #region Экранное представление объекта (для ToString перегрузок)

    /// <summary>
    /// Вывести строку с именем объекта, его именем и описанием.
    /// </summary>
    public virtual string FullName
    {
      get { return GetType().Name + " - " + Name + " (" + Description + ")"; }
    }
    #endregion Экранное представление объекта (для ToString перегрузок)
       
    /// <summary>
    /// Добавить дочерний элемент. 
    /// </summary>
    /// <param name="childEntity">Дочерний элемент</param>
    public void AddChildEntity(In4ToXmlModelEntity childEntity)
    { 
      if (childEntity != null)
      {
        if(_listChildEntities == null)
        {
          _listChildEntities = new List<In4ToXmlModelEntity>();
        }
        _listChildEntities.Add(childEntity);

        // The parent link is set directly here, so the child keeps a link only to the last entity
        // it was added to.
        childEntity._parentEntity = this;
      }
    }

    #region выбор ближайших элементов

    /// <summary>
    /// Выбор ближайшего объекта <see cref="In4ToXmlModel"/>.
    /// </summary>
    /// <returns>Объект <see cref="In4ToXmlModel"/></returns>
    public In4ToXmlModel  GetIn4ToXmlModel()
    {
      In4ToXmlModelEntity entity = this;
      while (entity != null && (!(entity is In4ToXmlModel)))
      {
        entity = entity.ParentEntity;
      }
      return entity as In4ToXmlModel;
    }
    /// <summary>
    /// Выбор ближайшего объекта <see cref="In4ToXmlModelObject"/>.
    /// </summary>
    /// <returns>Объект <see cref="In4ToXmlModelObject"/></returns>
    public In4ToXmlModelObject GetIn4ToXmlModelObject()
    {
      In4ToXmlModelEntity entity = this;
      while (entity != null && (!(entity is In4ToXmlModelObject)))
      {
        entity = entity.ParentEntity;
      }
      return entity as In4ToXmlModelObject;
    }
    /// <summary>
    /// Выбор ближайшего объекта <see cref="In4ToXmlModelAttribute"/>.
    /// </summary>
    /// <returns>Объект <see cref="In4ToXmlModelAttribute"/></returns>
    public In4ToXmlModelAttribute GetIn4ToXmlModelAttribute()
    {
      In4ToXmlModelEntity entity = this;
      while (entity != null && (!(entity is In4ToXmlModelAttribute)))
      {
        entity = entity.ParentEntity;
      }
      return entity as In4ToXmlModelAttribute;
    }

    #endregion выбор ближайших элементов

    /// <summary>
    /// Полный путь в Xml документе, всех xmlPath и xmlPathForCreate, учитывая родителей
    /// </summary>
    public virtual string FullXmlPath
    {
      get
      {
        string returnFullXmlPath = "";
        if (_xmlPath != null && _xmlPath.Length > 0)
        {
          // A trailing "/" is dropped before joining; example: "A/" with create path "/B" gives
          // "A/B".
          returnFullXmlPath =
            _xmlPath.Substring(_xmlPath.Length - 1) != "/" ?
            _xmlPath :
            _xmlPath.Substring(0, _xmlPath.Length - 1);
        }
        if (_xmlPathForCreate != null && _xmlPathForCreate.Length > 0)
        {
          if (returnFullXmlPath.Length > 0)
          {
            returnFullXmlPath += "/";
          }
          returnFullXmlPath +=
            _xmlPathForCreate.Substring(0, 1) != "/" ?
            _xmlPathForCreate :
            _xmlPathForCreate.Substring(1);
        }
        return returnFullXmlPath;
      }
    }

    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    private XmlSchemaElement _baseXmlSchemaElement;
    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    public XmlSchemaElement BaseXmlSchemaElement
    {
      get { return _baseXmlSchemaElement; }
    }

    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    private XmlSchemaElement _startXmlSchemaElement;
    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    internal XmlSchemaElement StartXmlSchemaElement
    {
      get { return _startXmlSchemaElement; }
      set { _startXmlSchemaElement = value; }
    }

    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    private XmlSchemaElement _baseXmlSchemaElementAlternative;
    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    public XmlSchemaElement BaseXmlSchemaElementAlternative
    {
      get { return _baseXmlSchemaElementAlternative; }
    }

    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    private XmlSchemaElement _startXmlSchemaElementAlternative;
    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    internal XmlSchemaElement StartXmlSchemaElementAlternative
    {
      get { return _startXmlSchemaElementAlternative; }
      set { _startXmlSchemaElementAlternative = value; }
    }

    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    private XmlSchemaElement _baseXmlSchemaElement2;
    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    public XmlSchemaElement BaseXmlSchemaElement2
    {
      get { return _baseXmlSchemaElement2; }
    }

    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    private XmlSchemaElement _startXmlSchemaElement2;
    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    internal XmlSchemaElement StartXmlSchemaElement2
    {
      get { return _startXmlSchemaElement2; }
      set { _startXmlSchemaElement2 = value; }
    }

    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    private List<XmlSchemaElement> _startXmlSchemaElementForMultipleXmlPaths;
    /// <summary>
    /// Начальный элемент элемента XSD схемы для загрузки
    /// (для индексов - на что поставить указатель)
    /// </summary>
    public List<XmlSchemaElement> StartXmlSchemaElementForMultipleXmlPaths
    {
      get { return _startXmlSchemaElementForMultipleXmlPaths; }
      set { _startXmlSchemaElementForMultipleXmlPaths = value; }
    }

    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    private List<XmlSchemaElement> _baseXmlSchemaElementForMultipleXmlPaths;
    /// <summary>
    /// Всегда можно посмотреть на базовый элемент в XSD схеме 
    /// для определения типов у полного пути, включая все индексы
    /// </summary>
    public List<XmlSchemaElement> BaseXmlSchemaElementForMultipleXmlPaths
    {
      get { return _baseXmlSchemaElementForMultipleXmlPaths; }
      set { _baseXmlSchemaElementForMultipleXmlPaths = value; }
    }

    /// <summary>
    /// Подключить элемент модели к соответствующему по пути 
    /// схемы XSD.
    /// </summary>
    /// <param name="xmlSchema">Объект <see cref="XmlSchema"/> </param>
    /// <param name="xmlSchemaElement">Объект <see cref="XmlSchemaElement"/> </param>
    /// <param name="report">Стринг-билдер для отчета об ошибках</param>
    /// <returns></returns>
    public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, XmlSchemaElement xmlSchemaElement, ref System.Text.StringBuilder report)
    {
      // Entities that are not converted count as connected so they do not fail the model.
      if (!ConvertToXML)
      {
        return true;
      }
      bool returnbool = true;

      // The path order fixes the slots filled below: 0 is the main path, then the Type2 path if
      // any, then the alternative, then the multiple paths.
      List<string> paths = new List<string>();
      paths.Add(FullXmlPath);
      if (Type2 != In4AttributeType.None &&
        XmlPathForType2 != null && XmlPathForType2.Length > 0)
      {
        paths.Add(XmlPathForType2);
      }
      if (XmlPathAlternative != null && XmlPathAlternative.Length > 0)
      {
        paths.Add(XmlPathAlternative);
      }
      if (MultipleXmlPaths != null && MultipleXmlPaths.Count > 0)
      {
        paths.AddRange(MultipleXmlPaths);
      }

      for (int index = 0; index < paths.Count; index++)
      {
        XmlSchemaElement outputXmlSchemaElement = null;
        XmlSchemaElement inputXmlSchemaElement = null;
        XmlSchemaElement startElement = null;
        string in4Path = paths[index];
        if (in4Path.Length > 0)
        {
          string xmlPath = in4Path;
          ICollection items = null;
          // For "//" paths the start is the last top-level element of the schema, because the loop
          // keeps overwriting it.
          if (in4Path.Length >= 2 && in4Path.Substring(0, 2) == "//")
          {
            items = xmlSchema.Items;
            in4Path = in4Path.Substring(2);

            foreach (XmlSchemaObject item in items)
            {
              if (item is XmlSchemaElement)
              {
                XmlSchemaElement schemaElement = item as XmlSchemaElement;
                inputXmlSchemaElement = schemaElement;
                startElement = schemaElement;
              }
            }
          }
          else if (xmlSchemaElement != null)
          {
            inputXmlSchemaElement = xmlSchemaElement;
            startElement = xmlSchemaElement;
            // For relative paths the full path is rebuilt from schema ancestors only for the
            // report message.
            for (XmlSchemaObject schemaObject = xmlSchemaElement;
              schemaObject != null;
              schemaObject = schemaObject.Parent)
            {
              if (schemaObject is XmlSchemaElement)
              {
                string nameSchemaElement = ((XmlSchemaElement)schemaObject).Name;
                if (((XmlSchemaElement)schemaObject).QualifiedName != null)
                {
                  nameSchemaElement = ((XmlSchemaElement)schemaObject).QualifiedName.Name;
                }
                xmlPath = nameSchemaElement + "/" + xmlPath;
              }
            }
            xmlPath = "//" + xmlPath;
            XmlSchemaComplexType schemaComplexType = xmlSchemaElement.ElementSchemaType as XmlSchemaComplexType;
            if (schemaComplexType != null)
            {
              XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
              if (schemaGroupBase != null)
              {
                items = schemaGroupBase.Items;
              }
            }
          }

          string[] splits = in4Path.Split('/');
          if (splits.Length > 0)
          {
            for (int i = 0; i < splits.Length; i++)
            {
              string split = splits[i];
              if (split == "..")
              {
                // ".." moves to the nearest enclosing schema element, or ends the walk with null
                // if there is none.
                XmlSchemaObject parentSchemaObject = inputXmlSchemaElement.Parent;
                inputXmlSchemaElement = null;
                while (parentSchemaObject != null)
                {
                  if (parentSchemaObject is XmlSchemaElement)
                  {
                    break;
                  }
                  parentSchemaObject = parentSchemaObject.Parent;
                }
                if (parentSchemaObject is XmlSchemaElement)
                {
                  inputXmlSchemaElement = parentSchemaObject as XmlSchemaElement;
                  XmlSchemaComplexType schemaComplexType = inputXmlSchemaElement.ElementSchemaType as XmlSchemaComplexType;
                  if (schemaComplexType != null)
                  {
                    XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                    if (schemaGroupBase != null)
                    {
                      items = schemaGroupBase.Items;
                    }
                  }
                }
              }
              else if (items != null)
              {
                inputXmlSchemaElement = null;
                bool isFind = false;
                foreach (XmlSchemaObject item in items)
                {
                  if (!isFind && item is XmlSchemaGroupBase)
                  {
                    foreach (XmlSchemaObject itemOfGroup in ((XmlSchemaGroupBase)item).Items)
                    {
                      if (!isFind && itemOfGroup is XmlSchemaElement)
                      {
                        XmlSchemaElement schemaElement = itemOfGroup as XmlSchemaElement;
                        string nameSchemaElement = schemaElement.Name;
                        if (schemaElement.QualifiedName != null)
                        {
                          nameSchemaElement = schemaElement.QualifiedName.Name;
                        }
                        if (nameSchemaElement == split)
                        {
                          inputXmlSchemaElement = schemaElement;
                          XmlSchemaComplexType schemaComplexType = schemaElement.ElementSchemaType as XmlSchemaComplexType;
                          if (schemaComplexType != null)
                          {
                            XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                            if (schemaGroupBase != null)
                            {
                              items = schemaGroupBase.Items;
                            }
                          }
                          isFind = true;
                        }
                      }
                    }
                  }
                  if (!isFind && item is XmlSchemaElement)
                  {
                    XmlSchemaElement schemaElement = item as XmlSchemaElement;
                    string nameSchemaElement = schemaElement.Name;
                    if (schemaElement.QualifiedName != null)
                    {
                      nameSchemaElement = schemaElement.QualifiedName.Name;
                    }
                    if (nameSchemaElement == split)
                    {
                      inputXmlSchemaElement = schemaElement;
                      XmlSchemaComplexType schemaComplexType = schemaElement.ElementSchemaType as XmlSchemaComplexType;
                      if (schemaComplexType != null)
                      {
                        XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                        if (schemaGroupBase != null)
                        {
                          items = schemaGroupBase.Items;
                        }
                      }
                      isFind = true;
                    }
                  }
                }
              }
              // A segment with no match stops the walk, and the path is then reported as missing
              // from the schema.
              if (inputXmlSchemaElement == null)
              {
                break;
              }
            }
            outputXmlSchemaElement = inputXmlSchemaElement;
          }

          if (outputXmlSchemaElement == null)
          {
            report.Append(string.Format("Для елементу моделі '{0}'\r\n        шлях '{1}' не знайдено в XSD схемі.\r\n", FullName, xmlPath));
            returnbool = false;
          }
        }
        else
        {
          // An empty path maps the entity to the schema element it was given.
          outputXmlSchemaElement = xmlSchemaElement;
        }

        // Как элемент IfCondition (GroupCondition) будем загружать - заодно назначим ему путь к XmlElement
        if (IfCondition != null)
        {
          if (IfCondition.ThenResultEntity != null)
          {
            if (!IfCondition.ThenResultEntity.ConnectIn4ModelWithXmlSchema(xmlSchema, outputXmlSchemaElement, ref report))
            {
              returnbool = false;
            }
          }
          if (IfCondition.ElseResultEntity != null)
          {
            if (!IfCondition.ElseResultEntity.ConnectIn4ModelWithXmlSchema(xmlSchema, outputXmlSchemaElement, ref report))
            {
              returnbool = false;
            }
          }
        }

        // Slot 0 fills the main start and base schema elements.
        if (index == 0)
        {
          _baseXmlSchemaElement = outputXmlSchemaElement;
          _startXmlSchemaElement = startElement;
        }
        else
        {
          // Slot 1 holds the Type2 path when Type2 is set with a path, otherwise the alternative
          // path.
          if (index == 1 &&
            ((Type2 != In4AttributeType.None &&
                  XmlPathForType2 != null && XmlPathForType2.Length > 0) ||
              (XmlPathAlternative != null && XmlPathAlternative.Length > 0)))
          {
            if (Type2 != In4AttributeType.None &&
                XmlPathForType2 != null && XmlPathForType2.Length > 0)
            {
              _baseXmlSchemaElement2 = outputXmlSchemaElement;
              _startXmlSchemaElement2 = startElement;
            }
            else
            {
              _baseXmlSchemaElementAlternative = outputXmlSchemaElement;
              _startXmlSchemaElementAlternative = startElement;
            }
          }
          else
          {
            // Slot 2 holds the alternative only when slot 1 already holds the Type2 path; all
            // later slots are multiple paths, kept in the same order as MultipleXmlPaths.
            if (index == 2 && (XmlPathAlternative != null && XmlPathAlternative.Length > 0) &&
              (Type2 != In4AttributeType.None && XmlPathForType2 != null && XmlPathForType2.Length > 0))
            {
              _baseXmlSchemaElementAlternative = outputXmlSchemaElement;
              _startXmlSchemaElementAlternative = startElement;
            }
            else
            {
              if (_baseXmlSchemaElementForMultipleXmlPaths == null)
              { 
                _baseXmlSchemaElementForMultipleXmlPaths = new List<XmlSchemaElement>();
              }
              _baseXmlSchemaElementForMultipleXmlPaths.Add(outputXmlSchemaElement);
              if (_startXmlSchemaElementForMultipleXmlPaths == null)
              {
                _startXmlSchemaElementForMultipleXmlPaths = new List<XmlSchemaElement>();
              }
              _startXmlSchemaElementForMultipleXmlPaths.Add(startElement);
            }
          }
        }
      }

      return returnbool;
    }

    /// <summary>
    /// Определить тип IN4 в зависимости от значения IN4-элемента
    /// </summary>
    /// <param name="in4DataValue">Объект значения IN4</param>
    /// <returns>значение в enum <see cref="In4AttributeType"/>.</returns>
    public In4AttributeType GetIn4AttributeType(object in4DataValue)
    {
      In4AttributeType attributeType = In4AttributeType.None;
      if (in4DataValue != null)
      {
        if (in4DataValue is string)
        {
          attributeType = In4AttributeType.String;
        }
        else if (in4DataValue is DateTime)
        {
          attributeType = In4AttributeType.Date;
        }
        else if (in4DataValue is double)
        {
          attributeType = In4AttributeType.Double;
        }
        else if (in4DataValue is int)
        {
          attributeType = In4AttributeType.Integer;
        }
        else if (in4DataValue is long)
        {
          attributeType = In4AttributeType.Long;
        }
        else if (in4DataValue is bool)
        {
          attributeType = In4AttributeType.Boolean;
        }
        else if (in4DataValue is In4DictionaryItem)
        {
          attributeType = In4AttributeType.Dictionary;
        }
        else if (in4DataValue is In4ModelEnumValue)
        {
          attributeType = In4AttributeType.Enum;
        }
      }
      return attributeType;
    }

    /// <summary>
    /// Попробовать найти или создать элемент документа с помощью текущего объекта <see cref="In4ToXmlModelEntity"/> и значения.
    /// </summary>
    /// <param name="in4DataValue">Данные IN4, под которые создается или ищется объект в  <see cref="XDocument"/></param>
    /// <param name="xmlDocument">XmlDocument для поиска или создания нового элемента</param>
    /// <param name="parentElement">Родительский элемент</param>
    /// <param name="currentSchemaElement">Текущий элемент XML-схемы</param>
    /// <param name="multiple">Признак множественности</param>
    /// <param name="inputXmlPath">Путь, только для множественных элементов</param>
    /// <param name="inputXmlPathForCreate">Путь для создания, только для множественных элементов</param>
    /// <param name="inputStartXmlSchemaElement">Начальный элемент XML-Схемы, только для множественных элементов</param>
    /// <returns>найденный или созданный объект <see cref="XElement"/></returns>
    public XElement GetXElementForLoadIn4Data(object in4DataValue, XDocument xmlDocument, XElement parentElement, out XmlSchemaElement currentSchemaElement,
      int multiple, string inputXmlPath, string inputXmlPathForCreate, XmlSchemaElement inputStartXmlSchemaElement)
    {
      // The start schema element defaults to the connected one, but a caller-supplied start
      // element for a multiple item overrides it; this out value is set even when ConvertToXML is
      // false and null is returned.
      currentSchemaElement = StartXmlSchemaElement;
      if (inputStartXmlSchemaElement != null)
      {
        currentSchemaElement = inputStartXmlSchemaElement;
      }
      if (!ConvertToXML)
      {
        return null;
      }
      string xmlPath = XmlPath;
      if (inputXmlPath != null)
      {
        xmlPath = inputXmlPath;
      }
      else
      {
        // When no path is supplied, inputXmlPath is set to XmlPath so that the alternative-path
        // probe below always tests the main path first.
        inputXmlPath = XmlPath;
      }
      string xmlPathForCreate = XmlPathForCreate;
      if (inputXmlPathForCreate != null)
      {
        xmlPathForCreate = inputXmlPathForCreate;
      }
      XmlSchemaElement outputSchemaElement = BaseXmlSchemaElement;
      // A multiple path is used only when all three parallel lists hold an entry at this index;
      // once one is chosen, multiple is reset to 0, so the chosen path is searched by XPath rather
      // than by counting repeated elements.
      if (_multipleXmlPaths != null && multiple < _multipleXmlPaths.Count &&
          _baseXmlSchemaElementForMultipleXmlPaths != null && multiple < _baseXmlSchemaElementForMultipleXmlPaths.Count &&
          _startXmlSchemaElementForMultipleXmlPaths != null && multiple < _startXmlSchemaElementForMultipleXmlPaths.Count)
      {
        currentSchemaElement = _startXmlSchemaElementForMultipleXmlPaths[multiple];
        xmlPath = _multipleXmlPaths[multiple];
        outputSchemaElement = _baseXmlSchemaElementForMultipleXmlPaths[multiple];

        multiple = 0;
      }

      // A value whose runtime type matches Type2 switches the path and both schema elements to the
      // Type2 set, overriding any multiple path chosen above.
      if (Type2 != In4AttributeType.None && Type2 == GetIn4AttributeType(in4DataValue))
      {
        currentSchemaElement = StartXmlSchemaElement2;
        xmlPath = XmlPathForType2;
        outputSchemaElement = BaseXmlSchemaElement2;
      }

      // The alternative path is used only if the main path finds nothing under the parent and the
      // alternative finds an existing element; it is never used to create elements.
      if (XmlPathAlternative != null && XmlPathAlternative.Length > 0 && parentElement != null)
      {
        XElement xNode = null;
        xNode = parentElement.XPathSelectElement(inputXmlPath);
        if (xNode == null)
        {
          xNode = parentElement.XPathSelectElement(XmlPathAlternative);
          if (xNode != null)
          {
            currentSchemaElement = StartXmlSchemaElementAlternative;
            xmlPath = XmlPathAlternative;
            outputSchemaElement = BaseXmlSchemaElementAlternative;
          }
        }
      }
      XElement foundElement = null;

      if (xmlPath != null && xmlPath.Length > 0)
      {
        XElement parentXElement = null;
        string xmlPathForElement = "";
        bool isAbsolutePath = false;
        // A path starting with "//" is resolved from the document root, and the root segment is
        // skipped later when it equals the current schema element name.
        if (xmlPath.Length >= 2 && xmlPath.Substring(0, 2) == "//")
        {
          xmlPathForElement = xmlPath.Substring(2);
          parentXElement = xmlDocument.Root;
          isAbsolutePath = true;
          // With multiple greater than zero no lookup is done here, so the element for that
          // occurrence is found by position or created below.
          if (multiple <= 0)
          {
            foundElement = xmlDocument.XPathSelectElement(xmlPath);
          }
        }
        else if (parentElement != null)
        {
          xmlPathForElement = xmlPath;
          parentXElement = parentElement;
          if (multiple <= 0)
          {
            foundElement = parentElement.XPathSelectElement(xmlPath);
          }
        }
        //-----------добавление-------------------------------
          if (foundElement == null && parentXElement == null)
          {
            if (this is In4ToXmlModelObject)
            {
              if (((In4ToXmlModelObject)this).Parent != null)
              {
                for (In4ToXmlModelObject in4ToXmlModelObject = ((In4ToXmlModelObject)this).Parent;
                  foundElement == null && parentXElement == null && in4ToXmlModelObject != null;
                  in4ToXmlModelObject = in4ToXmlModelObject.Parent)
                {
                  currentSchemaElement = in4ToXmlModelObject.StartXmlSchemaElement;
                  if (in4ToXmlModelObject.FullXmlPath != null && in4ToXmlModelObject.FullXmlPath.Length > 0)
                  {
                    if (xmlPath != null && xmlPath.Length > 0)
                    {
                      // Example: parent path "//Root/Doc" and own path "Item" give
                      // "//Root/Doc/Item".
                      xmlPath = in4ToXmlModelObject.FullXmlPath + "/" + xmlPath;
                    }
                    else
                    {
                      xmlPath = in4ToXmlModelObject.FullXmlPath;
                    }
                  }
                  if (xmlPath.Length >= 2 && xmlPath.Substring(0, 2) == "//")
                  {
                    xmlPathForElement = xmlPath.Substring(2);
                    parentXElement = xmlDocument.Root;
                    isAbsolutePath = true;
                    if (multiple <= 0)
                    {
                      foundElement = xmlDocument.XPathSelectElement(xmlPath);
                    }
                  }
                  else if (parentElement != null)
                  {
                    xmlPathForElement = xmlPath;
                    parentXElement = parentElement;
                    if (multiple <= 0)
                    {
                      foundElement = parentElement.XPathSelectElement(xmlPath);
                    }
                  }
                }
              }
            }
          }

          if (foundElement != null)
          {
            // The BlankElement annotation marks an element as placeholder; reusing the element
            // removes the mark so it counts as filled.
            if (foundElement != null && foundElement.Annotations<BlankElement>().Count() > 0)
            {
              foundElement.RemoveAnnotations<BlankElement>();
            }
            if (xmlPathForCreate != null && xmlPathForCreate.Length > 0)
            {
              // With AddCreatedToEndOfParent the created element goes beside its schema parent, so
              // the schema pointer moves up to the nearest enclosing element.
              if (AddCreatedToEndOfParent && outputSchemaElement != null)
              {
                XmlSchemaObject schemaObject = outputSchemaElement.Parent;
                while (schemaObject != null)
                {
                  if (schemaObject is XmlSchemaElement)
                  {
                    break;
                  }
                  schemaObject = schemaObject.Parent;
                }
                if (schemaObject is XmlSchemaElement)
                {
                  currentSchemaElement = schemaObject as XmlSchemaElement;
                }
              }
            }
            
            // This pass only moves the schema pointer along the path to the found element, so the
            // create step below knows the schema type of its parent.
            string[] xmlSplits = xmlPathForElement.Split('/');
            for (int i = 0; i < xmlSplits.Length; i++)
            {
              string splitOfXmlPath = xmlSplits[i];
              if (currentSchemaElement != null)
              {
                // On an absolute path the first segment is the root itself, which is already the
                // current schema element.
                if (!(isAbsolutePath && i == 0 && currentSchemaElement.Name == xmlSplits[i]))
                {
                  if (splitOfXmlPath == "..")
                  {
                    // ".." climbs past non-element schema objects such as sequences and complex
                    // types to the nearest enclosing element.
                    XmlSchemaObject parentSchemaObject = currentSchemaElement.Parent;
                    while (parentSchemaObject != null)
                    {
                      if (parentSchemaObject is XmlSchemaElement)
                      {
                        break;
                      }
                      parentSchemaObject = parentSchemaObject.Parent;
                    }
                    currentSchemaElement = parentSchemaObject as XmlSchemaElement;
                  }
                  else
                  {
                    XmlSchemaComplexType schemaComplexType = currentSchemaElement.ElementSchemaType as XmlSchemaComplexType;
                    if (schemaComplexType != null)
                    {
                      XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                      if (schemaGroupBase != null)
                      {
                        bool isFind = false;
                        foreach (XmlSchemaObject itemOfGroup in schemaGroupBase.Items)
                        {
                          // Child elements are searched one group level deep: directly in the
                          // content group, or inside one nested group; the first name match wins.
                          if (!isFind && itemOfGroup is XmlSchemaGroupBase)
                          {
                            XmlSchemaGroupBase itemOfGroupIn = itemOfGroup as XmlSchemaGroupBase;
                            foreach (XmlSchemaObject itemOfGroupInItem in itemOfGroupIn.Items)
                            {
                              if (!isFind && itemOfGroupInItem is XmlSchemaElement)
                              {
                                XmlSchemaElement schemaElement = itemOfGroupInItem as XmlSchemaElement;
                                string nameSchemaElement = schemaElement.Name;
                                if (schemaElement.QualifiedName != null)
                                {
                                  nameSchemaElement = schemaElement.QualifiedName.Name;
                                }
                                if (nameSchemaElement == xmlSplits[i])
                                {
                                  currentSchemaElement = schemaElement;
                                  isFind = true;
                                }
                              }
                            }
                          }
                          if (!isFind && itemOfGroup is XmlSchemaElement)
                          {
                            XmlSchemaElement schemaElement = itemOfGroup as XmlSchemaElement;
                            string nameSchemaElement = schemaElement.Name;
                            if (schemaElement.QualifiedName != null)
                            {
                              nameSchemaElement = schemaElement.QualifiedName.Name;
                            }
                            if (nameSchemaElement == xmlSplits[i])
                            {
                              currentSchemaElement = schemaElement;
                              isFind = true;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        

        //-----------добавление-------------------------------
        if (foundElement == null && parentXElement != null)
        {
          bool isBreakedCicle = false;
          // For a repeated element whose name is not in the path, the code climbs the existing XML
          // and schema parents until it meets the repeated element, then rebuilds the path from
          // above it so the right occurrence can be picked.
          if (multiple > 0 && _multipleElementName != null && _multipleElementName.Length > 0)
          {
            string[] xmlSplits = xmlPathForElement.Split('/');
            int iMultiple = 0;
            for (iMultiple = 0; iMultiple < xmlSplits.Length; iMultiple++)
            {
              if (xmlSplits[iMultiple] == _multipleElementName)
              {
                break;
              }
            }
            if (iMultiple == xmlSplits.Length)
            {
              bool isFindMultiple = false;
              XElement xElementIn = parentXElement;
              XmlSchemaElement outputSchemaElementIn = currentSchemaElement;
              string xmlPathForElementIn = xmlPathForElement;

              while (xElementIn != null && outputSchemaElementIn != null)
              {
                // Each step prepends the current element name, so the path stays relative to the
                // new starting point.
                xmlPathForElementIn = xElementIn.Name + "/" + xmlPathForElementIn;

                XmlSchemaObject parentSchemaObject = outputSchemaElementIn.Parent;
                while (parentSchemaObject != null)
                {
                  if (parentSchemaObject is XmlSchemaElement)
                  {
                    break;
                  }
                  parentSchemaObject = parentSchemaObject.Parent;
                }
                if (parentSchemaObject is XmlSchemaElement)
                {
                  outputSchemaElementIn = parentSchemaObject as XmlSchemaElement;
                }

                if (xElementIn.Name == _multipleElementName)
                {
                  if (xElementIn.Parent != null)
                  { 
                    xElementIn = xElementIn.Parent; 
                  }
                  else
                  {
                    // When the repeated element is the root, the rebuilt path starts at the root
                    // and is handled as absolute.
                    isAbsolutePath = true;
                  }
                  isFindMultiple = true;
                  break;
                }
                xElementIn = xElementIn.Parent;
              }

              if (isFindMultiple && xElementIn != null && outputSchemaElementIn != null)
              {
                parentXElement = xElementIn;
                currentSchemaElement = outputSchemaElementIn;
                xmlPathForElement = xmlPathForElementIn;
              }
              else
              {
                // Without the repeated element among the ancestors, occurrences are not picked by
                // position; each segment takes the first matching child.
                isBreakedCicle = true;
              }
            }
          }

          string[] xmlSplitss = xmlPathForElement.Split('/');
          XElement lastNewElement = parentXElement;
          for (int i = 0; i < xmlSplitss.Length; i++)
          {
            bool isChoice = false;
            XmlSchemaElement previousSchemaElement = currentSchemaElement;
            if (currentSchemaElement != null)
            {
              // The root segment of an absolute path is skipped because parentXElement is already
              // the document root.
              if (isAbsolutePath && i == 0 && currentSchemaElement.Name == xmlSplitss[i])
              {
                continue;
              }
              if (xmlSplitss[i] == "..")
              {
                XmlSchemaObject parentSchemaObject = currentSchemaElement.Parent;
                while (parentSchemaObject != null)
                {
                  if (parentSchemaObject is XmlSchemaElement)
                  {
                    break;
                  }
                  parentSchemaObject = parentSchemaObject.Parent;
                }
                currentSchemaElement = parentSchemaObject as XmlSchemaElement;
              }
              else
              {
                XmlSchemaComplexType schemaComplexType = currentSchemaElement.ElementSchemaType as XmlSchemaComplexType;
                if (schemaComplexType != null)
                {
                  // In a choice group only one child may exist, so the existing child is reused
                  // and never taken by index.
                  if (schemaComplexType.ContentTypeParticle is XmlSchemaChoice)
                  {
                    isChoice = true;
                  }
                  XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                  if (schemaGroupBase != null)
                  {
                    bool isFind = false;
                    foreach (XmlSchemaObject itemOfGroup in schemaGroupBase.Items)
                    {
                      if (!isFind && itemOfGroup is XmlSchemaGroupBase)
                      {
                        XmlSchemaGroupBase itemOfGroupIn = itemOfGroup as XmlSchemaGroupBase;
                        foreach (XmlSchemaObject itemOfGroupInItem in itemOfGroupIn.Items)
                        {
                          if (!isFind && itemOfGroupInItem is XmlSchemaElement)
                          {
                            XmlSchemaElement schemaElement = itemOfGroupInItem as XmlSchemaElement;
                            string nameSchemaElement = schemaElement.Name;
                            if (schemaElement.QualifiedName != null)
                            {
                              nameSchemaElement = schemaElement.QualifiedName.Name;
                            }
                            if (nameSchemaElement == xmlSplitss[i])
                            {
                              currentSchemaElement = schemaElement;
                              isFind = true;
                            }
                          }
                        }
                      }
                      if (!isFind && itemOfGroup is XmlSchemaElement)
                      {
                        XmlSchemaElement schemaElement = itemOfGroup as XmlSchemaElement;
                        string nameSchemaElement = schemaElement.Name;
                        if (schemaElement.QualifiedName != null)
                        {
                          nameSchemaElement = schemaElement.QualifiedName.Name;
                        }
                        if (nameSchemaElement == xmlSplitss[i])
                        {
                          currentSchemaElement = schemaElement;
                          isFind = true;
                        }
                      }
                    }
                  }
                }
              }
            }
            XElement newElement = null;
            if (lastNewElement != null)
            {
              if (xmlSplitss[i] == "..")
              {
                newElement = lastNewElement.Parent;
              }
              else if (isChoice || isBreakedCicle || multiple <= 0 || _multipleElementName == null ||
                  (_multipleElementName != null && _multipleElementName.Length == 0) ||
              (_multipleElementName != null && _multipleElementName.Length > 0 && _multipleElementName != xmlSplitss[i]))
              {
                // The first child with this name is reused; a new one is created only if none
                // exists.
                newElement = lastNewElement.Element(xmlSplitss[i]);
              }
              else
              {
                if (_multipleElementName != null && _multipleElementName.Length > 0 &&
                  _multipleElementName == xmlSplitss[i] && multiple > 0 && !isBreakedCicle)
                {
                  int iMultiple = 0;
                  foreach (XElement xElement in
                    lastNewElement.Elements(xmlSplitss[i]))
                  {
                    // Occurrences are counted from zero, so multiple 2 takes the third element
                    // with this name; if there are fewer, newElement stays null and a new one is
                    // created.
                    if (iMultiple == multiple)
                    { 
                      newElement = xElement;
                    }
                    iMultiple++;
                  }
                }
              }
            }
            if (newElement != null && newElement.Annotations<BlankElement>().Count() > 0)
            {
              newElement.RemoveAnnotations<BlankElement>();
            }
            if (newElement == null)
            {
              // The element is built from the schema and placed in schema order under its parent,
              // using the schema element from before this step.
              newElement = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(currentSchemaElement, false);
              XmlProcessing.XmlProcessing.AddXmlElementAccordingSchema(lastNewElement, newElement, previousSchemaElement);
            }
            lastNewElement = newElement;
          }
          foundElement = lastNewElement;
        }
      }
      else
      {
        // An empty path writes straight into the parent element.
        foundElement = parentElement;
      }
      // XmlPathForCreate always adds one new element under the found element, so each call adds a
      // fresh child instead of overwriting one.
      if (foundElement != null && xmlPathForCreate != null && xmlPathForCreate.Length > 0)
      {
        // When there is no connected schema element for the created child, it is looked up by name
        // among the children of the current schema element.
        if (outputSchemaElement == null && currentSchemaElement != null)
        {
          XmlSchemaComplexType schemaComplexType = currentSchemaElement.ElementSchemaType as XmlSchemaComplexType;
          if (schemaComplexType != null)
          {
            XmlSchemaGroupBase schemaGroupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
            if (schemaGroupBase != null)
            {
              bool isFind = false;
              foreach (XmlSchemaObject itemOfGroup in schemaGroupBase.Items)
              {
                if (!isFind && itemOfGroup is XmlSchemaGroupBase)
                {
                  XmlSchemaGroupBase itemOfGroupIn = itemOfGroup as XmlSchemaGroupBase;
                  foreach (XmlSchemaObject itemOfGroupInItem in itemOfGroupIn.Items)
                  {
                    if (!isFind && itemOfGroupInItem is XmlSchemaElement)
                    {
                      XmlSchemaElement schemaElement = itemOfGroupInItem as XmlSchemaElement;
                      string nameSchemaElement = schemaElement.Name;
                      if (schemaElement.QualifiedName != null)
                      {
                        nameSchemaElement = schemaElement.QualifiedName.Name;
                      }
                      if (nameSchemaElement == xmlPathForCreate)
                      {
                        outputSchemaElement = schemaElement;
                        isFind = true;
                      }
                    }
                  }
                }
                if (!isFind && itemOfGroup is XmlSchemaElement)
                {
                  XmlSchemaElement schemaElement = itemOfGroup as XmlSchemaElement;
                  string nameSchemaElement = schemaElement.Name;
                  if (schemaElement.QualifiedName != null)
                  {
                    nameSchemaElement = schemaElement.QualifiedName.Name;
                  }
                  if (nameSchemaElement == xmlPathForCreate)
                  {
                    outputSchemaElement = schemaElement;
                    isFind = true;
                  }
                }
              }
            }
          }
        }

        XElement newXElement = null;
        if (outputSchemaElement != null)
        {
          newXElement = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(outputSchemaElement, false);
        }
        if (newXElement != null)
        {
          if (AddCreatedToEndOfParent)
          {
            XElement lastXElement = foundElement.Element(newXElement.Name);
            int check = 0;
            // Scans at most a few siblings with the same name, stopping at the first placeholder;
            // the cap keeps the scan short.
            while (lastXElement != null &&
              lastXElement.Name == newXElement.Name && 
              lastXElement.Annotations<BlankElement>().Count() == 0)
            {
              check++;
              lastXElement = lastXElement.NextNode as XElement;
              if (check > 5)
              {
                break;
              }
            }
            if (lastXElement != null && 
              lastXElement.Name == newXElement.Name && 
              lastXElement.Annotations<BlankElement>().Count() > 0)
            {
              // A placeholder of the same name is replaced in its place, so the new element keeps
              // the placeholder's position.
              lastXElement.AddAfterSelf(newXElement);
              lastXElement.Remove();
            }
            else
            {
              // Without a placeholder the element is appended after all existing children,
              // ignoring schema order.
              foundElement.Add(newXElement);
            }
          }
          else
          {
            // Otherwise the new element goes in schema order under the found element.
            XmlProcessing.XmlProcessing.AddXmlElementAccordingSchema(foundElement, newXElement, currentSchemaElement);
          }
          foundElement = newXElement;
        }
      }
      return foundElement;
    }
    /// <summary>
    /// Попробовать найти или создать элемент документа с помощью текущего объекта <see cref="In4ToXmlModelEntity"/> и значения.
    /// </summary>
    /// <param name="in4DataValue">Данные IN4, под которые создается или ищется объект в  <see cref="XDocument"/></param>
    /// <param name="xmlDocument">XmlDocument для поиска или создания нового элемента</param>
    /// <param name="parentElement">Родительский элемент</param>
    /// <param name="multiple">Присвоить признак множественности (используется для множественного параметра)</param>
    /// <returns>найденный или созданный объект <see cref="XElement"/></returns>
    public XElement GetXElementForLoadIn4Data(object in4DataValue, XDocument xmlDocument, XElement parentElement, int multiple)
    {
      XmlSchemaElement currentSchemaElement = null;
      return GetXElementForLoadIn4Data(in4DataValue, xmlDocument, parentElement, out currentSchemaElement, multiple, null, null, null);
    }
    /// <summary>
    /// Попробовать найти или создать элемент документа с помощью текущего объекта <see cref="In4ToXmlModelEntity"/> и значения.
    /// </summary>
    /// <param name="in4DataValue">Данные IN4, под которые создается или ищется объект в  <see cref="XDocument"/></param>
    /// <param name="xmlDocument">XmlDocument для поиска или создания нового элемента</param>
    /// <param name="parentElement">Родительский элемент</param>
    /// <param name="currentSchemaElement">Текущий элемент XML-схемы</param>
    /// <param name="inputXmlPath">Путь, только для множественных элементов</param>
    /// <param name="inputXmlPathForCreate">Путь для создания, только для множественных элементов</param>
    /// <param name="inputStartXmlSchemaElement">Начальный элемент XML-Схемы, только для множественных элементов</param>
    /// <returns>найденный или созданный объект <see cref="XElement"/></returns>
    public XElement GetXElementForLoadIn4Data(object in4DataValue, XDocument xmlDocument, XElement parentElement, out XmlSchemaElement currentSchemaElement,
      string inputXmlPath, string inputXmlPathForCreate, XmlSchemaElement inputStartXmlSchemaElement)
    {
      return GetXElementForLoadIn4Data(in4DataValue, xmlDocument, parentElement, out currentSchemaElement, 0,
      inputXmlPath, inputXmlPathForCreate, inputStartXmlSchemaElement);
    }

    /// <summary>
    /// Попробовать найти или создать элемент документа с помощью текущего объекта <see cref="In4ToXmlModelEntity"/> и значения.
    /// </summary>
    /// <param name="in4DataValue">Данные IN4, под которые создается или ищется объект в  <see cref="XDocument"/></param>
    /// <param name="xmlDocument">XmlDocument для поиска или создания нового элемента</param>
    /// <param name="parentElement">Родительский элемент</param>
    /// <param name="currentSchemaElement">Текущий элемент XML-схемы</param>
    /// <returns>найденный или созданный объект <see cref="XElement"/></returns>
    public XElement GetXElementForLoadIn4Data(object in4DataValue, XDocument xmlDocument, XElement parentElement, out XmlSchemaElement currentSchemaElement)
    {
      return GetXElementForLoadIn4Data(in4DataValue, xmlDocument, parentElement, out currentSchemaElement, 0, null, null, null);
    }
    /// <summary>
    /// Попробовать найти или создать элемент документа с помощью текущего объекта <see cref="In4ToXmlModelEntity"/> и значения.
    /// </summary>
    /// <param name="in4DataValue">Данные IN4, под которые создается или ищется объект в  <see cref="XDocument"/></param>
    /// <param name="xmlDocument">XmlDocument для поиска или создания нового элемента</param>
    /// <param name="parentElement">Родительский элемент</param>
    /// <returns>найденный или созданный объект <see cref="XElement"/></returns>
    public XElement GetXElementForLoadIn4Data(object in4DataValue, XDocument xmlDocument, XElement parentElement)
    {
      XmlSchemaElement currentSchemaElement = null;
      return GetXElementForLoadIn4Data(in4DataValue, xmlDocument, parentElement, out currentSchemaElement, 0, null, null, null);
    }

    /// <summary>
    /// Запись данных в <see cref="XElement"/>
    /// </summary>
    /// <param name="in4DataEntity">Объект <see cref="In4DataEntity"/></param>
    /// <param name="in4DataValue">Данные IN4, которые пишутся в Xml</param>
    /// <param name="xmlDocument">XmlDocument для записи</param>
    /// <param name="elementForLoad">XmlElement для записи</param>
    /// <returns>Функция выполнилась или нет</returns>
    public bool LoadIn4ValueToXElement(In4DataEntity in4DataEntity, object in4DataValue, XDocument xmlDocument, XElement elementForLoad)
    {
      bool returnbool = true;
      if (elementForLoad == null)
      {
        return returnbool;
      }

      // A fixed XmlValue replaces the IN4 value before conditions and formatting.
      if (XmlValue != null)
      {
        in4DataValue = XmlValue;
      }

      if (IfCondition != null)
      {
        if (in4DataValue != null)
        {
          // The condition may change the value by reference, and its result entity writes into its
          // own element under this one.
          In4ToXmlModelEntity in4ToXmlModelEntity = IfCondition.GetIfConditionResult(ref in4DataValue);
          if (in4ToXmlModelEntity != null)
          {
            XElement xElement = in4ToXmlModelEntity.GetXElementForLoadIn4Data(in4DataValue, xmlDocument, elementForLoad);
            if (xElement != null)
            {
              returnbool = in4ToXmlModelEntity.LoadIn4ValueToXElement(in4DataEntity, in4DataValue, xmlDocument, xElement);
            }
          }
        }
        // When only the condition matters, this entity writes no value of its own.
        if (IfCondition.IsOnlyIfCondition)
        {
          return returnbool;
        }
      }

      // A dictionary that differs from the IN4 entity's own is used to recode the value by key;
      // unknown keys are written as is.
      if (_dictionary != null &&
          In4ModelEntity is In4ModelComplexEntity &&
          ((In4ModelComplexEntity)In4ModelEntity).Dictionary != _dictionary)
      {
        string keyString = "";
        if (in4DataValue is In4DictionaryItem)
        {
          keyString = ((In4DictionaryItem)in4DataValue).Key;
        }
        else if (in4DataValue is In4ModelEnumValue)
        {
          keyString = ((In4ModelEnumValue)in4DataValue).In4Value;
        }
        else
        {
          keyString = in4DataValue.ToString();
        }
        In4DictionaryItem findedItem = _dictionary.GetItem(keyString);
        if (findedItem != null)
        {
          if (findedItem.XmlValue != null)
          {
            elementForLoad.Value = findedItem.XmlValue;
          }
          else if (IsTitleViewOnly)
          {
            elementForLoad.Value = findedItem.Title;
          }
          else
          {
            elementForLoad.Value = findedItem.Key;
          }
        }
        else
        {
          elementForLoad.Value = keyString;
        }
      }
      else if (in4DataValue is double)
      {
        // Invariant separators keep doubles culture-independent; example: 1234.5 is written as
        // "1234.5".
        System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
        numberFormatInfo.NegativeSign = "-";
        numberFormatInfo.NumberDecimalSeparator = ".";
        elementForLoad.Value = Convert.ToString((double)in4DataValue, numberFormatInfo);
      }
      else if (in4DataValue is long || in4DataValue is int || in4DataValue is string)
      {
        elementForLoad.Value = in4DataValue.ToString();
      }
      else if (in4DataValue is In4DictionaryItem)
      {
        if (((In4DictionaryItem)in4DataValue).XmlValue != null)
        {
          elementForLoad.Value = ((In4DictionaryItem)in4DataValue).XmlValue;
        }
        else if (IsTitleViewOnly)
        {
          elementForLoad.Value = ((In4DictionaryItem)in4DataValue).Title;
        }
        else
        {
          elementForLoad.Value = ((In4DictionaryItem)in4DataValue).Key;
        }
      }
      else if (in4DataValue is In4ModelEnumValue)
      {
        In4ToXmlModelEnumValue findedIn4ToXmlModelEnumValue = null;
        if (this is In4ToXmlModelAttribute)
        {
          findedIn4ToXmlModelEnumValue = ((In4ToXmlModelAttribute)this).GetEnumValueByIn4Value(((In4ModelEnumValue)in4DataValue).In4Value);
        }
        if (this is In4ToXmlModelField)
        {
          findedIn4ToXmlModelEnumValue = ((In4ToXmlModelField)this).GetEnumValueByIn4Value(((In4ModelEnumValue)in4DataValue).In4Value);
        }
        if (this is In4ToXmlModelDependentField)
        {
          findedIn4ToXmlModelEnumValue = ((In4ToXmlModelDependentField)this).GetEnumValueByIn4Value(((In4ModelEnumValue)in4DataValue).In4Value);
        }
        if (findedIn4ToXmlModelEnumValue != null)
        {
          if (!findedIn4ToXmlModelEnumValue.LoadToXmlDocument(in4DataEntity, (In4ModelEnumValue)in4DataValue, xmlDocument, elementForLoad))
          {
            returnbool = false;
          }
        }
      }
      else if (in4DataValue is bool)
      {
        // Booleans are lowercased to "true"/"false" as XML expects.
        elementForLoad.Value = in4DataValue.ToString().ToLower();
      }
      else if (in4DataValue is DateTime)
      {
        System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("uk-UA");
        string dd = cultureInfo.DateTimeFormat.ShortDatePattern;
        // The short date pattern is changed to write dates as yyyy-MM-dd, then restored; example:
        // "2020-03-07".
        cultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
        elementForLoad.Value = ((DateTime)in4DataValue).ToString("d", cultureInfo);
        cultureInfo.DateTimeFormat.ShortDatePattern = dd;
      }
      else
      {
        elementForLoad.Value = in4DataValue.ToString();
      }
      // The substring rule runs after formatting, so it works on the final text.
      if (SubString != null)
      {
        elementForLoad.Value = SubString.GetSubString(elementForLoad.Value);
      }

      // Common properties get the final written text as the current value.
      SetCommonXmlProperties(in4DataEntity, elementForLoad.Value);

      return returnbool;
    }
    #endregion Методы

    #region дочерний список элементов

    /// <summary>
    /// Список дочерных элементов - со всеми элементами связанные в единое целое
    /// </summary>
    private List<In4ToXmlModelEntity> _listChildEntities;
    #endregion дочерний список элементов
  }
}
