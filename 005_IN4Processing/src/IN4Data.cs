/*
 * Holds the data read from one IN4 exchange text: a tree of objects and attributes, a deduplicated
 * list of points, and the errors found while reading. The LoadData overloads all end in the
 * TextReader overload, which parses the text line by line against the base model, nests each
 * object under the open parent that accepts it, and registers each point object through AddPoint.
 * PostLoadingProcess then renumbers points, finishes each entity and runs every model rule. The
 * remaining methods query the loaded tree: coordinate system and projection lookup, zone checks on
 * coordinates, the bounding box, cadastral numbers and the area unit. Two results are cached in
 * fields (the coordinate system type and the last lookup by object name), so callers should query
 * only after a load has completed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GeometryProcessing;
using RALTAZO.DataProcessing;

namespace IN4Processing
{
	/// <summary>
	/// Defines a base class for providing data in format of IN4 operations for Data Entity Model.
	/// </summary>
	public class In4Data : In4DataEntity, IDataProcessing
	{
		/// <summary>
		/// Name or path of the exchange file; nothing in this class reads it, it is only exposed
		/// through FileName.
		/// </summary>
		private string _in4FileName;
		/// <summary>
		/// Top-level data objects of the parsed tree; nested objects hang below these as child
		/// objects.
		/// </summary>
		private List<In4DataObject> _listIn4ObjectData = new List<In4DataObject>();
		/// <summary>
		/// Unique points, each added once by AddPoint. Entries are placed at the same index as
		/// their name in listPointNames whenever that index is in range, so both lists are normally
		/// sorted by point name.
		/// </summary>
		private List<In4DataObject> _listPoints = new List<In4DataObject>(20);
		/// <summary>
		/// Polylines finished in PostLoadingProcess; this class only clears and iterates this list
		/// and never adds to it.
		/// </summary>
		private List<In4Polyline> _listPolylines = new List<In4Polyline>();
		/// <summary>
		/// Point names in ascending string order, searched with BinarySearch by AddPoint to detect
		/// repeated point names.
		/// </summary>
		private List<string> listPointNames = new List<string>(20);

		/// <summary>
		/// Greatest point name registered so far; a name above it can be appended without a binary
		/// search.
		/// </summary>
		private string _maxPointName;

		/// <summary>
		/// Text report of the last load; exception messages are appended to it, and a failed base
		/// model or a cancelled load replaces it.
		/// </summary>
		private string _reportIn4DataLoading;
		/// <summary>
		/// Result of the last TextReader load; it is left unchanged when a load is refused for
		/// empty input.
		/// </summary>
		private bool _isIn4DataLoaded;

		/// <summary>
		/// Errors found while loading; CheckData replaces this instance with a new, sorted list.
		/// </summary>
		private ListError _listError = new ListError();

		private List<CommonXmlProperties> _listCommonXmlProperties = new List<CommonXmlProperties>();

		/// <summary>
        /// Constructor of data instance.
        /// </summary>
		public In4Data() : base(In4Model.BaseModel)
		{
        }

		/// <summary>
        /// Constructor of data instance.
        /// </summary>
		/// <param name="model">The data model which this instance of data will use.</param>
		public In4Data(In4Model model) : base(model)
		{
        }

		/// <summary>
        /// Destructor of data instance.
        /// </summary>
		~In4Data()
		{
		}

		/// <summary>
		/// Resets every list, the point name tracking and the cached coordinate system type, so
		/// that loading twice into the same instance does not mix data. The GetListAllObjectsByName
		/// cache is not reset here; PostLoadingProcess clears it.
		/// </summary>
		private void initData()
		{
			_listIn4ObjectData = new List<In4DataObject>();
			_listPoints = new List<In4DataObject>(20);
			_listPolylines = new List<In4Polyline>();
			listPointNames = new List<string>(20);

			_maxPointName = null;

			_reportIn4DataLoading = null;
			_isIn4DataLoaded = false;

			_listError = new ListError();

			_listCommonXmlProperties = new List<CommonXmlProperties>();

			coordinateSystemType = CoordinateSystemType.None;
		}

		/// <summary>
        /// Adds or replaces attribute which values should be set into each output xml document.
        /// </summary>
        public List<CommonXmlProperties> ListCommonXmlProperties
		{
			get { return _listCommonXmlProperties; }
			set { _listCommonXmlProperties = value; }
		}

		/// <summary>
		/// Adds or replaces attribute which values should be set into each output xml document.
		/// </summary>
		/// <param name="commonXmlPath">The path to the xml attribute.</param>
		/// <param name="commonXmlElement">The name of the xml attribute.</param>
		/// <param name="commonXmlValue">The value of the xml attribute.</param>
        public void SetCommonXmlProperties(string commonXmlPath, string commonXmlElement, string commonXmlValue)
		{
            // Entries are keyed by path: the call is ignored unless the path is non-empty and at
            // least one of element or value is non-empty. Example: setting path "a/b" twice
            // replaces element and value in the first entry instead of adding a second one.
            if (commonXmlPath != null && commonXmlPath.Length > 0 &&
                ((commonXmlElement != null && commonXmlElement.Length > 0) ||
                (commonXmlValue != null && commonXmlValue.Length > 0)))
            {
                int index = 0;
                // A linear search; after a match index stops below Count, so the add step below
                // runs only when no entry had this path.
                for (index = 0; index < _listCommonXmlProperties.Count; index++)
                {
                    if (_listCommonXmlProperties[index].CommonXmlPath == commonXmlPath)
                    {
                        _listCommonXmlProperties[index].CommonXmlElement = commonXmlElement;
                        _listCommonXmlProperties[index].CommonXmlValue = commonXmlValue;
                        break;
                    }
                }
                if (index == _listCommonXmlProperties.Count)
                {
                    _listCommonXmlProperties.Add(new CommonXmlProperties(commonXmlPath, commonXmlElement, commonXmlValue));
                }
            }
		}

        /// <summary>
        /// Gets or sets data exchange file.
        /// </summary>
		public string FileName
		{
			get { return _in4FileName; }
			set { _in4FileName = value; }
		}

		/// <summary>
		/// Gets the list of object data.
		/// </summary>
		public List<In4DataObject> ListIn4ObjectData
		{
			get { return _listIn4ObjectData; }
		}

		/// <summary>
		/// Gets the list of point data.
		/// </summary>
		public List<In4DataObject> ListPoints
		{
			get { return _listPoints; }
		}

		/// <summary>
		/// Gets the list of polylines.
		/// </summary>
		public List<In4Polyline> Polylines
		{
			get { return _listPolylines; }
		}

		/// <summary>
		/// Gets the list of all object except points.
		/// </summary>
		/// <returns></returns>
		public List<In4DataObject> GetListAllObjectsExceptPoints()
        {
			// Collects every object except those named "N", depth first: each object is followed
			// by what its own GetListAllObjectsExceptPoints returns.
			List<In4DataObject> returnListObjects = new List<In4DataObject>();
			if (ListIn4ObjectData != null)
			{
				for (int i = 0; i < ListIn4ObjectData.Count; i++)
				{
					// A top-level "N" object is skipped together with everything below it.
					if (ListIn4ObjectData[i].Name != "N")
					{
						returnListObjects.Add(ListIn4ObjectData[i]);
						List<In4DataObject> list2 = ListIn4ObjectData[i].GetListAllObjectsExceptPoints();
						if (list2 != null && list2.Count > 0)
						{
							returnListObjects.AddRange(list2);
						}
					}
				}
			}
			return returnListObjects;
		}

		/// <summary>
		/// Cache for GetListAllObjectsByName: the list returned for lastObjectName.
		/// PostLoadingProcess resets both fields so that rule checks work on the finished tree.
		/// </summary>
		private List<In4DataObject> lastReturnedListObjects;
		/// <summary>
		/// Starts as the empty string, so a lookup for "" before any other lookup returns the null
		/// cached list.
		/// </summary>
		private string lastObjectName = "";
		/// <summary>
		/// Gets the list of all object with specified name.
		/// </summary>
		/// <param name="objectName">The name of the object.</param>
		/// <returns></returns>
		public List<In4DataObject> GetListAllObjectsByName(string objectName)
		{
			// A repeated name returns the same list instance as the previous call, so a caller
			// that changes the list also changes later results.
			if (objectName == lastObjectName)
			{
				return lastReturnedListObjects;
			}
			List<In4DataObject> returnListObjects = new List<In4DataObject>();
			if (ListIn4ObjectData != null)
			{
				for (int i = 0; i < ListIn4ObjectData.Count; i++)
				{
					if (ListIn4ObjectData[i].Name == objectName)
					{
						returnListObjects.Add(ListIn4ObjectData[i]);
					}
					// The search goes on into the children of every object, matching or not, so
					// nested objects with the same name are found too.
					List<In4DataObject> list2 = ListIn4ObjectData[i].GetListAllObjectsByName(objectName);
					if (list2 != null && list2.Count > 0)
					{
						returnListObjects.AddRange(list2);
					}
				}
			}
			lastReturnedListObjects = returnListObjects;
			lastObjectName = objectName;
			return returnListObjects;
		}
        /// <summary>
        /// Gets the list of all child object with specified name.
        /// </summary>
        /// <param name="objectName">The name of the object.</param>
        /// <returns></returns>
		public List<In4DataObject> GetListChildObjectsByName(string objectName)
		{
			// Same walk as GetListAllObjectsByName without the cache; each top-level object
			// delegates to its own GetListChildObjectsByName.
			List<In4DataObject> returnListObjects = new List<In4DataObject>();
			if (ListIn4ObjectData != null)
			{
				for (int i = 0; i < ListIn4ObjectData.Count; i++)
				{
					if (ListIn4ObjectData[i].Name == objectName)
					{
						returnListObjects.Add(ListIn4ObjectData[i]);
					}
					List<In4DataObject> list2 = ListIn4ObjectData[i].GetListChildObjectsByName(objectName);
					if (list2 != null && list2.Count > 0)
					{
						returnListObjects.AddRange(list2);
					}
				}
			}
			return returnListObjects;
		}
		/// <summary>
		/// Gets count of all object.
		/// </summary>
		/// <returns></returns>
		public int GetCountAllObjects()
		{
			// Points are counted from the deduplicated ListPoints, so a point shared by several
			// objects counts once.
			int objectsCount = ListPoints.Count;
			if (ListIn4ObjectData != null)
			{
				for (int i = 0; i < ListIn4ObjectData.Count; i++)
				{
					// Top-level point objects are left out here because ListPoints already counts
					// them; every other object adds one for itself plus its nested count.
					if (ListIn4ObjectData[i].ObjectModel.GeometryType != In4GeometryType.Point) // because there will be objectsCount +1
					{
						objectsCount += 1;
						objectsCount += ListIn4ObjectData[i].GetCountAllObjects();
					}
				}
			}
			return objectsCount;
		}

		/// <summary>
		/// Gets the attribute of coordinate system.
		/// </summary>
		/// <returns></returns>
		public In4DataAttribute GetCoordinateSystemAttribute()
		{
			// Needs a model with at least one projection, then reads the "CS" attribute of the
			// first cadastral quarter header object found in the tree; any missing step gives
			// null.
			In4Model model = GetModel();
			if (model != null)
			{
				if (model.Projections != null)
				{
					if (model.Projections.Count > 0)
					{
						List<In4DataObject> list = GetListChildObjectsByName(model.CadastralQuarterHeader);
						if (list != null && list.Count > 0)
						{
							In4DataAttribute attribute = list[0].GetAttribute("CS"); // Система координат
							return attribute;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Cached result of GetCoordinateSystemType. It is reset only by initData, and a result of
		/// None is never cached, so None is worked out again on every call.
		/// </summary>
		CoordinateSystemType coordinateSystemType = CoordinateSystemType.None;
		/// <summary>
		/// District parameter that goes with the cached coordinate system type.
		/// </summary>
		string coordinateSystemType_projParam = "";
        /// <summary>
        /// Gets the type of coordinate system.
        /// </summary>
        /// <param name="projParam">The specific coordinate system parameter.</param>
        /// <returns></returns>
		public CoordinateSystemType GetCoordinateSystemType(ref string projParam)
		{
			// Cached path: callers get the stored type and parameter without walking the tree
			// again.
			if (coordinateSystemType != CoordinateSystemType.None)
			{
				projParam = coordinateSystemType_projParam;
				return coordinateSystemType;
			}

			In4Model model = GetModel();
			if (model != null)
			{
				if (model.Projections != null)
				{
					if (model.Projections.Count > 0)
					{
						// Reads the same "CS" attribute as GetCoordinateSystemAttribute, taking
						// field 1 as the projection type code and field 2 as the district.
						List<In4DataObject> list = GetListChildObjectsByName(model.CadastralQuarterHeader);
						if (list != null && list.Count > 0)
						{
							In4DataAttribute attribute = list[0].GetAttribute("CS"); // Система координат
							if (attribute != null)
							{
								if (attribute.ListFieldData != null && attribute.ListFieldData.Count > 0)
								{
									In4DataField field1 = attribute.GetFieldByNumber(1); // тип проекции
									In4DataField field2 = attribute.GetFieldByNumber(2); // район

									// Without field 1 nothing is worked out: the type stays None
									// and projParam keeps whatever the caller passed in, which is
									// then stored at the end.
									if (field1 != null && field1.In4Data != null && field1.In4Data.Value != null)
									{
										string sub_system = field1.In4Data.Value.ToString();
										// Enum-typed fields hold an In4ModelEnumValue whose
										// In4Value carries the code from the file; other values
										// are compared by their ToString text.
										if (field1.In4Data.Value is In4ModelEnumValue)
										{
											sub_system = ((In4ModelEnumValue)field1.In4Data.Value).In4Value;
										}
										// Reset before reading field 2, so a missing district
										// gives an empty parameter rather than the caller's value.
										projParam = "";
										if (field2 != null && field2.In4Data != null && field2.In4Data.Value != null)
										{
											projParam = field2.In4Data.Value.ToString();
											if (field2.In4Data.Value is In4ModelEnumValue)
											{
												projParam = ((In4ModelEnumValue)field2.In4Data.Value).In4Value;
											}
										}

										// Codes "0", "1" and "3" map straight to a type; code "2"
										// is further split by the district letter. Any other code
										// leaves None. Example: field 1 = "2" and field 2 = "X"
										// give SC63_X.
										if (sub_system == "0")
										{
											coordinateSystemType = CoordinateSystemType.SC42_6;
										}
										if (sub_system == "1")
										{
											coordinateSystemType = CoordinateSystemType.SC42_3;
										}
										if (sub_system == "2")
										{
											coordinateSystemType = CoordinateSystemType.SC63;
											// Each test accepts the Latin letter or its Cyrillic
											// look-alike, so both spellings of the district select
											// the same type; an unknown letter keeps plain SC63.
											if (projParam == "X" || projParam == "Х") // техническая ошибка - разный алфавит
											{
												coordinateSystemType = CoordinateSystemType.SC63_X;
											}
											if (projParam == "C" || projParam == "С") // техническая ошибка - разный алфавит
											{
												coordinateSystemType = CoordinateSystemType.SC63_C;
											}
											if (projParam == "P" || projParam == "Р") // техническая ошибка - разный алфавит
											{
												coordinateSystemType = CoordinateSystemType.SC63_P;
											}
											if (projParam == "T" || projParam == "Т") // техническая ошибка - разный алфавит
											{
												coordinateSystemType = CoordinateSystemType.SC63_T;
											}
										}
										if (sub_system == "3")
										{
											coordinateSystemType = CoordinateSystemType.Local;
										}
									}
								}
							}
						}
					}
				}
			}
			// The parameter is stored even when the result is None, but the cached path above is
			// taken only for other types.
			coordinateSystemType_projParam = projParam;
			return coordinateSystemType;
		}
		
		/// <summary>
		/// Gets the number of projection zone.
		/// </summary>
		/// <returns></returns>
		public int GetProjectionZoneNumber()
		{
			// Returns -1 unless the first point exists and its X value is above 1,000,000.
			int projectionZoneNumber = -1;
			if (ListPoints != null)
			{
				if (ListPoints.Count > 0)
				{
					// Only the first point of ListPoints decides the zone; IsOneProjection and
					// CheckProjection check the other points.
					In4Point in4pt = ListPoints[0].GetPointWithoutTransform();
					if (in4pt != null)
					{
						double yCoord = in4pt.X;
						if (yCoord > 1000000)
						{
							// The zone is the whole number of millions. Example: X = 4,312,345.6
							// gives 4,312,345.6 / 1,000,000 = 4.31, truncated to zone 4.
							projectionZoneNumber = (int)(yCoord / 1000000);
						}
					}
				}
			}
			return projectionZoneNumber;
		}

		/// <summary>
		/// Gets the in IN4 data projection.
		/// </summary>
		/// <returns></returns>
		public DataProjection GetProjection()
		{
			In4Model model = GetModel();
			if (model != null)
			{
				if (model.Projections != null)
				{
					if (model.Projections.Count > 0)
					{
						string projParam = "";
						// Uses the cached coordinate system type; projParam receives the district
						// or parameter text from field 2.
						CoordinateSystemType cst = GetCoordinateSystemType(ref projParam);

						int zoneNumber = -1;
						// For these systems the zone comes from the first point's coordinate;
						// other systems keep -1 unless set below, so SC63_P, SC63_C and SC63_T
						// only match a model projection whose zone number is -1.
						if (cst == CoordinateSystemType.SC63 || cst == CoordinateSystemType.SC63_X ||
							cst == CoordinateSystemType.SC42_6 ||
							cst == CoordinateSystemType.SC42_3)
						{
							zoneNumber = GetProjectionZoneNumber();
						}
						// A 3-degree SK-42 system whose coordinates carry no zone falls back to
						// the number in projParam.
						if (cst == CoordinateSystemType.SC42_3 && zoneNumber == -1)
						{
							int ccmNumber = -1;
							// Text that is not a number leaves -1, which reaches the default
							// branch.
							try
							{
								ccmNumber = Convert.ToInt32(projParam);
							}
							catch
							{}

							// Maps the parameter to a zone in steps of three: 21 gives 7, 24 gives
							// 8, and so on up to 39 giving 13. Any other value, including -1 from
							// unparsable text, gives zone 10. Example: projParam "27" gives zone
							// 9.
							switch (ccmNumber)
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
						// Recomputes the same value that was already set above for SC42_6.
						if (cst == CoordinateSystemType.SC42_6)
						{
							zoneNumber = GetProjectionZoneNumber();
						}
						if (cst == CoordinateSystemType.Local)
						{
							zoneNumber = 0;
						}
						// An undetermined system is treated as local with zone 0, so the
						// projection search can still succeed.
						if (cst == CoordinateSystemType.None)
						{
							cst = CoordinateSystemType.Local;
							zoneNumber = 0;
						}
						// Returns a DataProjection for the first model projection whose type and
						// zone both match; no match gives null.
						for (int i = 0; i < model.Projections.Count; i++)
						{
							if (model.Projections[i].CoordinateSystemType == cst && model.Projections[i].ZoneNumber == zoneNumber)
							{
								return new DataProjection(model.Projections[i]);
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Determines if all points of the data are in the one coordinate system zone.
		/// </summary>
		/// <returns></returns>
		public bool IsOneProjection()
		{
			string projParam = "";
			CoordinateSystemType cst = GetCoordinateSystemType(ref projParam);

			// Without points, or for any system outside SC63 and its districts, the method returns
			// true without looking at coordinates.
			if (ListPoints != null && ListPoints.Count > 0)
			{
				if (cst == CoordinateSystemType.SC63_X || cst == CoordinateSystemType.SC63_P ||
					cst == CoordinateSystemType.SC63_C || cst == CoordinateSystemType.SC63_T || 
					cst == CoordinateSystemType.SC63)
				{
					int zoneNumber = -1;
					// Points whose GetPointWithoutTransform returns null are skipped; every other
					// point must give a zone and all zones must agree.
					for (int i = 0; i < ListPoints.Count; i++)
					{
						In4Point in4pt = ListPoints[i].GetPointWithoutTransform();
						if (in4pt != null)
						{
							double yCoord = in4pt.X;
							// X at or below 1,000,000 carries no zone, so the data cannot be in
							// one zone.
							if (yCoord > 1000000)
							{
								if (zoneNumber == -1)
								{
									zoneNumber = (int)(yCoord / 1000000);
								}
								// The first point sets the zone, then each later point is compared
								// with it. Example: X values 4,100,000 and 5,200,000 give zones 4
								// and 5, so the result is false.
								if (zoneNumber != (int)(yCoord / 1000000))
								{
									return false;
								}
							}
							else
							{
								return false;
							}
						}
					}

					// A common zone still has to lie between 1 and 6; when every point was null
					// the zone stays -1 and the result is false.
					if (zoneNumber >= 1 && zoneNumber <= 6)
					{
						return true;
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks setting of the coordinate system.
		/// </summary>
		/// <param name="checkReport">A message report.</param>
		/// <param name="listError">The list of errors.</param>
		/// <param name="definedCoordinateSystem">True if the coordinate system is SC63_X and it's parameters os defined.</param>
		/// <returns></returns>
		public bool CheckProjection(ref string checkReport, ref ListError listError, ref bool definedCoordinateSystem)
		{
			// Adds errors to listError and puts the last message in checkReport; returns false
			// only when isError was set. The local system clears definedCoordinateSystem without
			// being an error.
			bool isError = false;
			// Starts as true and is cleared for a local system or on any error.
			definedCoordinateSystem = true;

			if (listError == null)
			{
				listError = new ListError();
			}

			//check projection
			string sFieldValue = "";
			string sLastLineInFile = "";
			int nLastLineNumber = 0;
			int nLastLinePosition = 0;

			string projParam = "";
			CoordinateSystemType cst = GetCoordinateSystemType(ref projParam);
			
			In4DataAttribute attrCS = GetCoordinateSystemAttribute();

			// Only SC63 district X gets the coordinate checks; every other system gets a single
			// report entry in the else branch.
			if (cst == CoordinateSystemType.SC63_X)
			{
				bool hasZoneOnCoordinates = false;
				if (ListPoints != null)
				{
					int mZoneNumberForCoordinates = -1;
					int index = 0;
					// The loop breaks at the first point that is null, whose X is at or below
					// 1,000,000, whose first zone is outside 1 to 6, or whose zone differs from
					// the first point's zone.
					for (; index < ListPoints.Count; index++)
					{
						In4Point in4pt = ListPoints[index].GetPointWithoutTransform();
						if (in4pt != null)
						{
							double yCoord = in4pt.X;
							if (yCoord > 1000000)
							{
								// The zone is taken only from the point at index 0; a null first
								// point or one without a zone ends the scan at once.
								if (index == 0)
								{
									mZoneNumberForCoordinates = (int)(yCoord / 1000000);
									if (mZoneNumberForCoordinates < 1 || mZoneNumberForCoordinates > 6)
										break;
									else
										continue;
								}
								if (mZoneNumberForCoordinates != (int)(yCoord / 1000000))
								{
									break;
								}
							}
							else
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
					// The object checks below run only when the scan above stopped early; when
					// every point passed, index equals Count and they are skipped.
					if (index < ListPoints.Count)
					{
						hasZoneOnCoordinates = true;
					}
				}
				if (hasZoneOnCoordinates)
				{
					// Each non-point object is checked on its own "N" children, and the zones of
					// whole objects are then compared with each other.
					List<In4DataObject> allNonPointObjects = GetListAllObjectsExceptPoints();
					if (allNonPointObjects != null)
					{
						int objectZoneNumber = -1;
						// Makes sure the warning about objects in different zones is added at most
						// once per call.
						bool needToWriteCoordinatesZoneDifferency = true;
						for (int i = 0; i < allNonPointObjects.Count; i++)
						{
							// Point children of the object, looked up with that object's own
							// GetListChildObjectsByName.
							List<In4DataObject> pointsInObject = allNonPointObjects[i].GetListChildObjectsByName("N");
							if (pointsInObject != null && pointsInObject.Count > 0)
							{
								int curObjectZoneNumber = -1;
								bool hasPointCoordinatesError = false;
								// Exceptions from a single point are swallowed by the inner catch
								// and the next point is tried; the outer catch ends only this
								// object.
								try
								{
									for (int j = 0; j < pointsInObject.Count; j++)
									{
										try
										{
											In4Point in4pt = pointsInObject[j].GetPointWithoutTransform();
											if (pointsInObject[j].In4Data != null)
											{
												sLastLineInFile = pointsInObject[j].In4Data.LineInFile;
												nLastLineNumber = pointsInObject[j].In4Data.LineNumber;
												nLastLinePosition = pointsInObject[j].In4Data.Position;
											}
											string errorMessage = "";
											string errorExplanation = "";
											int currentZoneNumber = -1;
											// A null point or one with X at or below 1,000,000
											// keeps -1, which is reported below as coordinates
											// that give no zone.
											if (in4pt != null && in4pt.X > 1000000)
											{
												currentZoneNumber = (int)(in4pt.X / 1000000);
											}
											// A valid zone lies between 1 and 6; the first valid
											// point sets the object's zone and each later point
											// has to match it.
											if (currentZoneNumber >= 1 && currentZoneNumber <= 6)
											{
												if (curObjectZoneNumber == -1)
												{
													curObjectZoneNumber = currentZoneNumber;
												}
												else if (curObjectZoneNumber != currentZoneNumber)
												{
													hasPointCoordinatesError = true;
													errorMessage = "Невірні координати точок об'єкта. Координати точок об'єкта визначають різні номери зони проекції СК63.";
													errorExplanation = "Координата \"Y\" визначає номер зони проекції відмінний від визначеного попередньою точкою номеру зони.";
												}
											}
											else
											{
												// Three cases are told apart: no zone at all
												// (negative X, X with fewer than seven digits before
												// the point, or no point), or a zone outside 1 to 6,
												// whose message includes the number found.
												hasPointCoordinatesError = true;
												if (currentZoneNumber == -1)
												{
													errorMessage = "Невірні координати точки. Координата \"Y\" не визначає зону проекції СК63.";
													if (in4pt != null)
													{
														if (in4pt.X < 0)
														{
															errorExplanation = "Координата \"Y\" від'ємна і тому не визначає зону проекції.";
														}
														else
														{
															errorExplanation = "Координата \"Y\" містить менше 7-ми знаків до крапки і тому не визначає зону проекції.";
														}
													}
													else
													{
														errorMessage = "Kоординати точки невизначені. Координата \"Y\" не визначає зону проекції СК63.";
													}
												}
												else
												{
													errorMessage = "Невірні координати точки. Координата \"Y\" невірно визначає зону проекції СК63.";
													errorExplanation = string.Format("Координата \"Y\" визначає {0}-й номер зони проекції СК63. Номер зони повинен бути в межах від 1-го до 6-ти.", currentZoneNumber);
												}
											}
											// The first bad point adds one critical error with the
											// position of that point in the file and ends the scan
											// of this object.
											if (hasPointCoordinatesError)
											{
												listError.AddError(new In4Error(ErrorType.Critical, nLastLineNumber, nLastLinePosition, sLastLineInFile, sFieldValue, errorMessage, errorExplanation, ErrorCategory.CoordinateSystemError));
												checkReport = errorMessage;
												isError = hasPointCoordinatesError;
												break;
											}
										}
										catch
										{
										}
									}
									// The object's zone stays set even when a later point failed;
									// objects with no valid point do not take part in the
									// comparison.
									if (curObjectZoneNumber > 0)
									{
										if (objectZoneNumber == -1)
										{
											objectZoneNumber = curObjectZoneNumber;
										}
										else if (objectZoneNumber != curObjectZoneNumber)
										{
											// A differing zone between objects is only a warning,
											// placed at the line of the object where the
											// difference was found.
											if (needToWriteCoordinatesZoneDifferency)
											{
												if (allNonPointObjects[i].In4Data != null)
												{
													sLastLineInFile = allNonPointObjects[i].In4Data.LineInFile;
													nLastLineNumber = allNonPointObjects[i].In4Data.LineNumber;
													nLastLinePosition = allNonPointObjects[i].In4Data.Position;
												}
												listError.AddError(new In4Error(ErrorType.Warning, nLastLineNumber, nLastLinePosition, sLastLineInFile, sFieldValue, "Координати об'єктів належать до різних зон проекції СК63.", "", ErrorCategory.CoordinateSystemError));
												needToWriteCoordinatesZoneDifferency = false;
											}
										}
									}
								}
								catch
								{}
							}
						}
					}
				}
			}
			else
			{
				string errorMessage = "";
				string errorExplanation = "";
				if (attrCS != null && attrCS.In4Data != null)
				{
					sFieldValue = attrCS.In4Data.GetStringValue();
					sLastLineInFile = attrCS.In4Data.LineInFile;
					nLastLineNumber = attrCS.In4Data.LineNumber;
					nLastLinePosition = attrCS.In4Data.Position;
				}
				// An undefined system is an error; a local system only clears
				// definedCoordinateSystem, so the check still passes.
				if (cst == CoordinateSystemType.None)
				{
					errorMessage = "Система координат не визначена.";
					isError = true;
				}
				else if (cst == CoordinateSystemType.Local)
				{
					errorMessage = "Визначена місцева система координат. Параметри переходу в СК63 не відомі.";
					definedCoordinateSystem = false;
				}
				else if (cst == CoordinateSystemType.SC63 ||
					cst == CoordinateSystemType.SC63_P || cst == CoordinateSystemType.SC63_C || 
					cst == CoordinateSystemType.SC63_T)
				{
					// SC63 with no recognised district and the districts other than X are errors;
					// the message names the district that was found.
					isError = true;
					if (cst == CoordinateSystemType.SC63)
					{
						errorMessage = "Для системи координат СК63 невірно вказаний район.";
					}
					else
					{
						errorMessage = "Для системи координат СК63 вказано район ";
						if (cst == CoordinateSystemType.SC63_C)
						{
							errorMessage += "\"C\""; // техническая ошибка - разный алфавит
						}
						if (cst == CoordinateSystemType.SC63_P)
						{
							errorMessage += "\"P\""; // техническая ошибка - разный алфавит
						}
						if (cst == CoordinateSystemType.SC63_T)
						{
							errorMessage += "\"T\""; // техническая ошибка - разный алфавит
						}
						errorMessage += ". Допустимим для обробки являється тільки район \"X\".";
					}
				}
				else if (cst == CoordinateSystemType.SC42_6)
				{
					errorMessage = "Визначена система координат \"СК-42\" (6 град – зона). Допустимою для обробки являється тільки СК63 район \"X\".";
					// SK-42 is an error only when no model projection matches the type and zone;
					// the message then includes the zone read from the coordinates, and the
					// available projections are written to the log.
					DataProjection dataProjSK42zone6 = GetProjection();
					if (dataProjSK42zone6 == null)
					{
						int projectionZoneNumber = GetProjectionZoneNumber();
						errorMessage = "Помилка системи координат. Визначена \"СК-42\" з номером зони: " + projectionZoneNumber.ToString() + ".";
						isError = true;
						Log.Info(errorMessage);
						LogProjections();
					}
				}
				else if (cst == CoordinateSystemType.SC42_3)
				{
					errorMessage = "Визначена система координат \"СК-42\" (3 град – зона). Допустимою для обробки являється тільки СК63 район \"X\".";
					DataProjection dataProjSK42zone3SubURC = GetProjection();
					if (dataProjSK42zone3SubURC == null)
					{
						int projectionZoneNumber = GetProjectionZoneNumber();
						errorMessage = "Помилка системи координат. Визначена \"СК-42\" (3 град – зона) з номером зони: " + projectionZoneNumber.ToString() + ".";
						isError = true;
						Log.Info(errorMessage);
						LogProjections();
					}
				}
				// Every system except SC63_X adds a critical-severity entry here, even when isError
				// stays false, as for the local system.
				listError.AddError(new In4Error(ErrorType.Critical, nLastLineNumber, nLastLinePosition, sLastLineInFile, sFieldValue, errorMessage, errorExplanation, ErrorCategory.CoordinateSystemError));
				checkReport = errorMessage;
			}
			// Any error also means the coordinate system counts as undefined, whatever the
			// branches above set.
			if (isError)
			{
				definedCoordinateSystem = false;
			}
			return !isError;
		}

		/// <summary>
		/// Logs the list of projections.
		/// </summary>
		public void LogProjections()
		{
			// Writes each projection's index, type and zone to the log; Projections must not be
			// null when the model exists.
			In4Model model = GetModel();
			if (model != null)
			{
				for (int i = 0; i < model.Projections.Count; i++)
				{
					Log.Info("i = " + i.ToString() + "; CoordinateSystemType = " + model.Projections[i].CoordinateSystemType.ToString() + "; ZoneNumber = " + model.Projections[i].ZoneNumber.ToString());
				}
			}
		}

		/// <summary>
		/// Checks data before conversion.
		/// </summary>
		/// <param name="checkReport">A message report.</param>
		/// <param name="listError">The list of errors.</param>
		/// <returns></returns>
		public bool CheckBeforeConversion(ref string checkReport, ref ListError listError)
		{
			// For callers that do not need definedCoordinateSystem; the value is discarded after
			// the call.
			bool definedCoordinateSystem = false;
			return CheckBeforeConversion(ref checkReport, ref listError, ref definedCoordinateSystem);
		}

		/// <summary>
		/// Checks data before conversion.
		/// </summary>
		/// <param name="checkReport">A message report.</param>
		/// <param name="listError">The list of errors.</param>
		/// <param name="definedCoordinateSystem">True if the coordinate system is SC63_X and it's parameters os defined.</param>
		/// <returns></returns>
        public bool CheckBeforeConversion(ref string checkReport, ref ListError listError, ref bool definedCoordinateSystem)
		{
			// The only check so far is CheckProjection, so the result is its result; a null
			// listError is replaced before it is passed on.
			bool returnValue = true;
			if (listError == null)
			{
				listError = new ListError();
			}
			//check projection
			if (!CheckProjection(ref checkReport, ref listError, ref definedCoordinateSystem))
			{
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Determines if measurement area unit is square meter.
		/// </summary>
		/// <returns></returns>
		public bool IsAreaMeasurementUnitSquareMeter()
		{
			In4Model model = GetModel();
			// Like the coordinate system lookup, this needs a model with at least one projection
			// and reads the first cadastral quarter header object.
			if (model != null && model.Projections != null && model.Projections.Count > 0)
			{
				List<In4DataObject> baseQuarterObjects = GetListChildObjectsByName(model.CadastralQuarterHeader);
				if (baseQuarterObjects != null && baseQuarterObjects.Count > 0)
				{
					// Attribute "SZ" holds the unit of area; missing attribute or data gives
					// false.
					In4DataAttribute areaMeasurementUnitAttribute = baseQuarterObjects[0].GetAttribute("SZ"); // Одиниця вимiру площi
					if (areaMeasurementUnitAttribute != null)
					{
						if (areaMeasurementUnitAttribute.In4Data != null)
						{
							// True when the value, either an enum value or a dictionary item key,
							// equals the square-metre abbreviation, with or without its trailing
							// period.
							if ((areaMeasurementUnitAttribute.In4Data.Value is In4ModelEnumValue &&
								(((In4ModelEnumValue)areaMeasurementUnitAttribute.In4Data.Value).In4Value == "кв.м." ||
								((In4ModelEnumValue)areaMeasurementUnitAttribute.In4Data.Value).In4Value == "кв.м"))
								||
								(areaMeasurementUnitAttribute.In4Data.Value is In4DictionaryItem &&
								(((In4DictionaryItem)areaMeasurementUnitAttribute.In4Data.Value).Key == "кв.м." ||
								((In4DictionaryItem)areaMeasurementUnitAttribute.In4Data.Value).Key == "кв.м")))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the string of data loading report.
		/// </summary>
		public string ReportIn4DataLoading
		{
			get { return _reportIn4DataLoading; }
			set { _reportIn4DataLoading = value; }
		}

        /// <summary>
        /// Gets the string of data loading report.
        /// </summary>
		public string ReportDataLoading
		{
			get { return _reportIn4DataLoading; }
		}

        /// <summary>
        /// Gets the value which determines if data is loaded without problems.
        /// </summary>
		public bool IsIn4DataLoaded
		{
			get { return _isIn4DataLoaded; }
		}

		/// <summary>
		/// Gets the list of errors while checking data.
		/// </summary>
		public ListError ListError
		{
			get { return _listError; }
		}

		/// <summary>
		/// Gets the list of errors while checking data.
		/// </summary>
		public List<Error> ListErrors
		{
			get { return _listError.Errors; }
		}

		private bool AddPoint(ref In4DataObject in4PointData, In4DataObject parentsObjectData)
		{
			// Only objects that are point-typed, named "N" and not yet given a "UIDP" attribute
			// are processed, so a point that was already registered passes straight through with
			// true.
			if (in4PointData != null && in4PointData.ObjectModel != null && in4PointData.ObjectModel.GeometryType == In4GeometryType.Point && 
				in4PointData.ObjectModel.Name == "N" && !in4PointData.IsAttribute("UIDP"))
			{
				//узнаем имя точки
				int nLastLineNumber = 0;
				int nLastLinePosition = 0;
				string sLastLineInFile = "";
				string sLastLineInError = "";
				string errorMessage = "";
				string errorExplanation = "";
				if (in4PointData.In4Data != null)
				{
					sLastLineInFile = in4PointData.In4Data.LineInFile;
					nLastLineNumber = in4PointData.In4Data.LineNumber;
					nLastLinePosition = in4PointData.In4Data.Position;
					sLastLineInError = "";
				}
				// A missing, empty or "-" name is an error but the point is still kept; a null
				// name becomes "" so that the string comparisons below do not fail.
				string pName = (string)in4PointData.GetAttributeValue("NP");
				if (pName == null || pName == "" || pName == "-")
				{
					errorMessage = errorMessage = "Ім'я точки невизначено.";
					errorExplanation = "";
					if (pName == null)
					{
						errorExplanation = "В об'єкті \"N\" відсутній обов'язковий атрибут \"NP\".";
					}
					ListError.AddError(new In4Error(ErrorType.Error, nLastLineNumber, nLastLinePosition, sLastLineInFile, sLastLineInError, errorMessage, errorExplanation, ErrorCategory.AttributeError));
					if (pName == null)
					{
						pName = "";
					}
				}

				//узнаем координаты точки
				object ox = in4PointData.GetAttributeValue("X");
				// Both coordinates must have been parsed as doubles; anything else makes the point
				// unusable.
				object oy = in4PointData.GetAttributeValue("Y");
				//такие координаты нас не интересуют
				if (!(ox is Double) || !(oy is Double))
				{
					if (!(ox is Double) && !(oy is Double))
					{
						errorMessage = "Kоординати точки невизначені.";
						errorExplanation = "В об'єкті \"N\" відсутні обов'язкові атрибути \"X\" і \"Y\".";
					}
					else if (!(ox is Double))
					{
						errorMessage = "Kоордината точки \"X\" невизначена.";
						errorExplanation = "В об'єкті \"N\" відсутній обов'язковий атрибут \"X\".";
					}
					else
					{
						errorMessage = "Kоордината точки \"Y\" невизначена.";
						errorExplanation = "В об'єкті \"N\" відсутній обов'язковий атрибут \"Y\".";
					}
					ListError.AddError(new In4Error(ErrorType.Critical, nLastLineNumber, nLastLinePosition, sLastLineInFile, sLastLineInError, errorMessage, errorExplanation, ErrorCategory.GeometryError));
					//удалить точку, поэтому что точка некорректная
					if (parentsObjectData != null && parentsObjectData.ChildObjects != null && parentsObjectData.ChildObjects.Count > 0)
					{
						// The point is taken out of its parent: the last child is checked first
						// because a point has usually just been appended, and otherwise all
						// children are searched.
						if (parentsObjectData.ChildObjects[parentsObjectData.ChildObjects.Count - 1] == in4PointData)
						{
							parentsObjectData.ChildObjects.RemoveAt(parentsObjectData.ChildObjects.Count - 1);
						}
						else
						{
							for (int i = 0; i < parentsObjectData.ChildObjects.Count; i++)
							{
								if (parentsObjectData.ChildObjects[i] == in4PointData)
								{
									parentsObjectData.ChildObjects.RemoveAt(i);
								}
							}
						}
					}
					else
					{
						// Without a parent the point can only be the last top-level object, and it
						// is removed only when it is exactly that entry.
						if (ListIn4ObjectData != null && ListIn4ObjectData.Count > 0)
						{
							int i = ListIn4ObjectData.Count - 1;
							if (ListIn4ObjectData[i] == in4PointData)
							{
								ListIn4ObjectData.RemoveAt(i);
							}
						}
					}
					// A removed point returns false; LoadData ignores the result of this call.
					return false;
				}

				//Ищем точку в списке заданных точек уже
				int nIndexPoint = -1;
				bool isFoundMaxNumberPoint = false;
				// When the list is empty or the name sorts after every name so far, the point is
				// new and can be appended without a search. Comparison is by string order, so "10"
				// sorts before "9".
				if (listPointNames.Count == 0)
				{
					isFoundMaxNumberPoint = true;
					_maxPointName = pName;
				}
				else if (pName.CompareTo(_maxPointName) > 0)
				{
					isFoundMaxNumberPoint = true;
					_maxPointName = pName;
				}
				int foundPoinrIndex = 0;
				// BinarySearch returns the index of an equal name, or the bitwise complement of
				// where it would be inserted. Example: names "1", "3" and new name "2" give -2,
				// and the complement 1 is the insert position.
				if (!isFoundMaxNumberPoint)
				{
					nIndexPoint = listPointNames.BinarySearch(pName); // we have to return the index of the specified value in the sorted list, if value is found
				}
				// The name already exists, so the question is whether a point with the same
				// coordinates exists.
				if (nIndexPoint >= 0)
				{
					double x = (double)ox;
					double y = (double)oy;
					double oldx = 0d;
					double oldy = 0d;
					// Fast path: the entry at the name's index is used only if it carries this
					// name and exactly these coordinates, because the two lists can differ in
					// length after a repeated name with new coordinates has been appended.
					if (nIndexPoint < ListPoints.Count && ListPoints[nIndexPoint].GetAttributeValue("NP") is string && 
						ListPoints[nIndexPoint].GetAttributeValue("X") is double && ListPoints[nIndexPoint].GetAttributeValue("Y") is double && 
						pName == (string)ListPoints[nIndexPoint].GetAttributeValue("NP") && x == (double)ListPoints[nIndexPoint].GetAttributeValue("X") && 
						y == (double)ListPoints[nIndexPoint].GetAttributeValue("Y"))
					{
						foundPoinrIndex = nIndexPoint;
					}
					else
					{
						// Slow path: a linear scan for a point with the same name and the same
						// coordinates; when none is found foundPoinrIndex ends at Count.
						bool isfound = false;
						foundPoinrIndex = 0;
						for (; foundPoinrIndex < ListPoints.Count; foundPoinrIndex++)
						{
							string opName = (string)ListPoints[foundPoinrIndex].GetAttributeValue("NP");
							if (pName == opName)
							{
								isfound = true;
								oldx = (double)ListPoints[foundPoinrIndex].GetAttributeValue("X");
								oldy = (double)ListPoints[foundPoinrIndex].GetAttributeValue("Y");
								if (x == oldx && y == oldy)
								{
									break;
								}
							}
						}
						//проверка на корректность обменного файла
						if (isfound && foundPoinrIndex == ListPoints.Count)
						{
							// Same name with other coordinates is an error, but the point is still
							// added as a new point below.
							errorMessage = "Точка з іменем \"" + pName + "\" уже задана в файлі з другими координатами.";
							errorExplanation = "Ім'я точки повинно бути унікальним в рамках обмінного файлу.";
							ListError.AddError(new In4Error(ErrorType.Error, nLastLineNumber, nLastLinePosition, sLastLineInFile, sLastLineInError, errorMessage, errorExplanation, ErrorCategory.GeometryError));
						}
					}
				}
				else
				{
					// The name was not found, so the point is new.
					foundPoinrIndex = ListPoints.Count;
				}

				// A new point gets a provisional 1-based "UIDP" number; PostLoadingProcess
				// renumbers it from its final position.
				if (foundPoinrIndex == ListPoints.Count)
				{
					//добавляем атрибут UIDP
					In4ModelAttribute uidpAttrM = in4PointData.ObjectModel.GetAttribute("UIDP");
					if (uidpAttrM != null)
					{
						In4DataAttribute uidpAttrD = new In4DataAttribute(uidpAttrM);
						uidpAttrD.In4Data.Value = ListPoints.Count + 1;
						in4PointData.AddAttributeData(uidpAttrD);
					}
					//добавляем точку
					if (isFoundMaxNumberPoint)
					{
						// Appending keeps both lists sorted because the name is the new maximum.
						listPointNames.Add(pName);
						ListPoints.Add(in4PointData);
					}
					else
					{
						// The name is inserted only when it was absent; a repeated name with new
						// coordinates is appended to ListPoints without a second name entry.
						if (nIndexPoint < 0)
						{
							listPointNames.Insert(~nIndexPoint, pName);
						}
						if (nIndexPoint < 0 && ~nIndexPoint <= ListPoints.Count)
						{
							ListPoints.Insert(~nIndexPoint, in4PointData);
						}
						else
						{
							ListPoints.Add(in4PointData);
						}
					}
				}
				else
				{
					// вместо точки задаем точку которая есть
					if (parentsObjectData != null && parentsObjectData.ChildObjects != null && parentsObjectData.ChildObjects.Count > 0)
					{
						// A repeated point is replaced in its parent by the stored point, so
						// objects that share a point reference one object.
						if (parentsObjectData.ChildObjects[parentsObjectData.ChildObjects.Count - 1] == in4PointData)
						{
							parentsObjectData.ChildObjects[parentsObjectData.ChildObjects.Count - 1] = ListPoints[foundPoinrIndex];
						}
						else
						{
							for (int i = 0; i < parentsObjectData.ChildObjects.Count; i++)
							{
								if (parentsObjectData.ChildObjects[i] == in4PointData)
								{
									parentsObjectData.ChildObjects[i] = ListPoints[foundPoinrIndex];
								}
							}
						}
					}
					// Through the ref parameter the caller also receives the shared point in place
					// of the duplicate.
					in4PointData = ListPoints[foundPoinrIndex];
				}
			}
			return true;
		}

		/// <summary>
		/// Determines if coordinates of all points are null.
		/// </summary>
		/// <returns></returns>
		public bool IsZeroCoordinates()
		{
			// With no points the result is true; points in ListPoints passed AddPoint's check that
			// both coordinates are doubles, so the casts hold.
			bool isZeroCoordinates = true;
			if (ListPoints != null)
			{
				for (int i = 0; i < ListPoints.Count; i++)
				{
					double yOld = (double)ListPoints[i].GetAttributeValue("Y");
					double xOld = (double)ListPoints[i].GetAttributeValue("X");
					if (yOld != 0.0 || xOld != 0.0)
					{
						isZeroCoordinates = false;
						break;
					}
				}
			}
			return isZeroCoordinates;
		}

		/// <summary>
		/// Determines if object data has any geometry.
		/// </summary>
		/// <returns></returns>
		public bool IsGeometryPresent()
		{
			bool isGeometry = false;
			// Three or more points count as geometry; one or two points do not.
			if (ListPoints != null && ListPoints.Count > 2)
			{
				isGeometry = true;
			}
			return isGeometry;
		}
        /// <summary>
        /// Gets bounding box of object data.
        /// </summary>
        /// <param name="minX">The minimum X bounding box point.</param>
        /// <param name="minY">The minimum Y bounding box point.</param>
        /// <param name="maxX">The maximum X bounding box point.</param>
        /// <param name="maxY">The maximum Y bounding box point.</param>
		public void GetBoundingBox(ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			// With no points the ref bounds are left as the caller passed them.
			if (ListPoints != null)
			{
				// The projection is found once and used for every point; a null projection is
				// passed on to the transformation as it is.
				DataProjection dataProjection = GetProjection();
				for (int i = 0; i < ListPoints.Count; i++)
				{
					double yOld = (double)ListPoints[i].GetAttributeValue("Y");
					double xOld = (double)ListPoints[i].GetAttributeValue("X");
					double x = 0d;
					double y = 0d;
					// The point's Y value goes first and its X value second; the transformed x
					// result sets minX and maxX, and y sets minY and maxY.
					CoordinateTransformation.Transfor(yOld, xOld, null, ref x, ref y, dataProjection);
					yOld = x;
					xOld = y;
					// The first point starts all four bounds, and later points only widen them.
					if (i == 0)
					{
						minX = yOld;
						minY = xOld;
						maxX = yOld;
						maxY = xOld;
					}
					else
					{
						if (minX > yOld)
						{
							minX = yOld;
						}
						if (minY > xOld)
						{
							minY = xOld;
						}
						if (maxX < yOld)
						{
							maxX = yOld;
						}
						if (maxY < xOld)
						{
							maxY = xOld;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns "" unless the first object with this name has the attribute; dictionary values
		/// give their key, others their trimmed text.
		/// </summary>
		private string getAttributeOfObject(string objectName, string attributeName)
		{
			string returnValue = "";
			In4Model model = GetModel();
			if (model != null)
			{
				// Uses the cached lookup, so repeated calls for the same header do not walk the
				// tree again.
				List<In4DataObject> list = GetListAllObjectsByName(objectName);
				if (list != null && list.Count > 0 && list[0] != null)
				{
					In4Value in4Value = list[0].GetAttributeData(attributeName);
					if (in4Value != null && in4Value.Value != null)
					{
						if (in4Value.Value is In4DictionaryItem)
						{
							returnValue = ((In4DictionaryItem)in4Value.Value).Key;
						}
						else
						{
							returnValue = in4Value.Value.ToString().Trim();
						}
					}
				}
			}
			return returnValue;
		}
        /// <summary>
        /// Gets string representation of KOATUU.
        /// </summary>
        /// <returns></returns>
		public string GetKOATUU()
		{
			In4Model model = GetModel();
			if (model != null)
			{
				return getAttributeOfObject(model.CadastralQuarterHeader, "DS");
			}
			return "";
		}
		/// <summary>
		/// Gets string representation of cadastral zone number.
		/// </summary>
		/// <returns></returns>
		public string GetCadastralZoneNumber()
		{
			In4Model model = GetModel();
			if (model != null)
			{
				return getAttributeOfObject(model.CadastralQuarterHeader, "SD");
			}
			return "";
		}
		/// <summary>
		/// Gets string representation of cadastral quarter number.
		/// </summary>
		/// <returns></returns>
		public string GetCadastralQuarterNumber()
		{
			In4Model model = GetModel();
			if (model != null)
			{
				return getAttributeOfObject(model.CadastralQuarterHeader, "BC");
			}
			return "";
		}

		/// <summary>
		/// Gets the list of cadastral numbers.
		/// </summary>
		/// <returns></returns>
		public List<string> GetListCadastralNumbers()
		{
			List<string> list = new List<string>();

			In4Model model = GetModel();
			if (model != null)
			{
				string KOATUU = GetKOATUU();
				string CadastralZoneNumber = GetCadastralZoneNumber();
				string CadastralQuarterNumber = GetCadastralQuarterNumber();
				// All three parts must have the exact lengths 10, 2 and 3, or the result is an
				// empty list.
				if (KOATUU != null && KOATUU.Length == 10 && CadastralZoneNumber != null && CadastralZoneNumber.Length == 2 && CadastralQuarterNumber != null && CadastralQuarterNumber.Length == 3)
				{
					// Prefix shared by every number. Example: "1234567890", "01" and "002" give
					// "1234567890:01:002:".
					string startCadastralNumber = KOATUU + ":" + CadastralZoneNumber + ":" + CadastralQuarterNumber + ":";
					List<In4DataObject> parcelList = GetListAllObjectsByName(model.ParcelHeader);
					if (parcelList != null && parcelList.Count > 0 && parcelList[0] != null)
					{
						for (int i = 0; i < parcelList.Count; i++)
						{
							In4Value in4Value = parcelList[i].GetAttributeData("SC");
							if (in4Value != null && in4Value.Value != null)
							{
								string CadastralParcelNumber = in4Value.Value.ToString();
								// Only parcel numbers of exactly seven characters are used, and
								// only their last four characters are appended. Example: "0000015"
								// adds "0015", giving "1234567890:01:002:0015".
								if (CadastralParcelNumber != null && CadastralParcelNumber.Length == 7)
								{
									list.Add(startCadastralNumber + CadastralParcelNumber.Substring(3));
								}
							}
						}
					}
				}
			}
			return list;
		}

		#region Data loading
		/// <summary>
		/// Loads data from file.
		/// </summary>
		/// <param name="fileName">The data exchange file name.</param>
		/// <param name="progressBar">The progress bar instance.</param>
		/// <returns></returns>
		public bool LoadData(string fileName, IProgressBar progressBar)
		{
			return LoadData(fileName, true, progressBar);
		}
		/// <summary>
		/// Loads data from file or strings.
		/// </summary>
		/// <param name="in4FileData">File name or data.</param>
		/// <param name="isFileName">True if <paramref name="in4FileData"/> contains file name. False if <paramref name="in4FileData"/> contains data.</param>
		/// <param name="progressBar">The progress bar instance.</param>
		/// <returns></returns>
		public bool LoadData(string in4FileData, bool isFileName, IProgressBar progressBar)
		{
			// The report is appended to, not cleared, so messages from earlier loads stay in it.
			if (_reportIn4DataLoading == null)
			{
				_reportIn4DataLoading = "";
			}
			// Data cannot be read without the base model; its loading report becomes this load's
			// report.
			if (!In4Model.IsBaseModelLoaded)
			{
				_isIn4DataLoaded = false;
				_reportIn4DataLoading = In4Model.ReportBaseModelLoading.ToString();
				return false;
			}
			// Empty input returns false without touching the report or IsIn4DataLoaded.
			if (in4FileData == null || in4FileData.Length == 0)
			{
				return false;
			}
			bool isReturnValue = true;
			//load the data
			TextReader tr = null;
			try
			{
				if (isFileName) // if fileName contains file name and not file data
				{
					// The encoding is detected from the file before it is opened.
					Encoding exchFileEncoding = EncodingDetector.GetEncoding(in4FileData);
					tr = new StreamReader(in4FileData, exchFileEncoding);
				}
				else //file name contains file data
				{
					// For text input the progress scale is set here, because the TextReader
					// overload can only size it for a StreamReader.
					tr = new StringReader(in4FileData);
					if (progressBar != null)
					{
						// The step size grows tenfold until the text fills at most 1,000 steps.
						// Example: 250,000 characters with step 100 give 2,500 steps, so the step
						// becomes 1,000 and the maximum 250 + 1 + rule count.
						while (in4FileData.Length / progressBar.ProcessStepSize > 1000)
						{
							progressBar.ProcessStepSize *= 10;
						}
						progressBar.ProcessMaxSize = in4FileData.Length / progressBar.ProcessStepSize;
						progressBar.ProcessMaxSize += 1; //1 - for post-loading data processing
						if (In4Model.BaseModel.Rules != null)
						{
							progressBar.ProcessMaxSize += In4Model.BaseModel.Rules.Count; 
						}
					}
				}
				// Exceptions raised while opening or reading are turned into report lines and a
				// false result.
				isReturnValue = LoadData(tr, progressBar);
			}
			catch (Exception ex)
			{
				isReturnValue = false;
				// Each exception in the inner chain adds one line, the outer one marked as the
				// exception and the rest as inner exceptions.
				for (Exception inEx = ex; inEx != null; inEx = inEx.InnerException)
				{
					if (inEx == ex)
					{
						_reportIn4DataLoading += string.Format("\r\nException: '{0}'", inEx.Message);
					}
					else
					{
						_reportIn4DataLoading += string.Format("\r\nInnerException: '{0}'", inEx.Message);
					}
				}
			}
			finally
			{
				// The reader is closed in every case, including after an exception.
				if (tr != null)
				{
					tr.Close();
				}
			}
			return isReturnValue;
		}

		/// <summary>
		/// Loads data from the data stream.
		/// </summary>
		/// <param name="stream">The data exchange stream.</param>
		/// <param name="encoding">The encoding which should be used.</param>
		/// <param name="progressBar">The progress bar instance.</param>
		/// <returns></returns>
		public bool LoadData(Stream stream, System.Text.Encoding encoding, IProgressBar progressBar)
		{
			if (_reportIn4DataLoading == null)
			{
				_reportIn4DataLoading = "";
			}
			if (!In4Model.IsBaseModelLoaded)
			{
				_isIn4DataLoaded = false;
				_reportIn4DataLoading = In4Model.ReportBaseModelLoading.ToString();
				return false;
			}
			bool isReturnValue = true;
			//load the data
			StreamReader sr = null;
			try
			{
				// Closing this StreamReader in the finally block also closes the caller's stream.
				sr = new StreamReader(stream, encoding);
				isReturnValue = LoadData(sr, progressBar);
			}
			catch (Exception ex)
			{
				isReturnValue = false;
				for (Exception inEx = ex; inEx != null; inEx = inEx.InnerException)
				{
					if (inEx == ex)
					{
						_reportIn4DataLoading += string.Format("\r\nException: '{0}'", inEx.Message);
					}
					else
					{
						_reportIn4DataLoading += string.Format("\r\nInnerException: '{0}'", inEx.Message);
					}
				}
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}
			}
			return isReturnValue;
		}

		/// <summary>
		/// Loads data from the stream reader.
		/// </summary>
		/// <param name="sr">The data exchange stream reader.</param>
		/// <param name="progressBar">The progress bar instance to use.</param>
		/// <returns></returns>
		public bool LoadData(StreamReader sr, IProgressBar progressBar)
		{
			// The cast selects the TextReader overload instead of this one.
			return LoadData((TextReader)sr, progressBar);
		}
		
        /// <summary>
        /// Loads data from the text reader.
        /// </summary>
        /// <param name="tr">The data exchange text reader.</param>
        /// <param name="progressBar">The progress bar instance to use.</param>
        /// <returns></returns>
		public bool LoadData(TextReader tr, IProgressBar progressBar)
		{
			if (_reportIn4DataLoading == null)
			{
				_reportIn4DataLoading = "";
			}
			// initData runs before the base model check, so even a refused load clears earlier
			// data and the cached coordinate system.
			initData();
			if (!In4Model.IsBaseModelLoaded)
			{
				_isIn4DataLoaded = false;
				_reportIn4DataLoading = In4Model.ReportBaseModelLoading.ToString();
				return false;
			}
			bool isReturnValue = true;
			string line;
			string initLine;
			string sLineInError = "";
			int nLineNumber = 0; //displayed line number
			int nPosition = 0; //position in the line

			try
			{
				//clear the vars
				ListErrors.Clear();
				// Clears the lists that initData has just recreated.
				ListPoints.Clear();
				ListIn4ObjectData.Clear();
				Polylines.Clear();
				listPointNames.Clear();
				In4ModelEntity currentEntity = null; //current object or attribute
				In4ModelObject currentModelObject = null; //current object
				In4ModelObject previousModelObject = null; //previous object
				In4DataObject currentDataObject = null; //current object data
				// Stack of model objects open from the root down to the current parent, used to
				// find where the next object belongs.
				List<In4ModelObject> listObjects = new List<In4ModelObject>(); //list of found objects
                // Data objects matching listObjects entry by entry.
                List<In4DataObject> listObjectsData = new List<In4DataObject>(); //list of found objects data
				In4DataObject previousDataObject = null; //previous object data
				In4DataObject curObjectData = null;  //new object data
				In4DataAttribute curAttributeData = null;  //current attribute data
				// Set when a missing delimiter was reported after the last attribute of an "N"
				// object at the end of a line; the next entity decides whether that error is kept.
				bool isNeedRemoveError = false;
				// Index of that pending error in the error list.
				int nFoundedWrongValueError = -1;

				long lPosition = 0;
				int nDataProcessed = 0;
				// Only a StreamReader exposes byte positions for progress; other readers are
				// counted by characters.
				StreamReader strReader = tr as StreamReader;
				if (progressBar != null && strReader != null)
				{
					try
					{
						// Both properties are read once to make sure the stream supports them
						// before the loop relies on them.
						lPosition = strReader.BaseStream.Length;
						lPosition = strReader.BaseStream.Position;
					}
					catch (Exception ex)
					{
						throw new InvalidOperationException("Data stream doesn't support cursor position or lenght operation. Argument \"progressBar\" should be null.", ex);
					}
					// Same tenfold step sizing as for text input, measured in bytes of the stream.
					while (strReader.BaseStream.Length / progressBar.ProcessStepSize > 1000)
					{
						progressBar.ProcessStepSize *= 10;
					}
					progressBar.ProcessMaxSize = (int)(strReader.BaseStream.Length / progressBar.ProcessStepSize);
					progressBar.ProcessMaxSize += 1; //1 - for post-loading data processing
					if (In4Model.BaseModel.Rules != null)
					{
						progressBar.ProcessMaxSize += In4Model.BaseModel.Rules.Count; 
					}
					lPosition = strReader.BaseStream.Position;
				}
				
				//read lines
				while ((line = tr.ReadLine()) != null)
				{
					if (progressBar != null)
					{
						if (strReader != null)
						{
							// Progress grows by the bytes the reader has consumed since the last
							// line.
							nDataProcessed += (int)(strReader.BaseStream.Position - lPosition);
							lPosition = strReader.BaseStream.Position;
						}
						else
						{
							// Without a stream each line counts its characters plus two for the
							// line break.
							nDataProcessed += line.Length + 2; //2 - end of line
						}
						// Several steps can be completed by one long line.
						while (nDataProcessed >= progressBar.ProcessStepSize)
						{
							nDataProcessed -= progressBar.ProcessStepSize;
							progressBar.ProcessStepIncrement();
						}
						// Spins until the progress bar stops asking for a pause; a cancel ends the
						// read and the data is cleared after the loop.
						do { } while (progressBar.IsStopProcessing);
						if (progressBar.IsCancelProcessing)
						{
							break;
						}
					}
					nLineNumber += 1;
					nPosition = 0;
					initLine = line;
					// Trim moves nPosition past the leading blanks, so positions in errors match
					// the untrimmed line.
					line = StringProcess.Trim(line, ref nPosition);

					// A line whose first non-blank character is '#' is skipped completely.
					if (line.Length > 0 && line[0] == '#')
					{
						continue;
					}

					// One line can hold several entities separated by the delimiter, and each pass
					// of this loop parses one of them.
					while (line.Length > 0) //process the line while it is not empty
					{
						/*current line contains 3 parts
							1. delimiter;
							2. begin of object;
							3. end of object.
						*/
						//search for delimiter
						bool isLastOperationSuccessful = true;
						// Every delimiter found where a code is expected is an error, and all such
						// delimiters are consumed before the code.
						while (isLastOperationSuccessful)
						{
							StringProcess.CheckByString(line, In4Model.BaseModel.Delimiter, ref isLastOperationSuccessful, ref nPosition, out line);
							if (isLastOperationSuccessful)
							{
								ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition - 1, initLine, In4Model.BaseModel.Delimiter, (currentModelObject == null ? "Очікується код об'єкту." : "Очікується код об'єкту або атрибуту."), "", ErrorCategory.FormatError));
							}
						}

						// A line made only of delimiters ends here.
						if (line.Length == 0)
						{
							continue;
						}
						isLastOperationSuccessful = true;
						currentEntity = null;
						// The model resolves the code at the start of the line, using the current
						// object to tell attributes from new objects.
						bool isNeedCheckNextValue = In4Model.BaseModel.GetCurrentObj(line, currentModelObject, ref currentEntity);
						// The pending missing-delimiter error is dropped only when the next entity
						// is an object other than the current "N" object and is not itself named
						// "N"; in every other case it is kept.
						if (isNeedRemoveError)
						{
							if (nFoundedWrongValueError >= 0 && nFoundedWrongValueError < ListErrors.Count)
							{
								if (isNeedCheckNextValue && currentEntity != null && currentEntity is In4ModelObject)
								{
									if (currentModelObject != null && currentModelObject.Name == "N")
									{
										if (currentEntity != currentModelObject && ((In4ModelObject)currentEntity).Name != "N")
										{
											ListErrors.Remove(ListErrors[nFoundedWrongValueError]);
										}
									}
								}
							}
							isNeedRemoveError = false;
							nFoundedWrongValueError = -1;
						}

						// The value records the whole line, its number and the current position so
						// that errors can point back into the file.
						In4Value in4Value = new In4Value(initLine, nLineNumber, nPosition);
						in4Value.ValueLength = line.Length;
						in4Value.Value = line;
						// Returns false when the code is not known, which is reported as an
						// unknown code at the end of this block.
						if (isNeedCheckNextValue && currentEntity != null)
						{
							isLastOperationSuccessful = false;
							curObjectData = null;
							curAttributeData = null;
							bool isCurrentValueError = false;
							if (currentEntity is In4ModelObject)
							{
								curObjectData = new In4DataObject((In4ModelObject)currentEntity);
								curObjectData.In4Data = in4Value;
								// Consumes the object name; the value becomes the matched name.
								in4Value.Value = StringProcess.CheckByString(line, ((In4ModelObject)currentEntity).Name, ref isLastOperationSuccessful, ref nPosition, out line);
								if (in4Value.Value != null)
								{
									in4Value.ValueLength = in4Value.Value.ToString().Length;
								}
								if (isLastOperationSuccessful)
								{
									//test point number
									if (((In4ModelObject)currentEntity).GeometryType == In4GeometryType.Point)
									{
										// A point object must be followed by "=" and an integer
										// point number, which replaces the name as the value.
										if (StringProcess.CheckByString(line, "=", ref isLastOperationSuccessful, ref nPosition, out line) == "=")
										{
											in4Value.Value = StringProcess.CheckInt(line, ref isLastOperationSuccessful, ref nPosition, out line);
											if (!isLastOperationSuccessful)
											{
												isCurrentValueError = true;
												ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Очікується номер точки - ціле число.", "", ErrorCategory.FormatError));
											}
										}
										else
										{
											isCurrentValueError = true;
											ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Очікується символ '='.", "", ErrorCategory.FormatError));
										}
									}
									//test delimiter
									StringProcess.CheckByString(line, In4Model.BaseModel.Delimiter, ref isLastOperationSuccessful, ref nPosition, out line);
									// After the object header a delimiter is required.
									if (!isLastOperationSuccessful)
									{
										isCurrentValueError = true;
										ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, string.Format("Очікується розмежовувач '{0}'.", In4Model.BaseModel.Delimiter), "", ErrorCategory.FormatError));
									}
								}
								else
								{
									isCurrentValueError = true;
									ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Внутрішня помилка.", "", ErrorCategory.ProgramExeption));
								}
							}
							else if (currentEntity is In4ModelAttribute)
							{
								//test if this attribute already added
								if (currentModelObject != null && currentDataObject != null && currentDataObject.IsAttribute(((In4ModelAttribute)currentEntity).Name))
								{
									//attribute was already added
									isCurrentValueError = true;
									// A repeated attribute is reported, still parsed, and then
									// dropped further below because the object already has it.
									ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, string.Format("Для об'єкту {0} ({1}) значення атрибуту {2} ({3}) вже задане.", currentModelObject.Name, currentModelObject.Description, ((In4ModelAttribute)currentEntity).Name, ((In4ModelAttribute)currentEntity).Description), "", ErrorCategory.FormatError));
								}
								curAttributeData = new In4DataAttribute((In4ModelAttribute)currentEntity);
								curAttributeData.In4Data = in4Value;
								//test const delimiter
								StringProcess.CheckByString(line, ((In4ModelAttribute)currentEntity).Name, ref isLastOperationSuccessful, ref nPosition, out line);
								// Until a typed value is parsed, the value holds the rest of the
								// line.
								if (isLastOperationSuccessful)
								{
									curAttributeData.In4Data.Value = line;
									curAttributeData.In4Data.ValueLength = line.Length;
									if (StringProcess.CheckByString(line, "=", ref isLastOperationSuccessful, ref nPosition, out line) != "=")
									{
										isCurrentValueError = true;
										sLineInError = "";
										if (line.Length > 0)
										{
											sLineInError = line.Substring(0, 1);
										}
										ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, sLineInError, "Очікується символ '='.", "", ErrorCategory.FormatError));
									}
									// Set to false by the value parsers when the text does not fit
									// the attribute type.
									bool isIgnoreCheckValue = true;
									int nValueStart = nPosition;
									bool hasHeadQuotes = false;
									string errorLineText = "";
									switch (((In4ModelAttribute)currentEntity).Type)
									{
										case In4AttributeType.Enum:
										case In4AttributeType.Dictionary:
										case In4AttributeType.String:
										case In4AttributeType.Dependent:
											errorLineText = "рядок символів взятий в лапки";
											// Text-like types read a quoted string; for String the
											// escaped quote \" becomes a plain quote.
											curAttributeData.In4Data.Value = StringProcess.CheckQuotedString(line, ref isIgnoreCheckValue, ref nPosition, out line);
											if (((In4ModelAttribute)currentEntity).Type == In4AttributeType.String)
											{
												curAttributeData.In4Data.Value = curAttributeData.In4Data.Value.ToString().Replace("\\\"", "\"");
											}
											hasHeadQuotes = true;
											break;
										case In4AttributeType.Date:
											errorLineText = "дата взята в лапки";
											// A date is read as quoted text and then converted; if
											// conversion fails the raw text is kept and the error
											// text names it.
											curAttributeData.In4Data.Value = StringProcess.CheckQuotedString(line, ref isIgnoreCheckValue, ref nPosition, out line);
											if (isIgnoreCheckValue && curAttributeData.In4Data.Value != null)
											{
												string dataDateString = curAttributeData.In4Data.Value.ToString();
												curAttributeData.In4Data.Value = StringProcess.ConvertStringToDate(dataDateString);
												if (curAttributeData.In4Data.Value == null)
												{
													isLastOperationSuccessful = false;
													curAttributeData.In4Data.Value = dataDateString;
													errorLineText = "дата (помилка конвертації '" + dataDateString + "' в дату)";
												}
												else
												{
													curAttributeData.In4Data.Value = ((DateTime)curAttributeData.In4Data.Value);
												}
											}
											hasHeadQuotes = true;
											break;
										case In4AttributeType.Integer:
										case In4AttributeType.Long:
											errorLineText = "ціле число";
											curAttributeData.In4Data.Value = StringProcess.CheckInt(line, ref isIgnoreCheckValue, ref nPosition, out line);
											break;
										case In4AttributeType.Double:
											errorLineText = "число";
											curAttributeData.In4Data.Value = StringProcess.CheckDouble(line, ref isIgnoreCheckValue, ref nPosition, out line);
											break;
										case In4AttributeType.Boolean:
											errorLineText = "рядок символів взятий в лапки";
											curAttributeData.In4Data.Value = StringProcess.CheckQuotedString(line, ref isIgnoreCheckValue, ref nPosition, out line);
											hasHeadQuotes = true;
											break;
									}
									// On a parse failure the error shows the text between the
									// value start and where parsing stopped.
									if (!isIgnoreCheckValue)
									{
										isCurrentValueError = true;
										sLineInError = "";
										if (nPosition > nValueStart)
										{
											sLineInError = initLine.Substring(nValueStart, nPosition - nValueStart);
										}
										ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, sLineInError, string.Format("Очікується {0}.", errorLineText), "", ErrorCategory.AttributeError));
									}
									else
									{
										// Position and length are stored for the value itself,
										// without its quotes. Example: "abc" starting at 10 and
										// ending at 15 gives Position 11 and ValueLength 3.
										curAttributeData.In4Data.Position = nValueStart + (hasHeadQuotes ? 1 : 0); // начало с "
										curAttributeData.In4Data.ValueLength = nPosition - nValueStart - (hasHeadQuotes ? 2 : 0); // начало с "
										if (curAttributeData.In4Data.ValueLength < 0)
										{
											curAttributeData.In4Data.ValueLength = 0;
										}
										// ProcessData checks the value against the model and adds
										// its own errors; a failure marks the value as an error.
										if (!curAttributeData.ProcessData(ListError, false))
										{
											isCurrentValueError = true;
										}
									}
									//test delimiter
									StringProcess.CheckByString(line, In4Model.BaseModel.Delimiter, ref isLastOperationSuccessful, ref nPosition, out line);
									// A missing delimiter after an attribute is reported right
									// away; when it is the end of a line inside an "N" object it
									// is only held as pending.
									if (!isLastOperationSuccessful)
									{
										isCurrentValueError = true;
										sLineInError = "";
										if (line.Length > 0)
										{
											sLineInError = line.Substring(0, 1);
										}
										ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, sLineInError, string.Format("Очікується розмежовувач '{0}'.", In4Model.BaseModel.Delimiter), "", ErrorCategory.FormatError));
										//check if the last delimiter not exists and it is the last attribute of the current object
										//and last value is attribute of the last object
										if (currentModelObject != null && currentModelObject.Name == "N" && line.Length == 0)
										{
											// The error that was just added is remembered so that
											// the next entity, or the end of the file, can remove
											// it.
											isNeedRemoveError = true;
											nFoundedWrongValueError = (ListError.Errors.Count - 1);
										}
									}
								}
								else
								{
									isCurrentValueError = true;
									ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Внутрішня помилка.", "", ErrorCategory.ProgramExeption));
								}
							}
							else
							{
								isCurrentValueError = true;
								ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Внутрішня помилка.", "", ErrorCategory.ProgramExeption));
							}
							// The first entity of the file must be an object, which becomes the
							// first root and the bottom of the stack.
							if (previousModelObject == null)
							{
								if (currentEntity is In4ModelObject)
								{
									previousModelObject = (In4ModelObject)currentEntity;
									listObjects.Clear();
									listObjects.Add(previousModelObject);

									previousDataObject = curObjectData;
									listObjectsData.Clear();
									listObjectsData.Add(curObjectData);
									ListIn4ObjectData.Add(curObjectData);

                                    currentModelObject = (In4ModelObject)currentEntity;
									currentDataObject = curObjectData;
								}
								else if (!isCurrentValueError)
								{
									isCurrentValueError = true;
									ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Внутрішня помилка.", "", ErrorCategory.ProgramExeption));
								}
							}
							else
							{
								if (currentEntity is In4ModelObject)
								{
									// A new object ends the previous one, so it is registered now
									// if it is a point; a shared duplicate is put in its place in
									// its parent.
									AddPoint(ref currentDataObject, previousDataObject);

									currentModelObject = (In4ModelObject)currentEntity;
									currentDataObject = curObjectData;
									// When the previous object is the cadastral zone header but
									// cannot contain the new object, the stack's top is used as
									// the parent to start from.
									if (previousModelObject.Name == In4Model.BaseModel.CadastralZoneHeader)
									{
										if (!previousModelObject.IsChildObject((In4ModelObject)currentEntity))
										{
											if (listObjects.Count > 0 && listObjects[listObjects.Count - 1] != previousModelObject
												&& listObjectsData[listObjectsData.Count - 1] != previousDataObject)
											{
												previousModelObject = listObjects[listObjects.Count - 1];
												previousDataObject = listObjectsData[listObjectsData.Count - 1];
											}
										}
									}

									// Checks whether a cadastral zone header is already at the top
									// level, because a second one is handled differently from the
									// first.
									bool foundCadastralZoneHeader = false;
									if (((In4ModelObject)currentEntity).Name == In4Model.BaseModel.CadastralZoneHeader && ListIn4ObjectData.Count > 0)
									{
										for (int i = 0; i < ListIn4ObjectData.Count; i++)
										{
											if (ListIn4ObjectData[i].Name == In4Model.BaseModel.CadastralZoneHeader)
											{
												foundCadastralZoneHeader = true;
												break;
											}
										}
									}
									// For a first zone header the stack is not unwound, so the
									// branch below can make it the root over everything read so
									// far.
									if (((In4ModelObject)currentEntity).Name != In4Model.BaseModel.CadastralZoneHeader || foundCadastralZoneHeader)
									{
										// Pops objects until the top of the stack accepts the new
										// object as a child; the bottom entry is never popped.
										while (!previousModelObject.IsChildObject((In4ModelObject)currentEntity) &&
											listObjects.Count > 0 && listObjects[listObjects.Count - 1] == previousModelObject)
										{
											if (listObjectsData.Count > 0 &&
												listObjectsData[listObjectsData.Count - 1] == previousDataObject)
											{
												listObjectsData.RemoveAt(listObjectsData.Count - 1);
												if (listObjectsData.Count > 0)
												{
													previousDataObject = listObjectsData[listObjectsData.Count - 1];
												}
											}
											listObjects.RemoveAt(listObjects.Count - 1);
											if (listObjects.Count > 0)
											{
												previousModelObject = listObjects[listObjects.Count - 1];
											}
											else
											{
												break;
											}
										}
									}

									// Point header objects become children but are not pushed, so
									// later objects cannot nest inside a point.
									if (previousModelObject.IsChildObject((In4ModelObject)currentEntity))
									{
										previousDataObject.AddChildObject(curObjectData);
										if (((In4ModelObject)currentEntity).Name != In4Model.BaseModel.PointHeader)
										{
											previousModelObject = (In4ModelObject)currentEntity;
											listObjects.Add(previousModelObject);

											previousDataObject = curObjectData;
											listObjectsData.Add(previousDataObject);
										}
									}
                                    else if (((In4ModelObject)currentEntity).Name == In4Model.BaseModel.CadastralZoneHeader && ListIn4ObjectData.Count > 0)
                                    {
                                        // A zone header reached when no open object can contain
                                        // it.
                                        previousModelObject = (In4ModelObject)currentEntity;
                                        previousDataObject = curObjectData;
										// A second zone header is reported and kept as a separate
										// top-level object.
										if (foundCadastralZoneHeader)
										{
											ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, string.Format("Об'єкт {0} ({1}) уже задано.", previousModelObject.Name, previousModelObject.Description), "", ErrorCategory.FormatError));
											ListIn4ObjectData.Add(previousDataObject);
                                        }
                                        else
                                        {
                                            // The first zone header takes all existing top-level
                                            // objects as children and goes to the bottom of the
                                            // stack, becoming the only root.
                                            for (int i = 0; i < ListIn4ObjectData.Count; i++)
                                            {
                                                previousDataObject.AddChildObject(ListIn4ObjectData[i]);
                                            }
                                            listObjects.Insert(0, previousModelObject);
                                            listObjectsData.Insert(0, previousDataObject);

                                            ListIn4ObjectData.Clear();
                                            ListIn4ObjectData.Add(previousDataObject);
                                        }
                                    }
									else
									{
										// Any other object that fits no open parent starts a new
										// root, and the stack restarts from it.
										previousModelObject = (In4ModelObject)currentEntity;
										listObjects.Clear();
										listObjects.Add(previousModelObject);

										previousDataObject = curObjectData;
										listObjectsData.Clear();
										listObjectsData.Add(previousDataObject);
										ListIn4ObjectData.Add(previousDataObject);
									}
								}
								else if (currentEntity is In4ModelAttribute)
								{
									// An attribute is attached only if the current object's model
									// allows it; the first value of a repeated attribute wins.
									if (currentModelObject.IsAttribute((In4ModelAttribute)currentEntity))
									{
										if (!currentDataObject.IsAttribute(curAttributeData.Name))
										{
											currentDataObject.AddAttributeData(curAttributeData);
										}
									}
									else
									{
										isCurrentValueError = true;
										ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, string.Format("Об'єкт {0} ({1}) не містить атрибуту {2} ({3}).", currentModelObject.Name, currentModelObject.Description, ((In4ModelAttribute)currentEntity).Name, ((In4ModelAttribute)currentEntity).Description), "", ErrorCategory.FormatError));
									}
								}
							}
							// After an error the rest of the line is skipped, since positions on
							// it can no longer be trusted.
							if (isCurrentValueError)
							{
								line = "";
							}
						}
						else
						{
							// An unknown code is reported and the rest of the line is skipped.
							ListError.AddError(new In4Error(ErrorType.Error, nLineNumber, nPosition, initLine, line, "Невідомий код об'єкту або атрибуту.", "", ErrorCategory.FormatError));
							line = ""; 
						}
					}
				}

				//finish loading data
				if (progressBar != null && progressBar.IsCancelProcessing)
				{
					// A cancelled load drops its data and errors and returns false.
					ListErrors.Clear();
					ListPoints.Clear();
					ListIn4ObjectData.Clear();
					isReturnValue = false;
					_reportIn4DataLoading = string.Format("Процес було зупинено.");
				}
				else
				{
					// The last object in the file has no following object to register it, so it is
					// registered here.
					AddPoint(ref currentDataObject, previousDataObject);
					// At the end of the file the pending missing-delimiter error is removed
					// whenever the current object is "N".
					if (isNeedRemoveError)
					{
						if (nFoundedWrongValueError >= 0 && nFoundedWrongValueError < ListErrors.Count)
						{
							if (currentModelObject != null && currentModelObject.Name == "N")
							{
								ListErrors.Remove(ListErrors[nFoundedWrongValueError]);
							}
						}
						isNeedRemoveError = false;
						nFoundedWrongValueError = -1;
					}

					// Post-processing returns false only when it was cancelled; the data is then
					// dropped as well.
					if (!PostLoadingProcess(ListError, progressBar))
					{
						ListErrors.Clear();
						ListPoints.Clear();
						ListIn4ObjectData.Clear();
						isReturnValue = false;
						_reportIn4DataLoading = string.Format("Процес було зупинено.");
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the load with false and adds its messages to the report.
				isReturnValue = false;
				for (Exception inEx = ex; inEx != null; inEx = inEx.InnerException)
				{
					if (inEx == ex)
					{
						_reportIn4DataLoading += string.Format("\r\nException: '{0}'", inEx.Message);
					}
					else
					{
						_reportIn4DataLoading += string.Format("\r\nInnerException: '{0}'", inEx.Message);
					}
				}
			}
			// Set on every path that reaches here, including a cancel and an exception.
			_isIn4DataLoaded = isReturnValue;
			return isReturnValue;
		}
		#endregion

		/// <summary>
		/// Changes english alphabet.
		/// </summary>
		/// <param name="sr">The stream reader.</param>
		/// <param name="changedTextExchFile">The changed text exchange file.</param>
		/// <returns></returns>
		public bool ChangeEnglishAlphabet(StreamReader sr, ref StringBuilder changedTextExchFile)
		{
			// The cast selects the TextReader overload instead of this one.
			return ChangeEnglishAlphabet((TextReader)sr, ref changedTextExchFile);
		}

		/// <summary>
		/// Changes english alphabet.
		/// </summary>
		/// <param name="tr">The text reader.</param>
		/// <param name="changedTextExchFile">The changed text exchange file.</param>
		/// <returns></returns>
		public bool ChangeEnglishAlphabet(TextReader tr, ref StringBuilder changedTextExchFile)
		{
			// Returns false when no rule reports a change, and the reader is then not read at all.
			bool isReturnValue = false;

			//get errors for changing strings
			List<IN4Processing.Rules.ChangeItem> changeList = new List<IN4Processing.Rules.ChangeItem>();
			// Only CheckAlphabetRule rules contribute changes, found in the data already loaded in
			// this instance; exceptions from them reach the caller.
			if (In4Model.BaseModel.Rules != null)
			{
				for (int i = 0; i < In4Model.BaseModel.Rules.Count; i++)
				{
					if (In4Model.BaseModel.Rules[i] is IN4Processing.Rules.CheckAlphabetRule)
					{
						IN4Processing.Rules.CheckAlphabetRule alphabetRule = In4Model.BaseModel.Rules[i] as IN4Processing.Rules.CheckAlphabetRule;
						try
						{
							List<IN4Processing.Rules.ChangeItem> list = alphabetRule.ChangeLatinSymbolsInData(this);
							if (list != null && list.Count > 0)
							{
								changeList.AddRange(list);
							}
						}
						catch
						{
							throw;
						}
					}
				}
			}

			//change strings
			if (changeList.Count > 0)
			{
				// The reader must supply the same text that was loaded, since changes are matched
				// by line number and position.
				isReturnValue = true;
				if (changedTextExchFile == null)
				{
					changedTextExchFile = new StringBuilder();
				}
				try
				{
					string line;
					int lineNumber = 0;
					while ((line = tr.ReadLine()) != null)
					{
						lineNumber += 1;
						// Positions are compared with the length of the line before any change to
						// it.
						int nLastPosition = line.Length;
						for (int i = 0; i < changeList.Count; i++)
						{
							if (changeList[i].LineNumber == lineNumber)
							{
								// The character at the change's position plus its quote count is
								// replaced. Example: position 12 and one quote replace the
								// character at index 13.
								int leftSpacesCount = changeList[i].LinePosition + changeList[i].QuoteCount;
								if (leftSpacesCount < nLastPosition)
								{
									// Exactly one character is cut out and NewValue is put in its
									// place; changes beyond the end of the line are skipped.
									line = (leftSpacesCount > 0 ? line.Substring(0, leftSpacesCount) : "") + changeList[i].NewValue + (leftSpacesCount + 1 < nLastPosition ? line.Substring(leftSpacesCount + 1) : "");
								}
							}
						}
						changedTextExchFile.AppendLine(line);
					}
				}
				catch (Exception ex)
				{
					isReturnValue = false;
					for (Exception inEx = ex; inEx != null; inEx = inEx.InnerException)
					{
						if (inEx == ex)
						{
							_reportIn4DataLoading += string.Format("\r\nException: '{0}'", inEx.Message);
						}
						else
						{
							_reportIn4DataLoading += string.Format("\r\nInnerException: '{0}'", inEx.Message);
						}
					}
				}
			}
			return isReturnValue;
		}
		#region IDataProcessing

		/// <summary>
		/// Checks the data.
		/// </summary>
		/// <param name="progressBar">The progress bar instance.</param>
		/// <returns></returns>
		public ListError CheckData(IProgressBar progressBar)
		{
			ListError listError = new ListError();

			// добавляем ошибки из основного ресурса
			if (ListError != null && ListError.Errors != null)
			{
				// The load errors are copied first, so the returned list holds them along with the
				// coordinate system findings.
				for (int i = 0; i < ListError.Errors.Count; i++)
				{
					listError.AddError(ListError.Errors[i]);
				}
			}

			string reportCheck = "";
			bool isDefinedCoordinateSystem = false;
			// The result and the definedCoordinateSystem flag are not used; only the added errors
			// are kept.
			CheckBeforeConversion(ref reportCheck, ref listError, ref isDefinedCoordinateSystem);
			listError.Errors.Sort();
			// The combined, sorted list replaces the load error list of this instance.
			_listError = listError;
			return listError;
		}
		#endregion
		#region Data manage
		internal bool PostLoadingProcess(ListError listError, IProgressBar progressBar)
		{
			bool isContinue = true;

			// Points are finished in their final sorted order, and "UIDP" becomes the 1-based
			// position in that order.
			if (ListPoints != null)
			{
				for (int i = 0; i < ListPoints.Count; i++)
				{
					AddChildEntity(ListPoints[i]);
					ListPoints[i].PostLoadingProcess(listError);
					In4DataAttribute attr = ListPoints[i].GetAttribute("UIDP"); // Унікальний номер вiдмiтки в документi
					if (attr != null && attr.In4Data != null)
					{
						attr.In4Data.Value = (i + 1);
					}
				}
			}
			if (ListIn4ObjectData != null)
			{
				for (int i = 0; i < ListIn4ObjectData.Count; i++)
				{
					// Top-level point header objects are skipped here because their points were
					// finished in the loop above.
					if (ListIn4ObjectData[i].Name != In4Model.BaseModel.PointHeader)
					{
						AddChildEntity(ListIn4ObjectData[i]);
						ListIn4ObjectData[i].PostLoadingProcess(listError);
					}
				}
			}
			// Polylines are finished after the objects.
			if (Polylines != null)
			{
				for (int i = 0; i < Polylines.Count; i++)
				{
					Polylines[i].PostLoadingProcess(listError);
				}
			}
			// This is the extra progress step reserved for post-processing when the scale was
			// sized.
			if (progressBar != null)
			{
				progressBar.ProcessStepIncrement();
				do { } while (progressBar.IsStopProcessing);
				if (progressBar.IsCancelProcessing)
				{
					isContinue = false;
				}
			}

			if (isContinue)
			{
				// The name lookup cache is cleared before the rules run, so they see the finished
				// tree and not a list cached during loading.
				lastObjectName = "";
				lastReturnedListObjects = null;

				// Each rule checks the whole data and adds errors, with one progress step per
				// rule; a cancel skips the remaining rules.
				if (In4Model.BaseModel.Rules != null)
				{
					for (int i = 0; i < In4Model.BaseModel.Rules.Count; i++)
					{
						In4Model.BaseModel.Rules[i].CheckIn4Data(this, listError);
						if (progressBar != null)
						{
							progressBar.ProcessStepIncrement();
							do { } while (progressBar.IsStopProcessing);
							if (progressBar.IsCancelProcessing)
							{
								isContinue = false;
								break;
							}
						}
					}
				}
			}
			// Errors are sorted even after a cancel; the caller then clears them.
			listError.Errors.Sort();
			return isContinue;
		}
		#endregion
	}
}
