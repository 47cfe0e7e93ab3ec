/*
 * Serves as the XML root of the cadastral exchange document and answers questions about its
 * contents. Points from InfoPart.MetricInfo.PointInfo are copied into two cached lists,
 * transformed and untransformed, guarded by the IsListAllPointsChenged flag; the lookup and bounds
 * methods read those caches. Cadastral identifiers come from the zone, quarter and parcel records.
 * The coordinate-system element is mapped to a library enum, and GetProjection combines that type
 * with a zone number taken from the millions part of the first point's X. CheckBeforeConversion
 * runs CheckProjection, which writes findings into a ListError and reports whether the document
 * can be processed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    /// <summary>
    /// XmlSerializer maps this class to the UkrainianCadastralExchangeFile document element.
    /// </summary>
    [XmlRoot("UkrainianCadastralExchangeFile")]
    public class UkrainianCadastralExchangeFile : BaseXmlExhangeClass, IRootXmlExhangeClass
    {
        ~UkrainianCadastralExchangeFile()
        {
        }
        /// <summary>
        /// Held only in memory; XmlIgnore keeps it out of reading and writing.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// Dirty flag for the two point caches. While it is true, GetListAllPoints and
        /// GetListAllPointsWithoutTransform rebuild both lists on the next call, which then clears
        /// the flag. It starts true, so the first call always builds. Code that changes
        /// InfoPart.MetricInfo.PointInfo must set it back to true, or the caches keep returning the
        /// old points.
        /// </summary>
        [XmlIgnore]
        public bool IsListAllPointsChenged = true;
        private InfoPart _infoPart;
        [XmlElement("AdditionalPart")]
        public AdditionalPart AdditionalPart
        {
            get { return _additionalPart; }
            set { _additionalPart = value; }
        }
        /// <summary>
        /// Each query method in this class checks this for null first and then returns an empty or
        /// default result instead of throwing.
        /// </summary>
        [XmlElement("InfoPart")]
        public InfoPart InfoPart
        {
            get { return _infoPart; }
            set { _infoPart = value; }
        }

        private AdditionalPart _additionalPart;

        /// <summary>
        /// Cache of transformed points, filled together with listAllPointsWithoutTransform by
        /// GetListAllPoints.
        /// </summary>
        private List<XmlPoint> listAllPoints;
        /// <summary>
        /// Rebuilds both caches when they are empty or flagged, then returns the cached list
        /// itself, so changes a caller makes to it alter the cache. When InfoPart, MetricInfo or
        /// PointInfo is missing, the result is an empty list, never null.
        /// </summary>
        public List<XmlPoint> GetListAllPoints()
        {
            if (listAllPoints == null || IsListAllPointsChenged)
            {
                // Both lists are recreated in the same pass, so index i in each comes from the
                // same Point: once through GetPoint and once through GetPointWithoutTransform.
                listAllPointsWithoutTransform = new List<XmlPoint>();
                listAllPoints = new List<XmlPoint>();
                if (this.InfoPart != null && this.InfoPart.MetricInfo != null  && this.InfoPart.MetricInfo.PointInfo != null)
                {
                    List<Point> list = this.InfoPart.MetricInfo.PointInfo;
                    for (int i = 0; i < list.Count; i++)
                    {
                        listAllPoints.Add(list[i].GetPoint());
                        listAllPointsWithoutTransform.Add(list[i].GetPointWithoutTransform());
                    }
                }
                // Cleared only after both lists are filled; later calls return the caches until
                // the flag is set again.
                IsListAllPointsChenged = false;
            }
            return listAllPoints;
        }

        /// <summary>
        /// Linear scan of the transformed cache. With duplicate Ids the first match wins, and null
        /// means no point has that Id.
        /// </summary>
        public XmlPoint GetPointById(int id)
        {
            List<XmlPoint> list = GetListAllPoints();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Id == id)
                    {
                        return list[i];
                    }
                }
            }
            return null;
        }

        private List<XmlPoint> listAllPointsWithoutTransform;
        /// <summary>
        /// Has no rebuild logic of its own. It calls GetListAllPoints, which fills this list as a
        /// side effect, so either getter refreshes both caches.
        /// </summary>
        public List<XmlPoint> GetListAllPointsWithoutTransform()
        {
            if (listAllPointsWithoutTransform == null || IsListAllPointsChenged)
            {
                GetListAllPoints();
            }
            return listAllPointsWithoutTransform;
        }

        /// <summary>
        /// Same scan as GetPointById, but over the untransformed cache.
        /// </summary>
        public XmlPoint GetPointByIdWithoutTransform(int id)
        {
            List<XmlPoint> list = GetListAllPointsWithoutTransform();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Id == id)
                    {
                        return list[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads only the first CadastralZoneInfo entry. The result is an empty string when
        /// InfoPart or that entry is missing, but can be null when the entry's KOATUU is null.
        /// </summary>
        public string GetKOATUU()
        {
            string str = "";
            if (this.InfoPart != null && this.InfoPart.CadastralZoneInfo != null && 
                this.InfoPart.CadastralZoneInfo.Count > 0 && this.InfoPart.CadastralZoneInfo[0] != null)
            {
                str = this.InfoPart.CadastralZoneInfo[0].KOATUU;
            }
            return str;
        }

        /// <summary>
        /// Same rule as GetKOATUU: first zone only, an empty string when it is absent, and the
        /// stored value, possibly null, otherwise.
        /// </summary>
        public string GetCadastralZoneNumber()
        {
            string str = "";
            if (this.InfoPart != null && this.InfoPart.CadastralZoneInfo != null &&
                this.InfoPart.CadastralZoneInfo.Count > 0 && this.InfoPart.CadastralZoneInfo[0] != null)
            {
                str = this.InfoPart.CadastralZoneInfo[0].CadastralZoneNumber;
            }
            return str;
        }

        /// <summary>
        /// Takes the first quarter of the first zone; a missing or empty level anywhere along that
        /// path gives an empty string.
        /// </summary>
        public string GetCadastralQuarterNumber()
        {
            string str = "";
            if (this.InfoPart != null && this.InfoPart.CadastralZoneInfo != null &&
                this.InfoPart.CadastralZoneInfo.Count > 0 && this.InfoPart.CadastralZoneInfo[0] != null &&
                this.InfoPart.CadastralZoneInfo[0].CadastralQuarters != null&&
                this.InfoPart.CadastralZoneInfo[0].CadastralQuarters.Count > 0 &&
                this.InfoPart.CadastralZoneInfo[0].CadastralQuarters[0] != null)
            {
                str = this.InfoPart.CadastralZoneInfo[0].CadastralQuarters[0].CadastralQuarterNumber;
            }
            return str;
        }

        /// <summary>
        /// Walks every zone, quarter and parcel and joins their numbers with colons. An entry is
        /// produced only when the KOATUU has 10 characters, the zone number 2, the quarter number 3
        /// and the ParcelID 4. Only lengths are checked, not content, and anything else is skipped
        /// without a message. For example, KOATUU "1234567890", zone "01", quarter "002" and parcel
        /// "0003" give "1234567890:01:002:0003". The result is empty, not null, when nothing
        /// qualifies.
        /// </summary>
        public List<string> GetListCadastralNumbers()
        {
            List<string> list = new List<string>();
            if (this.InfoPart != null && this.InfoPart.CadastralZoneInfo != null &&
                this.InfoPart.CadastralZoneInfo.Count > 0)
            {
                for (int i = 0; i < this.InfoPart.CadastralZoneInfo.Count; i++)
                {
                    CadastralZoneInfo zone = this.InfoPart.CadastralZoneInfo[i];
                    if (zone != null)
                    {
                        string koatuu = zone.KOATUU;
                        string zoneNumber = zone.CadastralZoneNumber;
                        // A zone that fails these checks drops all of its quarters and parcels;
                        // for example, a zone number "1" skips the whole zone.
                        if (koatuu!= null && koatuu.Length == 10 &&
                            zoneNumber != null && zoneNumber.Length == 2 &&
                            zone.CadastralQuarters != null &&
                            zone.CadastralQuarters.Count > 0)
                        {
                            for (int j = 0; j < zone.CadastralQuarters.Count; j++)
                            {
                                CadastralQuarterInfo quarter = zone.CadastralQuarters[j];
                                if (quarter != null)
                                {
                                    string quarterNumber = quarter.CadastralQuarterNumber;
                                    if (quarterNumber != null && quarterNumber.Length == 3 && 
                                        quarter.Parcels != null && quarter.Parcels.Count > 0)
                                    {
                                       for (int k = 0; k < quarter.Parcels.Count; k++)
                                       {
                                           ParcelInfo parcel = quarter.Parcels[k];
                                           // The parcel number comes from
                                           // ParcelMetricInfo.ParcelID, so a parcel without metric
                                           // info is skipped.
                                           if (parcel != null && parcel.ParcelMetricInfo != null)
                                           {
                                               string parcelNumber = parcel.ParcelMetricInfo.ParcelID;
                                               if (parcelNumber != null && parcelNumber.Length == 4)
                                               {
                                                   list.Add(koatuu + ":" + zoneNumber + ":" + quarterNumber + ":" + parcelNumber);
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
            return list;
        }

        /// <summary>
        /// Computes the bounding box of the transformed point cache after passing each point
        /// through CoordinateTransformation.Transfor with the projection from GetProjection. With
        /// no points, the four ref values are returned unchanged; otherwise their incoming values
        /// are ignored.
        /// </summary>
        public void GetMinMaxCoordinate(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            List<XmlPoint> list = GetListAllPoints();
            if (list != null)
            {
                // Computed once for the whole loop, so every point is converted with the
                // projection derived from the first point.
                DataProjection projection = GetProjection();
                for (int i = 0; i < list.Count; i++)
                {
                    double x = list[i].X;
                    double y = list[i].Y;
                    double newX = 0.0;
                    double newY = 0.0;
                    // Bounds are compared in the output of this call, not in the stored
                    // coordinates.
                    CoordinateTransformation.Transfor(x, y, null, ref newX, ref newY, projection);
                    x = newX;
                    y = newY;
                    // The first point seeds all four bounds. For example, transformed points (2,
                    // 5) and (4, 1) give minX 2, minY 1, maxX 4 and maxY 5.
                    if (i == 0)
                    {
                        minX = x;
                        minY = y;
                        maxX = x;
                        maxY = y;
                    }
                    else
                    {
                        if (minX > x)
                        {
                            minX = x;
                        }
                        if (minY > y)
                        {
                            minY = y;
                        }
                        if (maxX < x)
                        {
                            maxX = x;
                        }
                        if (maxY < y)
                        {
                            maxY = y;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the XML coordinate system element to the library enum and also returns
        /// CoordinateSystemParam through projParam. The result is None, and projParam is left
        /// untouched, when there are no points or no coordinate system.
        /// </summary>
        public RALTAZO.DataProcessing.CoordinateSystemType GetCoordinateSystemType(ref string projParam)
        {
            RALTAZO.DataProcessing.CoordinateSystemType retType = RALTAZO.DataProcessing.CoordinateSystemType.None;
            if (this.InfoPart != null && this.InfoPart.MetricInfo != null && this.InfoPart.MetricInfo.PointInfo != null && 
                this.InfoPart.MetricInfo.PointInfo.Count > 0 && this.InfoPart.MetricInfo.CoordinateSystem != null)
            {
                projParam = this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemParam;
                // SC63 starts as the plain SC63 value, and each region check refines it. When
                // RegionXCPT is none of the four region types, the result stays plain SC63, which
                // CheckProjection reports as a wrong region.
                if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemSC63)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.SC63;
                    if (((CoordinateSystemSC63)this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType).RegionXCPT is RegionX)
                    {
                        retType = RALTAZO.DataProcessing.CoordinateSystemType.SC63_X;
                    }
                    if (((CoordinateSystemSC63)this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType).RegionXCPT is RegionC)
                    {
                        retType = RALTAZO.DataProcessing.CoordinateSystemType.SC63_C;
                    }
                    if (((CoordinateSystemSC63)this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType).RegionXCPT is RegionP)
                    {
                        retType = RALTAZO.DataProcessing.CoordinateSystemType.SC63_P;
                    }
                    if (((CoordinateSystemSC63)this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType).RegionXCPT is RegionT)
                    {
                        retType = RALTAZO.DataProcessing.CoordinateSystemType.SC63_T;
                    }
                }
                else if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemSC42)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.SC42;
                }
                else if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemSC42_3)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.SC42_3;
                }
                else if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemLocal)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.Local;
                }
                else if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemUSC2000)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.USC2000;
                }
                else if (this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemWGS84)
                {
                    retType = RALTAZO.DataProcessing.CoordinateSystemType.WGS84;
                }
            }
            // A coordinate-system type not matched above leaves None, even though projParam has
            // already been set from CoordinateSystemParam.
            return retType;
        }

        /// <summary>
        /// Derives the zone from the untransformed X of the first point as its whole millions: X
        /// 4312345.6 gives 4. X at or below 1000000, a missing first point or no points give -1. No
        /// upper bound is applied, so X 7100000 gives 7.
        /// </summary>
        public int GetProjectionZoneNumber()
        {
            int projectionZoneNumber = -1;
            if (this.InfoPart != null && this.InfoPart.MetricInfo != null && this.InfoPart.MetricInfo.PointInfo != null
                && this.InfoPart.MetricInfo.PointInfo.Count > 0)
            {
                Point point = this.InfoPart.MetricInfo.PointInfo[0];
                if (point != null)
                {
                    XmlPoint onePoint = point.GetPointWithoutTransform();
                    if (onePoint != null)
                    {
                        double x = onePoint.X;
                        if (x > 1000000)
                        {
                            projectionZoneNumber = (int)(x / 1000000);
                        }
                    }
                }
            }
            return projectionZoneNumber;
        }
        /// <summary>
        /// Builds a DataProjection from GetCoordinateSystemType and the first point. It returns
        /// null only when the type is None, there are no points or the first point is null. Every
        /// other case yields an object, whose ZoneNumber may still be -1 or outside 1 to 6.
        /// </summary>
        public DataProjection GetProjection()
        {
            string projParam = "";
            DataProjection retProjection = null;
            RALTAZO.DataProcessing.CoordinateSystemType csType = GetCoordinateSystemType(ref projParam);
            if (csType != RALTAZO.DataProcessing.CoordinateSystemType.None && this.InfoPart != null && 
                this.InfoPart.MetricInfo != null && this.InfoPart.MetricInfo.PointInfo != null &&
                this.InfoPart.MetricInfo.PointInfo.Count > 0)
            {
                Point point = this.InfoPart.MetricInfo.PointInfo[0];
                if (point != null)
                {
                    int projectionZoneNumber = -1;
                    // For any SC63 region, an X-derived zone from 1 to 6 returns at once. A zone
                    // outside that range falls through and, since no later branch matches these
                    // types, is stored as is, for example -1 or 7.
                    if (csType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_X || csType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_C ||
                        csType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_P || csType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_T)
                    {
                        projectionZoneNumber = GetProjectionZoneNumber();
                        if (projectionZoneNumber >= 1 && projectionZoneNumber <= 6)
                        {
                            retProjection = new DataProjection();
                            retProjection.ZoneNumber = projectionZoneNumber;
                            retProjection.CoordinateSystemType = csType;
                            return retProjection;
                        }
                    }

                    // SC42_3 takes its zone from projParam, not from the coordinates: "27" gives
                    // 9. Text that Convert.ToInt32 cannot parse throws, is caught and leaves -1,
                    // and like any unlisted value it falls to the default of 10.
                    if (csType == RALTAZO.DataProcessing.CoordinateSystemType.SC42_3)
                    {
                        int central_meridian = -1;
                        try
                        {
                            central_meridian = Convert.ToInt32(projParam);
                        }
                        catch
                        {
                        }
                        switch (central_meridian)
                        {
                            case 21:
                                projectionZoneNumber = 7;
                                break;
                            case 24:
                                projectionZoneNumber = 8;
                                break;
                            case 27:
                                projectionZoneNumber = 9;
                                break;
                            case 30:
                                projectionZoneNumber = 10;
                                break;
                            case 33:
                                projectionZoneNumber = 11;
                                break;
                            case 36:
                                projectionZoneNumber = 12;
                                break;
                            case 39:
                                projectionZoneNumber = 13;
                                break;
                            default:
                                projectionZoneNumber = 10;
                                break;
                        }
                    }
                    if (csType == RALTAZO.DataProcessing.CoordinateSystemType.SC42)
                    {
                        // SC42 uses the X-derived zone with no range check, so the zone can be -1.
                        projectionZoneNumber = GetProjectionZoneNumber();
                    }
                    if (csType == RALTAZO.DataProcessing.CoordinateSystemType.Local)
                    {
                        // A local system is stored with zone 0.
                        projectionZoneNumber = 0;
                    }
                    // csType was already checked against None above, so this branch cannot run.
                    if (csType == RALTAZO.DataProcessing.CoordinateSystemType.None)
                    {
                        csType = RALTAZO.DataProcessing.CoordinateSystemType.Local;
                        projectionZoneNumber = 0;
                    }
                    // Reached by SC42, SC42_3, Local, plain SC63, USC2000, WGS84, and SC63 regions
                    // with an out-of-range zone. Plain SC63, USC2000 and WGS84 keep the initial
                    // -1.
                    retProjection = new DataProjection();
                    retProjection.ZoneNumber = projectionZoneNumber;
                    retProjection.CoordinateSystemType = csType;
                }
            }
            return retProjection;
        }

        /// <summary>
        /// Checks whether every point of an SC63 document, in any region, lies in one zone from 1
        /// to 6, using the same millions rule as GetProjectionZoneNumber. Null points are skipped.
        /// The first point with X at or below 1000000, or in a different zone, returns false.
        /// Documents that are not SC63 or have no points return true, while an SC63 document whose
        /// points are all null returns false because the zone stays -1.
        /// </summary>
        public bool IsOneProjection()
        {
            bool isOneCurrProjection = true;
            if (this.InfoPart != null && this.InfoPart.MetricInfo != null && this.InfoPart.MetricInfo.PointInfo != null && 
                this.InfoPart.MetricInfo.PointInfo.Count > 0 && this.InfoPart.MetricInfo.CoordinateSystem != null &&
                this.InfoPart.MetricInfo.CoordinateSystem.CoordinateSystemType is CoordinateSystemSC63)
            {
                int zoneNumber = -1;
                for (int i = 0; i < this.InfoPart.MetricInfo.PointInfo.Count; i++)
                {
                    Point point = this.InfoPart.MetricInfo.PointInfo[i];
                    if (point != null)
                    {
                        XmlPoint onePoint = point.GetPointWithoutTransform();
                        if (onePoint != null)
                        {
                            double x = onePoint.X;
                            if (x > 1000000)
                            {
                                if (zoneNumber == -1)
                                {
                                    zoneNumber = (int)(x / 1000000);
                                }
                                // Example: X 4100000 sets zone 4; a later X 5200000 gives 5 and
                                // returns false.
                                if (zoneNumber != (int)(x / 1000000))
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
                }
                if (zoneNumber >= 1 && zoneNumber <= 6)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return isOneCurrProjection;
        }

        /// <summary>
        /// Validates the coordinate system and adds findings to listError, creating the list if it
        /// is null. Only SC63 region X is accepted: its objects' points are checked zone by zone,
        /// and every other type gets one entry. definedCoordinateSystem is reset to true on entry
        /// and set to false for a local system or any error. checkReport receives the last Error
        /// message written and is left as passed in when there is none. The return value is true
        /// when no error was found.
        /// </summary>
        public bool CheckProjection(ref string checkReport, ref ListError listError, ref bool definedCoordinateSystem)
        {
            bool hasError = false;
            definedCoordinateSystem = true;
            if (listError == null)
            {
                listError = new ListError();
            }
            string projParam = "";
            RALTAZO.DataProcessing.CoordinateSystemType projType = this.GetCoordinateSystemType(ref projParam);
            if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_X)
            {
                System.Collections.Generic.List<IXmlGeometry> objects = GetListAllObjectsWithGeometryExceptPoints();
                if (objects != null)
                {
                    // projNumber holds the zone of the first object that had one; isNeedAddError
                    // limits the cross-object Info entry to one per call.
                    int projNumber = -1;
                    bool isNeedAddError = true;
                    for (int j = 0; j < objects.Count; j++)
                    {
                        System.Collections.Generic.List<XmlPoint> points = objects[j].GetListPointsOfObjectWithoutTransform();
                        if (points != null && points.Count > 0)
                        {
                            // Per object, the first point in zone 1 to 6 fixes projNumberObj. The
                            // first point that disagrees or has no valid zone adds one Error and
                            // ends the scan of that object. Later objects are still checked, so
                            // several errors can be added and checkReport keeps the last.
                            int projNumberObj = -1;
                            bool isNeedAddErrorObj = false;
                            for (int i = 0; i < points.Count; i++)
                            {
                                XmlPoint point = points[i];
                                string errorStr = "";
                                string errorDescriptionStr = "";
                                // A null point has no Id, so its message carries no node number.
                                string errorPreStr = "Вузол " + (point != null ? point.Id.ToString() : "") + ". ";
                                // Zone from X's whole millions, as in GetProjectionZoneNumber. X
                                // 3250000 gives 3; X 7100000 gives 7 and takes the out-of-range
                                // message; X 500000 or a negative X gives -1.
                                int projNumberByY = -1;
                                if (point != null && point.X > 1000000)
                                {
                                    projNumberByY = (int)(point.X / 1000000);
                                }
                                if (projNumberByY >= 1 && projNumberByY <= 6)
                                {
                                    if (projNumberObj == -1)
                                    {
                                        projNumberObj = projNumberByY;
                                    }
                                    else if (projNumberObj != projNumberByY)
                                    {
                                        isNeedAddErrorObj = true;
                                        errorStr = errorPreStr + "Невірні координати точок об'єкта. " + "Координати точок об'єкта визначають різні номери зони проекції СК63.";
                                        errorDescriptionStr = "Координата \"Y\" визначає номер зони проекції відмінний від визначеного попередньою точкою номеру зони.";
                                    }
                                }
                                else
                                {
                                    isNeedAddErrorObj = true;
                                    if (projNumberByY == -1)
                                    {
                                        errorStr = errorPreStr + "Невірні координати точки. Координата \"Y\" не визначає зону проекції СК63.";
                                        // A null point also lands here with -1 and, since it has
                                        // no X, gets the description for too few digits rather
                                        // than the negative one.
                                        if (point != null && point.X < 0.0)
                                        {
                                            errorDescriptionStr = "Координата \"Y\" від'ємна і тому не визначає зону проекції.";	
                                        }
                                        else
                                        {
                                            errorDescriptionStr = "Координата \"Y\" містить менше 7-ми знаків до крапки і тому не визначає зону проекції.";	
                                        }
                                    }
                                    else
                                    {
                                        errorStr = errorPreStr + "Невірні координати точки. Координата \"Y\" невірно визначає зону проекції СК63.";
                                        errorDescriptionStr = String.Format("Координата \"Y\" визначає {0}-й номер зони проекції СК63. Номер зони повинен бути в межах від 1-го до 6-ти.", projNumberByY);
                                    }
                                }
                                if (isNeedAddErrorObj)
                                {
                                    listError.AddError(new XmlError(ErrorType.Error, errorStr, errorDescriptionStr, ErrorCategory.CoordinateError));
                                    checkReport = errorStr;
                                    hasError = isNeedAddErrorObj;
                                    break;
                                }
                            }
                            // When the objects fall in different zones, that gives one Info
                            // entry for the whole file and does not count as an error. hasError is
                            // not changed here.
                            if (projNumberObj > 0)
                            {
                                // An object stopped by an error still passes on the zone that its
                                // earlier valid points set, so it takes part in this comparison.
                                if (projNumber == -1)
                                {
                                    projNumber = projNumberObj;
                                }
                                else if (projNumber != projNumberObj)
                                {
                                    if (isNeedAddError)
                                    {
                                        listError.AddError(new XmlError(ErrorType.Info, "Координати об'єктів належать до різних зон проекції СК63."));
                                        isNeedAddError = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // errorDescriptionStr stays empty for every type handled in this branch.
                string errorStr = "";
                string errorDescriptionStr = "";
                if (projType == RALTAZO.DataProcessing.CoordinateSystemType.None)
                {
                    errorStr = "Система координат не визначена.";
                    hasError = true;
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.Local)
                {
                    // A local system is not counted as an error, so the method returns true, but
                    // definedCoordinateSystem becomes false.
                    errorStr = "Визначена місцева система координат. Параметри переходу в СК63 не відомі.";
                    definedCoordinateSystem = false;
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63 || projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_C ||
                    projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_P || projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_T)
                {
                    // Plain SC63 and regions C, P and T are all errors; only region X goes through
                    // the point checks above.
                    hasError = true;
                    if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63)
                    {
                        errorStr = "Для системи координат СК63 невірно вказаний район.";
                    }
                    else
                    {
                        errorStr = "Для системи координат СК63 вказано район ";
                        if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_C)
                        {
                            errorStr += "\"C\"";
                        }
                        if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_P)
                        {
                            errorStr += "\"P\"";
                        }
                        if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC63_T)
                        {
                            errorStr += "\"T\"";
                        }
                        errorStr += ". Допустимим для обробки являється тільки район \"X\".";
                    }
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC42)
                {
                    errorStr = "Визначена система координат \"СК-42\" (6 град – зона). Допустимою для обробки являється тільки СК63 район \"X\".";
                    // projType is not None here, so points exist and GetProjection is null only
                    // when the first point is null; GetProjectionZoneNumber then gives -1 for the
                    // message. Otherwise hasError stays false and the entry keeps the first
                    // message.
                    if (GetProjection() == null)
                    {
                        int projectionZoneNumber = GetProjectionZoneNumber();
                        errorStr = "Помилка системи координат. Визначена \"СК-42\" з номером зони: " + projectionZoneNumber.ToString() + ".";
                        hasError = true;
                    }
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.SC42_3)
                {
                    errorStr = "Визначена система координат \"СК-42\" (3 град – зона). Допустимою для обробки являється тільки СК63 район \"X\".";
                    // Same rule as for SC42: GetProjection always supplies a zone for SC42_3 once
                    // the first point exists.
                    if (GetProjection() == null)
                    {
                        int projectionZoneNumber = GetProjectionZoneNumber();
                        errorStr = "Помилка системи координат. Визначена \"СК-42\" (3 град – зона) з номером зони: " + projectionZoneNumber.ToString() + ".";
                        hasError = true;
                    }
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.USC2000)
                {
                    // USC2000 and WGS84 are rejected as errors without looking at the points.
                    errorStr = "Визначена система координат \"USC2000\". Допустимою для обробки являється тільки СК63 район \"X\".";
                    hasError = true;
                }
                else if (projType == RALTAZO.DataProcessing.CoordinateSystemType.WGS84)
                {
                    errorStr = "Визначена система координат \"WGS84\". Допустимою для обробки являється тільки СК63 район \"X\".";
                    hasError = true;
                }
                // In this branch, an entry is always added as an Error, even when hasError stays
                // false, for example for a local system or a valid SC42.
                listError.AddError(new XmlError(ErrorType.Error, errorStr, errorDescriptionStr, ErrorCategory.CoordinateError));
                checkReport = errorStr;
            }
            if (hasError)
            {
                // A local system has already cleared the flag without an error; here any error
                // clears it as well.
                definedCoordinateSystem = false;
            }
            return !hasError;
        }

        /// <summary>
        /// Runs CheckProjection and returns its result. The null guard means CheckProjection always
        /// receives an existing list, and checkReport and definedCoordinateSystem come back as
        /// CheckProjection set them.
        /// </summary>
        public bool CheckBeforeConversion(ref string checkReport, ref ListError listError, ref bool definedCoordinateSystem)
        {
            bool retvalue = true;
            if (listError == null)
            {
                listError = new ListError();
            }
            if (!CheckProjection(ref checkReport, ref listError, ref definedCoordinateSystem))
            {
                retvalue = false;
            }
            return retvalue;
        }
    }
}
