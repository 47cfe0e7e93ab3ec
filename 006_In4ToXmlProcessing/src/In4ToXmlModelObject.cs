/*
 * Holds one node of a mapping model that links an In4 object description to an XML schema and
 * writes In4 data objects into an XDocument. After deserialization, PostLoading links the node to
 * the In4 object model of the same name, resolves its parent and child mapping models, and
 * post-loads its attribute models. ConnectIn4ModelWithXmlSchema then binds the node, its
 * attributes and its qualifying children to schema elements, extending the paths of Polygon-type
 * children while they are bound. LoadToXmlDocument writes attribute values and recurses into line
 * and polygon children. It then rebuilds polygon rings or a single outline from point children as
 * Line entries that reference stored polylines, and finally applies common XML properties. The
 * load methods depend on the In4ModelEntity links and child lists that PostLoading sets up.
 */
namespace In4ToXmlProcessing
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;

  using System.Xml.Linq;


  using RALTAZO.DataProcessing;
  using IN4Processing;

  /// <summary>
  /// Клас, що описує модель об'єкту при перетворенні моделі IN4 в XML-схему
  /// </summary>
  public class In4ToXmlModelObject : In4ToXmlModelEntity
  {
    /// <summary>
    /// Тип геометрії об'єкту.
    /// </summary>
    In4GeometryType _geometryType;

    /// <summary>
    /// XML-елемент для завантаження в нього об'єкту типу "Boundary".
    /// </summary>
    string _xmlPathForBoundary;

    /// <summary>
    /// XML-елемент для завантаження в нього об'єкту типу "Polygon".
    /// </summary>
    string _xmlPathForPolygon;

    /// <summary>
    /// Список моделей атрибутів In4 для зв'язування з XML-схемою.
    /// </summary>
    List<In4ToXmlModelAttribute> _listAttributes;

    /// <summary>
    /// Список моделей дочірніх об'єктів In4 для зв'язування з XML-схемою.
    /// </summary>
    List<In4ToXmlModelObject> _listChildObjects;

    /// <summary>
    /// Модель батьківського об'єкту In4.
    /// </summary>
    In4ToXmlModelObject _parent;

    /// <summary>
    /// Список всіх батьківських об'єктів In4, що вказують на дані об'єкту.
    /// </summary>
    List<In4ToXmlModelObject> _listAllParentObjects;

    /// <summary>
    /// XML-схема, що відповідає моделі об'єкту
    /// </summary>
    XmlSchemaElement _geometryXmlSchemaElement;

    /// <summary>
    /// Конструктор для серіалізації
    /// </summary>
    public In4ToXmlModelObject()
    {
    }

    #region Properties

    /// <summary>
    /// Getting ID
    /// </summary>
    public override object ID
    {
      // The model's name doubles as its identifier, so two models that carry the same name report
      // the same ID.
      get { return Name; }
    }

    /// <summary>
    /// Gets or sets the type of the geometry.
    /// </summary>
    /// <value>In4GeometryType.</value>
    [XmlElement("GeometryType")]
    public In4GeometryType GeometryType
    {
      // The geometry type decides how data is written: Point children are only counted and fed
      // into ring or outline rebuilding, while Polyline, SimplePolygon and Polygon children are
      // written recursively.
      get { return _geometryType; }

      set { _geometryType = value; }
    }

    /// <summary>
    /// Gets or sets the name of the XML-element for load boundary.
    /// </summary>
    /// <value>The name of the XML-element for load boundary.</value>
    [XmlElement("XmlPathForBoundary")]
    public string XmlPathForBoundary
    {
      // When XmlPathForPolygon is empty, a non-empty value here makes LoadToXmlDocument rebuild an
      // outline from point children at this path. It is also appended to the paths of Polygon-type
      // children not named "Polygon" while they are bound.
      get { return _xmlPathForBoundary; }
      set
      {
        _xmlPathForBoundary = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the XML-element for load polygon.
    /// </summary>
    /// <value>The name of the XML-element for load polygon.</value>
    [XmlElement("XmlPathForPolygon")]
    public string XmlPathForPolygon
    {
      // A non-empty value takes precedence over XmlPathForBoundary in LoadToXmlDocument. It is
      // also the extra path appended to a child named "Polygon" during schema binding.
      get { return _xmlPathForPolygon; }
      set
      {
        _xmlPathForPolygon = value;
      }
    }

    /// <summary>
    /// Gets or sets the attributes models list.
    /// </summary>
    /// <value>The attributes list.</value>
    [XmlArray("Attributes")]
    public List<In4ToXmlModelAttribute> Attributes
    {
      // Filled by deserialization under the "Attributes" array element. PostLoading registers each
      // entry as a child entity of this model and post-loads it.
      get { return _listAttributes; }

      set
      {
        _listAttributes = value;
      }
    }

    /// <summary>
    /// Gets or sets the child objects models list.
    /// </summary>
    /// <value>The child objects list.</value>
    public List<In4ToXmlModelObject> ChildObjects
    {
      // Can come from deserialization, and PostLoading appends the resolved child models to
      // whatever list is already here.
      get { return _listChildObjects; }

      set { _listChildObjects = value; }
    }

    /// <summary>
    /// Gets or sets the parent object model.
    /// </summary>
    public In4ToXmlModelObject Parent
    {
      // Resolved by PostLoading from the name of the In4 object's parent. It is left unchanged
      // when the In4 object has no parent.
      get { return _parent; }

      set { _parent = value; }
    }

    #endregion Properties

    #region Common methods

    #region PostLoading

    /// <summary>
    /// Post-loading operation
    /// </summary>
    /// <returns/>
    public bool PostLoading(ref StringBuilder report)
    {
      // Collects every failure instead of stopping at the first: each problem is appended to the
      // report and only ret is cleared.
      bool ret = true;
      // A null report is replaced by a new builder, which the caller receives back through the ref
      // parameter.
      if (report == null)
      {
        report = new StringBuilder();
      }

      // Linking happens only when this model sits directly under an In4ToXmlModel. Otherwise
      // nothing is resolved, the base step is not called, and the method returns true.
      if (ParentEntity is In4ToXmlModel)
      {
        // Загружаем ссылку на модель данных in4
        In4ModelObject objModel = null;
        // If the In4 side is not an In4Model, objModel stays null, so no link, parent or children
        // are set and nothing is reported.
        if (ParentEntity.In4ModelEntity is In4Model)
        {
          // The In4 object model is looked up by this mapping model's name, so both names must
          // match exactly.
          objModel = ((In4Model)ParentEntity.In4ModelEntity).GetObjectModel(Name);
          if (objModel != null)
          {
            In4ModelEntity = objModel;
          }
          else
          {
            report.AppendLine("Об'єкт '" + Name + "' не знайдено в списку об'єктів моделі формату In4.");
            ret = false;
          }
        }

        if (objModel != null)
        {
          // The parent mapping model is looked up in the owning In4ToXmlModel by the In4 parent's
          // name, and whatever GetObjectModel returns for that name is stored.
          if (objModel.Parent != null)
          {
            Parent = ((In4ToXmlModel)ParentEntity).GetObjectModel(((In4ModelEntity)objModel.Parent).Name);
          }

          if (objModel.ChildObjects != null)
          {
            // Each In4 child that has a mapping model of the same name is appended to this model's
            // child list; In4 children without one are skipped silently.
            for (int indEntityModelChild = 0; indEntityModelChild < objModel.ChildObjects.Count; indEntityModelChild++)
            {
              In4ToXmlModelObject objModelChild = ((In4ToXmlModel)ParentEntity).GetObjectModel(((In4ModelEntity)objModel.ChildObjects[indEntityModelChild]).Name);
              if (objModelChild != null)
              {
                if (_listChildObjects == null)
                {
                  _listChildObjects = new List<In4ToXmlModelObject>();
                }
                // No Contains check is made for this list, whereas the back-link list below is
                // checked before adding.
                _listChildObjects.Add(objModelChild);

                if (objModelChild._listAllParentObjects == null)
                {
                  objModelChild._listAllParentObjects = new List<In4ToXmlModelObject>();
                }

                // A child model can be reached from several parent models; each parent is recorded
                // once in the child's list of all parents.
                if (objModelChild._listAllParentObjects.Contains(this) == false)
                {
                  objModelChild._listAllParentObjects.Add(this);
                }
              }
            }
          }
        }

        // Runs after In4ModelEntity has been assigned above. A failure of the base step only
        // clears ret and does not stop the attribute processing.
        if (base.PostLoading(ref report) == false)
        {
          ret = false;
        }

        // Атрибуты
        if (Attributes != null)
        {
          for (int indAttributeModel = 0; indAttributeModel < Attributes.Count; indAttributeModel++)
          {
            // Each attribute model is registered as a child entity of this object before its own
            // post-loading runs.
            AddChildEntity(Attributes[indAttributeModel]);

            if (Attributes[indAttributeModel].PostLoading(ref report) == false)
            {
              ret = false;
            }
          }
        }
      }

      // True only when the In4 lookup, the base step and every attribute's post-loading succeeded.
      return ret;
    }
    #endregion

    #region Get entities in relation from in4ToXml model

    /// <summary>
    /// Верифікація атрибуту об'єкту
    /// </summary>
    /// <param name="attribute">Attribute from dataset</param>
    /// <returns>Результат верифікації</returns>
    public bool IsAttribute(In4ToXmlModelAttribute attribute)
    {
      // Membership is tested with List.Contains, so the result follows the equality of
      // In4ToXmlModelAttribute; a null list gives false.
      return (((Attributes != null) && (Attributes.Contains(attribute))) ? true : false);
    }

    /// <summary>
    /// Верифікація дочірнього об'єкту
    /// </summary>
    /// <param name="in4ObjectModel">Child object model</param>
    /// <returns>Результат верифікації</returns>
    public bool IsChildObject(In4ToXmlModelObject in4ObjectModel)
    {
      // Membership is tested with List.Contains on the child list; a null list gives false.
      return (((ChildObjects != null) && (ChildObjects.Contains(in4ObjectModel))) ? true : false);
    }

    /// <summary>
    /// Отримання атрибуту.
    /// Атрибут знаходиться в цьому об'єкті за ім'ям.
    /// </summary>
    /// <param name="nameAttributModel">Назва атрибуту</param>
    /// <returns>Атрибут. Якщо атрибут не знайдено, то повертається "null"</returns>
    public In4ToXmlModelAttribute GetAttribute(string nameAttributModel)
    {
      // A linear search returns the first attribute whose name matches exactly and
      // case-sensitively. It returns null when there is no match or no list.
      if (_listAttributes != null)
      {
        for (int indAttributeModel = 0; indAttributeModel < _listAttributes.Count; indAttributeModel++)
        {
          if (_listAttributes[indAttributeModel].Name == nameAttributModel)
          {
            return _listAttributes[indAttributeModel];
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Отримання списку атрибутів
    /// </summary>
    /// <param name="nameAttributModel">Назва атрибуту</param>
    /// <returns>Список атрибутів</returns>
    public List<In4ToXmlModelAttribute> GetListAttributes(string nameAttributModel)
    {
      // Unlike GetAttribute, collects every attribute model with the name, because several models
      // may map the same In4 attribute to different XML places. The result is an empty list, never
      // null, when nothing matches.
      List<In4ToXmlModelAttribute> listAttributes = new List<In4ToXmlModelAttribute>(); ;

      if (_listAttributes != null)
      {
        for (int indAttributeModel = 0; indAttributeModel < _listAttributes.Count; indAttributeModel++)
        {
          if (_listAttributes[indAttributeModel].Name == nameAttributModel)
          {
            listAttributes.Add(_listAttributes[indAttributeModel]);
          }
        }
      }

      return listAttributes;
    }

    /// <summary>
    /// Отримання дочірнього об'єкту у відношенні ієрархії "головний-дочірній".
    /// Дочірній об'єкт знаходиться в цьому об'єкті за ім'ям.
    /// </summary>
    /// <param name="nameChildObject">Назва дочірнього об'єкту</param>
    /// <returns>Дочірній об'єкт. Якщо дочірній об'єкт не знайдено, то поветається "null"</returns>
    public In4ToXmlModelObject GetChildObject(string nameChildObject)
    {
      // A linear search returns the first child model with an exact name match, or null. The load
      // methods use it to find the "Polygon", "Boundary" and "Line" models.
      if (_listChildObjects != null)
      {
        for (int indChildObject = 0; indChildObject < _listChildObjects.Count; indChildObject++)
        {
          if (_listChildObjects[indChildObject].Name == nameChildObject)
          {
            return _listChildObjects[indChildObject];
          }
        }
      }

      return null;
    }
    #endregion

    #region Properties

    /// <summary>
    /// XML-схема, що відповідає моделі об'єкту
    /// </summary>
    public XmlSchemaElement GeometryXmlSchemaElement
    {
      // Assigned only by ConnectIn4ModelWithXmlSchema from a Polygon-type child's schema element.
      // It is null before binding or when there is no such child.
      get { return _geometryXmlSchemaElement; }
    }
    #endregion Properties

    #region Init data object from in4 model

    /// <summary>
    /// Зв'язати модель для перетворення з даними об'єкта формату In4 з XML-схемою
    /// </summary>
    /// <param name="xmlSchema">XML-схема</param>
    /// <param name="xmlSchemaElement">Базовий XML-схемний елемент</param>
    /// <param name="report">Протокол виконання зв'язування моделі для перетворення з даними об'єкта формату In4 з XML-схемою</param>
    /// <returns>Значення, що вказує успішність виконання метода</returns>
    public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, XmlSchemaElement xmlSchemaElement, ref StringBuilder report)
    {
      // The base part is bound first, then the attributes and qualifying children, all against
      // this object's BaseXmlSchemaElement. A failure clears ret but does not stop the remaining
      // bindings.
      bool ret = true;

      // Базовый класс
      if (base.ConnectIn4ModelWithXmlSchema(xmlSchema, xmlSchemaElement, ref report) == false)
      {
        ret = false;
      }

      // Атрибуты
      if (Attributes != null)
      {
        for (int indAttr = 0; indAttr < Attributes.Count; indAttr++)
        {
          // Attributes are bound under this object's own base schema element, not under the
          // element passed in.
          if (Attributes[indAttr].ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report) == false)
          {
            ret = false;
          }
        }
      }

      // Дочерние объекты
      if (ChildObjects != null)
      {
        for (int indChild = 0; indChild < ChildObjects.Count; indChild++)
        {
          // Children qualify when they are Polygon-type or when their path is not an absolute "//"
          // path. For example "a/b", "//", an empty string or null qualify, while "//root/x" is
          // skipped unless the child is Polygon-type.
          if ((ChildObjects[indChild].GeometryType == In4GeometryType.Polygon) || (ChildObjects[indChild].XmlPath == null || ChildObjects[indChild].XmlPath.Length <= 2 || ChildObjects[indChild].XmlPath.Substring(0, 2) != "//"))
          {
            // The child's original path is kept so it can be restored once the binding is done.
            string xmlPathChild = ChildObjects[indChild].XmlPath;
            if (ChildObjects[indChild].GeometryType == In4GeometryType.Polygon)
            {
              // The child's path is extended only if at least one of the two extra paths is
              // non-empty.
              if (((XmlPathForBoundary != null) && (XmlPathForBoundary.Length > 0)) ||
                ((XmlPathForPolygon != null) && (XmlPathForPolygon.Length > 0)))
              {
                string xmlPath = "";

                // A child named exactly "Polygon" takes XmlPathForPolygon; every other
                // Polygon-type child takes XmlPathForBoundary.
                if (ChildObjects[indChild].Name == "Polygon")
                {
                  xmlPath = XmlPathForPolygon;
                }
                else
                {
                  xmlPath = XmlPathForBoundary;
                }

                if (ChildObjects[indChild].XmlPath != null)
                {
                  // Example: a child path "a/b" with extra path "c" gives "a/b/c"; "a/b/" gives
                  // the same result, and an empty child path becomes just "c".
                  if ((ChildObjects[indChild].XmlPath.Length > 0) && (ChildObjects[indChild].XmlPath[ChildObjects[indChild].XmlPath.Length - 1] != '/'))
                  {
                    ChildObjects[indChild].XmlPath += "/";
                  }
                  ChildObjects[indChild].XmlPath += xmlPath;
                }
                else
                {
                  // A null child path is replaced by the extra path alone.
                  ChildObjects[indChild].XmlPath = xmlPath;
                }
              }
            }

            // The child is bound with its extended path and then recursively binds its own
            // attributes and children.
            if (ChildObjects[indChild].ConnectIn4ModelWithXmlSchema(xmlSchema, BaseXmlSchemaElement, ref report) == false)
            {
              ret = false;
            }

            // A non-Polygon object records its Polygon-type child's schema element as its geometry
            // element. With several such children, the last one bound wins.
            if ((GeometryType != In4GeometryType.Polygon) && (ChildObjects[indChild].GeometryType == In4GeometryType.Polygon))
            {
              _geometryXmlSchemaElement = ChildObjects[indChild].BaseXmlSchemaElement;
            }

            if (ChildObjects[indChild].GeometryType == In4GeometryType.Polygon)
            {
              // The path saved before the extension is restored, so the extension applies only
              // during this binding and repeated calls do not keep appending.
              ChildObjects[indChild].XmlPath = xmlPathChild;
            }
          }
        }
      }

      // True only if the base step and every attribute and child binding succeeded.
      return ret;
    }
    #endregion

    #region Load model to xml-document

    /// <summary>
    /// Load polygon to xml document
    /// </summary>
    /// <param name="in4DataObject">In4ProcessingDataObject</param>
    /// <param name="xmlDocument">Xml document</param>
    /// <param name="elementForLoad">Xml element for load polygon</param>
    /// <param name="xmlPathForLoadPolygon">Xml element path for load polygon</param>
    /// <param name="baseXmlSchemaElementForLoadPolygon">Base Xml schema element for load polygon</param>
    /// <returns/>
    public bool LoadPolygonToXmlDocument(In4DataObject in4DataObject, XDocument xmlDocument, XElement elementForLoad, string xmlPathForLoadPolygon, XmlSchemaElement baseXmlSchemaElementForLoadPolygon)
    {
      // Returns true when there are too few points to build anything or when all rings have been
      // processed. Returns false when the required data or models are absent.
      bool ret = false;

      // Counts the data object's children whose model has Point geometry.
      int countObjectsPolygons = 0;
      // Проверка возможности выгрузки полигонов
      if (in4DataObject.ChildObjects != null)
      {
        for (int indChildObject = 0; indChildObject < in4DataObject.ChildObjects.Count; indChildObject++)
        {
          if ((in4DataObject.ChildObjects[indChildObject].ObjectModel != null) &&
            (in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.Point))
          {
            countObjectsPolygons++;
          }
        }
      }

      // With two or fewer points, the method treats the call as a success and writes nothing.
      if (countObjectsPolygons <= 2)
      {
        return true;
      }

      // The current In4 data supplies the stored polylines that ring segments are matched against.
      In4Data in4Data = in4DataObject.GetCurrentIn4Data();

      // Получаем ссылку на модель объекта описания многоугольника
      In4ToXmlModelObject objectModelPolygon = GetChildObject("Polygon");

      // Polygon output needs the current In4 data with stored polylines, a "Polygon" child model,
      // and a data object of Polygon geometry. If any is missing the method returns false and
      // writes nothing.
      if ((in4Data != null) && (in4Data.Polylines != null) &&
        (objectModelPolygon != null) && (objectModelPolygon.In4ModelEntity is In4ModelObject) &&
        (countObjectsPolygons > 2) && (xmlPathForLoadPolygon != null) &&
        (in4DataObject.ObjectModel.GeometryType == In4GeometryType.Polygon))
      {
        //Передавать в данном случае обязательно MODEL!!!
        In4ToXmlModelAttribute attributeModelBoundary = objectModelPolygon.GetAttribute("Boundary");
        // "Internal" is the attribute model whose path places inner rings, while "Boundary" above
        // places outer rings.
        In4ToXmlModelAttribute attributeModelInternals = objectModelPolygon.GetAttribute("Internal");
        // The required model chain is: the Polygon object, its Boundary object, that object's
        // Closed attribute and Line object, and the Line object's ULID, FP and TP attributes.
        In4ToXmlModelObject objectModelBoundary = objectModelPolygon.GetChildObject("Boundary");

        In4ToXmlModelAttribute attributeModelClosed = null;
        In4ToXmlModelObject objectModelLine = null;
        In4ToXmlModelAttribute attributeModelULID = null;
        In4ToXmlModelAttribute attributeModelFP = null;
        In4ToXmlModelAttribute attributeModelTP = null;

        if ((objectModelBoundary != null) && (objectModelBoundary.In4ModelEntity is In4ModelObject))
        {
          attributeModelClosed = objectModelBoundary.GetAttribute("Closed");
          objectModelLine = objectModelBoundary.GetChildObject("Line");
          if ((objectModelLine != null) && (objectModelLine.In4ModelEntity is In4ModelObject))
          {
            attributeModelULID = objectModelLine.GetAttribute("ULID");
            attributeModelFP = objectModelLine.GetAttribute("FP");
            attributeModelTP = objectModelLine.GetAttribute("TP");
          }
        }

        // Every link in the chain must exist and be bound to an In4 model entity of the right
        // kind. Otherwise ret stays false and nothing is written.
        if ((attributeModelBoundary != null) && (attributeModelBoundary.In4ModelEntity is In4ModelAttribute) &&
          (attributeModelInternals != null) && (attributeModelInternals.In4ModelEntity is In4ModelAttribute) &&
          (objectModelBoundary != null) && (objectModelBoundary.In4ModelEntity is In4ModelObject) &&
          (attributeModelClosed != null) && (attributeModelClosed.In4ModelEntity is In4ModelAttribute) &&
          (objectModelLine != null) && (objectModelLine.In4ModelEntity is In4ModelObject) &&
          (attributeModelULID != null) && (attributeModelULID.In4ModelEntity is In4ModelAttribute) &&
          (attributeModelFP != null) && (attributeModelFP.In4ModelEntity is In4ModelAttribute) &&
          (attributeModelTP != null) && (attributeModelTP.In4ModelEntity is In4ModelAttribute))
        {
          string xmlPathForLoadPolygonLocal = xmlPathForLoadPolygon;
          string xmlPathForCreateLocal = null;
          XmlSchemaElement startXmlSchemaElementLocal = null;

          // One Boundary data object is reused for all rings. It keeps its Closed attribute, while
          // its Line children are cleared before each ring.
          In4DataObject in4DataObjectBoundary = new In4DataObject((In4ModelObject)objectModelBoundary.In4ModelEntity);
          In4DataAttribute in4DataAttributeClosed = new In4DataAttribute((In4ModelAttribute)attributeModelClosed.In4ModelEntity);
          // Polygon rings are always marked as closed.
          in4DataAttributeClosed.In4Data.Value = true;

          in4DataObjectBoundary.AddAttributeData(in4DataAttributeClosed);

          // Flattens the polygon: each outer ring is collected, followed by its non-null inner
          // rings. Null outer parts and null rings are skipped.
          In4Polygon currentPolygon = in4DataObject.GetPolygon();
          List<In4Boundary> listBoundaries = new List<In4Boundary>();
          List<In4Boundary> listInternals = new List<In4Boundary>();
          if (currentPolygon != null)
          {
            if (currentPolygon.ListExtrnalPolygons != null)
            {
              for (int indExternal = 0; indExternal < currentPolygon.ListExtrnalPolygons.Count; indExternal++)
              {
                In4ExtrnalPolygon EPif = currentPolygon.ListExtrnalPolygons[indExternal];
                if (EPif != null && EPif.ExternalBoundary != null)
                {
                  listBoundaries.Add(EPif.ExternalBoundary);
                  if (EPif.ListInternalBoundaries != null)
                  {
                    for (int indInternal = 0; indInternal < EPif.ListInternalBoundaries.Count; indInternal++)
                    {
                      if (EPif.ListInternalBoundaries[indInternal] != null)
                      {
                        listInternals.Add(EPif.ListInternalBoundaries[indInternal]);
                      }
                    }
                  }
                }
              }
            }
          }

          string xmlPathForLoadInternalLocal = xmlPathForLoadPolygon;
          string xmlPathForCreateInternalLocal = "";
          XmlSchemaElement objectModelLocalInternal = baseXmlSchemaElementForLoadPolygon;
          XmlSchemaElement objectModelRootInternal = null;

          XElement baseElementForLoadInternal = null; //Объект описания outerBoundaryIs или innerBoundaryIs
          // With a non-empty polygon path, the polygon model finds or creates the element at that
          // path under elementForLoad. With an empty path, the given element and schema element
          // are used as they are.
          if (xmlPathForLoadPolygon.Length > 0)
          {
            // Наполняем базова элемент для загрузки полигона
            baseElementForLoadInternal = objectModelPolygon.GetXElementForLoadIn4Data(null, xmlDocument, elementForLoad,
              out objectModelRootInternal, xmlPathForLoadInternalLocal, xmlPathForCreateInternalLocal, objectModelLocalInternal);
          }
          else
          {
            objectModelRootInternal = baseXmlSchemaElementForLoadPolygon;
            baseElementForLoadInternal = elementForLoad;
          }

          int countPolylines = 0;
          //Создаем базовый объект для загрузки обводов и внутренних вырезов
          XmlSchemaElement objectModelBoundaryTemp;
          // Obtained once under the polygon element and used as the parent for both outer and
          // inner rings.
          XElement baseElementForLoadBoundary = objectModelPolygon.GetXElementForLoadIn4Data(null, xmlDocument, baseElementForLoadInternal, out objectModelBoundaryTemp, null, null, objectModelRootInternal);
          bool pointIdDirectionChange = false;
          In4Polyline polyline = null;
          int segments = -1;
          // Only rings with at least three segments are written; shorter rings are skipped without
          // an error.
          for (int indBoundary = 0; indBoundary < listBoundaries.Count; indBoundary++)
          {
            if (listBoundaries[indBoundary].ListSegments.Count >= 3)
            {
              if (in4DataObjectBoundary.ChildObjects != null)
              {
                // Removes the Line children left over from the previous ring.
                in4DataObjectBoundary.ChildObjects.Clear();
              }

              // Outer rings take their target path, create path and start schema element from the
              // Boundary attribute model.
              xmlPathForLoadPolygonLocal = attributeModelBoundary.XmlPath;
              xmlPathForCreateLocal = attributeModelBoundary.XmlPathForCreate;
              startXmlSchemaElementLocal = attributeModelBoundary.StartXmlSchemaElement;

              // Matching state for one ring: polyline is the stored polyline being followed,
              // segments counts its points consumed so far, and the flag says it is followed from
              // its last point backwards.
              pointIdDirectionChange = false;
              polyline = null;
              segments = -1;
              for (int indSegment = 0; indSegment < listBoundaries[indBoundary].ListSegments.Count; indSegment++)
              {
                int idBeg = listBoundaries[indBoundary].ListSegments[indSegment].Beg;
                int idEnd = listBoundaries[indBoundary].ListSegments[indSegment].End;
                // Starting a new polyline: search for one whose first two ids equal (Beg, End), or
                // whose last two ids read backwards equal them. Either match consumes two points.
                if (polyline == null)
                {
                  for (int indPolyline = 0; indPolyline < in4Data.Polylines.Count; indPolyline++)
                  {
                    if (in4Data.Polylines[indPolyline].PointIds != null && in4Data.Polylines[indPolyline].PointIds.Count >= 2)
                    {
                      // Example: PointIds [5, 7, 9] with segment (5, 7) matches forwards and sets
                      // segments to 2.
                      if (in4Data.Polylines[indPolyline].PointIds[0] == idBeg && in4Data.Polylines[indPolyline].PointIds[1] == idEnd)
                      {
                        polyline = in4Data.Polylines[indPolyline];
                        segments = 2;
                        break;
                      }
                      else
                      {
                        int lastInd = in4Data.Polylines[indPolyline].PointIds.Count;
                        // Example: PointIds [5, 7, 9] with segment (9, 7) gives lastInd 3, where
                        // index 2 holds 9 and index 1 holds 7, so the polyline is taken in
                        // reverse.
                        if (in4Data.Polylines[indPolyline].PointIds[lastInd - 1] == idBeg && in4Data.Polylines[indPolyline].PointIds[lastInd - 2] == idEnd)
                        {
                          polyline = in4Data.Polylines[indPolyline];
                          segments = 2;
                          pointIdDirectionChange = true;
                          break;
                        }
                      }
                    }
                  }
                }
                else
                {
                  // Continuing a polyline: the next expected id is PointIds[segments] when going
                  // forwards, or PointIds[lastInd - segments - 1] when going backwards. A match
                  // consumes one more point; a mismatch leaves the count unchanged.
                  if (pointIdDirectionChange == false)
                  {
                    if (polyline.PointIds[segments] == idEnd)
                    {
                      segments++;
                    }
                  }
                  else
                  {
                    int lastInd = polyline.PointIds.Count;
                    // Continuing the reverse example, segments 2 and lastInd 3 give index 0. A
                    // segment (7, 5) then consumes the last point, raising segments to 3.
                    if (polyline.PointIds[lastInd - segments - 1] == idEnd)
                    {
                      segments++;
                    }
                  }
                }

                // Once every point of the polyline is consumed, a Line child that references it is
                // emitted and matching restarts with the next segment.
                if ((polyline != null) && (segments == polyline.PointIds.Count))
                {
                  countPolylines++;
                  In4DataObject LineIfGeometry = new In4DataObject((In4ModelObject)objectModelLine.In4ModelEntity);
                  In4DataAttribute uLIDLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelULID.In4ModelEntity);
                  // The Line refers to the stored polyline through its id rather than listing its
                  // points.
                  uLIDLineIfGeometry.In4Data.Value = polyline.Id;
                  LineIfGeometry.AddAttributeData(uLIDLineIfGeometry);

                  // A reversed traversal is recorded as FP set to the last id and TP set to the
                  // first id; a forward traversal carries ULID only. In the reverse example, FP is
                  // 9 and TP is 5.
                  if (pointIdDirectionChange == true)
                  {
                    int lastEndPointIndex = polyline.PointIds.Count;
                    In4DataAttribute fPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelFP.In4ModelEntity);
                    In4DataAttribute tPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelTP.In4ModelEntity);
                    fPLineIfGeometry.In4Data.Value = polyline.PointIds[lastEndPointIndex - 1];
                    tPLineIfGeometry.In4Data.Value = polyline.PointIds[0];
                    LineIfGeometry.AddAttributeData(fPLineIfGeometry);
                    LineIfGeometry.AddAttributeData(tPLineIfGeometry);
                  }

                  in4DataObjectBoundary.AddChildObject(LineIfGeometry);
                  pointIdDirectionChange = false;
                  polyline = null;
                  segments = -1;
                }
              }

              // Writes the Boundary data object and its Line children using the outer-ring path
              // settings, with no last-loading list and no progress bar.
              objectModelBoundary.LoadToXmlDocument(in4DataObjectBoundary, xmlDocument, baseElementForLoadBoundary, null,
                null, xmlPathForLoadPolygonLocal, xmlPathForCreateLocal, startXmlSchemaElementLocal);
            }
          }

          // Inner rings go through the same segment-to-polyline matching as outer rings and differ
          // only in taking their paths from the Internal attribute model.
          for (int indInternal = 0; indInternal < listInternals.Count; indInternal++)
          {
            if (listInternals[indInternal].ListSegments.Count >= 3)
            {
              if (in4DataObjectBoundary.ChildObjects != null)
              {
                in4DataObjectBoundary.ChildObjects.Clear();
              }

              // Inner rings take their target path, create path and start schema element from the
              // Internal attribute model.
              xmlPathForLoadPolygonLocal = attributeModelInternals.XmlPath;
              xmlPathForCreateLocal = attributeModelInternals.XmlPathForCreate;
              startXmlSchemaElementLocal = attributeModelInternals.StartXmlSchemaElement;

              pointIdDirectionChange = false;
              polyline = null;
              segments = -1;

              for (int indSegment = 0; indSegment < listInternals[indInternal].ListSegments.Count; indSegment++)
              {
                int idBeg = listInternals[indInternal].ListSegments[indSegment].Beg;
                int idEnd = listInternals[indInternal].ListSegments[indSegment].End;
                if (polyline == null)
                {
                  for (int indPolyline = 0; indPolyline < in4Data.Polylines.Count; indPolyline++)
                  {
                    if (in4Data.Polylines[indPolyline].PointIds != null && in4Data.Polylines[indPolyline].PointIds.Count >= 2)
                    {
                      if (in4Data.Polylines[indPolyline].PointIds[0] == idBeg && in4Data.Polylines[indPolyline].PointIds[1] == idEnd)
                      {
                        polyline = in4Data.Polylines[indPolyline];
                        segments = 2;
                        break;
                      }
                      else
                      {
                        int lastInd = in4Data.Polylines[indPolyline].PointIds.Count;
                        if (in4Data.Polylines[indPolyline].PointIds[lastInd - 1] == idBeg && in4Data.Polylines[indPolyline].PointIds[lastInd - 2] == idEnd)
                        {
                          polyline = in4Data.Polylines[indPolyline];
                          segments = 2;
                          pointIdDirectionChange = true;
                          break;
                        }
                      }
                    }
                  }
                }
                else
                {
                  if (pointIdDirectionChange == false)
                  {
                    if (polyline.PointIds[segments] == idEnd)
                    {
                      segments++;
                    }
                  }
                  else
                  {
                    int lastInd = polyline.PointIds.Count;
                    if (polyline.PointIds[lastInd - segments - 1] == idEnd)
                    {
                      segments++;
                    }
                  }
                }

                // As for outer rings, a fully consumed polyline becomes one Line child, with FP
                // and TP added when it was followed backwards.
                if ((polyline != null) && (segments == polyline.PointIds.Count))
                {
                  countPolylines++;
                  In4DataObject LineIfGeometry = new In4DataObject((In4ModelObject)objectModelLine.In4ModelEntity);
                  In4DataAttribute uLIDLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelULID.In4ModelEntity);
                  uLIDLineIfGeometry.In4Data.Value = polyline.Id;
                  LineIfGeometry.AddAttributeData(uLIDLineIfGeometry);

                  if (pointIdDirectionChange == true)
                  {
                    int lastEndPointIndex = polyline.PointIds.Count;
                    In4DataAttribute fPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelFP.In4ModelEntity);
                    In4DataAttribute tPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelTP.In4ModelEntity);
                    fPLineIfGeometry.In4Data.Value = polyline.PointIds[lastEndPointIndex - 1];
                    tPLineIfGeometry.In4Data.Value = polyline.PointIds[0];
                    LineIfGeometry.AddAttributeData(fPLineIfGeometry);
                    LineIfGeometry.AddAttributeData(tPLineIfGeometry);
                  }

                  in4DataObjectBoundary.AddChildObject(LineIfGeometry);
                  pointIdDirectionChange = false;
                  polyline = null;
                  segments = -1;
                }
              }

              // Inner rings are written under the same boundary parent element as the outer rings.
              objectModelBoundary.LoadToXmlDocument(in4DataObjectBoundary, xmlDocument, baseElementForLoadBoundary, null,
                null, xmlPathForLoadPolygonLocal, xmlPathForCreateLocal, startXmlSchemaElementLocal);
            }
          }
          // ret is set once the model chain was complete and all collected rings have been
          // processed.
          ret = true;
        }
      }

      return ret;
    }

    /// <summary>
    /// Load boundary to xml document
    /// </summary>
    /// <param name="in4DataObject">In4ProcessingDataObject</param>
    /// <param name="xmlDocument">Xml document</param>
    /// <param name="elementForLoad">Xml element for load polygon</param>
    /// <param name="xmlPathForLoadBoundary">Xml element path for load boundary</param>
    /// <returns/>
    public bool LoadBoundaryToXmlDocument(In4DataObject in4DataObject, XDocument xmlDocument, XElement elementForLoad, string xmlPathForLoadBoundary)
    {
      // Builds one outline from the data object's point children and writes it at
      // xmlPathForLoadBoundary. Returns true when there are too few points and false when data or
      // models are absent.
      bool ret = false;

      int countObjectsLines = 0;
      // Проверка возможности выгрузки обводов
      if ((ChildObjects != null) && (in4DataObject.ChildObjects != null))
      {
        for (int indChildObject = 0; indChildObject < in4DataObject.ChildObjects.Count; indChildObject++)
        {
          if ((in4DataObject.ChildObjects[indChildObject].ObjectModel != null) &&
            (in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.Point))
          {
            countObjectsLines++;
          }
        }
      }

      // With one point or none, no pair can form a segment, so the method returns true without
      // writing.
      if (countObjectsLines <= 1)
      {
        return true;
      }

      // The current In4 data supplies the stored polylines that the outline's segments are matched
      // against.
      In4Data in4Data = in4DataObject.GetCurrentIn4Data();

      // Получаем ссылку на модель объекта описания обвода
      In4ToXmlModelObject objectModelBoundary = GetChildObject("Boundary");

      // Проверка возможности выгрузки полигонов
      if ((in4Data != null) && (in4Data.Polylines != null) &&
        (objectModelBoundary != null) && (objectModelBoundary.In4ModelEntity is In4ModelObject) &&
        (countObjectsLines > 1) && (xmlPathForLoadBoundary != null) && (xmlPathForLoadBoundary.Length > 0))
      {
        // Only Polygon, SimplePolygon or Polyline data objects are written as an outline here;
        // other geometry types return false.
        if ((in4DataObject.ObjectModel.GeometryType == In4GeometryType.Polygon) ||
        (in4DataObject.ObjectModel.GeometryType == In4GeometryType.SimplePolygon) ||
        (in4DataObject.ObjectModel.GeometryType == In4GeometryType.Polyline))
        {
          //Передавать в данном случае обязательно MODEL!!!
          In4ToXmlModelAttribute attributeModelClosed = objectModelBoundary.GetAttribute("Closed");
          // The required chain is the Boundary object, its Closed attribute and Line object, then
          // the Line object's ULID, FP and TP attributes. Any absent link makes the method return
          // false.
          In4ToXmlModelObject objectModelLine = objectModelBoundary.GetChildObject("Line");

          if ((objectModelLine != null) && (objectModelLine.In4ModelEntity is In4ModelObject) &&
            (attributeModelClosed != null) && (attributeModelClosed.In4ModelEntity is In4ModelAttribute))
          {
            //Передавать в данном случае обязательно MODEL!!!
            In4ToXmlModelAttribute attributeModelULID = objectModelLine.GetAttribute("ULID");
            In4ToXmlModelAttribute attributeModelFP = objectModelLine.GetAttribute("FP");
            In4ToXmlModelAttribute attributeModelTP = objectModelLine.GetAttribute("TP");

            if ((attributeModelULID != null) && (attributeModelULID.In4ModelEntity is In4ModelAttribute) &&
              (attributeModelFP != null) && (attributeModelFP.In4ModelEntity is In4ModelAttribute) &&
              (attributeModelTP != null) && (attributeModelTP.In4ModelEntity is In4ModelAttribute))
            {
              string xmlPathForLoadBoundaryLocal = xmlPathForLoadBoundary;
              string xmlPathForCreateLocal = null;
              // Unlike polygon rings, the outline is placed directly under elementForLoad,
              // starting from this object's base schema element.
              XmlSchemaElement startXmlSchemaElementLocal = BaseXmlSchemaElement;

              // A fresh Boundary data object is built for this single outline.
              In4DataObject in4DataObjectBoundary = new In4DataObject((In4ModelObject)objectModelBoundary.In4ModelEntity);
              In4DataAttribute in4DataAttributeClosed = new In4DataAttribute((In4ModelAttribute)attributeModelClosed.In4ModelEntity);
              // SimplePolygon and Polygon data give a closed outline; Polyline gives an open one.
              if ((in4DataObject.ObjectModel.GeometryType == In4GeometryType.SimplePolygon) ||
                (in4DataObject.ObjectModel.GeometryType == In4GeometryType.Polygon))
              {
                in4DataAttributeClosed.In4Data.Value = true;
              }
              else
              {
                in4DataAttributeClosed.In4Data.Value = false;
              }

              in4DataObjectBoundary.AddAttributeData(in4DataAttributeClosed);

              // prev and current hold the two point children that form the segment being examined.
              In4DataObject prevChildBoundary = null;
              In4DataObject currentChildBoundary = null;
              int countPolylines = 0;
              bool pointIdDirectionChange = false;
              In4Polyline polyline = null;
              int segments = -1;
              // Consecutive Point children form the segments: each pair (previous, current) gives
              // one segment from their UIDP ids. Non-point children in between are skipped without
              // breaking the chain.
              // A closed outline whose point list does not repeat the first point at the end gets it
              // appended, so the segment back to the first point is matched as well.
              List<In4DataObject> listChildBoundary = new List<In4DataObject>(in4DataObject.ChildObjects);
              In4DataObject firstPointBoundary = listChildBoundary.Find(child => child.ObjectModel != null && child.ObjectModel.GeometryType == In4GeometryType.Point);
              if (true.Equals(in4DataAttributeClosed.In4Data.Value) &&
                firstPointBoundary != listChildBoundary.FindLast(child => child.ObjectModel != null && child.ObjectModel.GeometryType == In4GeometryType.Point))
              {
                // Example: a closed outline with points A(1), B(2), C(3) becomes A, B, C, A,
                // giving segments (1,2), (2,3) and (3,1).
                listChildBoundary.Add(firstPointBoundary);
              }
              for (int indChildBoundary = 0; indChildBoundary < listChildBoundary.Count; indChildBoundary++)
              {
                if ((listChildBoundary[indChildBoundary].ObjectModel != null) &&
                  (listChildBoundary[indChildBoundary].ObjectModel.GeometryType == In4GeometryType.Point))
                {
                  if (prevChildBoundary == null)
                  {
                    prevChildBoundary = listChildBoundary[indChildBoundary];
                  }
                  else
                  {
                    currentChildBoundary = listChildBoundary[indChildBoundary];

                    // UIDP attribute values serve as point ids. A pair where either value is not
                    // an int forms no segment, but the chain still moves on to the current point.
                    object uidPStartPoint = prevChildBoundary.GetAttributeValue("UIDP");
                    object uidPEndPoint = currentChildBoundary.GetAttributeValue("UIDP");

                    int idBeg = -1;
                    int idEnd = -1;

                    if ((uidPStartPoint is int) && (uidPEndPoint is int))
                    {
                      idBeg = (int)uidPStartPoint;
                      idEnd = (int)uidPEndPoint;

                      // Same matching as for polygon rings: a polyline is started by its first two
                      // ids forwards or its last two ids backwards, and each matching segment then
                      // consumes one more point.
                      if (polyline == null)
                      {
                        for (int indPolyline = 0; indPolyline < in4Data.Polylines.Count; indPolyline++)
                        {
                          if (in4Data.Polylines[indPolyline].PointIds != null && in4Data.Polylines[indPolyline].PointIds.Count >= 2)
                          {
                            if (in4Data.Polylines[indPolyline].PointIds[0] == idBeg && in4Data.Polylines[indPolyline].PointIds[1] == idEnd)
                            {
                              polyline = in4Data.Polylines[indPolyline];
                              segments = 2;
                              break;
                            }
                            else
                            {
                              int lastInd = in4Data.Polylines[indPolyline].PointIds.Count;
                              if (in4Data.Polylines[indPolyline].PointIds[lastInd - 1] == idBeg && in4Data.Polylines[indPolyline].PointIds[lastInd - 2] == idEnd)
                              {
                                polyline = in4Data.Polylines[indPolyline];
                                segments = 2;
                                pointIdDirectionChange = true;
                                break;
                              }
                            }
                          }
                        }
                      }
                      else
                      {
                        if (pointIdDirectionChange == false)
                        {
                          if (polyline.PointIds[segments] == idEnd)
                          {
                            segments++;
                          }
                        }
                        else
                        {
                          int lastInd = polyline.PointIds.Count;
                          if (polyline.PointIds[lastInd - segments - 1] == idEnd)
                          {
                            segments++;
                          }
                        }
                      }

                      // A fully consumed polyline emits a Line child with ULID, plus FP and TP
                      // when it was followed backwards.
                      if ((polyline != null) && (segments == polyline.PointIds.Count))
                      {
                        countPolylines++;
                        In4DataObject LineIfGeometry = new In4DataObject((In4ModelObject)objectModelLine.In4ModelEntity);
                        In4DataAttribute uLIDLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelULID.In4ModelEntity);
                        uLIDLineIfGeometry.In4Data.Value = polyline.Id;
                        LineIfGeometry.AddAttributeData(uLIDLineIfGeometry);

                        if (pointIdDirectionChange == true)
                        {
                          int lastEndPointIndex = polyline.PointIds.Count;
                          In4DataAttribute fPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelFP.In4ModelEntity);
                          In4DataAttribute tPLineIfGeometry = new In4DataAttribute((In4ModelAttribute)attributeModelTP.In4ModelEntity);
                          fPLineIfGeometry.In4Data.Value = polyline.PointIds[lastEndPointIndex - 1];
                          tPLineIfGeometry.In4Data.Value = polyline.PointIds[0];
                          LineIfGeometry.AddAttributeData(fPLineIfGeometry);
                          LineIfGeometry.AddAttributeData(tPLineIfGeometry);
                        }

                        in4DataObjectBoundary.AddChildObject(LineIfGeometry);
                        pointIdDirectionChange = false;
                        polyline = null;
                        segments = -1;
                      }
                    }
                    // The current point becomes the start of the next segment.
                    prevChildBoundary = currentChildBoundary;
                  }
                }
              }

              // Writes the outline, with its Closed value and Line children, under elementForLoad
              // at the given path.
              objectModelBoundary.LoadToXmlDocument(in4DataObjectBoundary, xmlDocument, elementForLoad, null, null,
                xmlPathForLoadBoundaryLocal, xmlPathForCreateLocal, startXmlSchemaElementLocal);

              // ret is set once the model chain was complete and the outline has been written.
              ret = true;
            }
          }
        }
      }

      return ret;
    }


    /// <summary>
    ///  Set common xml properties for XElement
    /// </summary>
    /// <param name="elementForLoad">Element for load</param>
    /// <param name="listCommonXmlProperties">Properties</param>
    void SetCommonXmlPropertiesForXmlElement(XElement elementForLoad, List<CommonXmlProperties> listCommonXmlProperties)
    {
      // Nothing happens without an element or with an empty property list.
      if ((elementForLoad != null) && (listCommonXmlProperties != null) && (listCommonXmlProperties.Count > 0))
      {
        // Walks every descendant of the object's element in document order; the element itself is
        // not included.
        foreach (XElement element in elementForLoad.Descendants())
        {
          // The element's full path string, as built by XmlProcessing.GetXElementPath, is compared
          // below with each common path.
          string fullXmlPath = XmlProcessing.XmlProcessing.GetXElementPath(element);
          if (fullXmlPath != null && fullXmlPath.Length > 0)
          {
            int indCommonProperty = 0;
            for (indCommonProperty = 0; indCommonProperty < listCommonXmlProperties.Count; indCommonProperty++)
            {
              string commonXmlPath = listCommonXmlProperties[indCommonProperty].CommonXmlPath;
              // Suffix match: a common path "b/c" matches any full path that ends in "b/c", and a
              // common path longer than the full path never matches.
              if ((commonXmlPath.Length <= fullXmlPath.Length) &&
                (fullXmlPath.Substring(fullXmlPath.Length - commonXmlPath.Length) == commonXmlPath))
              {
                // A non-empty value replaces the element's text and the scan continues with the
                // other properties, so a later matching value overrides an earlier one.
                if ((listCommonXmlProperties[indCommonProperty].CommonXmlValue != null) && (listCommonXmlProperties[indCommonProperty].CommonXmlValue.Length > 0))
                {
                  element.Value = listCommonXmlProperties[indCommonProperty].CommonXmlValue;
                }
                else if ((listCommonXmlProperties[indCommonProperty].CommonXmlElement != null) && (listCommonXmlProperties[indCommonProperty].CommonXmlElement.Length > 0))
                {
                  // Otherwise a non-empty element name replaces the element's content with one
                  // empty element of that name and ends the property scan.
                  element.ReplaceAll(new XElement(listCommonXmlProperties[indCommonProperty].CommonXmlElement));
                  break;
                }
              }
            }
            // The inner loop ends early only after an element replacement, and that also stops the
            // walk over descendants, so at most one replacement happens per call.
            if (indCommonProperty < listCommonXmlProperties.Count)
            {
              break;
            }
          }
        }
      }
    }


    /// <summary>
    /// Наполнить XML-файл данными в соответствии с моделью
    /// </summary>
    /// <param name="in4DataObject">Data object</param>
    /// <param name="xmlDocument">XML-документ для наполнения</param>
    /// <param name="baseElement">Базовый XML-узел (для наполнения в него даннях)</param>
    /// <param name="ListForLastLoading">Список моделей для последней выгрузки</param>
    /// <param name="progressBar">Вызывающий объект, реализующий интерфейс <see cref="RALTAZO.DataProcessing.IProgressBar"/></param>
    /// <returns>Значение, что вказує на успішність виконання операції</returns>
    public bool LoadToXmlDocument(In4DataObject in4DataObject, XDocument xmlDocument, XElement baseElement,
      List<In4ToXmlDataItem> ListForLastLoading, IProgressBar progressBar)
    {
      // Convenience overload that passes null for the path, create path and start schema element,
      // leaving the choice of element to GetXElementForLoadIn4Data.
      return LoadToXmlDocument(in4DataObject, xmlDocument, baseElement, ListForLastLoading, progressBar, null, null, null);
    }

    /// <summary>
    /// Наполнить XML-файл данными в соответствии с моделью
    /// </summary>
    /// <param name="in4DataObject">Data object</param>
    /// <param name="xmlDocument">XML-документ для наполнения</param>
    /// <param name="baseElement">Базовый XML-узел (для наполнения в него даннях)</param>
    /// <param name="ListForLastLoading">Список моделей для последней выгрузки</param>
    /// <param name="progressBar">Вызывающий объект, реализующий интерфейс <see cref="RALTAZO.DataProcessing.IProgressBar"/></param>
    /// <param name="inputXmlPath">XML-путь</param>
    /// <param name="inputXmlPathForCreate">XML-путь для создания</param>
    /// <param name="inputStartXmlSchemaElement">Базовый XML-схемный элемент</param>
    /// <returns>Значення, що вказує успішність виконання операції</returns>
    public bool LoadToXmlDocument(In4DataObject in4DataObject, XDocument xmlDocument, XElement baseElement,
      List<In4ToXmlDataItem> ListForLastLoading, IProgressBar progressBar,
      string inputXmlPath, string inputXmlPathForCreate, XmlSchemaElement inputStartXmlSchemaElement)
    {
      // Fails when there is nothing to write or nowhere to write it. A null document is accepted
      // when a base element is given.
      if ((in4DataObject == null) || (in4DataObject.ObjectModel == null) ||
        ((xmlDocument == null) && (baseElement == null)))
      {
        return false;
      }
      else
      {
        // Models with ConvertToXML set to false are skipped but still count as success.
        if (ConvertToXML == false)
        {
          return true;
        }
      }

      bool ret = true;
      XmlSchemaElement resultLocalParentFilteredXmlSchemaElement = null;
      // Obtains the XML element for this data object under baseElement and passes the optional
      // paths and start schema element through.
      XElement localElement = GetXElementForLoadIn4Data(null, xmlDocument, baseElement,
        out resultLocalParentFilteredXmlSchemaElement, inputXmlPath, inputXmlPathForCreate, inputStartXmlSchemaElement);

      //Объект сохранения - стандартный, так как может произойти ряд событий
      XElement saveXElement = localElement;

      try
      {
        // While this object is being written, its Tag holds its element. The finally block puts
        // the same element back, so Tag refers to that element after the call, even when writing
        // throws.
        in4DataObject.Tag = localElement;

        // If no element is obtained, nothing is written and the method still returns true.
        if (localElement != null)
        {
          // Атрибутивная часть
          if (in4DataObject.ListAttributeData != null)
          {
            for (int indAttributeModel = 0; indAttributeModel < in4DataObject.ListAttributeData.Count; indAttributeModel++)
            {
              // Attribute data without a model, or of Record type, is not written from here.
              if (in4DataObject.ListAttributeData[indAttributeModel].AttributeModel != null &&
                ((In4ModelComplexEntity)in4DataObject.ListAttributeData[indAttributeModel].AttributeModel).Type !=
                In4AttributeType.Record)
              {
                // Every attribute model with the data attribute's name writes it, so one In4 value
                // can appear at several XML places.
                List<In4ToXmlModelAttribute> listAttributes = GetListAttributes(
                  in4DataObject.ListAttributeData[indAttributeModel].Name);
                if (listAttributes != null)
                {
                  for (int indAttribute = 0; indAttribute < listAttributes.Count; indAttribute++)
                  {
                    // A failure clears ret, but the remaining attributes are still written.
                    if (listAttributes[indAttribute].LoadToXmlDocument(
                      in4DataObject.ListAttributeData[indAttributeModel], xmlDocument, localElement, ListForLastLoading) == false)
                    {
                      ret = false;
                    }
                  }
                }
              }
            }
          }

          int countObjectsPolygons = 0;
          // Дочерние объекты
          if (in4DataObject.ChildObjects != null)
          {
            for (int indChildObject = 0; indChildObject < in4DataObject.ChildObjects.Count; indChildObject++)
            {
              if (in4DataObject.ChildObjects[indChildObject].ObjectModel != null)
              {
                // Only SimplePolygon, Polyline and Polygon children are written recursively with
                // their own models, and each of them moves the progress bar by one step. Point
                // children are not written here; they feed the outline rebuilding below.
                if (in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.SimplePolygon ||
                  in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.Polyline ||
                  in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.Polygon)
                {
                  //Передавать в данном случае обязательно MODEL!!!
                  In4ToXmlModelObject objectModelChild = GetChildObject(in4DataObject.ChildObjects[indChildObject].Name);

                  // Children without a mapping model of the same name are skipped, but they still
                  // advance the progress bar.
                  if (objectModelChild != null)
                  {
                    if (objectModelChild.LoadToXmlDocument(in4DataObject.ChildObjects[indChildObject], xmlDocument, localElement,
                      ListForLastLoading, progressBar) == false)
                    {
                      ret = false;
                    }
                  }
                  if (progressBar != null)
                  {
                    progressBar.ProcessStepIncrement();
                  }
                }

                if (in4DataObject.ChildObjects[indChildObject].ObjectModel.GeometryType == In4GeometryType.Point)
                {
                  countObjectsPolygons++;
                }
              }
            }

            try
            {
              // Geometry rebuilding runs only when the data object has a child list.
              // XmlPathForPolygon takes precedence, and XmlPathForBoundary is used only when the
              // polygon path is empty.
              if (XmlPathForPolygon != null && XmlPathForPolygon.Length > 0)
              {
                // Polygon rings are written relative to this object's element and its base schema
                // element.
                if (LoadPolygonToXmlDocument(in4DataObject, xmlDocument, localElement, XmlPathForPolygon, BaseXmlSchemaElement) == false)
                {
                  ret = false;
                }
              }
              else
              {
                if (XmlPathForBoundary != null && XmlPathForBoundary.Length > 0)
                {
                  if (LoadBoundaryToXmlDocument(in4DataObject, xmlDocument, localElement, XmlPathForBoundary) == false)
                  {
                    ret = false;
                  }
                }
              }
            }
            catch
            {
              throw;
            }
          }

          // Common XML properties of the current In4 data are applied last, after attributes,
          // children and geometry are in place, so they can overwrite values written earlier.
          In4Data in4Data = in4DataObject.GetCurrentIn4Data();
          if (in4Data != null)
          {
            SetCommonXmlPropertiesForXmlElement(localElement, in4Data.ListCommonXmlProperties);
          }
        }
      }
      finally
      {
        in4DataObject.Tag = saveXElement;
      }

      // True unless an attribute write, a child write or the geometry rebuild reported failure.
      return ret;
    }
    #endregion
    #endregion Common methods
  }
}
