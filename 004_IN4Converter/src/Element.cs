/*
 * Keeps the state of one cadastral document that can exist both as IN4 text and as XML: the file
 * names, the parsed IN4 data, the XDocument, a status for each format, and map layers built from
 * each format's geometry. CreateFromFile loads one format and derives the matching file name of
 * the other. CollectIn4Layers and CollectXmlLayers turn loaded data into named GeoLayers,
 * ConvertIn4ToXml and ConvertXmlToIn4 build one format from the other, and SaveIn4 and SaveXml
 * write the results. Most steps first check the matching DocumentStatus and quietly do nothing for
 * other values, so the status must be set before layers are collected. The IsIn4Map and IsXmlMap
 * flags choose which format's layers, errors, zoom box and layer switches the shared properties
 * expose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Shape;
using GIS;
using Geometries;
using XmlProcessing;
using IN4Processing;
using RALTAZO.DataProcessing;
using System.IO;
using In4ToXmlProcessing;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Globalization;

namespace IN4Converter
{
    /// <summary>
    /// The constructor leaves everything empty. CreateFromFile and CreateNewXml are the methods
    /// here that fill a file name, a document and a status together. CreateNewXml also looks at
    /// other Context objects stored as TreeNode tags to pick a free file name.
    /// </summary>
    public class Context
    {
        /// <summary>
        /// Set only by CreateNewXml, OpenFromIN4 and OpenFromXml. Clear leaves it unchanged, and
        /// the public property has no setter.
        /// </summary>
        private string _fileNameWithoutExtension = null;
        private string _fileNameIN4 = null;
        private string _fileNameXml = null;

        /// <summary>
        /// The raw IN4 text. CheckIn4Data reparses it, SaveIn4 writes it to disk, and
        /// ConvertXmlToIn4 replaces it with the converted text after a successful load.
        /// </summary>
        private string _in4Text = null;
        /// <summary>
        /// Replaced by a new In4Data in CreateFromFile and in ConvertXmlToIn4. Clear does not reset
        /// it, so the new object stays here even after a failed open.
        /// </summary>
        private In4Data _in4Document = null;
        private bool _isShowIn4Errors = false;
        /// <summary>
        /// Gates most IN4 operations: collecting layers, checking and converting to XML run only
        /// for Edited, Opened or Saved.
        /// </summary>
        private DocumentStatus _in4Status = DocumentStatus.None;
        /// <summary>
        /// Rebuilt from scratch by the public CollectIn4Layers and set to null by ClearIn4Geometry;
        /// while it is null the private collectors return at once.
        /// </summary>
        private GeoLayers _in4Layers = null;
        private GeoLayer _in4GeometryErrorsLayer = null;
        /// <summary>
        /// The error lists are created once and emptied in place by ClearIn4Geometry and
        /// ClearXmlGeometry, unless the GeometryErrors setter has replaced them.
        /// </summary>
        private List<GeometryError> _in4GeometryErrors = new List<GeometryError>();

        /// <summary>
        /// Assigned by ConvertIn4ToXml, CreateNewXml and CreateFromFile, and exposed read-only
        /// through XmlDocument.
        /// </summary>
        private XDocument _xmlDocument = null;
        /// <summary>
        /// Created lazily by SetXMLProcessing. The validation retries in CheckXML and CheckXmlData
        /// set it back to null so that a new one is built.
        /// </summary>
        private XmlProcessing.XmlProcessing _xmlProcessing = null;
        private bool _isCreatedNewXml = false; // Новий документ чи ні
        /// <summary>
        /// Converted marks an XDocument built from IN4 data. SaveXml writes only documents that are
        /// Edited, New or Converted.
        /// </summary>
        private DocumentStatus _xmlStatus = DocumentStatus.None;
        private GeoLayers _xmlLayers = null;
        private GeoLayer _xmlGeometryErrorsLayer = null;
        private List<GeometryError> _xmlGeometryErrors = new List<GeometryError>();

        /// <summary>
        /// The two flags are independent. The map-dependent properties below test IsXmlMap first,
        /// so when both flags are true a getter returns the XML value while a setter writes both
        /// sides.
        /// </summary>
        private bool _isIn4Map = false;
        private bool _isXmlMap = false;

        private GeoRectangle _in4BoundingBoxForZoom = null;
        private GeoRectangle _xmlBoundingBoxForZoom = null;

        /// <summary>
        /// Per-format dictionaries reached through LayersOnOff. Neither Clear nor the geometry
        /// clearing methods empty them.
        /// </summary>
        private Dictionary<string, bool> _in4LayersOnOff = new Dictionary<string, bool>();
        private Dictionary<string, bool> _xmlLayersOnOff = new Dictionary<string, bool>();

        private ContextOperation operation = ContextOperation.None;

        private bool _isIn4Checked = false; // Был ли представлен документ как In4
        public object In4Tag = null; // Дополнительные объекты контекста для формата IN4
        public object XmlTag = null; // Дополнительные объекты контекста для формата XML

        public Context()
        {
        }

        public ContextOperation Operation
        {
            set { operation = value; }
            get { return operation; }
        }

        public bool IsIn4Map
        {
            set 
            { 
                _isIn4Map = value; 
            }
            get { return _isIn4Map; }
        }

        public bool IsXmlMap
        {
            get { return _isXmlMap; }
            set
            {
                _isXmlMap = value;
            }
        }

        /// <summary>
        /// With neither map flag set, the getter returns null and the setter stores nothing. When
        /// both flags are set, the same list instance is stored on both sides, so a later
        /// ClearIn4Geometry also empties the XML error list.
        /// </summary>
        public List<GeometryError> GeometryErrors
        {
            set 
            {
                if (_isXmlMap)
                {
                    _xmlGeometryErrors = value;
                }
                if (_isIn4Map)
                {
                    _in4GeometryErrors = value;
                }
            }
            get
            {
                if (_isXmlMap)
                {
                    return _xmlGeometryErrors;
                }
                if (_isIn4Map)
                {
                    return _in4GeometryErrors;
                }
                return null;
            }
        }

        /// <summary>
        /// Has no setter. The layers are replaced only by CollectIn4Layers and CollectXmlLayers and
        /// set to null by the clearing methods.
        /// </summary>
        public GeoLayers Layers
        {
            get
            {
                if (_isXmlMap)
                {
                    return _xmlLayers;
                }
                if (_isIn4Map)
                {
                    return _in4Layers;
                }
                return null;
            }
        }

        public GeoLayer GeometryErrorsLayer
        {
            set 
            {
                if (_isXmlMap)
                {
                    _xmlGeometryErrorsLayer = value;
                }
                if (_isIn4Map)
                {
                    _in4GeometryErrorsLayer = value;
                }
            }
            get
            {
                if (_isXmlMap)
                {
                    return _xmlGeometryErrorsLayer;
                }
                if (_isIn4Map)
                {
                    return _in4GeometryErrorsLayer;
                }
                return null;
            }
        }

        public GeoRectangle BoundingBoxForZoom
        {
            set
            {
                if (_isXmlMap)
                {
                    _xmlBoundingBoxForZoom = value;
                }
                if (_isIn4Map)
                {
                    _in4BoundingBoxForZoom = value;
                }
            }
            get
            {
                if (_isXmlMap)
                {
                    return _xmlBoundingBoxForZoom;
                }
                if (_isIn4Map)
                {
                    return _in4BoundingBoxForZoom;
                }
                return null;
            }
        }

        /// <summary>
        /// The setter stores the given dictionary object itself on the chosen side or sides; no
        /// entries are copied.
        /// </summary>
        public Dictionary<string, bool> LayersOnOff
        {
            set
            {
                if (_isXmlMap)
                {
                    _xmlLayersOnOff = value;
                }
                if (_isIn4Map)
                {
                    _in4LayersOnOff = value;
                }
            }
            get
            {
                if (_isXmlMap)
                {
                    return _xmlLayersOnOff;
                }
                if (_isIn4Map)
                {
                    return _in4LayersOnOff;
                }
                return null;
            }
        }

        public string FileNameIN4
        {
            set { _fileNameIN4 = value; }
            get { return _fileNameIN4; }
        }

        public string FileNameXml
        {
            set { _fileNameXml = value; }
            get { return _fileNameXml; }
        }

        public string FileNameWithoutExtension
        {
            get { return _fileNameWithoutExtension; }
        }

        #region IN4 ---------------------------------------------------------------------------------------

        /// <summary>
        /// Текст IN4 файла
        /// </summary>
        public string In4Text
        {
            // Setting the text neither reparses it nor changes the status. CheckIn4Data loads it
            // into In4Document and rebuilds the layers.
            set { _in4Text = value; }
            get { return _in4Text; }
        }

        /// <summary>
        /// IN4 документ
        /// </summary>
        public In4Data In4Document
        {
            set { _in4Document = value; }
            get { return _in4Document; }
        }

        public bool IsShowIn4Errors
        {
            set { _isShowIn4Errors = value; }
            get { return _isShowIn4Errors; }
        }

        /// <summary>
        /// SaveIn4 writes the file only while this is Edited, and afterwards sets it to Saved.
        /// </summary>
        public DocumentStatus In4Status
        {
            set { _in4Status = value; }
            get { return _in4Status; }
        }

        public bool IsIn4Checked
        {
            set { _isIn4Checked = value; }
            get { return _isIn4Checked; }
        }
        #endregion //IN4 -----------------------------------------------------------------------------------

        #region XML ------------------------------------------------------------------------------------------

        /// <summary>
        /// XML документ
        /// </summary>
        public XDocument XmlDocument
        {
            get { return _xmlDocument; }
        }

        /// <summary>
        /// Null until SetXMLProcessing has run. ConvertIn4ToXml uses it for the new document and
        /// the schema, and SaveXml reads its error list for the log.
        /// </summary>
        public XmlProcessing.XmlProcessing XmlProcessingData
        {
            get { return _xmlProcessing; }
        }

        /// <summary>
        /// Set to true by CreateNewXml and cleared by a successful SaveXml of a New, Edited or
        /// Converted document.
        /// </summary>
        public bool IsCreatedNewXml
        {
            set { _isCreatedNewXml = value; }
            get { return _isCreatedNewXml; }
        }

        public DocumentStatus XmlStatus
        {
            set { _xmlStatus = value; }
            get { return _xmlStatus; }
        }

        #endregion // XML --------------------------------------------------------------------------------------

        /// <summary>
        /// Sets the layers to null, so the private CollectIn4Layers overloads return early until
        /// the public one creates a new GeoLayers.
        /// </summary>
        public void ClearIn4Geometry()
        {
            _in4Layers = null;
            _in4GeometryErrorsLayer = null;
            _in4GeometryErrors.Clear();
        }

        public void ClearXmlGeometry()
        {
            _xmlLayers = null;
            _xmlGeometryErrorsLayer = null;
            _xmlGeometryErrors.Clear();
        }

        /// <summary>
        /// Resets the file names, the geometry of both formats and both statuses. The document
        /// objects, texts, map flags, zoom boxes and layer switches are kept. With both statuses at
        /// None, most operations then refuse to run.
        /// </summary>
        public void Clear()
        {
            _fileNameIN4 = null;
            _fileNameXml = null;
            ClearIn4Geometry();
            ClearXmlGeometry();
            _in4Status = DocumentStatus.None;
            _xmlStatus = DocumentStatus.None;
        }

        /// <summary>
        /// Додавання покажчика на геометричний об'єкт до геометричного документа IN4Layers
        /// В дану процедуру передаєтися лише полігони чи лінії, бо розмежування точки в IN4 і XML різне
        /// </summary>
        /// <param name="name">Назва слою</param>
        /// <param name="type">Тип слою (Polygon, Polyline або Point)</param>
        /// <param name="in4Points">Точки полігону, лінії чи точки IN4 </param>
        /// <param name="parent">Параметр батьківський геометричний об'єкт для xml об'єкта з IN4LayersXml</param>
        /// <param name="in4PointsOfIslands">Точки островів чи порожнин полігонів</param>
        private GeoObject AddGeoObjectToGeoLayers(string name, In4GeometryType type, List<In4Point> in4Points, GeoObject parent, GeoLayers geoLayers,
            List<List<In4Point>> in4PointsOfIslands, List<List<In4Point>> in4PointsOfHoles, XElement objectElement)
        {
            // A layer is created on first use of a name, with its type fixed by the first object
            // added. Types other than Polygon or Polyline give GeoTypes.Unknown, and such layers
            // take the line branch.
            if (name.Length > 0)
            {
                // Any later object under an existing name is built by the layer's stored type,
                // whatever type it passes. An empty name returns null without creating a layer.
                GeoLayer l = geoLayers.FindLayer(name);
                if (l == null)
                {
                    GeoTypes geoType = GeoTypes.Unknown;
                    if (type == In4GeometryType.Polygon)
                    {
                        geoType = GeoTypes.Polygon;
                    }
                    if (type == In4GeometryType.Polyline)
                    {
                        geoType = GeoTypes.Polyline;
                    }

                    l = new GeoLayer(geoType);
                    l.Name = name;
                    geoLayers.Layers.Add(l);
                }

                // Only X and Y of each IN4 point are copied into PointD values. A polygon layer
                // with fewer than three points, or a line with fewer than two, returns null and
                // adds no object, but a new layer created above stays in geoLayers.
                List<PointD> points = new List<PointD>();
                
                for (int i = 0; i < in4Points.Count; i++)
                {
                    points.Add(new PointD(in4Points[i].X, in4Points[i].Y));
                }
                if (l.GeoType == GeoTypes.Polygon)
                {
                    if (points.Count >= 3)
                    {
                        GeoPolygon p = new GeoPolygon(points);
                        // Outer rings are stored clockwise. A ring that Convertor.Orientation
                        // reports as counterclockwise has its point list reversed in place, so a
                        // ring A,B,C,D is stored as D,C,B,A.
                        if (Convertor.Orientation(p) == PolygonOrientation.Counterclockwise)
                        {
                            p.Points.Reverse();
                        }
                        // The attributes link the polygon to its parent GeoObject (null for
                        // top-level objects) and to the XML element it was read from. The polyline
                        // overload of CollectIn4Layers passes null for both.
                        p.Attributes = new IN4GeoObjectAttributes(parent, p, objectElement);
                        l.Objects.Add(p);
                        // Islands and holes are attached only after the outer polygon is already
                        // in the layer. Rings that are null or have fewer than three points are
                        // skipped silently, and islands get the same clockwise orientation as the
                        // outer ring.
                        if (in4PointsOfIslands != null)
                        {
                            for (int i = 0; i < in4PointsOfIslands.Count; i++)
                            {
                                if (in4PointsOfIslands[i] != null && in4PointsOfIslands[i].Count >= 3)
                                {
                                    List<PointD> pointsOfIsland = new List<PointD>();
                                    for (int j = 0; j < in4PointsOfIslands[i].Count; j++)
                                    {
                                        pointsOfIsland.Add(new PointD(in4PointsOfIslands[i][j].X, in4PointsOfIslands[i][j].Y));
                                    }
                                    GeoPolygon pi = new GeoPolygon(pointsOfIsland);
                                    if (Convertor.Orientation(pi) == PolygonOrientation.Counterclockwise)
                                    {
                                        pi.Points.Reverse();
                                    }
                                    p.AddIsland(pi);
                                }
                            }
                        }
                        // Заполнение порожнин полигона
                        if (in4PointsOfHoles != null)
                        {
                            for (int i = 0; i < in4PointsOfHoles.Count; i++)
                            {
                                if (in4PointsOfHoles[i] != null && in4PointsOfHoles[i].Count >= 3)
                                {
                                    List<PointD> pointsOfHole = new List<PointD>();
                                    for (int j = 0; j < in4PointsOfHoles[i].Count; j++)
                                    {
                                        pointsOfHole.Add(new PointD(in4PointsOfHoles[i][j].X, in4PointsOfHoles[i][j].Y));
                                    }
                                    GeoPolygon ph = new GeoPolygon(pointsOfHole);
                                    // Holes are oriented the opposite way to the outer ring: a
                                    // clockwise hole is reversed, so every stored hole runs
                                    // counterclockwise.
                                    if (Convertor.Orientation(ph) == PolygonOrientation.Clockwise)
                                    {
                                        ph.Points.Reverse();
                                    }
                                    p.AddHole(ph);
                                }
                            }
                        }
                        return p;
                    }
                }
                else
                {
                    // Any layer type other than Polygon, Unknown included, takes this branch and
                    // gets a GeoLine. Two points are the minimum.
                    if (points.Count >= 2)
                    {
                        GeoLine pl = new GeoLine(points);
                        pl.Attributes = new IN4GeoObjectAttributes(parent, pl, objectElement);
                        l.Objects.Add(pl);
                        return pl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Додавання покажчика на геометричний об'єкт до геометричного документа IN4Layers
        /// В дану процедуру передаєтися лише полігони чи лінії, бо розмежування точки в IN4 і XML різне
        /// </summary>
        /// <param name="name">Назва слою</param>
        /// <param name="type">Тип слою (Polygon, Polyline або Point)</param>
        /// <param name="in4ObjectData">Полігон чи лінія IN4</param>
        /// <param name="parent">Параметр батьківський геометричний об'єкт для xml об'єкта з IN4LayersXml</param>
        private GeoObject AddGeoObjectToGeoLayers(string name, In4GeometryType type, In4DataObject in4ObjectData,
             GeoObject parent, GeoLayers geoLayers)
        {
            // Layer lookup and creation work as in the point-list overload, but the geometry comes
            // ready-made from the object's boundary through GetGeoObject, so no point count or
            // orientation is checked here. Null is returned when the object, its boundary or the
            // built geometry is null, and a newly created layer is kept even then.
            if (name.Length > 0)
            {
                GeoLayer l = geoLayers.FindLayer(name);
                if (l == null)
                {
                    GeoTypes geoType = GeoTypes.Unknown;
                    if (type == In4GeometryType.Polygon)
                    {
                        geoType = GeoTypes.Polygon;
                    }
                    if (type == In4GeometryType.Polyline)
                    {
                        geoType = GeoTypes.Polyline;
                    }

                    l = new GeoLayer(geoType);
                    l.Name = name;
                    geoLayers.Layers.Add(l);
                }
                if (in4ObjectData != null)
                {
                    if (l.GeoType == GeoTypes.Polygon)
                    {
                        In4Boundary in4Boundary = in4ObjectData.GetBoundary();
                        if (in4Boundary != null)
                        {
                            GeoObject p = in4Boundary.GetGeoObject();
                            if (p != null)
                            {
                                // The attributes are built from the In4DataObject itself instead
                                // of from an XML element.
                                p.Attributes = new IN4GeoObjectAttributes(parent, p, in4ObjectData);
                                l.Objects.Add(p);
                                return p;
                            }
                        }
                    }
                    else
                    {
                        In4Boundary in4Boundary = in4ObjectData.GetBoundary();
                        if (in4Boundary != null)
                        {
                            GeoObject pl = in4Boundary.GetGeoObject();
                            if (pl != null)
                            {
                                pl.Attributes = new IN4GeoObjectAttributes(parent, pl, in4ObjectData);
                                l.Objects.Add(pl);
                                return pl;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collect IN4 layers
        /// </summary>
        private bool CollectIn4Layers(In4DataObject in4ObjectData, GeoObject parent)
        {
            // Adds this object to _in4Layers, then walks its children depth first and passes the
            // GeoObject just created as their parent. When this object produced no geometry, its
            // children receive null as parent. A child named N is skipped together with all of its
            // descendants.
            bool isSuccessfully = true;
            if (_in4Layers == null || in4ObjectData == null)
            {
                return isSuccessfully;
            }
            
            GeoObject parentGeoObject = AddGeoObjectToGeoLayers(in4ObjectData.Name, in4ObjectData.GeometryType, in4ObjectData, parent, _in4Layers);
            if (in4ObjectData.ChildObjects != null)
            {
                for (int j = 0; j < in4ObjectData.ChildObjects.Count; j++)
                {
                    if (in4ObjectData.ChildObjects[j].Name == "N")
                    {
                        continue;
                    }
                    if (!CollectIn4Layers(in4ObjectData.ChildObjects[j], parentGeoObject))
                    {
                        isSuccessfully = false;
                    }
                }
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Collect IN4 layers
        /// </summary>
        private bool CollectIn4Layers(In4Polyline in4Polyline, string name)
        {
            // Adds one polyline under the given layer name, with no parent and no XML element.
            // Polylines without points are ignored.
            bool isSuccessfully = true;
            if (_in4Layers == null || in4Polyline == null)
            {
                return isSuccessfully;
            }

            List<In4Point> points = in4Polyline.GetListPoints();
            if (points != null && points.Count > 0)
            {
                AddGeoObjectToGeoLayers(name, In4GeometryType.Polyline, points, null, _in4Layers, null, null, null);
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Декомпозиція об'єктів класу In4DataObject в шари по назвах (In4Layers)
        /// </summary>
        public bool CollectIn4Layers()
        {
            // A fresh, empty GeoLayers is made before the status check. A document that is not
            // Edited, Opened or Saved therefore ends with empty layers rather than stale ones.
            bool isSuccessfully = true;
            ClearIn4Geometry();
            _in4Layers = new GeoLayers();

            if (_in4Status != DocumentStatus.Edited && _in4Status != DocumentStatus.Opened && _in4Status != DocumentStatus.Saved)
            {
                return isSuccessfully;
            }
            if (_in4Document == null || _in4Document.ListIn4ObjectData == null)
            {
                return isSuccessfully;
            }
            // Top-level objects are added with no parent. The recursive overload links their
            // children to them.
            for (int i = 0; i < _in4Document.ListIn4ObjectData.Count; i++)
            {
                if (!CollectIn4Layers(_in4Document.ListIn4ObjectData[i], null))
                {
                    isSuccessfully = false;
                }
            }
            return isSuccessfully;
        }

        #region "XML"
        /// <summary>
        /// Знаходження In4Point по ID
        /// </summary>
        private In4Point GetPointByID(List<In4Point> listAllPoint, int id)
        {
            // A linear search that returns the first point with the id, or null.
            // CollectXmlPointsFromBoundary calls it once per polyline vertex, so the cost grows
            // with the number of points times the number of vertices.
            if (listAllPoint != null)
            {
                foreach (In4Point item in listAllPoint)
                {
                    if (item.Id == id)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns one XML Boundary into an ordered point list by following its Lines/Line entries.
        /// Each ULID picks a polyline from listAllPolyline, whose point ids are then resolved
        /// against listAllPoint. Lines are appended in document order with no deduplication, so
        /// when consecutive lines share an end point that point appears twice. An empty list is
        /// returned when any input is missing or the point table is empty.
        /// </summary>
        private List<In4Point> CollectXmlPointsFromBoundary(XElement xmlBoundary,
            List<In4Point> listAllPoint, List<In4Polyline> listAllPolyline)
        {
            List<In4Point> listPoint = new List<In4Point>();
            if (xmlBoundary == null || listAllPoint == null || listAllPoint.Count <= 0 ||
                listAllPolyline == null)
            {
                return listPoint;
            }

            foreach (XElement xmlLine in xmlBoundary.XPathSelectElements("Lines/Line"))
            {
                XElement xmlLineULID = xmlLine.Element("ULID");
                XElement xmlLineFP = xmlLine.Element("FP");
                XElement xmlLineTP = xmlLine.Element("TP");
                if (xmlLineULID != null)
                {
                    // A value that does not parse as Int32 throws, and the empty catch then skips
                    // this line. All three ids are read before any point is added, so nothing from
                    // that line gets in, and the loop goes on with the next line.
                    try
                    {
                        int idPolyline = Convert.ToInt32(xmlLineULID.Value);
                        In4Polyline currPolyline = null;
                        // The first polyline with a matching Id is used. An unknown ULID adds
                        // nothing.
                        for (int j = 0; j < listAllPolyline.Count; j++)
                        {
                            if (listAllPolyline[j].Id == idPolyline)
                            {
                                currPolyline = listAllPolyline[j];
                                break;
                            }
                        }
                        // Polylines with fewer than two point ids are skipped.
                        if (currPolyline != null && currPolyline.PointIds != null &&
                            currPolyline.PointIds.Count > 1)
                        {
                            // A line is walked backwards only when both FP and TP are present, the
                            // polyline's first id equals TP and its last id equals FP. Example:
                            // point ids 5,7,9 with FP 9 and TP 5 give points 9,7,5. With FP 5 and
                            // TP 9, or with FP missing, they stay 5,7,9.
                            bool isLineReverse = false;
                            if (xmlLineFP != null && xmlLineTP != null)
                            {
                                int fromID = Convert.ToInt32(xmlLineFP.Value);
                                int toID = Convert.ToInt32(xmlLineTP.Value);
                                if (currPolyline.PointIds[0] == toID && currPolyline.PointIds[currPolyline.PointIds.Count - 1] == fromID)
                                {
                                    isLineReverse = true;
                                }
                            }
                            for (int j = 0; j < currPolyline.PointIds.Count; j++)
                            {
                                In4Point currPoint = null;
                                if (!isLineReverse)
                                {
                                    currPoint = GetPointByID(listAllPoint, currPolyline.PointIds[j]);
                                }
                                else
                                {
                                    currPoint = GetPointByID(listAllPoint, currPolyline.PointIds[currPolyline.PointIds.Count - 1 - j]);
                                }
                                // Ids with no matching point are dropped, so the ring can come out
                                // shorter than the polyline.
                                if (currPoint != null)
                                {
                                    listPoint.Add(currPoint);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            return listPoint;
        }

        /// <summary>
        /// сбор полигонов объектов в слои по названиям
        /// </summary>
        private GeoObject CollectXmlPolygon(XElement xmlBaseObject, In4ModelObject baseObjectModel,
            GeoObject parentGeoObject, List<In4Point> listAllPoint, List<In4Polyline> listAllPolyline)
        {
            #region "Полигоны для объекта с модели"

            // Builds the polygon for one XML object, adds it to _xmlLayers under the model
            // object's name, and returns it so that nested objects can use it as their parent. The
            // model supplies the XML paths. When the object's model has a Polygon child and both
            // have entries in the IN4-to-XML model, the contour path is used with islands and
            // holes. Otherwise a single boundary path is used. Null is returned when nothing is
            // built.
            GeoObject polygon = null;
            In4ModelObject contourObjectModel = null;
            In4ToXmlModelObject baseIn4ToXmlModelObject = null;
            In4ToXmlModelObject contourIn4ToXmlModelObject = null;
            if (baseObjectModel != null)
            {
                contourObjectModel = baseObjectModel.GetChildObject("Polygon");
                baseIn4ToXmlModelObject = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModel(baseObjectModel.Name);
                if (contourObjectModel != null)
                {
                    contourIn4ToXmlModelObject = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModel(contourObjectModel.Name);
                }
            }
            if (contourObjectModel != null && baseIn4ToXmlModelObject != null && contourIn4ToXmlModelObject != null)
            {
                bool isOuterLine = true;
                List<In4Point> outerPoints = null;
                List<List<In4Point>> islandListOfPoints = new List<List<In4Point>>();
                List<List<In4Point>> holeListOfPoints = new List<List<In4Point>>();

                // The contour path is the object's XmlPathForPolygon followed by the contour's
                // FullXmlPath, joined with a slash. Example: parts A and B/C give A/B/C, and an
                // empty first part gives just B/C.
                string pathXmlPolygon = baseIn4ToXmlModelObject.XmlPathForPolygon;
                if (contourIn4ToXmlModelObject.FullXmlPath != null && contourIn4ToXmlModelObject.FullXmlPath.Length > 0)
                {
                    if (pathXmlPolygon != null && pathXmlPolygon.Length > 0)
                    {
                        pathXmlPolygon += "/" + contourIn4ToXmlModelObject.FullXmlPath;
                    }
                    else
                    {
                        pathXmlPolygon = contourIn4ToXmlModelObject.FullXmlPath;
                    }
                }

                foreach (XElement xmlContour in xmlBaseObject.XPathSelectElements(pathXmlPolygon))
                {
                    // isOuterLine is set once for the whole object, not once per contour. The
                    // first Boundary found across all contours becomes the outer ring, and every
                    // later Boundary, in the same or a later contour, becomes an island. Example:
                    // two contours with one Boundary each give one outer ring and one island.
                    foreach (XElement xmlOuterBoundary in xmlContour.XPathSelectElements("Boundary"))
                    {
                        if (isOuterLine)
                        {
                            outerPoints = CollectXmlPointsFromBoundary(
                                xmlOuterBoundary, listAllPoint, listAllPolyline);
                            isOuterLine = false;
                            continue;
                        }
                        islandListOfPoints.Add(CollectXmlPointsFromBoundary(
                            xmlOuterBoundary, listAllPoint, listAllPolyline));
                    }
                    // Holes are read from Internals/Boundary under each contour and kept apart
                    // from islands, because AddGeoObjectToGeoLayers orients the two kinds of ring
                    // in opposite directions.
                    foreach (XElement xmlHole in xmlContour.XPathSelectElements("Internals/Boundary"))
                    {
                        holeListOfPoints.Add(CollectXmlPointsFromBoundary(
                            xmlHole, listAllPoint, listAllPolyline));
                    }
                }

                // Without an outer ring nothing is added, and the collected islands and holes are
                // discarded.
                if (outerPoints != null && outerPoints.Count > 0)
                {
                    polygon = AddGeoObjectToGeoLayers(baseObjectModel.Name,
                        baseObjectModel.GeometryType, outerPoints, parentGeoObject,
                        _xmlLayers, islandListOfPoints, holeListOfPoints, xmlBaseObject);
                }
            }
            else
            {
                #region "Полигоны дочерних объектов"
                XElement xmlBoundary = null;
                // This branch is also taken when baseObjectModel is null or has no model mapping;
                // such an object then gets no polygon.
                if (baseIn4ToXmlModelObject != null && baseIn4ToXmlModelObject.XmlPathForBoundary != null &&
                    baseIn4ToXmlModelObject.XmlPathForBoundary.Length > 0)
                {
                    xmlBoundary = xmlBaseObject.XPathSelectElement(
                        baseIn4ToXmlModelObject.XmlPathForBoundary);
                }
                // The single-boundary form gives a polygon with no islands or holes.
                if (xmlBoundary != null)
                {
                    List<In4Point> listPoint = CollectXmlPointsFromBoundary(xmlBoundary,
                        listAllPoint, listAllPolyline);
                    if (listPoint != null && listPoint.Count > 0)
                    {
                        // baseObjectModel is non-null here: xmlBoundary can only be set when the
                        // mapping lookup succeeded, and that lookup runs only for a non-null
                        // baseObjectModel.
                        polygon = AddGeoObjectToGeoLayers(baseObjectModel.Name,
                            baseObjectModel.GeometryType, listPoint, parentGeoObject,
                            _xmlLayers, null, null, xmlBaseObject);
                    }
                }
                #endregion
            }
            #endregion
            return polygon;
        }

        /// <summary>
        /// информации из XML в IN4Layout2
        /// </summary>
        public bool CollectXmlLayers()
        {
            // Rebuilds _xmlLayers from the XDocument in two passes. First every point and polyline
            // is read into lookup lists. Then the nested object hierarchy is walked, building one
            // polygon per object, each linked to the polygon of its enclosing object. As in the
            // IN4 collector, the empty GeoLayers is created before the status and model checks, so
            // a rejected document ends with empty layers.
            bool isSuccessfully = true;
            ClearXmlGeometry();
            _xmlLayers = new GeoLayers();

            if (_xmlStatus != DocumentStatus.Edited && _xmlStatus != DocumentStatus.Opened &&
                _xmlStatus != DocumentStatus.Converted && _xmlStatus != DocumentStatus.New &&
                _xmlStatus != DocumentStatus.Saved)
            {
                return isSuccessfully;
            }
            
            if (XmlDocument == null || In4Model.BaseModel == null)
            {
                return isSuccessfully;
            }
            // All XML paths and model objects come from the shared In4Model.BaseModel and
            // In4ToXmlModel.BaseIn4ToXmlModel. The header properties pick the entries for points,
            // polylines and the five nested object kinds.
            In4Model baseRecordPointModel = In4Model.BaseModel;

            string pathPoint = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.PointHeader);
            string pathPolyline = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.PolylineHeader);

            string pathParcelBlock = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.CadastralZoneHeader);
            string pathParcel = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.CadastralQuarterHeader);
            string pathLand = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.ParcelHeader);
            string pathLandPart = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.LandParcelHeader);
            string pathAdjacentUnit = In4ToXmlModel.BaseIn4ToXmlModel.GetObjectModelXmlPath(baseRecordPointModel.AdjacentUnitHeader);

            In4ModelObject lkModelObject = baseRecordPointModel.GetObjectModel(baseRecordPointModel.PointHeader);
            In4ModelObject lkPolyline = baseRecordPointModel.GetObjectModel(baseRecordPointModel.PolylineHeader);
            In4ModelObject lkParecelBlockObjectModel = baseRecordPointModel.GetObjectModel(baseRecordPointModel.CadastralZoneHeader);
            In4ModelObject lkParecelObjectModel = baseRecordPointModel.GetObjectModel(baseRecordPointModel.CadastralQuarterHeader);
            In4ModelObject lkCommonObjectModel = baseRecordPointModel.GetObjectModel(baseRecordPointModel.ParcelHeader);
            In4ModelObject lkLandObjectModel = baseRecordPointModel.GetObjectModel(baseRecordPointModel.LandParcelHeader);
            In4ModelObject lkAdjacentUnitModel = baseRecordPointModel.GetObjectModel(baseRecordPointModel.AdjacentUnitHeader);
            
            // A fixed format with a dot decimal separator and a minus sign, so coordinates parse
            // the same whatever separators the current culture uses.
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NegativeSign = "-";
            nfi.NumberDecimalSeparator = ".";

            List<In4Point> listAllPoint = new List<In4Point>();
            // Points lacking X, Y or UIDP are skipped. A point whose values do not parse is
            // dropped by the empty catch, with no report.
            foreach (XElement xmlLK in XmlDocument.XPathSelectElements(pathPoint))
            {
                XElement xmlX = xmlLK.Element("X");
                XElement xmlY = xmlLK.Element("Y");
                XElement xmlID = xmlLK.Element("UIDP");
                
                if (xmlX != null && xmlY != null && xmlID != null)
                {
                    try
                    {
                        double y = Convert.ToDouble(xmlY.Value, nfi);
                        double x = Convert.ToDouble(xmlX.Value, nfi);
                        
                        double res_X = 0;
                        double res_Y = 0;

                        // Coordinates pass through CoordinateTransformation.Transfor before they
                        // are stored, with the Y value given first. The first result ends up as
                        // the In4Point's second constructor argument and the second result as its
                        // third.
                        CoordinateTransformation.Transfor(y, x, null, ref res_X, ref res_Y, null);
                        y = res_X;
                        x = res_Y;
                        

                        // UIDP becomes the point id that polylines refer to. Duplicate ids are all
                        // kept, but GetPointByID only ever returns the first of them.
                        int id = Convert.ToInt32(xmlID.Value, nfi);
                        listAllPoint.Add(new In4Point(id, y, x));
                    }
                    catch { }
                }
            }

            List<In4Polyline> listAllPolyline = new List<In4Polyline>();
            // Each polyline keeps its ULID and the ordered ids of its Points/P children. A single
            // non-numeric id drops the whole polyline.
            foreach (XElement xmlPolyline in XmlDocument.XPathSelectElements(pathPolyline))
            {
                XElement xmlPoints = xmlPolyline.Element("Points");
                XElement xmlID = xmlPolyline.Element("ULID");
                if (xmlID != null && xmlPoints != null)
                {
                    try
                    {
                        int id = Convert.ToInt32(xmlID.Value);
                        List<int> listIDPointsOfPolyline = new List<int>();
                        foreach (XElement xmlPoint in xmlPoints.Elements("P"))
                        {
                            int idPoint = Convert.ToInt32(xmlPoint.Value);
                            listIDPointsOfPolyline.Add(idPoint);
                        }
                        In4Polyline currentPolyline = new In4Polyline(null, id, null, listIDPointsOfPolyline);
                        listAllPolyline.Add(currentPolyline);
                    }
                    catch { }
                }
            }
            // Without both points and polylines no boundary can be resolved, so the hierarchy walk
            // is skipped and the layers stay empty.
            if (listAllPoint.Count > 0 && listAllPolyline.Count > 0)
            {
                // Each level's path is evaluated relative to the element of the level above, and
                // the polygon returned for that element is passed down as the parent. A level that
                // yields no polygon still has its children collected, with a null parent. Land
                // parcels and adjacent units are siblings under the same parcel, and both take its
                // polygon as their parent.
                foreach (XElement xmlParcelBlock in XmlDocument.XPathSelectElements(pathParcelBlock))
                {
                    GeoObject parcelBlockPolygon = null;
                    parcelBlockPolygon = CollectXmlPolygon(xmlParcelBlock, lkParecelBlockObjectModel,
                        null, listAllPoint, listAllPolyline);

                    foreach (XElement xmlParecel in xmlParcelBlock.XPathSelectElements(pathParcel))
                    {
                        GeoObject parecelPolygon = null;
                        parecelPolygon = CollectXmlPolygon(xmlParecel, lkParecelObjectModel,
                            parcelBlockPolygon, listAllPoint, listAllPolyline);

                        foreach (XElement xmlLand in xmlParecel.XPathSelectElements(pathLand))
                        {
                            GeoObject commonObjectPolygon = null;
                            commonObjectPolygon = CollectXmlPolygon(xmlLand, lkCommonObjectModel,
                                parecelPolygon, listAllPoint, listAllPolyline);

                            foreach (XElement xmlLandPart in xmlLand.XPathSelectElements(pathLandPart))
                            {
                                CollectXmlPolygon(xmlLandPart, lkLandObjectModel,
                                    commonObjectPolygon, listAllPoint, listAllPolyline);
                            }
                            foreach (XElement xmlAdjacentUnit in xmlLand.XPathSelectElements(pathAdjacentUnit))
                            {
                                CollectXmlPolygon(xmlAdjacentUnit, lkAdjacentUnitModel,
                                    commonObjectPolygon, listAllPoint, listAllPolyline);
                            }
                        }
                    }
                }
            }
            
            return isSuccessfully;
        }
        #endregion
        
        /// <summary>
        /// Проверка IN4 данных
        /// </summary>
        /// <param name="ErrorsCount"></param>
        public bool CheckIn4Data(out int ErrorsCount, ref string strReport, IProgressBar progressBar)
        {
            // Reparses _in4Text rather than the file, runs the data checks and rebuilds the IN4
            // layers, so the map follows the edited text. ListErrors is checked before loading, so
            // a document whose error list is null is not checked at all: the method returns false
            // and leaves strReport untouched. On a load failure the load report comes back with
            // false. On success ErrorsCount is the length of ListErrors after CheckData.
            ErrorsCount = 0;
            if (_in4Status != DocumentStatus.Edited && _in4Status != DocumentStatus.Opened && _in4Status != DocumentStatus.Saved)
            {
                return false;
            }
            
            if (_in4Document != null && _in4Document.ListErrors != null)
            {
                // A false second argument goes with text, as in ConvertXmlToIn4. CreateFromFile
                // passes true together with a file path.
                if (_in4Document.LoadData(_in4Text, false, progressBar))
                {
                    _in4Document.CheckData(progressBar);
                    // Set only after a successful load and check.
                    IsShowIn4Errors = true;
                    ErrorsCount = _in4Document.ListErrors.Count;
                    CollectIn4Layers();
                    strReport = _in4Document.ReportIn4DataLoading;
                    return true;
                }
                else
                {
                    strReport = _in4Document.ReportIn4DataLoading;
                }
            }
            return false;
        }

        /// <summary>
        /// Deserializes the XDocument into UkrainianCadastralExchangeFile with XmlSerializer, lets
        /// PostLoading check it, converts it to IN4 text and loads that text into a new In4Data.
        /// Converted is not among the accepted statuses, so an XML document built from IN4 must
        /// first become Edited, Opened or Saved. Report text is appended on the status failures and
        /// on the exception path, but replaces strReport on the other paths.
        /// </summary>
        public bool ConvertXmlToIn4(ref string strReport, IProgressBar progressBar)
        {
            bool isSuccessfully = false;
            if (_xmlStatus != DocumentStatus.New && _xmlStatus != DocumentStatus.Edited && _xmlStatus != DocumentStatus.Opened && _xmlStatus != DocumentStatus.Saved)
            {
                strReport += "Помилка: Xml документ не може бути конвертованим в формат In4.\r\n";
                return isSuccessfully;
            }
            if (XmlDocument == null)
            {
                strReport += "Помилка: Xml документ не може бути конвертованим в формат In4.\r\n";
                return isSuccessfully;
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UkrainianCadastralExchangeFile));
                UkrainianCadastralExchangeFile UKREXDataFile = (UkrainianCadastralExchangeFile)serializer.Deserialize(XmlDocument.CreateReader());
                if (UKREXDataFile != null)
                {
                    StringBuilder strXMLErrorReport = new StringBuilder();
                    isSuccessfully = UKREXDataFile.PostLoading(ref strXMLErrorReport);
                    if (isSuccessfully)
                    {
                        StringBuilder strIn4Report = new StringBuilder();
                        string In4Text = UKREXDataFile.ConverToIn4(progressBar, ref strIn4Report);
                        // Any text in the conversion report counts as failure, even when IN4 text
                        // was produced. That report replaces strReport, and the existing IN4 data
                        // stay as they were.
                        if (strIn4Report.ToString().Length > 0)
                        {
                            isSuccessfully = false;
                            strReport = strIn4Report.ToString();
                        }
                        else
                        {
                            // _in4Document is replaced before loading. A failed load leaves the
                            // new, unloaded In4Data in place, while _in4Text and the IN4 status
                            // keep their old values.
                            _in4Document = new In4Data();

                            if (progressBar != null)
                            {
                                progressBar.ProcessMessage = "Загрузка зконвертованого IN4 файлу";
                                progressBar.InitActionProcess();
                            }

                            if (_in4Document.LoadData(In4Text, false, progressBar))
                            {
                                _in4Text = In4Text;
                                // Edited rather than Saved, so SaveIn4 will write the converted
                                // text to FileNameIN4.
                                _in4Status = DocumentStatus.Edited;
                                CollectIn4Layers();
                                isSuccessfully = true;
                            }
                            strReport = _in4Document.ReportIn4DataLoading;
                        }
                    }
                    else
                    {
                        strReport = strXMLErrorReport.ToString();
                    }

                }
                else
                {
                    isSuccessfully = false;
                }
            }
            catch (Exception ex)
            {
                isSuccessfully = false;
                strReport += "Помилка конвертації Xml документу в формат In4";
                // Walks the InnerException chain and adds one line per exception: the outermost is
                // labelled Exception and each nested one InnerException. Example: a
                // deserialization failure that wraps one inner error adds two lines.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        strReport += "\r\n" + "Exception: " + "'" + e.Message + "'";
                    }
                    else
                    {
                        strReport += "\r\n" + "InnerException: " + "'" + e.Message + "'";
                    }
                }
            }
            return isSuccessfully;
        }
        
        /// <summary>
        /// Creates the XmlProcessing on first use and returns true; later calls return true at
        /// once. Problems loading dictionaries or the schema are shown in message boxes but do not
        /// stop the processor from being created.
        /// </summary>
        public bool SetXMLProcessing()
        {
            if (_xmlProcessing == null)
            {
                // The static flag is set before the message is shown, so the dictionary warning
                // appears only while the flag is still false, and other Context objects do not
                // show it again.
                if (!XmlCheckingSet.IsXmlDictionarySetLoaded)
                {
                    XmlCheckingSet.IsXmlDictionarySetLoaded = true;
                    string messageString = "Помилка загрузки XML словників." + "\n";
                    if (XmlCheckingSet.ReportXmlDictionarySetLoading != null)
                    {
                        messageString += XmlCheckingSet.ReportXmlDictionarySetLoading.ToString();
                    }
                    System.Windows.Forms.MessageBox.Show(messageString,
                        "Помилка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }

                _xmlProcessing = new XmlProcessing.XmlProcessing();

                System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Yes;
                // The schema message is shown each time a processor is created while the common
                // schema item is missing, not loaded or failed. When the item exists, the message
                // includes its file name and loading report.
                if (XmlProcessing.XmlProcessing.CommonXSDItem == null ||
                    !XmlProcessing.XmlProcessing.CommonXSDItem.IsLoaded ||
                    !XmlProcessing.XmlProcessing.CommonXSDItem.IsLoadingSuccess)
                {
                    if (XmlProcessing.XmlProcessing.CommonXSDItem == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Помилка при завантаженні XML схеми",
                            "Помилка XML Схеми", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Помилка при завантаженні XML схеми \n'" +
                            XmlProcessing.XmlProcessing.CommonXSDItem.FileName + "'.\n" +
                            XmlProcessing.XmlProcessing.CommonXSDItem.LoadingReport + ".\n",
                            "Помилка XML Схеми", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }

                if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validation XML with error message
        /// </summary>
        public bool CheckXML(XObject xmlObject)
        {
            // Validates one XObject. If the first check fails, the schema set is flagged for
            // reload, the processor is discarded and rebuilt through SetXMLProcessing, and the
            // check is repeated on the new processor. A document whose status is None is refused
            // without validation.
            if (_xmlStatus == DocumentStatus.None)
            {
                return false;
            }
            if (!this.SetXMLProcessing())
            {
                return false;
            }
            if (_xmlProcessing.CheckXML(xmlObject))
            {
                return true;
            }
            else
            {
                // IsReloadStaticSchemaSet is static on XmlProcessing and so shared by all Context
                // objects. Setting _xmlProcessing to null forces SetXMLProcessing to build a new
                // processor.
                XmlProcessing.XmlProcessing.IsReloadStaticSchemaSet = true;
                _xmlProcessing = null; 
                if (this.SetXMLProcessing())
                {
                    if (_xmlProcessing.CheckXML(xmlObject))
                    {
                        return true;
                    }
                    if (_xmlProcessing.CheckXML(xmlObject))
                    {
                        return true;
                    }
                }
            }
            return false; 
        }

        /// <summary>
        /// Validates the whole XDocument and gathers the findings into the processor's
        /// ListXmlError, which SaveXml later writes to a log. True means the validation ran to
        /// completion; ErrorsCount then gives the number of errors and warnings found, which can be
        /// zero. On failure the schema is reloaded and the check is tried again, unless the
        /// progress bar reports cancellation.
        /// </summary>
        public bool CheckXmlData(out int ErrorsCount, ref string strReport, IProgressBar progressBar)
        {
            ErrorsCount = 0;
            if (_xmlStatus == DocumentStatus.None)
            {
                return false;
            }
            if (!this.SetXMLProcessing())
            {
                return false;
            }
            StringBuilder xmlReport = new StringBuilder();
            List<XmlError> listErrors = new List<XmlError>();
            // Cleared before each full check, so the count covers only this run.
            _xmlProcessing.ListXmlError.Clear();
            if (_xmlProcessing.CheckXML(XmlDocument, true, ref listErrors, ref xmlReport, progressBar))
            {
                _xmlProcessing.ListXmlError.AddRange(listErrors);
                ErrorsCount = _xmlProcessing.ListXmlError.Count;
                return true;
            } 
            // A cancelled run is not retried. Its partial report from xmlReport is returned
            // instead of the processor's report.
            if (progressBar == null || progressBar != null && !progressBar.IsCancelProcessing)
            {
                XmlProcessing.XmlProcessing.IsReloadStaticSchemaSet = true;
                _xmlProcessing = null;
                if (this.SetXMLProcessing())
                {
                    // Two more attempts are made on the rebuilt processor, and the second is
                    // skipped if processing was cancelled in between. When both fail, the new
                    // processor's ReportProcessing becomes the report.
                    if (_xmlProcessing.CheckXML(XmlDocument, true, ref listErrors, ref xmlReport, progressBar))
                    {
                        _xmlProcessing.ListXmlError.AddRange(listErrors);
                        ErrorsCount = listErrors.Count;
                        return true;
                    }
                    if (progressBar == null || progressBar != null && !progressBar.IsCancelProcessing)
                    {
                        if (_xmlProcessing.CheckXML(XmlDocument, true, ref listErrors, ref xmlReport, progressBar))
                        {
                            _xmlProcessing.ListXmlError.AddRange(listErrors);
                            ErrorsCount = listErrors.Count;
                            return true;
                        }
                        strReport = _xmlProcessing.ReportProcessing;
                    }
                    else
                    {
                        strReport = xmlReport.ToString();
                    }
                }
            }
            else
            {
                strReport = xmlReport.ToString();
            }
            return false; 
        }

        /// <summary>
        /// Convert Date to String formats
        /// </summary>
        internal static string ConvertDateToString(DateTime date)
        {
            // Formats with a new uk-UA culture whose short date pattern is replaced by yyyy-MM-dd.
            // The result is always a four-digit year, two-digit month and two-digit day joined by
            // hyphens, which is the form written to ServiceInfo/FileID/FileDate. The culture
            // object is created anew on each call, so the change never reaches the thread's
            // culture.
            string creationDate = "";
            CultureInfo culture = new CultureInfo("uk-UA");
            string mask = culture.DateTimeFormat.ShortDatePattern;
            culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            creationDate = date.ToString("d", culture);
            culture.DateTimeFormat.ShortDatePattern = mask;
            return creationDate;
        }

        /// <summary>
        /// Fills an empty element with a default from OptionsForm.ListElementDefaultOption. An
        /// option applies only when its XML path equals the element's path from GetXElementPath and
        /// its ElementNumber equals elementNumber. The first matching option decides: a non-empty
        /// default is written, while an empty one stops the search. An element that already has
        /// text, including text inside its descendants, is left alone.
        /// </summary>
        public static void SetDefaultElementValue(XElement el, int elementNumber)
        {
            if (el.Value == null || (el.Value != null && el.Value.Length == 0))
            {
                string xmlPath = XmlProcessing.XmlProcessing.GetXElementPath(el);
                if (xmlPath != null && xmlPath.Length > 0)
                {
                    for (int j = 0; j < OptionsForm.ListElementDefaultOption.Count; j++)
                    {
                        string currXmlPath = OptionsForm.ListElementDefaultOption[j].XmlPath;
                        int element_Number = OptionsForm.ListElementDefaultOption[j].ElementNumber;
                        if (currXmlPath == xmlPath && element_Number == elementNumber)
                        {
                            if (OptionsForm.ListElementDefaultOption[j].DefaultValue != null &&
                                OptionsForm.ListElementDefaultOption[j].DefaultValue.Length > 0)
                            {
                                el.Value = OptionsForm.ListElementDefaultOption[j].DefaultValue;
                                return;
                            }
                            else
                            {
                                break;       
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a document in two passes over all descendants. The first pass writes service
        /// information (file date, a new GUID, the application's title and version) into every
        /// element whose path ends with a listed path. The second pass applies the per-element
        /// defaults from the options. The property list is built on every call, so each call writes
        /// a new GUID and the current date. A null container is left as it is.
        /// </summary>
        public static void SetDefaultElementsValue(XContainer xmlDocument)
        {
            List<CommonXmlProperties> listProperties = new List<CommonXmlProperties>();

            string creationDate = ConvertDateToString(DateTime.Now);

            listProperties.Add(new CommonXmlProperties("ServiceInfo/FileID/FileDate", null, creationDate));
            listProperties.Add(new CommonXmlProperties("ServiceInfo/FileID/FileGUID", null, Guid.NewGuid().ToString()));
            listProperties.Add(new CommonXmlProperties("ServiceInfo/Software", null, AboutBox.AssemblyTitle));
            listProperties.Add(new CommonXmlProperties("ServiceInfo/SoftwareVersion", null, AboutBox.AssemblyVersion));
            if (xmlDocument != null && listProperties != null && listProperties.Count > 0)
            {
                foreach (XElement el in xmlDocument.Descendants())
                {
                    string xmlPath = XmlProcessing.XmlProcessing.GetXElementPath(el);
                    if (xmlPath != null && xmlPath.Length > 0)
                    {
                        for (int i = 0; i < listProperties.Count; i++)
                        {
                            string commonXmlPath = listProperties[i].CommonXmlPath;
                            // Matching is by the end of the element path. Example:
                            // ServiceInfo/Software is 20 characters long, so for a 40-character
                            // path the last 20 characters are compared.
                            if (commonXmlPath.Length <= xmlPath.Length &&
                                xmlPath.Substring(xmlPath.Length - commonXmlPath.Length) == commonXmlPath)
                            {
                                // A value overwrites the element's content. An entry with only an
                                // element name instead adds a new empty child and ends the search
                                // for that element.
                                if (listProperties[i].CommonXmlValue != null &&
                                    listProperties[i].CommonXmlValue.Length > 0)
                                {
                                    el.Value = listProperties[i].CommonXmlValue;
                                }
                                else if (listProperties[i].CommonXmlElement != null &&
                                         listProperties[i].CommonXmlElement.Length > 0)
                                {
                                    el.Add(new XElement(listProperties[i].CommonXmlElement));
                                    break;
                                }
                            }
                        }
                    }
                } 
                if (OptionsForm.ListElementDefaultOption != null && 
                    OptionsForm.ListElementDefaultOption.Count > 0)
                {
                    // Descendants does not include the starting element, so when an XElement is
                    // passed, its own default is applied here with number 1. An XDocument's root
                    // is already among its descendants.
                    if (xmlDocument is XElement)
                    {
                        SetDefaultElementValue(xmlDocument as XElement, 1);
                    }
                    // Numbers count runs of equal local names in document order, which is depth
                    // first, and each new run restarts at 1. Example: elements named A, B, B, B, C
                    // get 1, 1, 2, 3, 1, and a B met again after C starts over at 1.
                    int elementNumber = 0; 
                    string prevElementName = ""; 
                    foreach (XElement el in xmlDocument.Descendants())
                    {
                        if (el.Name != null && el.Name.LocalName == prevElementName)
                        {
                            elementNumber++;
                        }
                        else
                        {
                            elementNumber = 0;
                            prevElementName = "";
                            if (el.Name != null)
                            {
                                prevElementName = el.Name.LocalName;
                                elementNumber = 1;
                            }
                        }
                        SetDefaultElementValue(el, elementNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Конвертация IN4 документа в Xml
        /// </summary>
        public bool ConvertIn4ToXml(ref string strReport, IProgressBar progressBar)
        {
            // Builds a fresh XDocument from the loaded IN4 data. The current XSD item is
            // remembered, SetCurrentSchemaSets is called with null for the conversion, and the
            // finally block restores the remembered item even when an exception escapes.
            // Exceptions are rethrown unchanged.
            bool isSuccessfully = false;
            if (_in4Status != DocumentStatus.Edited && _in4Status != DocumentStatus.Opened && _in4Status != DocumentStatus.Saved)
            {
                return isSuccessfully;
            }
            // IsIn4DataLoaded must be true, so a document whose text failed to load cannot be
            // converted.
            if (_in4Document == null || !_in4Document.IsIn4DataLoaded)
            {
                return isSuccessfully;
            }
            if (!this.SetXMLProcessing())
            {
                return isSuccessfully;
            }
            XSDItem prevXSDitem = XmlProcessingData.CurrentXSDItem;
            try
            {
                XmlProcessingData.SetCurrentSchemaSets(null);
                // The previous XDocument is replaced before conversion. If loading the IN4 data
                // then fails, the partly filled new document remains in _xmlDocument while the XML
                // status keeps its old value.
                _xmlDocument = XmlProcessingData.CreateNewXML(false); 
                SetDefaultElementsValue(_xmlDocument);
                if (_xmlDocument != null)
                {
                    if (In4ToXmlModel.BaseIn4ToXmlModel != null && In4ToXmlModel.IsIn4ToXmlModelLoaded)
                    {
                        if(In4ToXmlModel.BaseIn4ToXmlModel.LoadIn4DataToXmlDocument(_in4Document, XmlDocument, XmlProcessingData.SchemaSet, ref strReport, progressBar))
                        {
                            isSuccessfully = true;
                            // The status becomes Converted first: CollectXmlLayers skips a
                            // document whose status is None.
                            _xmlStatus = DocumentStatus.Converted;
                            CollectXmlLayers();
                            // This second pass fills defaults in the elements that
                            // LoadIn4DataToXmlDocument added, and rewrites the service values with
                            // a new GUID and the current date.
                            SetDefaultElementsValue(this.XmlDocument);
                        }
                        else
                        {
                            isSuccessfully = false;
                        }
                    }
                    else
                    {
                        // The model loading report is returned when the shared IN4-to-XML model is
                        // missing or not loaded.
                        strReport = In4ToXmlModel.ReportIn4ToXmlModelLoading.ToString();
                        isSuccessfully = false;
                    }
                }
                else
                {
                    strReport = XmlProcessingData.ReportProcessing;
                }
            }
            catch 
            {
                throw;
            }
            finally 
            { 
                XmlProcessingData.SetCurrentSchemaSets(prevXSDitem);
            }

            return isSuccessfully;
        }

        /// <summary>
        /// Create New XML
        /// </summary>
        /// <param name="strReport"></param>
        /// <param name="treeViewFiles"></param>
        public bool CreateNewXml(ref string strReport, System.Windows.Forms.TreeView treeViewFiles)
        {
            // Creates an empty XDocument with defaults and names it NewXmlDocumentN.xml in the
            // application's startup folder. N is the smallest number from 1 upward that is used
            // neither by an existing file nor by a Context on a top-level node of treeViewFiles.
            // On any failure the Context is cleared.
            bool isSuccessfully = false;
            try
            {
                if (SetXMLProcessing())
                {
                    _xmlDocument = XmlProcessingData.CreateNewXML(false);
                    SetDefaultElementsValue(_xmlDocument);
                    if (_xmlDocument != null)
                    {
                        // No file is written here; the path is used only when SaveXml saves the
                        // New document.
                        _fileNameXml = System.Windows.Forms.Application.StartupPath + "\\NewXmlDocument";
                        int i = 1;
                        // Example: files 1 and 2 exist and a tree node uses 3. The first pass
                        // moves from 1 to 2 with no tree match. The second moves from 2 to 3,
                        // finds 3 in the tree and moves to 4. The third pass changes nothing, so
                        // NewXmlDocument4.xml is used.
                        do
                        {
                            int j = i;
                            if (File.Exists(_fileNameXml + i.ToString() + ".xml"))
                            {
                                i = i + 1;
                            }

                            if (treeViewFiles != null)
                            {
                                // Only top-level nodes are examined, and at most one match per
                                // pass raises the number. The loop repeats until a pass changes
                                // nothing.
                                foreach(System.Windows.Forms.TreeNode t in treeViewFiles.Nodes)
                                {
                                    if (t.Tag is Context)
                                    {
                                        if (((Context)t.Tag)._fileNameXml == _fileNameXml + i.ToString() + ".xml")
                                        {
                                            i = i + 1;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (j == i)
                            {
                                break;
                            }
                        } while (true);

                        _fileNameXml = _fileNameXml + i.ToString() + ".xml";
                        _fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(_fileNameXml);
                        // New lets SaveXml, CollectXmlLayers, ConvertXmlToIn4 and the XML checks
                        // accept the document.
                        _xmlStatus = DocumentStatus.New;
                        _isCreatedNewXml = true;
                        isSuccessfully = true;
                    }
                    else
                    {
                        strReport += XmlProcessingData.ReportProcessing;
                    }
                }
            }
            catch (Exception ex)
            {
                isSuccessfully = false;
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        strReport += "\r\n" + "Exception: " + "'" + e.Message + "'";
                    }
                    else
                    {
                        strReport += "\r\n" + "InnerException: " + "'" + e.Message + "'";
                    }
                }
            }
            if (!isSuccessfully)
            {
                // Clear resets the names and statuses, but _xmlDocument can still hold the created
                // document.
                this.Clear();
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Сохранить IN4Text в файл ФайлIN4
        /// </summary>
        public bool SaveIn4(ref string report)
        {
            // Writes the IN4 text as UTF-8 only while the status is Edited and text exists; in any
            // other state it returns true without writing. After the write the status becomes
            // Saved. When the options ask for it, the IN4 error list is also written next to the
            // file, under the full name with "log" appended, so plot.in4 gives plot.in4log.
            bool isSuccessfully = true;
            try
            {
                if (_in4Status == DocumentStatus.Edited && _in4Text != null)
                {
                    Encoding utf8 = Encoding.GetEncoding("utf-8");
                    // Every line ends in "\r\n", whether the text box handed back "\n" (Windows)
                    // or "\r\n" (Mono).
                    string textContent = _in4Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
                    System.IO.File.WriteAllText(FileNameIN4, textContent, utf8);
                    _in4Status = DocumentStatus.Saved;
                    if (OptionsForm.IsSaveListIn4Errors && _in4Document != null &&
                        _in4Document.ListErrors != null)
                    {
                        StringBuilder errorString = new StringBuilder();
                        errorString.Append(string.Format("{0,5}|{1,7}|{2,12}|{3}\r\n",
                            "№ пп.",
                            "№ рядка",
                            "Статус",
                            "Опис"));
                        errorString.Append("-----|-------|------------|-----------------\r\n");
                        for (int i = 0; i < _in4Document.ListErrors.Count; i++)
                        {
                            // Entries that are not In4Error are skipped, but they still use up a
                            // row number, since the number comes from the list index.
                            In4Error in4Error = _in4Document.ListErrors[i] as In4Error;
                            if(in4Error != null)
                            {
                                errorString.Append(string.Format("{0,5}|{1,7}|{2,12}|{3}\r\n",
                                    i + 1,
                                    in4Error.LineNumber,
                                    in4Error.StrType,
                                    in4Error.Description + "{" + in4Error.FullLine + "}-{" + in4Error.SubLine + "}"));
                            }
                        }
                        System.IO.File.WriteAllText(FileNameIN4 + "log", errorString.ToString(), utf8);
                    }
                }
            }
            catch (Exception ex)
            {
                isSuccessfully = false;
                // Failures come back only as text in report, and no exception leaves the method.
                // If the log write fails after the IN4 file was written, the result is false while
                // the status is already Saved.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        report += "\r\n" + "Exception: " + "'" + e.Message + "'";
                    }
                    else
                    {
                        report += "\r\n" + "InnerException: " + "'" + e.Message + "'";
                    }
                }
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Сохранить XML документ в открытый файл FileNameXml
        /// </summary>
        public bool SaveXml(ref string report)
        {
            // Saves the XDocument to FileNameXml only for New, Edited or Converted documents; an
            // Opened or Saved document is left alone and true is returned. After saving, the
            // status becomes Saved and the new-document flag is cleared. When the options ask for
            // it, the processor's error list is written to FileNameXml with "log" appended.
            bool isSuccessfully = true;
            try
            {
                if (_xmlDocument != null)
                {
                    if (_xmlStatus == DocumentStatus.Edited || _xmlStatus == DocumentStatus.New ||
                        _xmlStatus == DocumentStatus.Converted)
                    {
                        _xmlDocument.Save(FileNameXml);
                        XmlStatus = DocumentStatus.Saved;
                        _isCreatedNewXml = false;
                        if (OptionsForm.IsSaveListXmlErrors && this.XmlProcessingData != null &&
                            this.XmlProcessingData.ListXmlError != null)
                        {
                            Encoding utf8 = Encoding.GetEncoding("utf-8");
                            StringBuilder errorString = new StringBuilder();
                            errorString.Append(string.Format("{0,5}|{1,12}|{2}\r\n",
                                "№ пп.",
                                "Статус",
                                "Шлях"));
                            // The second header row and every description row are indented by 18
                            // characters, the width of the number column, a bar and the status
                            // column: 5 + 1 + 12.
                            errorString.Append(string.Format("{0,18}|{1}\r\n",
                                "",
                                "Опис"));
                            errorString.Append("------------------|-----------------\r\n");
                            for (int i = 0; i < this.XmlProcessingData.ListXmlError.Count; i++)
                            {
                                string xmlPath = "";
                                XElement el = this.XmlProcessingData.ListXmlError[i].Sender as XElement;
                                // The path is built by walking up the parents and prepending each
                                // name, then one more slash is added, so an element C under B
                                // under root A gives //A/B/C. Names in a namespace print in
                                // XName's {namespace}local form. A sender that is not an XElement
                                // gives just "/".
                                while (el != null)
                                {
                                    xmlPath = "/" + el.Name + xmlPath;
                                    el = el.Parent;
                                }
                                xmlPath = "/" + xmlPath;
                                errorString.Append(string.Format("{0,5}|{1,12}|{2}\r\n",
                                    i + 1,
                                    this.XmlProcessingData.ListXmlError[i].XmlType == System.Xml.Schema.XmlSeverityType.Error ? "помилка" : "попередження",
                                    xmlPath));
                                errorString.Append(string.Format("{0,18}|{1}\r\n",
                                    "",
                                    this.XmlProcessingData.ListXmlError[i].Description));
                            }
                            System.IO.File.WriteAllText(FileNameXml + "log", errorString.ToString(), utf8);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isSuccessfully = false;
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        report += "\r\n" + "Exception: " + "'" + e.Message + "'";
                    }
                    else
                    {
                        report += "\r\n" + "InnerException: " + "'" + e.Message + "'";
                    }
                }
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Создание нов. док-та или открытие из файла
        /// </summary>
        public bool CreateFromFile(string fileName, ref string strReport, IProgressBar progressBar)
        {
            // Opens a document by its extension, compared in lower case. A .in4 file is parsed
            // into a new In4Data and its text read with the detected encoding. A .xml file is
            // loaded into an XDocument, validated and turned into layers. Any other extension, a
            // load failure or an exception leaves the result false and clears the Context. The
            // file name of the other format is derived, but that file is not read.
            bool isSuccessfully = false;
            if (strReport == null)
            {
                strReport = "";
            }
            try
            {
                if (Path.GetExtension(fileName).ToLower() == ".in4")
                {
                    _in4Document = new In4Data();
                    // LoadData reads the file before OpenFromIN4 runs, and OpenFromIN4 is skipped
                    // when loading fails. OpenFromIN4 calls Clear, which resets the status and
                    // layers, so both are set only after it.
                    if (_in4Document.LoadData(fileName, true, progressBar) && OpenFromIN4(fileName))
                    {
                        // The text kept in _in4Text is read separately, with the encoding
                        // EncodingDetector reports for the file.
                        Encoding c = EncodingDetector.GetEncoding(fileName);
                        _in4Text = System.IO.File.ReadAllText(fileName, c);
                        _in4Status = DocumentStatus.Opened;
                        CollectIn4Layers();
                        isSuccessfully = true;
                    }
                    // The load report replaces strReport on both success and failure.
                    strReport = _in4Document.ReportIn4DataLoading;
                }
                else
                {
                    if (Path.GetExtension(fileName).ToLower() == ".xml")
                    {
                        if(progressBar != null)
                        {
                            // Three progress steps: processor ready, document loaded, and checks
                            // and layers done.
                            progressBar.ProcessMaxSize = 3;
                        }
                        if (this.SetXMLProcessing())
                        {
                            if (progressBar != null)
                            {
                                progressBar.ProcessStepIncrement();
                            }
                            if (OpenFromXml(fileName))
                            {
                                _xmlDocument = XDocument.Load(fileName);
                                // The status must be Opened before CheckXmlData and
                                // CollectXmlLayers, since both do nothing for None, which the
                                // Clear in OpenFromXml set. Validation errors do not fail the
                                // open: the result and report of CheckXmlData are discarded, and
                                // its error list stays in the processor.
                                _xmlStatus = DocumentStatus.Opened;
                                if (progressBar != null)
                                {
                                    progressBar.ProcessStepIncrement();
                                }
                                int ErrorsCount = 0;
                                string strErrorReport = "";
                                this.CheckXmlData(out ErrorsCount, ref strErrorReport, progressBar);
                                this.CollectXmlLayers();
                                if (progressBar != null)
                                {
                                    progressBar.ProcessStepIncrement();
                                }
                                isSuccessfully = true;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                isSuccessfully = false;
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        strReport += "\r\n" + "Exception: " + "'" + e.Message + "'";
                    }
                    else
                    {
                        strReport += "\r\n" + "InnerException: " + "'" + e.Message + "'";
                    }
                }
            }
            if (!isSuccessfully)
            {
                this.Clear();
            }
            return isSuccessfully;
        }

        /// <summary>
        /// Загрузка IN4 данных из файла и соответствующего файла Xml если оно существует.
        /// </summary>
        private bool OpenFromIN4(string fileName)
        {
            // Clears the Context, records the IN4 path and derives the XML path from the same
            // directory and base name with .xml. The result is false only when the IN4 file does
            // not exist. Example: folder/plot.in4 gives folder/plot.xml where the separator is /.
            this.Clear();
            _fileNameIN4 = fileName;
            if (!IsIn4FileExists())
            {
                return false;
            }
            _fileNameXml = System.IO.Path.GetDirectoryName(fileName) + System.IO.Path.DirectorySeparatorChar +
                System.IO.Path.GetFileNameWithoutExtension(fileName) + ".xml";
            _fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);
            return true;
        }

        /// <summary>
        /// Загрузка Xml данных из файла и соответствующего файла IN4 если оно существует.
        /// </summary>
        private bool OpenFromXml(string fileName)
        {
            // The mirror of OpenFromIN4: clears, records the XML path and derives the .in4 path
            // next to it. The result is false only when the XML file does not exist.
            this.Clear();
            _fileNameXml = fileName;
            if (!IsXmlFileExists())
            {
                return false;
            }
            _fileNameIN4 = System.IO.Path.GetDirectoryName(fileName) + System.IO.Path.DirectorySeparatorChar +
                System.IO.Path.GetFileNameWithoutExtension(fileName) + ".in4";
            _fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);
            return true;
        }

        /// <summary>
        /// Проверяет существование файла IN4
        /// </summary>
        public bool IsIn4FileExists()
        {
            // File.Exists also returns false for a null or empty name, so a Context without a name
            // reports no file.
            return File.Exists(_fileNameIN4);
        }

        /// <summary>
        /// Проверяет существование файла XML
        /// </summary>
        public bool IsXmlFileExists()
        {
            return File.Exists(_fileNameXml);
        }
    }

}
