/*
 * Holds one loaded object node (its attribute values and its child objects, each accepted only if
 * the object's model allows it) and derives geometry from them. After loading, PostLoadingProcess
 * registers attributes and non-point children as child entities, checks polygon geometry and then
 * chains the point children into polylines stored on the current In4Data, so polylines made
 * earlier are reused and cut. The geometry methods read the "N" children's Y, X, UIDP and NP
 * attributes and transform them through a projection picked from the data's coordinate system and
 * zone. The projection, single point, boundary and polygon are each cached in a field on first
 * computation, and later attribute changes are not seen. GetAndCheckPolygon builds on the cached
 * boundary: it finds duplicate, reversed and crossing segments, gathers the rest into closed rings
 * and nests those rings into external polygons with holes.
 */
namespace IN4Processing
{
    using System;
    using System.Collections.Generic;
    using RALTAZO.DataProcessing;
    using Geometries;
    using Shape;
    using VectorOperation;

    /// <summary>
    /// Class In4DataObject.
    /// </summary>
    public class In4DataObject : In4DataEntity, IReferenceDataObject
    {
        /// <summary>
        /// Model of object.
        /// </summary>
        private In4ModelObject _objectModel = null;
        /// <summary>
        /// Data of attributes.
        /// </summary>
        private List<In4DataAttribute> _listAttributeData = null;
        /// <summary>
        /// Geometry of objects.
        /// </summary>
        private In4Geometry _objectGeometry = null;
        /// <summary>
        /// Child objects.
        /// </summary>
        private List<In4DataObject> _listChildObjects = null;
        /// <summary>
        /// Parent object.
        /// </summary>
        private In4DataObject _parent = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="In4DataObject" /> class.
        /// </summary>
        /// <param name="modelObject">The model object.</param>
        public In4DataObject(In4ModelObject modelObject) : base(modelObject)
        {
            // The model is stored first because Name, GeometryType and every model check below
            // read it. A null model is accepted: Name then returns an empty string, GeometryType
            // returns None, and the Add methods reject everything.
            _objectModel = modelObject;

            // ObjectId and GlobalId start as -1 and Guid.Empty, and nothing in this class assigns
            // them afterwards, so any real value comes from a caller through the public setters.
            ObjectId = -1;
            GlobalId = Guid.Empty;
            // The attribute list is pre-sized to the number of attributes the model declares; for
            // example, a model with 5 attributes gives capacity 5. Unlike the child list, it is
            // never null after construction.
            if (modelObject != null && modelObject.Attributes != null && modelObject.Attributes.Count > 0)
                _listAttributeData = new List<In4DataAttribute>(modelObject.Attributes.Count);
            else
                _listAttributeData = new List<In4DataAttribute>();

        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int ObjectId { get; set; }

        /// <summary>
        /// Gets or sets the global identifier.
        /// </summary>
        /// <value>
        /// The global identifier.
        /// </value>
        public Guid GlobalId { get; set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public override object ID
        {
            // The identifier is the model name rather than ObjectId or GlobalId, so every object
            // built from the same model reports an equal ID.
            get
            {
                return Name;
            }
        }

        #region IDataObject implementation
        /// <summary>
        /// Gets the model of object.
        /// </summary>
        /// <value>
        /// The model of object.
        /// </value>
        public In4ModelObject ObjectModel
        {
            get { return _objectModel; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                if (_objectModel == null)
                    return "";
                return _objectModel.Name;
            }
        }

        /// <summary>
        /// Gets the type of the geometry.
        /// </summary>
        /// <value>
        /// The type of the geometry.
        /// </value>
        public In4GeometryType GeometryType
        {
            get
            {
                // Without a model, GeometryType falls back to None, which makes the polygon, point
                // and area branches elsewhere in this class skip the object.
                if (_objectModel == null)
                    return In4GeometryType.None;
                return _objectModel.GeometryType;
            }
        }

        /// <summary>
        /// Gets the list attribute data.
        /// </summary>
        /// <value>
        /// The list attribute data.
        /// </value>
        public List<In4DataAttribute> ListAttributeData
        {
            // Returns the live list, so entries added through it bypass the model check done in
            // AddAttributeData.
            get { return _listAttributeData; }
        }

        /// <summary>
        /// Gets the object geometry.
        /// </summary>
        /// <value>
        /// The object geometry.
        /// </value>
        public In4Geometry ObjectGeometry
        {
            get { return _objectGeometry; }
        }

        /// <summary>
        /// Gets the child objects.
        /// </summary>
        /// <value>
        /// The child objects.
        /// </value>
        public List<In4DataObject> ChildObjects
        {
            // Null until AddChildObject accepts the first child, which is why every traversal
            // below tests it before looping.
            get { return _listChildObjects; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public In4DataObject Parent
        {
            // Set only by AddChildObject on the child being added, so a root object or one never
            // added keeps null.
            get { return _parent; }
        }
        #endregion

        #region Specions methods, properties
        /// <summary>
        /// Gets the list all objects except of points.
        /// </summary>
        /// <value>
        /// The list all objects.
        /// </value>
        public List<In4DataObject> GetListAllObjectsExceptPoints()
        {
            List<In4DataObject> listObjects = new List<In4DataObject>();

            // Depth-first pre-order: each child not named "N" is added and then its own
            // descendants, so a parent always precedes its subtree. A child named "N" is skipped
            // together with everything beneath it.
            if (ChildObjects != null)
            {
                for (int i = 0; i < ChildObjects.Count; i++)
                {
                    if (ChildObjects[i].Name != "N")
                    {
                        listObjects.Add(ChildObjects[i]);

                        List<In4DataObject> tmpList = ChildObjects[i].GetListAllObjectsExceptPoints();
                        if (tmpList != null && tmpList.Count > 0)
                            listObjects.AddRange(tmpList);
                    }
                }
            }

            return listObjects;
        }

        /// <summary>
        /// Gets the list all objects by name.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <returns>List objects by name.</returns>
        public List<In4DataObject> GetListAllObjectsByName(String objectName)
        {
            List<In4DataObject> listObjects = new List<In4DataObject>();

            // Unlike the "N" filter above, recursion continues into non-matching children, so
            // matches at any depth are found. A match is added before its own matching
            // descendants.
            if (ChildObjects != null)
            {
                for (int i = 0; i < ChildObjects.Count; i++)
                {
                    if (ChildObjects[i].Name == objectName)
                        listObjects.Add(ChildObjects[i]);

                    List<In4DataObject> tmpList = ChildObjects[i].GetListAllObjectsByName(objectName);
                    if (tmpList != null && tmpList.Count > 0)
                        listObjects.AddRange(tmpList);
                }
            }

            return listObjects;
        }

        /// <summary>
        /// Gets the list child objects by name.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <returns>List objects by name.</returns>
        public List<In4DataObject> GetListChildObjectsByName(String objectName)
        {
            List<In4DataObject> listObjects = new List<In4DataObject>();

            // Looks only one level down; GetProjection relies on this when it takes the first
            // direct point child.
            if (ChildObjects != null)
            {
                for (int i = 0; i < ChildObjects.Count; i++)
                {
                    if (ChildObjects[i].Name == objectName)
                        listObjects.Add(ChildObjects[i]);
                }
            }

            return listObjects;
        }

        /// <summary>
        /// Gets the count all objects.
        /// </summary>
        /// <value>
        /// The count all objects.
        /// </value>
        public int GetCountAllObjects()
        {
            int result = 0;

            // Counts by geometry type rather than by name, so the total can differ from the size
            // of GetListAllObjectsExceptPoints. A Point child is skipped with its whole subtree.
            // Example: two non-point children, one of which has three non-point children, give 1 +
            // 3 + 1 = 5.
            if (ChildObjects != null)
            {
                for (int i = 0; i < ChildObjects.Count; i++)
                {
                    if (ChildObjects[i].ObjectModel.GeometryType != In4GeometryType.Point)
                    {
                        result++;
                        result += ChildObjects[i].GetCountAllObjects();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the attribute data.
        /// </summary>
        /// <param name="attributeData">The attribute data.</param>
        public void AddAttributeData(In4DataAttribute attributeData)
        {
            // The data is dropped without error when it is null, has no attribute model, this
            // object has no model, or the model does not accept that attribute model. Accepted
            // entries are appended without checking for an existing one of the same name, and the
            // lookups below return the first match.
            if (attributeData != null && ObjectModel != null && attributeData.AttributeModel != null)
                if (ObjectModel.IsAttribute(attributeData.AttributeModel))
                {
                    if (_listAttributeData == null)
                        _listAttributeData = new List<In4DataAttribute>();

                    _listAttributeData.Add(attributeData);
                }
        }

        /// <summary>
        /// Determines whether the specified attribute name is attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>
        ///   <c>true</c> if the specified attribute name is attribute; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAttribute(string attributeName)
        {
            // Matches on the data attribute's own Name, whereas GetAttribute, GetAttributeData and
            // GetAttributeValue match on AttributeModel.Name. The geometry methods call both with
            // one model attribute name, so their checks pass only when the two names agree.
            if (_listAttributeData != null)
            {
                for (int i = 0; i < _listAttributeData.Count; i++)
                    if (_listAttributeData[i].Name == attributeName)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>In4DataAttribute.</returns>
        public In4DataAttribute GetAttribute(string attributeName)
        {
            // Linear scan that returns the first entry whose model name matches. Entries without a
            // model are skipped, and null means no match.
            if (_listAttributeData != null)
            {
                for (int i = 0; i < _listAttributeData.Count; i++)
                    if (_listAttributeData[i].AttributeModel != null)
                        if (_listAttributeData[i].AttributeModel.Name == attributeName)
                            return _listAttributeData[i];
            }

            return null;
        }

        /// <summary>
        /// Gets the attribute data.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>Attribute value</returns>
        public In4Value GetAttributeData(string attributeName)
        {
            // Same scan as GetAttribute, but returns the matching entry's In4Data, which may
            // itself be null.
            if (_listAttributeData != null)
            {
                for (int i = 0; i < _listAttributeData.Count; i++)
                    if (_listAttributeData[i].AttributeModel != null)
                        if (_listAttributeData[i].AttributeModel.Name == attributeName)
                            return _listAttributeData[i].In4Data;
            }

            return null;
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>Attribute value</returns>
        public object GetAttributeValue(string attributeName)
        {
            // Null is returned both when the attribute is missing and when it exists without data.
            // Callers that must tell these apart check IsAttribute first, as
            // GetPointWithoutTransform and GetListPoints do.
            if (_listAttributeData != null)
            {
                for (int i = 0; i < _listAttributeData.Count; i++)
                    if (_listAttributeData[i].AttributeModel != null)
                        if (_listAttributeData[i].AttributeModel.Name == attributeName)
                        {
                            if (_listAttributeData[i].In4Data != null)
                                return _listAttributeData[i].In4Data.Value;
                            else
                                return null;
                        }
            }

            return null;
        }

        /// <summary>
        /// Adds the child object.
        /// </summary>
        /// <param name="objectData">The object data.</param>
        public void AddChildObject(In4DataObject objectData)
        {
            // The child is accepted only when IsChildObject on this object's model accepts the
            // child's model; otherwise it is ignored without error, and its Parent stays
            // unchanged.
            if (objectData != null && ObjectModel != null && objectData.ObjectModel != null)
                if (ObjectModel.IsChildObject(objectData.ObjectModel))
                {
                    if (_listChildObjects == null)
                        _listChildObjects = new List<In4DataObject>();

                    _listChildObjects.Add(objectData);	
                    // This is the only place the parent link is set, so Parent is the object that
                    // most recently accepted this child.
                    objectData._parent = this;
                }
        }

        /// <summary>
        /// Work with current object after loading
        /// </summary>
        internal void PostLoadingProcess(ListError listError)
        {
            // Each attribute is registered as a child entity before ProcessData runs on it. One
            // listError collects the problems from this object and, through recursion, from all of
            // its descendants.
            if (_listAttributeData != null)
            {
                for (int i = 0; i < _listAttributeData.Count; i++)
                {
                    this.AddChildEntity(this._listAttributeData[i]);
                    this._listAttributeData[i].ProcessData(listError, true);
                }
            }

            // Children are handled depth-first, so descendants finish their own attribute
            // processing, polygon check and polylines before this object runs its own. Children
            // named PointHeader are neither registered nor recursed into; here they are read only
            // by BuildPolylines.
            if (this._listChildObjects != null)
                for (int i = 0; i < _listChildObjects.Count; i++)
                {
                    if (this._listChildObjects[i].Name != In4Model.BaseModel.PointHeader)
                    {
                        this.AddChildEntity(this._listChildObjects[i]);
                        this._listChildObjects[i].PostLoadingProcess(listError);
                    }
                }

            // The polygon check only appends errors and fills the polygon cache; the validity flag
            // it returns is discarded.
            if (this.GeometryType == In4GeometryType.Polygon)
            {
                bool isPolygonCorrect = false;
                this.GetAndCheckPolygon(ref isPolygonCorrect, ref listError);
            }

            // Runs for every object, not only polygons; BuildPolylines itself returns early for
            // objects named PointHeader and when no polyline list is available.
            this.BuildPolylines();
        }

        /// <summary>
        /// build polylines
        /// </summary>
        internal void BuildPolylines()
        {
            // Objects named PointHeader return at once; only their owners chain points into
            // polylines.
            if (this.Name == In4Model.BaseModel.PointHeader)
                return;

            // Polylines are added to the list on the data returned by GetCurrentIn4Data, and the
            // search below matches against whatever that list already holds, so polylines made
            // earlier can be reused and cut. Without that data, a polyline model or a polyline
            // list, nothing is built.
            In4Data tmpData = this.GetCurrentIn4Data();
            In4ModelObject polylineModel = In4Model.BaseModel.GetObjectModel(In4Model.BaseModel.PolylineHeader);
            if (tmpData == null || polylineModel == null || tmpData.Polylines == null)
                return;

            // A fresh NumberFormatInfo uses invariant settings with '.' and '-', so UIDP
            // conversion does not depend on the machine culture.
            System.Globalization.NumberFormatInfo nmbrFrmtInfo = new System.Globalization.NumberFormatInfo();
            nmbrFrmtInfo.NegativeSign = "-";
            nmbrFrmtInfo.NumberDecimalSeparator = ".";

            // listPoints and listPointPosition are parallel: index i holds a point child and its
            // UIDP. Every run and range below is an index range into both lists.
            List<In4DataObject> listPoints = new List<In4DataObject>();

	        List<int> listPointPosition = new List<int>();
            In4ModelAttribute uidpModel = null;

            if (this._listChildObjects != null)
                for (int i = 0; i < _listChildObjects.Count; i++)
                    if (this._listChildObjects[i].Name == In4Model.BaseModel.PointHeader)
                    {
                        // The UIDP attribute model is looked up once, from the first point child,
                        // and reused for all the others.
                        if (uidpModel == null)
                            uidpModel = this._listChildObjects[i].ObjectModel.GetAttribute("UIDP");

                        if (uidpModel != null)
                        {
                            int tmpId = -1;
                            try
                            {
                                // A value that fails to convert throws, leaves tmpId at -1 and
                                // drops the point, as does any negative id. A null value converts
                                // to 0 and is kept.
                                tmpId = Convert.ToInt32(this._listChildObjects[i].GetAttributeValue(uidpModel.Name), nmbrFrmtInfo);
                            }
                            catch { }

                            if (tmpId >= 0)
                            {
                                listPointPosition.Add(tmpId);
                                listPoints.Add(this._listChildObjects[i]);
                            }
                        }
                    }

            // A polygon sequence is closed by repeating its first point at the end; for example,
            // UIDPs 4, 7, 9 become 4, 7, 9, 4. Sequences of two or fewer points, and ones already
            // ending on their first id, are left as they are.
            if (this.GeometryType == In4GeometryType.Polygon)
                if (listPointPosition.Count > 2 && listPointPosition[0] != listPointPosition[listPointPosition.Count - 1])
                {
                    //for polygon add 1st point
                    listPointPosition.Add(listPointPosition[0]);
                    listPoints.Add(listPoints[0]);
                }

            //search, build polyline
            int begPointId = -1;
            // begPointId is the index where the current run of points starts (-1 before the first
            // point). listPols, listPolsIdxs and listPntsIdxs are parallel lists holding, for the
            // current point, each existing polyline that contains it, that polyline's index in
            // tmpData.Polylines and the point's position in it.
            List<In4Polyline> listPols = new List<In4Polyline>();
            List<int> listPolsIdxs = new List<int>();
            List<int> listPntsIdxs = new List<int>();
            // For each point, the existing polylines that contain its UIDP decide whether one of
            // them is cut, whether the current run ends, or whether the following points are
            // walked along an existing polyline. That walk can move i forward. A run always ends
            // on the point where it is cut and the next run starts on that same point, so
            // consecutive polylines share an endpoint.
            for (int i = 0; i < listPointPosition.Count; i++)
            {
                int tmpPointId = listPointPosition[i]; 
		        if (begPointId == -1)
                {
            		begPointId = i;
		        }

		        listPols.Clear();
		        listPolsIdxs.Clear();
		        listPntsIdxs.Clear();

		        for (int p = 0; p < tmpData.Polylines.Count; p++)
                {
            		In4Polyline pol = tmpData.Polylines[p];
		            List<int> listPolPointIds = pol.PointIds;
		            if (listPolPointIds == null)
			            continue;

			        // A polyline whose bounding box is set and excludes the point is skipped
			        // without scanning its ids.
			        if (pol.IsMinMaxSet && !pol.InBoundingBox(listPoints[i]))
                        continue;

            		// c stops at the first position of the point id in this polyline, or equals n
            		// when the id is absent.
            		int c = 0;
		            int n = listPolPointIds.Count;
		            for (c = 0; c < n; c++)
                    {
			            if (listPolPointIds[c] == tmpPointId)
                        {
    				        listPntsIdxs.Add(c);
		                    listPolsIdxs.Add(p);
		                    listPols.Add(pol);
		                    break;
	                    }
		            }
    
            		// Finding the point strictly inside a polyline ends the search, so that
            		// polyline is the last entry in listPols. A hit at either end lets the search
            		// go on and collect every polyline meeting at this point.
            		if (c > 0 && c < n - 1)
		            {
		                break;
		            }
                }

		        //split
		        if (listPols.Count == 1 && listPntsIdxs[0] > 0 && listPntsIdxs[0] < listPols[0].PointIds.Count - 1 
				    && listPols[0].PointIds[0] != tmpPointId && listPols[0].PointIds[listPols[0].PointIds.Count - 1] != tmpPointId)
                {
		            // Exactly one polyline holds this point at an inner position, so it is cut in
		            // two. The new polyline takes positions tmpNdx to the end and the old one
		            // keeps 0 to tmpNdx, so the point belongs to both; for example, ids 10, 11,
		            // 12, 13 cut at 12 give 10, 11, 12 and 12, 13. The first and last id checks
		            // skip a polyline that also ends on the point, such as 7, 5, 8, 5 for point 5.
		            // New ids are Polylines.Count + 1, for example 6 when 5 exist.
		            int newPolId = tmpData.Polylines.Count + 1;
		            List<In4DataObject> listNewPoints = new List<In4DataObject>();
		            List<int> listNewIds = new List<int>();
		            int tmpIdx = listPolsIdxs[0];
		            int tmpNdx = listPntsIdxs[0];
		            int fromIdx = tmpNdx;
		            int toIndx = tmpData.Polylines[tmpIdx].PointIds.Count;
		            listNewPoints.AddRange(tmpData.Polylines[tmpIdx].Points.GetRange(fromIdx, toIndx - fromIdx));
		            listNewIds.AddRange(tmpData.Polylines[tmpIdx].PointIds.GetRange(fromIdx, toIndx - fromIdx));
		            tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
          		    // After the cut, this point is the last id of the old polyline and the first
          		    // id of the new one, so the walk step below can follow either of them.
          		    listPntsIdxs.Add(0);
            		listPolsIdxs.Add(tmpData.Polylines.Count - 1);
		            listPols.Add(tmpData.Polylines[tmpData.Polylines.Count - 1]);

            		// toIndx - tmpNdx - 1 ids after the point are removed; for 4 ids cut at
            		// position 2, one id is removed.
            		tmpData.Polylines[tmpIdx].Points.RemoveRange(tmpNdx + 1, toIndx - tmpNdx - 1);
		            tmpData.Polylines[tmpIdx].PointIds.RemoveRange(tmpNdx + 1, toIndx - tmpNdx - 1);	

		            // The points gathered since begPointId, up to and including this one, become a
		            // polyline of their own, and the next run starts on this point.
		            if (i > begPointId)
                    {
			            newPolId = tmpData.Polylines.Count + 1;
            			listNewPoints = new List<In4DataObject>();
		                listNewIds = new List<int>();
            
            			listNewPoints.AddRange(listPoints.GetRange(begPointId, i - begPointId + 1));
		                listNewIds.AddRange(listPointPosition.GetRange(begPointId, i - begPointId + 1));
						tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
            			listPntsIdxs.Add(listNewPoints.Count - 1);
		                listPolsIdxs.Add(tmpData.Polylines.Count - 1);
		                listPols.Add(tmpData.Polylines[tmpData.Polylines.Count - 1]);

		                begPointId = i;
		            }
                }
		        else if (listPols.Count > 0)
		        {
		            // Any other hit (an endpoint, several polylines, or an inner hit on a polyline
		            // that also ends here) ends the current run at this point in the same way,
		            // without changing the existing polylines.
		            if (i > begPointId)
                    {
			            int newPolId = tmpData.Polylines.Count + 1;
            			List<In4DataObject> listNewPoints = new List<In4DataObject>();
			            List<int> listNewIds = new List<int>();
            
            			listNewPoints.AddRange(listPoints.GetRange(begPointId, i - begPointId + 1));
			            listNewIds.AddRange(listPointPosition.GetRange(begPointId, i - begPointId + 1));
			            tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
			            listPntsIdxs.Add(listNewPoints.Count - 1);
			            listPolsIdxs.Add(tmpData.Polylines.Count - 1);
			            listPols.Add(tmpData.Polylines[tmpData.Polylines.Count - 1]);

			            begPointId = i;
                    }
		        }
		        else if (listPols.Count == 0)
		        {
		            // No existing polyline holds this point. If the same UIDP appeared earlier in
		            // the current run at k, the run loops back on itself: begPointId..k becomes
		            // one polyline when it spans more than one point, and k..i becomes a closed
		            // one. Example: run ids 3, 4, 5, 6, 4 give 3, 4 and 4, 5, 6, 4. Only the first
		            // earlier match is used.
		            if (i > begPointId)
                        for (int k = begPointId; k < i; k++)
                            if (tmpPointId == listPointPosition[k])
                            {
				                int newPolId = tmpData.Polylines.Count + 1;
            					List<In4DataObject> listNewPoints = new List<In4DataObject>();
				                List<int> listNewIds = new List<int>();

                                if (k > begPointId)
                                {
				                    listNewPoints.AddRange(listPoints.GetRange(begPointId, k - begPointId + 1));
				                    listNewIds.AddRange(listPointPosition.GetRange(begPointId, k - begPointId + 1));
				                    tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
					                listPntsIdxs.Add(listNewPoints.Count - 1);
                                    listPolsIdxs.Add(tmpData.Polylines.Count - 1);
                                    listPols.Add(tmpData.Polylines[tmpData.Polylines.Count - 1]);
                                }

                                newPolId = tmpData.Polylines.Count + 1;
            					listNewPoints = new List<In4DataObject>();
				                listNewIds = new List<int>();
            
				                listNewPoints.AddRange(listPoints.GetRange(k, i - k + 1));
				                listNewIds.AddRange(listPointPosition.GetRange(k, i - k + 1));
				                tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
                                // The closed loop is recorded with this point at position 0, so
                                // the walk step below can check it.
                                listPntsIdxs.Add(0);
                                listPolsIdxs.Add(tmpData.Polylines.Count - 1);
                                listPols.Add(tmpData.Polylines[tmpData.Polylines.Count - 1]);

				                begPointId = i;
                                break;
                            }
		        }

                // Walk step: if a polyline just found starts at this point and its second id is
                // the next UIDP, or ends here and its second-to-last id is the next UIDP, the
                // following points are matched along that polyline instead of starting new
                // geometry.
                if (listPols.Count > 0 && i + 1 < listPointPosition.Count)
                {
		            int nextIdx = i + 1; 
		            int nextId = listPointPosition[nextIdx];

		            bool isFWD = false;
		            In4Polyline pol = null;
		            int pntNDX = -1;
		            for (int p = 0; p < listPols.Count; p++)
                    {
			            // Forward match on the first two ids; pntNDX is the next point's position
			            // and grows from here.
			            if (tmpPointId == listPols[p].PointIds[0] && nextId == listPols[p].PointIds[1])
                        {
				            pol = listPols[p];
	            			pntNDX = 1;
 			                isFWD = true;
		                    break;
		                }
		                int tmpNDX = listPols[p].PointIds.Count - 1;
		                // Backward match on the last two ids; pntNDX starts at tmpNDX - 1 and
		                // walks toward 0.
		                if (tmpPointId == listPols[p].PointIds[tmpNDX] && nextId == listPols[p].PointIds[tmpNDX - 1])
                        {
                            pol = listPols[p];
            			    pntNDX = tmpNDX - 1;
                            break;
                        }
		            }

		            if (pol != null)
                    {
                        bool isEnd = false;

                        // Matching resumes two points after i, because the next point is already
                        // known to match. Running off either end of the polyline means it was
                        // walked completely (isEnd). A differing UIDP stops the walk with pntNDX
                        // on the mismatching position.
                        nextIdx++;
			            for ( ; nextIdx < listPointPosition.Count; nextIdx++)
			            {
				            if (isFWD)
				            {
					            pntNDX++;
					            if (pntNDX == pol.PointIds.Count)
                                {
						            isEnd = true;
						            break;
					            }
				            }
				            else
				            {
                                pntNDX--;
					            if (pntNDX < 0)
                                {
						            isEnd = true;
						            break;
					            }
				            }

				            nextId = listPointPosition[nextIdx];
				            if (nextId != pol.PointIds[pntNDX])
					            break;
	                    }

			            //split
			            if (nextIdx - i == pol.PointIds.Count)
			            {
				            // When the points run out at the same moment as the polyline's ids,
				            // the loop ends without setting isEnd. A matched count nextIdx - i
				            // equal to the id count (for example, 3 points from i against a 3-id
				            // polyline) still counts as a complete walk.
				            isEnd = true;
			            }

			            if (isEnd)
			            {
				            // The whole polyline is reused unchanged. i and begPointId move to its
				            // last matched point, and when points remain, i is decremented so the
				            // for loop's increment revisits that point as the start of the next
				            // run. Example: polyline a, b, c and points a, b, c, d with i = 0 end
				            // with nextIdx 3 and i 1, so the loop continues at c.
				            i = nextIdx - 1;
				            begPointId = nextIdx - 1;

				            if (nextIdx < listPointPosition.Count)
					            i--; 
			            }
			            else 
		                {
                    		// On a mismatch, pntNDX steps back to the last matching position. When
                    		// the points ran out instead, pntNDX already is that position.
                    		if (nextIdx < listPointPosition.Count)
				            {
					            if (isFWD)
						            pntNDX--;
					            else
						            pntNDX++;
				            }
				
                            // The walked polyline is cut at pntNDX in the same way as the inner
                            // cut above: the new polyline holds pntNDX to the end and the old one
                            // keeps 0 to pntNDX. In either direction, one of the two pieces is
                            // exactly the section the points walked along.
                            int newPolId = tmpData.Polylines.Count + 1;
                            List<In4DataObject> listNewPoints = new List<In4DataObject>();
                            List<int> listNewIds = new List<int>();
            
				            int toIndx = pol.PointIds.Count;
				            listNewPoints.AddRange(pol.Points.GetRange(pntNDX, toIndx - pntNDX));
				            listNewIds.AddRange(pol.PointIds.GetRange(pntNDX, toIndx - pntNDX));
				            tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));

				            pol.Points.RemoveRange(pntNDX + 1, toIndx - pntNDX - 1);
				            pol.PointIds.RemoveRange(pntNDX + 1, toIndx - pntNDX - 1);	
					
				            // As for a complete walk, the next run starts on the last matched
				            // point. When no points remain, i = Count - 1 ends the loop.
				            if (nextIdx == listPointPosition.Count)
				            {
					            i = nextIdx - 1;
					            begPointId = nextIdx - 1;
				            }
				            else
				            {
					            i = nextIdx - 1;
					            begPointId = nextIdx - 1;
					            i--;
				            }
			            }
		            }
		        }   
            }

            // The points left after the last cut form a final polyline from begPointId to the end,
            // but only when at least two remain. With no points at all, begPointId is -1 and
            // nothing is added.
            if (begPointId + 1 < listPointPosition.Count)
            {
                int newPolId = tmpData.Polylines.Count + 1;
                List<In4DataObject> listNewPoints = new List<In4DataObject>();
                List<int> listNewIds = new List<int>();
                listNewPoints.AddRange(listPoints.GetRange(begPointId, listPointPosition.Count - begPointId));
                listNewIds.AddRange(listPointPosition.GetRange(begPointId, listPointPosition.Count - begPointId));
				tmpData.Polylines.Add(new In4Polyline(polylineModel, newPolId, listNewPoints, listNewIds));
            }
        }

        /// <summary>
        /// Gets the list points.
        /// </summary>
        /// <returns>List of transformed points.</returns>
        public List<In4Point> GetListPoints()
        {
            // Converts each child whose model is this model's "N" child model and that has double
            // Y and X values. Other children, and ones with missing or non-double values, are
            // skipped without error. Y is passed to Transfor as the first coordinate and X as the
            // second.
            List<In4Point> listPoints = new List<In4Point>();
            // The projection is resolved once, before the loop, and may be null; it is passed on
            // to Transfor as it is.
            DataProjection dataPrj = this.GetProjection();
            In4ModelObject Nmodel = this.ObjectModel.GetChildObject("N");
            if (Nmodel != null)
                if (ChildObjects != null)
                {
                    In4ModelAttribute atrbtModY = Nmodel.GetAttribute("Y");
                    In4ModelAttribute atrbtModX = Nmodel.GetAttribute("X");
                    if (atrbtModY != null && atrbtModX != null)
                        for (int i = 0; i < ChildObjects.Count; i++)
                            if (ChildObjects[i].ObjectModel == Nmodel)
                                if (ChildObjects[i].IsAttribute(atrbtModY.Name) && ChildObjects[i].IsAttribute(atrbtModX.Name))
                                {
                                    object oValue = ChildObjects[i].GetAttributeValue(atrbtModY.Name);
                                    object xValue = ChildObjects[i].GetAttributeValue(atrbtModX.Name);
                                    if (oValue is double && xValue is double)
                                    {
                                        double latitude = 0;
                                        double longitude = 0;
                                        CoordinateTransformation.Transfor((double)oValue, (double)xValue, null, ref latitude, ref longitude, dataPrj);
                                        listPoints.Add(new In4Point(latitude, longitude));
                                    }
                                }
                }

            return listPoints;
        }

        /// <summary>
        /// Cache for GetPoint. Whatever the last computation gave is stored, but only a non-null
        /// value is returned from here, so a null result is recomputed on each call.
        /// </summary>
        private In4Point resultingIn4Point = null;
        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <returns>Transformed point.</returns>
        public In4Point GetPoint()
        {
            if (resultingIn4Point != null)
                return resultingIn4Point;
            
            // The untransformed point carries the Y value in X and the X value in Y, and is passed
            // to Transfor in that order.
            In4Point point = this.GetPointWithoutTransform();
            if (point != null)
            {
                // If the projection lookup or the transformation throws, the catch keeps the
                // untransformed point, and that point is cached and returned in place of a
                // transformed one.
                try
                {
                    DataProjection prj = this.GetProjection();
				    
                    double latitude = 0;
				    double longitude = 0;
                    int tmpId = point.Id;
                    CoordinateTransformation.Transfor(point.X, point.Y, null, ref latitude, ref longitude, prj);

				    point = new In4Point(tmpId, latitude, longitude);
                }
                catch { }
            }

            resultingIn4Point = point;
            return point;
        }

        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <returns>Point in source coordinates.</returns>
        public In4Point GetPointWithoutTransform()
        {
            In4Point point = null;
            // Reads this object's own Y, X and UIDP attributes, not child points, and all three
            // must exist both in the model and in the data. Y goes into the point's X and X into
            // its Y. A UIDP that fails to convert, or coordinates that are not doubles, give null.
            if (this.GeometryType == In4GeometryType.Point)
            {
                In4ModelAttribute atrbtModY = ObjectModel.GetAttribute("Y");
                In4ModelAttribute atrbtModX = ObjectModel.GetAttribute("X");
                In4ModelAttribute atrbtModId = ObjectModel.GetAttribute("UIDP");
                if (atrbtModY != null && atrbtModX != null && atrbtModId != null)
                    if (IsAttribute(atrbtModY.Name) && IsAttribute(atrbtModX.Name) && IsAttribute(atrbtModId.Name))
                    {
                        try
                        {
                            System.Globalization.NumberFormatInfo nmbrFrmtInfo = new System.Globalization.NumberFormatInfo(); 
                            nmbrFrmtInfo.NegativeSign = "-";
                            nmbrFrmtInfo.NumberDecimalSeparator = ".";

                            int id = Convert.ToInt32(GetAttributeValue(atrbtModId.Name), nmbrFrmtInfo);
                            object oValue = GetAttributeValue(atrbtModY.Name);
                            object xValue = GetAttributeValue(atrbtModX.Name);

                            if (oValue is double && xValue is double)
                            {
                                point = new In4Point(id, (double)oValue, (double)xValue);
                            }
                        }
                        catch { }
                    }
            }

            return point;
        }

        /// <summary>
        /// Cache for GetProjection. Only a found projection is stored, so a failed lookup is
        /// repeated on every call.
        /// </summary>
        private DataProjection projection = null;
        /// <summary>
        /// Gets the projection.
        /// </summary>
        /// <returns>DataProjection</returns>
        public DataProjection GetProjection()
        {
            if (projection != null)
                return projection;
            
            //get model
            In4Model model = this.GetModel();
            //get data
            In4Data tmpData = this.GetCurrentIn4Data();

            // Without data, a model or at least one model projection, no projection is chosen and
            // null is returned.
            if (tmpData != null && model != null && model.Projections != null && model.Projections.Count > 0)
            {
                //Search projection
                String zoneNumberStr = "";
                // GetCoordinateSystemType also fills zoneNumberStr with zone text from the data,
                // which is used below only as a fallback.
                CoordinateSystemType csType = tmpData.GetCoordinateSystemType(ref zoneNumberStr);
                int zoneNumber = -1;
                // For these four systems the zone is first taken from a point: this object if it
                // is a point, otherwise its first direct child named PointHeader. That point's X
                // holds its Y attribute value, and only values above 1000000 give a zone.
                if (csType == CoordinateSystemType.SC42_3 || csType == CoordinateSystemType.SC42_6 
                    || csType == CoordinateSystemType.SC93 || csType == CoordinateSystemType.USC2000)
                {
                    In4Point searchPoint = null;
                    if (this.ObjectModel != null && this.ObjectModel.GeometryType == In4GeometryType.Point)
                        searchPoint = this.GetPointWithoutTransform();
                    else
                    {
                        List<In4DataObject> listPnts = GetListChildObjectsByName(model.PointHeader);
                        if (listPnts != null && listPnts.Count > 0)
                            searchPoint = listPnts[0].GetPointWithoutTransform();
                    }

                    if (searchPoint != null && searchPoint.X > 1000000)
                        zoneNumber = (int)(searchPoint.X / 1000000);
                }

                // For USC2000, the zone string read from the data is used only when no zone could
                // be taken from a point's X value.
                if (csType == CoordinateSystemType.USC2000 && zoneNumber == -1)
                {
                    int intFormulaDS = -1;
                    try
                    {
                        // A zone string that does not convert leaves -1 and takes the default.
                        // Traced through the switch, "27" gives 9, and any other value, including
                        // -1, gives 10.
                        intFormulaDS = Convert.ToInt32(zoneNumberStr);
                    }
                    catch { }

                    switch (intFormulaDS)
                    {
                        case 21:
                            zoneNumber = 7;
                            break;
                        case 24:
                            zoneNumber = 8;
                            break;
                        case 27:
                            zoneNumber = 9;
                            break;
                        case 30:
                            zoneNumber = 10;
                            // In SC42_3 or SC42_6 the leading digits of X already give the
                            // zone. For example, X = 4312345.6 gives 4312345.6 / 1000000,
                            // truncated to 4.
                            break;
                        case 33:
                            zoneNumber = 11;
                            break;
                        case 36:
                            zoneNumber = 12;
                            break;
                        case 39:
                            zoneNumber = 13;
                            break;
                        default:
                            zoneNumber = 10;
                            break;
                    }
                }

                // if SC42_3 (3-degree zones), when no zone could be taken from a point's X value
                if (csType == CoordinateSystemType.SC42_3 && zoneNumber == -1)
                {
                    // search formula DS
                    int intFormulaDS = -1;
                    try
                    {
                        // Same fallback as for USC2000, with its own table; for example, "33"
                        // gives 6 and an unlisted value also gives 6. SC42_6 and SC93 have no
                        // fallback, so without a usable point their zone stays -1 and is searched
                        // as -1.
                        intFormulaDS = Convert.ToInt32(zoneNumberStr);
                    }
                    catch { }

                    switch (intFormulaDS)
                    {
                        case 21:
                            zoneNumber = 4;
                            break;
                        case 27:
                            zoneNumber = 5;
                            break;
                        case 33:
                            zoneNumber = 6;
                            break;
                        case 39:
                            zoneNumber = 7;
                            break;
                        default:
                            zoneNumber = 6;
                            break;
                    }
                }

                if (csType == CoordinateSystemType.WGS84)
                {
                    // WGS84 always searches for zone 0; no zone was taken from a point for it
                    // above.
                    zoneNumber = 0;
                }

				// if coordinate system not defined
				if (csType == CoordinateSystemType.None) 
				{
					// An undefined system is treated as WGS84 with zone 0, so a model holding a
					// WGS84 zone 0 projection still serves such data.
					csType = CoordinateSystemType.WGS84;
					zoneNumber = 0;
				}

                // The first projection that matches both the system and the zone is cached and
                // returned. With no match the method falls through to null.
                if (csType != CoordinateSystemType.None)
                    for (int p = 0; p < model.Projections.Count; p++)
                        if (model.Projections[p].CoordinateSystemType == csType && model.Projections[p].ZoneNumber == zoneNumber)
                        {
                            projection = model.Projections[p];
                            return projection;
                        }
            }

            return null;
        }

        /// <summary>
        /// Gets area of polygon.
        /// </summary>
        /// <returns>double value</returns>
        public double GetArea()
        {
            // Trapezoid (shoelace) sum over the boundary points with wrap-around, then made
            // positive so point order does not matter. Example: (0,0), (1,0), (1,1), (0,1) give
            // terms 0, 0, -1, 0, a sum of -1 and an area of 1. The coordinates are the transformed
            // ones from GetBoundary. Fewer than three points, or other geometry types, give 0.
            double area = 0;
            if (this.ObjectModel != null)
            {
                if (this.ObjectModel.GeometryType == In4GeometryType.Polygon || this.ObjectModel.GeometryType == In4GeometryType.SimplePolygon)
                {
                    In4Boundary boundary = this.GetBoundary();
                    if (boundary != null && boundary.ListPoints != null && boundary.ListPoints.Count >= 3)
                    {
                        for (int i = 0; i < boundary.ListPoints.Count; i++)
                        {
                            int j = i + 1;
                            if (i + 1 >= boundary.ListPoints.Count)
                                j = 0;

                            area += (boundary.ListPoints[j].X - boundary.ListPoints[i].X) * (boundary.ListPoints[i].Y + boundary.ListPoints[j].Y)/2;
                        }

                        if (area < 0)
                            area = -area;
                    }
                }
            }

            return area;
        }

        /// <summary>
        /// Gets perimeter of polygon.
        /// </summary>
        /// <returns>double value</returns>
        public double GetPerimeter()
        {
            // Sums the distances between consecutive boundary points, including the edge from the
            // last point back to the first, whatever the geometry type. Example: (0,0), (3,0),
            // (3,4) give 3 + 4 + 5 = 12.
            double perimeter = 0;

            In4Boundary boundary = this.GetBoundary();

            if (boundary != null && boundary.ListPoints != null && boundary.ListPoints.Count >= 2)
            {
                int max = boundary.ListPoints.Count;
                for (int i = 0; i <  max; i++)
                {
                    int j = i + 1;
                    if (i + 1 >= boundary.ListPoints.Count)
                        j = 0;

                    double xmin = boundary.ListPoints[j].X - boundary.ListPoints[i].X;
                    double ymin = boundary.ListPoints[j].Y - boundary.ListPoints[i].Y;
                    perimeter += Math.Sqrt(xmin * xmin + ymin * ymin);
                }
            }

            return perimeter;
        }

        /// <summary>
        /// If all N's are zero.
        /// </summary>
        /// <returns>true if get</returns>
        public bool IsZeroCoordinates()
        {
            // The result becomes true at the first "N" child and turns false at the first one
            // whose double Y or X is non-zero. Children whose values are not both doubles leave
            // the result as it is, and with no "N" children or no "N" model the result stays
            // false.
            bool result = false;

            In4ModelObject nModel = this.ObjectModel.GetChildObject("N");
            if (nModel != null)
            {
                if (this.ChildObjects != null)
                {
                    In4ModelAttribute yModel = nModel.GetAttribute("Y");
                    In4ModelAttribute xModel = nModel.GetAttribute("X");

                    if (yModel != null && xModel != null)
                    {
                        bool isFrst = true;
                        for (int i = 0; i < this.ChildObjects.Count; i++)
                        {
                            In4DataObject nData = this.ChildObjects[i];
                            if (nData.ObjectModel == nModel)
                            {
                                if (isFrst)
                                {
                                    isFrst = false;
                                    result = true;
                                }

                                try
                                {
                                    object yValue = nData.GetAttributeValue(yModel.Name);
                                    object xValue = nData.GetAttributeValue(xModel.Name);
                                    if (yValue is double && xValue is double)
                                    {
                                        if ((double)yValue != 0 || (double)xValue != 0)
                                        {
                                            result = false;
                                            break;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Cache for GetBoundary, read by GetArea, GetPerimeter and GetAndCheckPolygon. A null
        /// result is stored but recomputed on the next call.
        /// </summary>
        private In4Boundary resultingIn4Boundary = null;
        /// <summary>
        /// Gets the boundary.
        /// </summary>
        /// <returns>Boundary of the object.</returns>
        public In4Boundary GetBoundary()
        {
            if (resultingIn4Boundary != null)
            {
                return resultingIn4Boundary;
            }

            In4Boundary boundary = null;
            // The projection is resolved before the points are read, so every point is transformed
            // with the same projection.
            DataProjection dataPrj = this.GetProjection();

            In4ModelObject Nmodel = this.ObjectModel.GetChildObject("N");
            if (Nmodel != null)
            {
                if (this.ChildObjects != null)
                {
                    In4ModelAttribute atrbtModY = Nmodel.GetAttribute("Y");
                    In4ModelAttribute atrbtModX = Nmodel.GetAttribute("X");
                    In4ModelAttribute atrbtModId = Nmodel.GetAttribute("UIDP");
                    In4ModelAttribute atrbtModK = Nmodel.GetAttribute("NP");
                    // NP is optional and only supplies the point name; Y, X and UIDP are required,
                    // or no boundary is built.
                    if (atrbtModY != null && atrbtModX != null && atrbtModId != null)
                    {
                        System.Globalization.NumberFormatInfo nmbrFrmtInfo = new System.Globalization.NumberFormatInfo(); 
                        nmbrFrmtInfo.NegativeSign = "-";
                        nmbrFrmtInfo.NumberDecimalSeparator = ".";

                        List<In4Point> listPoints = new List<In4Point>();
                        List<In4Segment> listSegments = new List<In4Segment>();
                            
                        for (int i = 0; i < ChildObjects.Count; i++)
                        {
                            In4DataObject nDataObject = ChildObjects[i];
                            if (nDataObject.ObjectModel == Nmodel)
                            {	
                                try
                                {
                                    // A child whose UIDP or values throw during conversion is
                                    // skipped by the catch below.
                                    int id = Convert.ToInt32(nDataObject.GetAttributeValue(atrbtModId.Name), nmbrFrmtInfo);
                                    object oValue = nDataObject.GetAttributeValue(atrbtModY.Name);
                                    object xValue = nDataObject.GetAttributeValue(atrbtModX.Name);

                                    string pointName = "";
                                    if (atrbtModK != null)
                                    {
                                        object kValue = nDataObject.GetAttributeValue(atrbtModK.Name);
                                        if (kValue != null)
                                            pointName = kValue.ToString();
                                    }

                                    if (oValue is double && xValue is double)
                                    {
                                        double latitude = 0;
                                        double longitude = 0;
                                        CoordinateTransformation.Transfor((double)oValue, (double)xValue, null, ref latitude, ref longitude, dataPrj);

                                        // A point is skipped when it repeats the previous point's
                                        // id or its transformed position. Each point added after
                                        // the first adds a segment, numbered from 1, that joins
                                        // the previous and new ids, so the segment at index i
                                        // joins points i and i + 1; the self-intersection check
                                        // relies on this.
                                        if (listPoints.Count == 0 || listPoints.Count > 0 && (listPoints[listPoints.Count - 1].Id != id && (listPoints[listPoints.Count - 1].X != latitude || listPoints[listPoints.Count - 1].Y != longitude)))
                                        {
                                            listPoints.Add(new In4Point(id, pointName, latitude, longitude));

                                            if (listPoints.Count > 1)
                                                listSegments.Add(new In4Segment(listSegments.Count + 1, listPoints[listPoints.Count - 2].Id, listPoints[listPoints.Count - 1].Id));
                                        }
                                    }
                                }
                                catch { }
                            }
                        }

                        // A polygon stored with its first point repeated at the end (by id or by
                        // position) loses that last point and its segment. With at least two
                        // segments left, a closing segment from the last point to the first is
                        // added. Example: ids 1, 2, 3, 1 give points 1, 2, 3 and segments 1-2,
                        // 2-3, 3-1.
                        if (this.ObjectModel.GeometryType == In4GeometryType.Polygon)
                        {
                            if (listPoints.Count > 1 && listSegments.Count > 0)
                            {
                                if (listPoints[0].Id == listPoints[listPoints.Count - 1].Id || (listPoints[0].X == listPoints[listPoints.Count - 1].X && listPoints[0].Y == listPoints[listPoints.Count - 1].Y))
                                {
                                    listPoints.RemoveAt(listPoints.Count - 1);
                                    listSegments.RemoveAt(listSegments.Count - 1);
                                }
                            }
                        }

                        bool isCreateLastSegments = false;
                        if (this.ObjectModel.GeometryType == In4GeometryType.Polygon && listSegments.Count >= 2)
                        {
                            listSegments.Add(new In4Segment(listSegments.Count + 1, listPoints[listPoints.Count - 1].Id, listPoints[0].Id));
                            isCreateLastSegments = true;
                        }

                        boundary = new In4Boundary(isCreateLastSegments, listSegments, listPoints);
                    }
                }
            }

            resultingIn4Boundary = boundary;
            return boundary;
        }

        /// <summary>
        /// Checks polygon geometry.
        /// </summary>
        /// <returns><c>true</c> if polygon geometry is correct; otherwise, <c>false</c>.</returns>
        public bool CheckPolygon(ref ListError listError)
        {
            // Runs the full analysis on each call and appends new errors to listError, although
            // the boundary it analyses comes from the GetBoundary cache.
            bool isPolygonCorrect = false;
            GetAndCheckPolygon(ref isPolygonCorrect, ref listError);
            return isPolygonCorrect;
        }

        private In4Polygon resultingIn4Polygon = null;
        /// <summary>
        /// Gets the polygon.
        /// </summary>
        /// <returns>In4Polygon</returns>
        public In4Polygon GetPolygon()
        {
            // Returns the polygon cached by any earlier GetAndCheckPolygon call, including the one
            // made by PostLoadingProcess. Otherwise it analyses with an error list that is then
            // dropped, so the caller gets no errors.
            if (resultingIn4Polygon != null)
                return resultingIn4Polygon;

            bool isPolygonCorrect = false;
            ListError listError = new ListError();
            return GetAndCheckPolygon(ref isPolygonCorrect, ref listError);
        }

        /// <summary>
        /// One lock object shared by all instances, so the vector intersection calls below run one
        /// at a time across threads.
        /// </summary>
        static object lockVectOper = new object();

        /// <summary>
        /// Gets the polygon.
        /// </summary>
        /// <param name="isPolygonCorrect">out, is polygon geometry correct</param>
        /// <param name="listError">out, list errors</param>
        /// <returns>In4Polygon</returns>
        public In4Polygon GetAndCheckPolygon(ref bool isPolygonCorrect, ref ListError listError)
        {
            {
            // The polygon counts as correct until an error is found, and a null listError is
            // replaced so errors can always be added.
            isPolygonCorrect = true;
            if (listError == null)
                listError = new ListError();

            In4Polygon polygon = null;

            // Only Polygon geometry is analysed; SimplePolygon and every other type give null
            // here.
            if (this.ObjectModel != null && this.ObjectModel.GeometryType == In4GeometryType.Polygon)
            {
                In4Boundary tmpBoundary = this.GetBoundary();
                if (tmpBoundary != null)
                {
                    // With fewer than four segments (for example, a triangle's three) no
                    // duplicate, crossing or ring analysis is done, and the boundary is wrapped
                    // directly.
                    if (tmpBoundary.SegmentsCount >= 4)
                    {
                        string tmpLine = "";
                        string tmpData = "";
                        int tmpLineNumber = 0;
                        int tmpPosition = 0;
                        string tmpErrDescription = "";
                        string tmpErrContext = "";

                        // Every error is reported with this object's own line, position and text,
                        // so all geometry errors of one object point to the same place in the
                        // file.
                        In4Value tmpIn4Data = this.In4Data;
                        if (tmpIn4Data != null)
                        {
                            tmpLineNumber = tmpIn4Data.LineNumber;
                            tmpPosition = tmpIn4Data.Position;
                            tmpLine = tmpIn4Data.LineInFile;
                            tmpData = tmpIn4Data.GetStringValue();
                        }

                        List<In4Point> listPoints = tmpBoundary.ListPoints;
                        List<In4Segment> listSegments = tmpBoundary.ListSegments;

                        List<In4ExtrnalPolygon> listExtPolygons = new List<In4ExtrnalPolygon>();
                        List<In4Boundary> listExtPolygonsBoundary = new List<In4Boundary>();
                        List<In4Boundary> listExtBoundary = new List<In4Boundary>();
                        List<In4Boundary> listIntBoundary = new List<In4Boundary>();

                        //search 2 same segments
                        for (int iSeg = 0; iSeg < listSegments.Count; iSeg++)
                        {
                            int iCurSeg = iSeg;
                            int iNextSeg = iSeg + 1 < listSegments.Count ? iSeg + 1 : 0;

                            // Adjacent pass: a segment and its cyclic successor that == treats as
                            // equal are both marked duplicate and reported. The comparison then
                            // widens one segment back and one forward, so a spur that goes out and
                            // returns along the same path is marked over its whole length.
                            // Segments already marked stop the widening.
                            while (!listSegments[iCurSeg].IsDuplicate() && !listSegments[iNextSeg].IsDuplicate() && listSegments[iCurSeg] == listSegments[iNextSeg])
                            {
								listSegments[iCurSeg].SetDuplicate();
								listSegments[iNextSeg].SetDuplicate();

                                {
                                    tmpErrDescription = "Межа площадного об'єкту дублюється.";
                                    tmpErrContext = "";
                                    In4Point prnt = tmpBoundary.GetPoint(listSegments[iCurSeg].Beg);
                                    In4Point end = tmpBoundary.GetPoint(listSegments[iCurSeg].End);
                                    if (prnt != null && end != null)
                                    {
                                        tmpErrContext = "Сегмент межі, утворений точками \"" + prnt.Name + "\" та \"" + end.Name + "\", дублюється.";
                                    }

                                    listError.AddError(new In4Error(ErrorType.Error, tmpLineNumber, tmpPosition, tmpLine, tmpData, 
                                        tmpErrDescription, tmpErrContext, ErrorCategory.GeometryError));
                                    isPolygonCorrect = false;
                                }

                                iCurSeg--;
                                if (iCurSeg < 0)
                                    iCurSeg = listSegments.Count - 1;

                                iNextSeg++;
                                if (iNextSeg >= listSegments.Count)
                                    iNextSeg = 0;
                            }
                        }

                        // Pass over non-adjacent pairs of the remaining segments: an equal pair
                        // running in opposite directions (Beg and End swapped) is marked as
                        // connectors, and an equal pair in the same direction is reported as a
                        // duplicate.
                        for (int curSeg = 0; curSeg < listSegments.Count; curSeg++)
                        {
                            if (!listSegments[curSeg].IsConnector() && !listSegments[curSeg].IsDuplicate())
                                for (int nextSeg = curSeg + 1; nextSeg < listSegments.Count; nextSeg++)
                                {
                                    if (!listSegments[nextSeg].IsConnector() && !listSegments[nextSeg].IsDuplicate())
                                    {
                                        if (listSegments[curSeg] == listSegments[nextSeg])
                                        {
                                            if (listSegments[curSeg].Beg == listSegments[nextSeg].End && listSegments[curSeg].End == listSegments[nextSeg].Beg)
                                            {
                                                listSegments[curSeg].SetConnector();
                                                listSegments[nextSeg].SetConnector();
                                            }
                                            else
                                            {
                                                {
                                                    tmpErrDescription = "Межа площадного об'єкту дублюється.";
                                                    tmpErrContext = "";
                                                    In4Point prnt = tmpBoundary.GetPoint(listSegments[curSeg].Beg);
                                                    In4Point end = tmpBoundary.GetPoint(listSegments[curSeg].End);
                                                    if (prnt != null && end != null)
                                                    {
                                                        tmpErrContext = "Сегмент межі, утворений точками \"" + prnt.Name + "\" та \"" + end.Name + "\", дублюється.";
                                                    }

                                                    listError.AddError(new In4Error(ErrorType.Error, tmpLineNumber, tmpPosition, tmpLine, tmpData, 
                                                        tmpErrDescription, tmpErrContext, ErrorCategory.GeometryError));
                                                    isPolygonCorrect = false;
                                                }
                                            }
                                        }
                                    }
                                }
                        }

                        //search polygon self-intersections
                        for (int curPnt = 0; curPnt + 3 <= listPoints.Count; curPnt++)
                        {
                            // The segment at index curPnt joins points curPnt and curPnt + 1, as
                            // built in GetBoundary. It is tested against every later non-adjacent
                            // segment, and the closing segment is skipped for curPnt 0 because it
                            // shares point 0. Connectors and duplicates are left out of the test.
                            if (listSegments[curPnt].IsConnector() || listSegments[curPnt].IsDuplicate())
                                continue;

                            In4Point curPoint1 = listPoints[curPnt];
                            In4Point nxtPoint1 = listPoints[curPnt + 1];
                            GeomLine curLine = new GeomLine(curPoint1.X, curPoint1.Y, nxtPoint1.X, nxtPoint1.Y);

                            for (int nextPnt = curPnt + 2; nextPnt + 1 <= listPoints.Count; nextPnt++)
                            {
                                if (curPnt == 0 && nextPnt + 1 == listPoints.Count)
                                    break;

                                if (listSegments[nextPnt].IsConnector() || listSegments[nextPnt].IsDuplicate())
                                    continue;

                                In4Point curPoint2 = listPoints[nextPnt];
                                // For the closing segment, nextPnt + 1 wraps around to point 0.
                                In4Point nxtPoint2 = listPoints[nextPnt + 1 < listPoints.Count ? nextPnt + 1 : 0];
                                // Pairs that share any point id are not tested, so segments
                                // meeting at a common vertex are never reported; only a result
                                // from IntersectInsideSegment is reported.
                                if (curPoint1.Id != curPoint2.Id && curPoint1.Id != nxtPoint2.Id && nxtPoint1.Id != curPoint2.Id && nxtPoint1.Id != nxtPoint2.Id)
                                {
                                    GeomLine nextLine = new GeomLine(curPoint2.X, curPoint2.Y, nxtPoint2.X, nxtPoint2.Y);

                                    if (curLine.IntersectInsideSegment(nextLine) != null)
                                    {
                                        {
                                            tmpErrDescription = "Межа площадного об'єкту перетинається сама з собою.";
                                            tmpErrContext = "Сегмент межі, утворений точками \"" + curPoint1.Name + "\" та \"" + nxtPoint1.Name + "\", перетинає інший сегмент, утворений точками \"" + curPoint2.Name + "\" та \"" + nxtPoint2.Name + "\".";
                                            listError.AddError(new In4Error(ErrorType.Error, tmpLineNumber, tmpPosition, tmpLine, tmpData, 
                                                tmpErrDescription, tmpErrContext, ErrorCategory.GeometryError));
                                            isPolygonCorrect = false;
                                        }
                                    }
                                }
                            }
                        }

                        // Ring assembly: the remaining segments are walked in order and gathered
                        // into parts. A part whose first Beg equals its last End is a closed ring
                        // and goes to parts. A part cut off by a connector or a gap goes to
                        // partsMisc to be resumed later.
                        List<List<In4Segment>> parts = new List<List<In4Segment>>();
                        List<List<In4Segment>> partsMisc = new List<List<In4Segment>>();
                        List<In4Segment> partSegs = null;
                        In4Segment partBeg = null; 
                        In4Segment partEnd = null;
                        bool isPartStart = false; 

                        for (int curSeg = 0; curSeg < listSegments.Count; curSeg++)
                        {
                            if (listSegments[curSeg].IsDuplicate())
                                continue;

                            bool isConnector = listSegments[curSeg].IsConnector();
                            if (!isConnector)
                            {
                                if (isPartStart == false)
                                {
                                    // A new non-connector segment that does not continue from the
                                    // current part's end sets that part aside as open.
                                    if (partBeg != null && partEnd != null && partEnd.End != listSegments[curSeg].Beg)
                                    {
                                        partsMisc.Add(partSegs);
                                        partSegs = null;
                                        partBeg = null;
                                        partEnd = null;
                                    }
                                }

                                if (partBeg == null)
                                {
                                    partBeg = listSegments[curSeg];

                                    // When a new part starts while open parts are waiting, the
                                    // newest one ending where this segment begins is resumed, and
                                    // it and every later waiting part are removed. Resuming in
                                    // this way is reported as a geometry error.
                                    if (partSegs == null && partsMisc.Count > 0)
                                    {
                                        bool isSearched = false;
                                        for (int p = partsMisc.Count - 1; p >= 0; p--)
                                        {
                                            partSegs = partsMisc[p];
                                            if (partSegs[partSegs.Count - 1].End == partBeg.Beg)
                                            {
                                                isSearched = true;

                                                partSegs = new List<In4Segment>();
                                                partSegs.AddRange(partsMisc[p]);

                                                for (int pp = partsMisc.Count - 1; pp >= p; pp--)
                                                    partsMisc.RemoveAt(pp);

                                                partBeg = partSegs[0];
                                                partEnd = partSegs[partSegs.Count - 1];
                                                break;
                                            }
                                        }

                                        if (isSearched) // if part is defective
                                        {
                                            {
                                                tmpErrDescription = "Помилка геометрії площадного об'єкту.";
                                                In4Point prnt = tmpBoundary.GetPoint(partBeg.Beg);
                                                In4Point end = tmpBoundary.GetPoint(partBeg.End);
                                                if (prnt != null && end != null)
                                                {
                                                    tmpErrContext = "Сегмент межі, утворений точками \"" + prnt.Name + "\" та \"" + end.Name + "\", формує помилкову геометрію.";
                                                }

                                                listError.AddError(new In4Error(ErrorType.Error, tmpLineNumber, tmpPosition, tmpLine, tmpData, 
                                                    tmpErrDescription, tmpErrContext, ErrorCategory.GeometryError));
                                                isPolygonCorrect = false;
                                            }
                                        }
                                        else
                                            partSegs = null;
                                    }
                                }

                                if (partSegs == null)
                                    partSegs = new List<In4Segment>();

                                partSegs.Add(listSegments[curSeg]);
                                partEnd = listSegments[curSeg];

                                isPartStart = true;
                            }

                            // A part ends at a connector, when it closes on itself, or at the last
                            // segment.
                            if (isPartStart == true && partBeg != null && partEnd != null)
                                if (isConnector || partBeg.Beg == partEnd.End || curSeg + 1 == listSegments.Count)
                                {
                                    isPartStart = false;

                                    if (partBeg.Beg == partEnd.End)
                                    {
                                        // After a closed ring, the newest waiting part is resumed.
                                        // Example: outer edge up to P, connector P-Q, inner ring
                                        // from Q back to Q, connector Q-P. The outer piece waits
                                        // in partsMisc, the inner ring goes to parts, the outer
                                        // piece is resumed, and the next outer segment starting at
                                        // P continues it.
                                        parts.Add(partSegs);

                                        if (partsMisc.Count > 0)
                                        {
                                            int lastIdx = partsMisc.Count - 1;
                                            partSegs = new List<In4Segment>();
                                            partSegs.AddRange(partsMisc[lastIdx]);
                                            partsMisc.RemoveAt(lastIdx);

                                            partBeg = partSegs[0];
                                            partEnd = partSegs[partSegs.Count - 1];
                                        }
                                        else
                                        {
                                            partBeg = null;
                                            partEnd = null;
                                            partSegs = null;
                                        }
                                    }
                                    else
                                    {
                                        partsMisc.Add(partSegs);

                                        partSegs = null;
                                        partBeg = null;
                                        partEnd = null;
                                    }
                                }
                        }

                        // Parts still open after the walk are each reported as unclosed. An open
                        // part with at least two segments is closed with a new segment from its
                        // last End back to its first Beg and kept as a ring; a single open segment
                        // is dropped.
                        if (partSegs != null || partsMisc.Count > 0)
                        {
                            if (partSegs != null && partSegs.Count > 0)
                                partsMisc.Add(partSegs);

                            for (int m = partsMisc.Count - 1; m >= 0; m--)
                            {
                                if (partsMisc[m] != null && partsMisc[m].Count > 0)
                                {
                                    tmpErrDescription = "Ділянка межі площадного об'єкту, після видалення сегментів, які дублюються, залишилась незамкнутою.";
                                    if (partsMisc[m].Count > 1)
                                    {
                                        In4Point prnt = tmpBoundary.GetPoint(partsMisc[m][0].Beg);
                                        In4Point end = tmpBoundary.GetPoint(partsMisc[m][0].End);
                                        In4Point prnt2 = tmpBoundary.GetPoint(partsMisc[m][partsMisc[m].Count - 1].Beg);
                                        In4Point end2 = tmpBoundary.GetPoint(partsMisc[m][partsMisc[m].Count - 1].End);
                                        if (prnt != null && end != null && prnt2 != null && end2 != null)
                                        {
                                            tmpErrContext = "Ділянка межі, яка починається точками \"" + prnt.Name + "\" та \"" + end.Name + "\" і закінчується" + prnt2.Name + "\" та \"" + end2.Name + "\", незамкнута.";
                                        }
                                    }
                                    else
                                    {
                                        In4Point prnt = tmpBoundary.GetPoint(partsMisc[m][0].Beg);
                                        In4Point end = tmpBoundary.GetPoint(partsMisc[m][0].End);
                                        if (prnt != null && end != null)
                                        {
                                            tmpErrContext = "Ділянка межі з точками \"" + prnt.Name + "\" та \"" + end.Name + "\", незамкнута.";
                                        }
                                    }

                                    listError.AddError(new In4Error(ErrorType.Error, tmpLineNumber, tmpPosition, tmpLine, tmpData,
                                        tmpErrDescription, tmpErrContext, ErrorCategory.GeometryError));
                                    isPolygonCorrect = false;

                                    if (partsMisc[m].Count >= 2)
                                    {
                                        // The closing segment is numbered one past the part's
                                        // size; for example, a part of 3 segments gets segment 4.
                                        In4Segment newSegment = new In4Segment(partsMisc[m].Count + 1, partsMisc[m][partsMisc[m].Count - 1].End, partsMisc[m][0].Beg);
                                        partsMisc[m].Add(newSegment);

                                        parts.Add(partsMisc[m]);
                                    }
                                }
                                partsMisc.RemoveAt(m);
                            }
                        }

                        // Boundary nesting: each ring becomes a boundary. The first ring is taken
                        // as an initial external boundary, and any later ring whose bounding box
                        // is wider or taller replaces it in slot 0. Example: after a 10 by 5 ring,
                        // an 8 by 8 ring replaces it because it is taller.
                        int largestBndryIdx = -1;
                        In4Boundary boundaryX = null;
                        Geometries.GeoRectangle largestBndryRect = null;
                        //create boundaries
                        for (int i = 0; i < parts.Count; i++)
                        {
                            boundaryX = new In4Boundary(true, parts[i]);
                            boundaryX.BuildListPointsFromSegments(listPoints);
                            listExtPolygonsBoundary.Add(boundaryX);

                            Geometries.GeoPolygon i_GeoPolygon = boundaryX.GetGeoPolygonFromPoints();
                            if (largestBndryRect == null)
                            {
                                largestBndryIdx = listExtPolygonsBoundary.Count - 1; 

                                    largestBndryRect = i_GeoPolygon.BoundingBox;
                                    listExtBoundary.Add(boundaryX);

                                    In4ExtrnalPolygon tmpPol = new In4ExtrnalPolygon(boundaryX);
                                    listExtPolygons.Add(tmpPol);
                            }
                            else
                            {
                                Geometries.GeoRectangle tmpRect = i_GeoPolygon.BoundingBox;
                                if (tmpRect.Width > largestBndryRect.Width || tmpRect.Height > largestBndryRect.Height)
                                {
                                    {
                                        largestBndryIdx = listExtPolygonsBoundary.Count - 1; 
                                        largestBndryRect = tmpRect;
                                        listExtBoundary[0] = boundaryX;

                                        In4ExtrnalPolygon tmpPol = new In4ExtrnalPolygon(boundaryX);
                                        listExtPolygons[0] = tmpPol;
                                    }
                                }
                            }
                        }

                        // Every ring except the largest, including one displaced from slot 0, is
                        // then checked against the external boundaries whose bounding boxes
                        // overlap it. A real overlap is confirmed by an intersection polygon with
                        // more than two points, and the last confirming external boundary is the
                        // one used.
                        if (largestBndryIdx >= 0 && largestBndryIdx < listExtPolygonsBoundary.Count)
                        {
                            for (int i = 0; i < listExtPolygonsBoundary.Count; i++)
                                if (i != largestBndryIdx)
                                {
                                    bool isFoundPol = false;
                                    int foundPolIdx = -1; 

                                    Geometries.GeoPolygon currPol = listExtPolygonsBoundary[i].GetFirstCalculanedGeoPolygon();
                                    
                                    for (int e = 0; e < listExtBoundary.Count; e++)
                                    {
										Geometries.GeoPolygon prevPol = listExtBoundary[e].GetFirstCalculanedGeoPolygon();
										if (currPol.BoundingBox.IsIntersect(prevPol.BoundingBox))
										{
											ShpPolygon tmpPol1 = Convertor.ToShape(currPol);
											ShpPolygon tmpPol2 = Convertor.ToShape(prevPol);

                                            global::VectorOperation.VectorOperation vecOp = new global::VectorOperation.VectorOperation();

											ShpObject intersectionResult = null; 

                                            // The intersection call runs under the shared static
                                            // lock.
                                            lock (lockVectOper)
                                            {
                                                if (vecOp.DoOperation(OperationType.Intersection, tmpPol1, tmpPol2, out intersectionResult))
                                                {
                                                    Geometries.GeoPolygon tmpPol = Convertor.FromShape(intersectionResult as ShpPolygon);
                                                    if (tmpPol != null && tmpPol.Points != null && tmpPol.Points.Count > 2)
                                                    {
                                                        isFoundPol = true;
                                                        foundPolIdx = e;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (isFoundPol && foundPolIdx >= 0)
                                    {
                                        Geometries.GeoPolygon prevPol = listExtBoundary[foundPolIdx].GetFirstCalculanedGeoPolygon();
                                        // If the ring's bounding box is at least as wide and as
                                        // tall as that of the matched external boundary, the two
                                        // swap roles: the ring becomes the external boundary and
                                        // the old one becomes a hole. Otherwise the ring becomes a
                                        // hole of that external polygon.
                                        if (currPol.BoundingBox.Width >= prevPol.BoundingBox.Width && currPol.BoundingBox.Height >= prevPol.BoundingBox.Height)
                                        {
                                            listIntBoundary.Add(listExtBoundary[foundPolIdx]);
                                            listExtBoundary[foundPolIdx] = listExtPolygonsBoundary[i];
                                            listExtPolygons[foundPolIdx].AddInternalBoundary(listExtPolygons[foundPolIdx].ExternalBoundary);
                                            listExtPolygons[foundPolIdx].ExternalBoundary = listExtPolygonsBoundary[i];
                                        }
                                        else
                                        {
                                            listIntBoundary.Add(listExtPolygonsBoundary[i]);
                                            listExtPolygons[foundPolIdx].AddInternalBoundary(listExtPolygonsBoundary[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A ring that overlaps no external boundary starts a new
                                        // external polygon.
                                        listExtBoundary.Add(listExtPolygonsBoundary[i]);
                                        In4ExtrnalPolygon tmpPol = new In4ExtrnalPolygon(listExtPolygonsBoundary[i]);
                                        listExtPolygons.Add(tmpPol);
                                    }
                                }
                        }

                        // The result holds one In4ExtrnalPolygon per external boundary, together
                        // with its holes.
                        polygon = new In4Polygon(listExtPolygons);
                    }
                    else
                    {
                        polygon = new In4Polygon(tmpBoundary); 
                    }
                }
            }

            // The result, including null for non-polygons, replaces the cache on every call, so
            // GetPolygon returns the polygon from the last analysis that produced one.
            resultingIn4Polygon = polygon;
            return polygon;
            
            }
        }
        #endregion
    }
}
