/*
 * Models an area object as one external boundary with a list of internal boundaries (holes) and
 * builds its measures and spatial tests from the matching XmlBoundary calls on each ring. Area
 * subtracts the hole areas from the outer area, perimeter adds up all rings, and point IDs are
 * gathered outer ring first. Containment tests first ask the external boundary, then refine the
 * answer against each hole. Union changes this polygon in place, rewriting the outer ring's
 * contents and rebuilding the hole list from intersections and differences computed by
 * XmlBoundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


namespace XmlProcessing
{
	public class XmlExtrnalPolygon : XmlGeometry
	{
		#region Private Members

		/// <summary>
		/// Outer ring; it may be null when null is passed to the constructor or to the property
		/// setter, and every method checks for that before use.
		/// </summary>
		private XmlBoundary _externalBoundary = null;
		/// <summary>
		/// Holes; the list starts empty but becomes null when Init copies a source with a null list
		/// or when the setter is given null, so every reader checks for null.
		/// </summary>
		private List<XmlBoundary> _listInternalBoundaries = new List<XmlBoundary>();

		#endregion

		#region Constructors

		public XmlExtrnalPolygon() : base(XmlGeometryType.Polygon)
		{
			_externalBoundary = new XmlBoundary(true);
		}

		public XmlExtrnalPolygon(XmlBoundary externalBoundary) : base(XmlGeometryType.Polygon)
		{
			// Stores the caller's boundary object itself, so later changes made through either
			// reference are shared.
			_externalBoundary = externalBoundary;
		}

		public XmlExtrnalPolygon(XmlExtrnalPolygon source) : base(XmlGeometryType.Polygon)
		{
			//initialize parameters
			Init(source);
		}

		public void Init(XmlExtrnalPolygon source)
		{
			if ( source != null )
			{
				// Each ring is rebuilt through the XmlBoundary copy constructor, so the copy holds
				// no boundary object of source.
				_externalBoundary = new XmlBoundary(source._externalBoundary);

				//init list of internal boundaries
				if (source._listInternalBoundaries != null)
				{
					_listInternalBoundaries = new List<XmlBoundary>();
					for ( int i = 0; i < source._listInternalBoundaries.Count; i++)
					{
						_listInternalBoundaries.Add(new XmlBoundary(source._listInternalBoundaries[i]));
					}
				}
				else
				{
					// A null source list is copied as null rather than as an empty list.
					_listInternalBoundaries = null;
				}
			}
		}
		#endregion

		#region Properties

		//external boundary
		public XmlBoundary ExternalBoundary
		{
			get { return _externalBoundary; }
			// The setter accepts null, after which the methods skip all outer-ring work.
			set	{ _externalBoundary = value; }
		}

		//boundaries
		public List<XmlBoundary> ListInternalBoundaries
		{
			get { return _listInternalBoundaries; }
			set { _listInternalBoundaries = value; }
		}

		#endregion

		#region Methods

		public void AddInternalBoundary (XmlBoundary boundary)
		{
			if (_listInternalBoundaries == null)
			{
				// Created on demand because Init or the setter can leave the list null.
				_listInternalBoundaries = new List<XmlBoundary>();
			}
			_listInternalBoundaries.Add(boundary);
		}

        public override Coordinate[] Coordinates
        {
            get
            {
                // Only the external ring's coordinates are reported, and hole coordinates are left
                // out; a missing external ring gives null rather than an empty array.
                if ( _externalBoundary == null)
                {
                    return null;
                }
                return _externalBoundary.Coordinates;
            }
        }

		public List<int> GetListPointIDs()
		{
			// IDs are appended outer ring first, then each hole in list order; an ID shared by two
			// rings appears twice.
			List<int> listIDS = new List<int>();

			if (_externalBoundary != null)
			{
				listIDS.AddRange(_externalBoundary.GetListPointIDs());
			}

			if (_listInternalBoundaries != null)
			{
				foreach (XmlBoundary boundary in _listInternalBoundaries)
				{
					listIDS.AddRange(boundary.GetListPointIDs());
				}
			}
			return listIDS;
		}

		public double GetArea()
		{
			// Worked example: an outer ring of area 100 with holes of 10 and 5 gives 100 - 10 - 5
			// = 85; a null outer ring starts from 0.
			double area = 0.0;
			if (_externalBoundary != null)
			{
				area += _externalBoundary.GetArea();
			}
			if (_listInternalBoundaries != null)
			{
				foreach(XmlBoundary boundary in _listInternalBoundaries)
				{
					area -= boundary.GetArea();
				}
			}
			return area;
		}

		public double GetPerimeter()
		{
			// All ring lengths are added, holes included: an outer ring of 40 with holes of 12 and
			// 8 gives 60.
			double perimeter = 0.0;
			if (_externalBoundary != null)
			{
				perimeter += _externalBoundary.GetPerimeter();
			}
			if (_listInternalBoundaries != null)
			{
				foreach(XmlBoundary boundary in _listInternalBoundaries)
				{
					perimeter += boundary.GetPerimeter();
				}
			}
			return perimeter;
		}

		public bool CheckGeometryCorrectness(XElement geometryElement, List<XmlError> listXmlErrors)
		{
			// Every check runs even after one fails, so that all problems are written to
			// listXmlErrors; the result is false if any check failed.
			bool isOK = true;
			if (_externalBoundary != null)
			{
				if (!_externalBoundary.CheckGeometryCorrectness(geometryElement, listXmlErrors, true))
					isOK = false;
			}
			
			if (_listInternalBoundaries !=	null)
			{
				// For each hole, this runs the hole's own shape check, then a crossing check and a
				// containment check against the outer ring, then crossing checks with every later
				// hole, so each pair is tested once: with 3 holes, the pairs are (0,1), (0,2) and
				// (1,2).
				for (int index = 0; index < _listInternalBoundaries.Count; index++)
				{
					//check internal polygon correctness
					if (!_listInternalBoundaries[index].CheckGeometryCorrectness(geometryElement, listXmlErrors, true))
						isOK = false;

					//check external polygon inside
					if (_externalBoundary != null)
					{
						//check on intersection between external polygon and internal polygons
						if (!_externalBoundary.CheckOnIntersection(geometryElement, _listInternalBoundaries[index], listXmlErrors))
							isOK = false;

						//check on internal polygon be inside external
						bool isOnBorder = false;
                        bool isSameBorder = false;
                        bool isIntersectBorder = false;
						// The on-border, same-border and crossing flags are collected only because
						// IsInside requires them; only its boolean result is used here.
						if ( ! _externalBoundary.IsInside(_listInternalBoundaries[index], ref isOnBorder, ref isSameBorder, ref isIntersectBorder))
						{
							isOK = false;
							// The result turns false even without an error list; AddError records
							// an Error-type entry with category None only when a list exists.
							if (listXmlErrors != null)
							{
								string error = "Внутрішній полігон площадного об'єкту виходить за межі зовнішнього.";
								string description = null;
								XmlProcessing.AddError(geometryElement, RALTAZO.DataProcessing.ErrorType.Error, error, description, RALTAZO.DataProcessing.ErrorCategory.None, listXmlErrors);
							}
						}
					}

					//check on intersection between internal polygons
					for (int index1 = (index + 1); index1 < _listInternalBoundaries.Count; index1++)
					{
						//check on intersection between internal polygons
						if (!_listInternalBoundaries[index].CheckOnIntersection(geometryElement, _listInternalBoundaries[index1], listXmlErrors))
							isOK = false;
					}
				}
			}
			return isOK;
		}

        /// <summary>
        /// Tests every ring of this polygon against every ring of extrnalPolygon, outer rings and
        /// holes alike, and collects failures as above. With 1 outer ring plus 2 holes here and 1
        /// outer ring plus 3 holes there, that is 3 times 4 = 12 boundary checks. A null argument
        /// is treated as no intersection.
        /// </summary>
        public bool CheckOnIntersection(XElement geometryElement, XmlExtrnalPolygon extrnalPolygon, List<XmlError> listXmlErrors)
        {
            bool isOK = true;

            if (extrnalPolygon == null)
                return true;

            // When this outer ring is null, its checks are skipped, but this polygon's holes are
            // still checked below.
            if (_externalBoundary != null)
            {
                //check on intersection between external boundary and sourceExtrnalPolygon external boundary
                if ( extrnalPolygon.ExternalBoundary != null && ! _externalBoundary.CheckOnIntersection(geometryElement, extrnalPolygon.ExternalBoundary, listXmlErrors))
                    isOK = false;

                //check on intersection between external boundary and sourceExtrnalPolygon internal boundaries
                if (extrnalPolygon.ListInternalBoundaries != null)
                {
                    for (int index = 0; index < extrnalPolygon.ListInternalBoundaries.Count; index++)
                    {
                        if (!_externalBoundary.CheckOnIntersection(geometryElement, extrnalPolygon.ListInternalBoundaries[index], listXmlErrors))
                            isOK = false;
                    }
                }
            }

            if (_listInternalBoundaries	!= null)
			{
				for (int index = 0; index < _listInternalBoundaries.Count; index++)
				{
                    //check on intersection between internal boundary and sourceExtrnalPolygon external boundary
                    if (extrnalPolygon.ExternalBoundary != null && ! _listInternalBoundaries[index].CheckOnIntersection(geometryElement, extrnalPolygon.ExternalBoundary, listXmlErrors))
                        isOK = false;

                    //check on intersection between internal boundary and sourceExtrnalPolygon internal boundaries
                    if (extrnalPolygon.ListInternalBoundaries != null)
                    {
                        for (int index1 = 0; index1 < extrnalPolygon.ListInternalBoundaries.Count; index1++)
                        {
                            if (!_listInternalBoundaries[index].CheckOnIntersection(geometryElement, extrnalPolygon.ListInternalBoundaries[index1], listXmlErrors))
                                isOK = false;
                        }
                    }
				}
			}
			return isOK;
        }

        //check, if testPoint is on the border of current polygon or inssice this polygon
        public bool IsInside(XmlPoint testPoint, ref bool isOnBorder)
        {
            // A point counts as inside only when the external ring's IsInside accepts it and no
            // hole contains it or has it on its border. A point on a hole border returns false
            // with isOnBorder set true, while a point on the outer border keeps whatever flag the
            // outer ring's IsInside set.
            bool isInside = false;
            isOnBorder = false;

            if (_externalBoundary != null)
            {
                //check point only if it is inside of the external boundary
                if (_externalBoundary.IsInside(testPoint, ref isOnBorder))
                {
                    isInside = true;

                    //need to check all internal polygons be inside external boundary of the soure polygon
                    if (ListInternalBoundaries != null)
                    {
                        for (int indexInternal = 0; indexInternal < ListInternalBoundaries.Count; indexInternal++)
                        {
                            bool isOnBordInternal = false;
                            // True when the hole's IsInside accepts the point, meaning the point
                            // falls in the hole and so outside the polygon's area.
                            bool isOutsideInternalBorder = ListInternalBoundaries[indexInternal].IsInside(testPoint, ref isOnBordInternal);
                            if (isOutsideInternalBorder || isOnBordInternal)
                            {
                                isInside = false;
                                // Both branches return false at once; they differ only in whether
                                // isOnBorder is forced to true.
                                if (!isOnBordInternal)
                                {
                                    return isInside;
                                }
                                else
                                {
                                    isOnBorder = true;
                                    return isInside;
                                }
                            }
                        }
                    }
                }
            }
            return isInside;
        }

		//test on "left" and "right" side, and check if on all differences their number is 0(all differences aree found), return false if not (indexes are">" or "<")
		public bool IsInside(XmlBoundary testBoundary, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
		{
			// The flags are reset first, so callers never see values from an earlier call. The
			// ring counts as inside when the external ring contains it and no hole intersects it;
			// holes can only make the answer stricter.
			bool isInside = false;
			isOnBorder = false;
			isSameBorder = false;
			isIntersectBorder = false;
            if ( _externalBoundary != null && testBoundary != null)
			{
				//check boundaty only if it is inside of the external boundary
				if (_externalBoundary.IsInside(testBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder))
				{
					isInside = true;
					//need to check all internal polygons be outside (be not intersect with) external boundary of the soure polygon (they can be the same)
					if (ListInternalBoundaries != null && ListInternalBoundaries.Count > 0)
					{
						//set isSameBorder = false, because testBoundary is inside internal boundary of this polygon
						isSameBorder = false;
						// With any hole present, the polygon no longer has the same shape as its
						// outer ring, which is why isSameBorder was cleared just above. Each
						// hole's IsIntersect can then set isOnBorder or isIntersectBorder, and the
						// first intersecting hole ends the scan with false, so later holes are not
						// checked.
						for (int indexInternal = 0; indexInternal < ListInternalBoundaries.Count; indexInternal++)
						{
							bool isInSideOnBorder = false;
                            bool isInSideSameBorder = false;
                            bool isInSideIntersectBorder = false;
							bool isIntersect = ListInternalBoundaries[indexInternal].IsIntersect(testBoundary, ref isInSideOnBorder, ref isInSideSameBorder, ref isInSideIntersectBorder);
							if (isInSideIntersectBorder)
							{
                                //if it is intersect don't return
								isIntersectBorder = true;
							}
							if (isInSideOnBorder)
							{
                                //if it is intersect don't return
								isOnBorder = true;
							}
							if (isIntersect)
							{
								isInside = false;
								break;
							}
						}
					}
				}
			}
			return isInside;
		}
		/// <summary>
		/// Extends the ring test to a test polygon that has its own holes. Its outer ring must lie
		/// in this outer ring, and each hole of this polygon must either lie within some hole of
		/// the test polygon, where it removes nothing from the test area, or not intersect the test
		/// outer ring at all. Both sides need a non-null outer ring, otherwise the result is false.
		/// </summary>
		public bool IsInside(XmlExtrnalPolygon testPolygon, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
		{
			bool isInside = false;
			isOnBorder = false;
			isSameBorder = false;
            isIntersectBorder = false;
            if ( _externalBoundary != null && testPolygon != null && testPolygon._externalBoundary != null)
			{
				//check boundaty only if it is inside of the external boundary
				if (_externalBoundary.IsInside(testPolygon._externalBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder))
				{
					isInside = true;
                    //need to check all internal polygons be outside (be not intersect with) external boundary of the soure polygon (they can be the same)
                    if (ListInternalBoundaries != null && ListInternalBoundaries.Count > 0)
                    {
                        if (testPolygon.ListInternalBoundaries != null && testPolygon.ListInternalBoundaries.Count > 0)
                        {
                            // For each hole of this polygon, look for a test hole that contains
                            // it; here X.IsInside(Y) asks whether Y lies in X, as with the outer
                            // rings above.
                            for (int indexInternal = 0; indexInternal < ListInternalBoundaries.Count; indexInternal++)
                            {
                                bool isInSideOnBorder = false;
                                bool isInSideSameBorder = false;
                                bool isInSideIntersectBorder = false;
                                // Declared outside the loop so that the check after it can tell
                                // whether the loop found a matching test hole and stopped early.
                                int indexTestInternal = 0;
                                for (indexTestInternal = 0; indexTestInternal < testPolygon.ListInternalBoundaries.Count; indexTestInternal++)
                                {
                                    isInSideOnBorder = false;
                                    isInSideSameBorder = false;
                                    isInSideIntersectBorder = false;
                                    if (testPolygon.ListInternalBoundaries[indexTestInternal].IsInside(ListInternalBoundaries[indexInternal], ref isInSideOnBorder, ref isInSideSameBorder, ref isInSideIntersectBorder))
                                    {
                                        break;
                                    }
                                }
                                // A containing test hole was found, and the flags from that
                                // iteration decide the outcome: a hole equal to the test hole
                                // keeps isSameBorder from the outer-ring test, while a hole
                                // strictly inside it clears isSameBorder.
                                if (indexTestInternal < testPolygon.ListInternalBoundaries.Count)
                                {
                                    //internal boundary in external boundary
                                    //if it is inside not the same, then return with false isSameBorder
                                    if (!isInSideSameBorder)
                                    {
                                        //set isSameBorder = false, because testBoundary is not the same as internal boundary of this polygon
                                        isSameBorder = false;
                                    }
                                    if (isInSideOnBorder)
                                    {
                                        isOnBorder = true;
                                    }
                                }
                                else
                                {
                                    //set isSameBorder = false, because testBoundary is inside internal boundary of this polygon
                                    isSameBorder = false;

                                    //check for external boundary
                                    isInSideOnBorder = false;
                                    isInSideSameBorder = false;
                                    isInSideIntersectBorder = false;
                                    // The hole lies in no test hole, so it must not cut into the
                                    // test outer ring, the same rule that the ring overload
                                    // applies.
                                    bool isIntersect = ListInternalBoundaries[indexInternal].IsIntersect(testPolygon._externalBoundary, ref isInSideOnBorder, ref isInSideSameBorder, ref isInSideIntersectBorder);
                                    if (isInSideIntersectBorder)
                                    {
                                        //if it is intersect don't return
                                        isIntersectBorder = true;
                                    }
                                    if (isInSideOnBorder)
                                    {
                                        //if it is intersect don't return
                                        isOnBorder = true;
                                    }
                                    if (isIntersect)
                                    {
                                        isInside = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //set isSameBorder = false, because no one internal boundary in the testPolygon
                            isSameBorder = false;

                            // The test polygon has no holes, so each hole of this polygon is
                            // checked only against the test outer ring, as in the ring overload.
                            for (int indexInternal = 0; indexInternal < ListInternalBoundaries.Count; indexInternal++)
                            {
                                bool isInSideOnBorder = false;
                                bool isInSideSameBorder = false;
                                bool isInSideIntersectBorder = false;
                                bool isIntersect = ListInternalBoundaries[indexInternal].IsIntersect(testPolygon._externalBoundary, ref isInSideOnBorder, ref isInSideSameBorder, ref isInSideIntersectBorder);
                                if (isInSideIntersectBorder)
                                {
                                    //if it is intersect don't return
                                    isIntersectBorder = true;
                                }
                                if (isInSideOnBorder)
                                {
                                    //if it is intersect don't return
                                    isOnBorder = true;
                                }
                                if (isIntersect)
                                {
                                    isInside = false;
                                    break;
                                }
                            }
                        }
                    }
                }
			}
			return isInside;
		}

        /// <summary>
        /// Treats containment as intersection and adds the crossing case: if IsInside reports a
        /// crossing border, the answer is true even when IsInside itself returns false. The result
        /// is false only when IsInside is false and isIntersectBorder stays false.
        /// </summary>
        public bool IsIntersect(XmlBoundary testBoundary, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
        {
            bool isIntersect = IsInside(testBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
            if (isIntersectBorder) 
                return true;
            return isIntersect;
        }
        /// <summary>
        /// Same rule for a whole test polygon, using the polygon overload of IsInside.
        /// </summary>
        public bool IsIntersect(XmlExtrnalPolygon testPolygon, ref bool isOnBorder, ref bool isSameBorder, ref bool isIntersectBorder)
        {
            bool isIntersect = IsInside(testPolygon, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
            if (isIntersectBorder) 
                return true;
            return isIntersect;
        }

        /// <summary>
        /// Merges sourceExtrnalPolygon into this polygon in place and returns true when a merge was
        /// applied. A source outer ring with fewer than 3 points, a disjoint source, or a failed
        /// XmlBoundary.Union leaves this polygon untouched and returns false. If this polygon's own
        /// outer ring is missing or has fewer than 3 points, it is replaced by a copy of the
        /// source.
        /// </summary>
        public bool Union(XmlExtrnalPolygon sourceExtrnalPolygon)
        {
            bool ret = false;
            //сhecking of the source external polygon
            if (sourceExtrnalPolygon != null && sourceExtrnalPolygon.ExternalBoundary != null && sourceExtrnalPolygon.ExternalBoundary.PointsCount > 2)
            {
                //сhecking of the external polygon
                if (_externalBoundary != null && _externalBoundary.PointsCount > 2)
                {
                    bool isOnBorder = false;
                    bool isSameBorder = false;
                    bool isIntersectBorder = false;
                    // One intersection test chooses the case: identical outer rings, overlapping
                    // or touching rings, or disjoint rings, which fall through and return false.
                    bool isIntersect = _externalBoundary.IsIntersect(sourceExtrnalPolygon.ExternalBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
                    //external boundaries are the same
                    if (isSameBorder)
                    {
                        //internal parts must be united
                        List<XmlBoundary> listInternalBoudaries = new List<XmlBoundary>(); 
                        // With identical outer rings, an area stays a hole only if it is a hole in
                        // both polygons, so the new holes are the pairwise intersections of the
                        // two hole lists; if either side has no holes, the result has none.
                        // Example: holes A and B here and hole C there leave the parts where A
                        // meets C and where B meets C.
                        if (_listInternalBoundaries != null && _listInternalBoundaries.Count > 0 &&
                            sourceExtrnalPolygon._listInternalBoundaries != null && sourceExtrnalPolygon._listInternalBoundaries.Count > 0)
                        {
                            for (int indexInternal = 0; indexInternal < _listInternalBoundaries.Count; indexInternal++)
                            {
                                for (int indexSourceInternal = 0; indexSourceInternal < sourceExtrnalPolygon._listInternalBoundaries.Count; indexSourceInternal++)
                                {
                                    List<XmlBoundary> listIntersectBoudaries = null;
                                    _listInternalBoundaries[indexInternal].GetIntersect(sourceExtrnalPolygon._listInternalBoundaries[indexSourceInternal], ref listIntersectBoudaries);
                                    if (listIntersectBoudaries != null && listIntersectBoudaries.Count > 0)
                                    {
                                        //add only intersect boundaries
                                        listInternalBoudaries.AddRange(listIntersectBoudaries);
                                    }
                                }
                            }
                        }
                        if (listInternalBoudaries.Count > 0)
                        {
                            // The list is replaced by a new object, while the empty case below
                            // clears the existing list in place; a caller holding the old
                            // ListInternalBoundaries sees the change only in the second case.
                            _listInternalBoundaries = listInternalBoudaries;
                        }
                        else if (_listInternalBoundaries != null)
                        {
                            _listInternalBoundaries.Clear();
                        }
                        ret = true;
                    }
                    else if (isIntersect || isOnBorder)
                    {
                        //create new external polygon by union of the source and target external polygons
                        XmlBoundary newExternalBoundary = new XmlBoundary();
                        List<XmlBoundary> listInternalBoudaries = new List<XmlBoundary>(); 
                        // XmlBoundary.Union fills in the merged outer ring and may return extra
                        // rings, which become holes; a merged ring with fewer than 3 points
                        // rejects the merge and leaves everything unchanged.
                        if (_externalBoundary.Union(sourceExtrnalPolygon.ExternalBoundary, ref newExternalBoundary, ref listInternalBoudaries) && newExternalBoundary != null && newExternalBoundary.PointsCount > 2)
                        {
                            XmlBoundary originalExternalBoundary = new XmlBoundary(_externalBoundary);
                            // Init rewrites the same XmlBoundary object that ExternalBoundary
                            // hands out, so anyone holding that object sees the merged ring.
                            _externalBoundary.Init(newExternalBoundary);

                            //add all unioned internal parts
                            List<XmlBoundary> listAllIntersectInternal = new List<XmlBoundary>();
                            if (listInternalBoudaries != null && listInternalBoudaries.Count > 0)
                            {
                                listAllIntersectInternal.AddRange(listInternalBoudaries);
                            }

                            //internal parts must be added
                            if (_listInternalBoundaries != null && _listInternalBoundaries.Count > 0)
                            {
                                //add all not intersected with new external boundary internal parts
                                //calculate all intersected parts for each	internal boundary
                                for (int indexInternal = 0; indexInternal < _listInternalBoundaries.Count; indexInternal++)
                                {
                                    // This polygon's holes are compared with the unchanged source
                                    // outer ring; the ref flags are reused as scratch values,
                                    // because their earlier values are no longer needed.
                                    isIntersect = _listInternalBoundaries[indexInternal].IsIntersect(sourceExtrnalPolygon.ExternalBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
                                    // A hole that misses the source outer ring is kept unchanged,
                                    // as the same object.
                                    if (!isIntersect)
                                    {
                                        //add boundary, not intersected with external boundary by this moment
                                        listAllIntersectInternal.Add(_listInternalBoundaries[indexInternal]);
                                    }
                                    else
                                    {
                                        //find difference and add it
                                        List<XmlBoundary> listInternalDifInclude = null;
                                        List<XmlBoundary> listInternalDifExternal = null;
                                        // The hole is split into the part outside the source outer
                                        // ring, which is still a hole after the merge, and the
                                        // part inside it, which stays a hole only where it
                                        // overlaps a source hole, because the source area fills
                                        // the rest.
                                        _listInternalBoundaries[indexInternal].GetDifference(sourceExtrnalPolygon.ExternalBoundary, ref listInternalDifInclude, ref listInternalDifExternal);
                                        //add difference only included in the sourcePolygon external boundary
                                        if (listInternalDifExternal != null && listInternalDifExternal.Count > 0)
                                        {
                                            listAllIntersectInternal.AddRange(listInternalDifExternal);
                                        }
                                        //continue intersection of the  difference included in the sourcePolygon external boundary with sourcePolygon internal boundary
                                        if (listInternalDifInclude != null && listInternalDifInclude.Count > 0)
                                        {
                                            for (int indexDif = 0; indexDif < listInternalDifInclude.Count; indexDif++)
                                            {
                                                if (sourceExtrnalPolygon._listInternalBoundaries != null && sourceExtrnalPolygon._listInternalBoundaries.Count > 0)
                                                {
                                                    for (int indexSourceInternal = 0; indexSourceInternal < sourceExtrnalPolygon._listInternalBoundaries.Count; indexSourceInternal++)
                                                    {
                                                        List<XmlBoundary> listIntersectBoudaries = null;
                                                        listInternalDifInclude[indexDif].GetIntersect(sourceExtrnalPolygon._listInternalBoundaries[indexSourceInternal], ref listIntersectBoudaries);
                                                        if (listIntersectBoudaries != null && listIntersectBoudaries.Count > 0)
                                                        {
                                                            //add only intersect boundaries
                                                            listAllIntersectInternal.AddRange(listIntersectBoudaries);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            
                            //add all not intersected with new external boundary internal parts
                            //calculate all intersected parts for each	internal boundary
                            if (sourceExtrnalPolygon._listInternalBoundaries != null && sourceExtrnalPolygon._listInternalBoundaries.Count > 0)
                            {
                                for (int indexSourceInternal = 0; indexSourceInternal < sourceExtrnalPolygon._listInternalBoundaries.Count; indexSourceInternal++)
                                {
                                    // _externalBoundary has already been replaced by the merged
                                    // border here, so source holes are compared against the copy
                                    // of the original border saved before the merge.
                                    isIntersect = sourceExtrnalPolygon._listInternalBoundaries[indexSourceInternal].IsIntersect(originalExternalBoundary, ref isOnBorder, ref isSameBorder, ref isIntersectBorder);
                                    if (!isIntersect)
                                    {
                                        //add boundary, not intersected with external boundary by this moment
                                        listAllIntersectInternal.Add(sourceExtrnalPolygon._listInternalBoundaries[indexSourceInternal]);
                                    }
                                    else
                                    {
                                        //find difference and add it
                                        List<XmlBoundary> listInternalDifInclude = null;
                                        List<XmlBoundary> listInternalDifExternal = null;
                                        // This mirrors the pass over this polygon's holes: the
                                        // outside part is kept, and the inside part survives only
                                        // where it overlaps one of this polygon's holes. Those
                                        // holes are read from _listInternalBoundaries, which has
                                        // not been replaced yet.
                                        sourceExtrnalPolygon._listInternalBoundaries[indexSourceInternal].GetDifference(originalExternalBoundary, ref listInternalDifInclude, ref listInternalDifExternal);
                                        //add difference only included in the polygon external boundary
                                        if (listInternalDifExternal != null && listInternalDifExternal.Count > 0)
                                        {
                                            listAllIntersectInternal.AddRange(listInternalDifExternal);
                                        }
                                        //continue intersection of the difference included in the polygon external boundary with polygon internal boundary
                                        if (listInternalDifInclude != null && listInternalDifInclude.Count > 0 && _listInternalBoundaries != null && _listInternalBoundaries.Count > 0)
                                        {
                                            for (int indexDif = 0; indexDif < listInternalDifInclude.Count; indexDif++)
                                            {
                                                    for (int indexInternal = 0; indexInternal < _listInternalBoundaries.Count; indexInternal++)
                                                    {
                                                        List<XmlBoundary> listIntersectBoudaries = null;
                                                        listInternalDifInclude[indexDif].GetIntersect(_listInternalBoundaries[indexInternal], ref listIntersectBoudaries);
                                                        if (listIntersectBoudaries != null && listIntersectBoudaries.Count > 0)
                                                        {
                                                            //add only intersect boundaries
                                                            listAllIntersectInternal.AddRange(listIntersectBoudaries);
                                                        }
                                                    }
                                            }
                                        }
                                    }
                                }
                            }

                            //move all intersected boundaries to internal boundaries
                            if (listAllIntersectInternal.Count > 0)
                            {
                                // The rebuilt list replaces the old holes only at this point,
                                // after both passes have read the original lists.
                                _listInternalBoundaries = listAllIntersectInternal;
                            }
                            else if (_listInternalBoundaries != null)
                            {
                                _listInternalBoundaries.Clear();
                            }
                            ret = true;
                        }
                    }
                }
                else
                {
                    //copy all from sourceExtrnalPolygon
                    Init(sourceExtrnalPolygon);
                    // Reached when this outer ring is null or has fewer than 3 points; Init above
                    // has copied the source, holes included.
                    ret = true;
                }
            }
            return ret;
        }

        //return GeoPolygon, geometry package
        public Geometries.GeoPolygon GetGeoPolygon()
        {
            // The result is null when the outer ring or its point list is missing; otherwise each
            // non-null hole is converted to a GeoPolygon and passed to AddHole on the outer ring's
            // GeoPolygon, and null holes are skipped.
            Geometries.GeoPolygon polygon = null;
            if ( _externalBoundary != null && _externalBoundary.ListPoints != null)
            {
                polygon = _externalBoundary.GetGeoPolygon();
                if (_listInternalBoundaries != null)
                {
                    for (int indexInternal = 0; indexInternal < _listInternalBoundaries.Count; indexInternal++)
                    {
                        if (_listInternalBoundaries[indexInternal] != null)
                        {
                            Geometries.GeoPolygon holePolygon = _listInternalBoundaries[indexInternal].GetGeoPolygon();
                            polygon.AddHole(holePolygon);
                        }
                    }
                }
               
            }
            return polygon;
        }
		#endregion
	}
}
