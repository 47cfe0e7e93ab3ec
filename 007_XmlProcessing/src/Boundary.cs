/*
 * Turns a boundary contour, stored as an ordered list of references to polylines, into an ordered
 * chain of points. Each method resolves every referenced polyline through the metric info and
 * walks its points forward or backward, depending on the line's FP and TP. When a polyline's first
 * point repeats the last point taken, it is skipped, so a vertex shared by neighbouring lines
 * appears once. ConverToIn4 writes the resolved points as In4 text and records FirstPoint and
 * LastPoint as it goes. The two list methods collect XmlPoint objects from the root exchange file
 * instead, and GetBoundary wraps that list together with the Closed flag.
 */
using RALTAZO.DataProcessing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Граница земельной ділянки
    /// </summary>
    public class Boundary : BaseXmlExhangeClass
    {
        /// <summary>
        /// Defaults to true, so a deserialized boundary that has no Closed element counts as
        /// closed.
        /// </summary>
        private bool _closed = true;
        
        private List<Line> _lines;

        /// <summary>
        /// When false, ConverToIn4 leaves out the final point if it repeats the first point of the
        /// contour. Only ConverToIn4 reads this flag, and it is never serialized.
        /// </summary>
        [XmlIgnore]
        public bool IsConvertLastPoint = true;
        
        /// <summary>
        /// Контектура ділянки
        /// </summary>
        [XmlArray("Lines")]
        public List<Line> Lines
        {
            get { return _lines; }
            set { _lines = value; }
        }


        /// <summary>
        /// Признак замкнутости контура
        /// </summary>
        [XmlElement("Closed")]
        public bool Closed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        /// <summary>
        /// Only ConverToIn4 sets these. They stay null until it has run, and also when no point
        /// qualifies.
        /// </summary>
        [XmlIgnore]
        public Point FirstPoint;
        [XmlIgnore]
        public Point LastPoint;

        /// <summary>
        /// The output is the In4 text of each resolved point, joined in order. It is empty when
        /// Lines is empty or when the metric info has no points or no polylines. Progress is
        /// advanced only after the whole text is built.
        /// </summary>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder builder = new StringBuilder();

            if (Lines != null && Lines.Count > 0)
            {
                MetricInfo mtInfo = GetMetricInfo();
                if (mtInfo != null && mtInfo.PointInfo != null && mtInfo.PointInfo.Count > 0 &&
                    mtInfo.Polyline != null && mtInfo.Polyline.Count > 0)
                {
                    // -1 means "none yet". The first variable holds the id of the contour's
                    // starting point; the second holds the last id taken into the chain.
                    int first_UIDPoint_InContour = -1;
                    int old_UIDPoint_InContour = -1;

                    for (int i = 0; i < Lines.Count; i++)
                    {
                        int ULIDPolyline = Lines[i].ULID;

                        int? fP = Lines[i].FP;
                        int? tP = Lines[i].TP;

                        PL pL = mtInfo.GetPolylineByULID(ULIDPolyline);
                        if (pL != null && pL.Points != null && pL.Points.Count > 1)
                        {
                            bool isTransform = false;
                            // A line is read backwards only when FP and TP are both set, FP equals
                            // the polyline's last point id and TP equals its first. Any other
                            // combination, including missing values, keeps the stored order.
                            // Example: polyline [7, 8, 9] with FP 9 and TP 7 is walked as 9, 8, 7.
                            if(fP != null && fP != null && tP != null && tP != null && fP.Value == pL.Points[pL.Points.Count-1] && tP.Value == pL.Points[0])
                            {
                                isTransform = true;
                            }

                            for (int pLPIndex = 0; pLPIndex < pL.Points.Count; pLPIndex++)
                            {
                                int UIDPoint_InContour = -1;

                                if(!isTransform)
                                {
                                    UIDPoint_InContour = pL.Points[pLPIndex];
                                }
                                else
                                {
                                    UIDPoint_InContour = pL.Points[pL.Points.Count - 1 - pLPIndex];
                                }

                                if (first_UIDPoint_InContour == -1)
                                {
                                    first_UIDPoint_InContour = UIDPoint_InContour;
                                }
                                // The condition reduces to: take the point unless it is the first
                                // point of a polyline and equals the id taken just before.
                                // Example: lines over [1, 2, 3] and then [3, 4, 1] give 1, 2, 3,
                                // 4, 1, with the shared 3 kept once.
                                if (old_UIDPoint_InContour == -1 ||
                                    (old_UIDPoint_InContour != -1 &&
                                     (pLPIndex > 0 ||
                                      (pLPIndex == 0 && old_UIDPoint_InContour != UIDPoint_InContour))))
                                {
                                    Point point = mtInfo.GetPointByUIDP(UIDPoint_InContour);
                                    if (point != null)
                                    {
                                        // Every point is written except the closing one, which is
                                        // the last point of the last line when it equals the
                                        // contour's first point. That point is written only when
                                        // IsConvertLastPoint is true. In the example above, the
                                        // final 1 is dropped when IsConvertLastPoint is false.
                                        if(i+1 != Lines.Count || pLPIndex+1 != pL.Points.Count || first_UIDPoint_InContour != UIDPoint_InContour || IsConvertLastPoint)
                                        {
                                            builder.Append(point.ConverToIn4(null, ref reportBuilder));
                                        }
                                        // FirstPoint is set only when the first point of the first
                                        // line resolves. If the first line's polyline is missing
                                        // or has fewer than two points, FirstPoint is not set.
                                        if(i == 0 && pLPIndex == 0)
                                        {
                                            FirstPoint = point;
                                        }
                                        // LastPoint is set only when the contour closes on its
                                        // starting id, so an open chain leaves it unset.
                                        if(i + 1 == Lines.Count && pLPIndex + 1 == pL.Points.Count && first_UIDPoint_InContour == UIDPoint_InContour)
                                        {
                                            LastPoint = point;
                                        }
                                    }
                                    // The id counts as taken even when the point lookup failed, so
                                    // the next polyline's repeated start is still skipped.
                                    old_UIDPoint_InContour = UIDPoint_InContour;
                                }
                            }
                        }
                    }
                }
            }
            // Child points are converted with no progress bar, so this node advances the bar once
            // for every node in its subtree.
            if (progressBar != null)
            {
                int numberStep = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < numberStep; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                // Spins while processing is paused and continues once IsStopProcessing turns
                // false.
                while (progressBar.IsStopProcessing)
                {
                }

                // On cancel the same text is returned; the only effect is the message added to the
                // report.
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return builder.ToString();
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the exchange boundary from the points in GetListPointsOfObject order, together
        /// with the Closed flag.
        /// </summary>
        public XmlBoundary GetBoundary()
        {
            List<XmlPoint> listXmlPoint = GetListPointsOfObject();
            XmlBoundary xmlBoundary = new XmlBoundary(_closed, listXmlPoint);
            return xmlBoundary;
        }

        /// <summary>
        /// Returns null when the root of the tree is not a UkrainianCadastralExchangeFile.
        /// </summary>
        public DataProjection GetProjection()
        {
            UkrainianCadastralExchangeFile parent = this.GetRootXmlExhangeClass() as UkrainianCadastralExchangeFile;

            if (parent != null)
            {
                return parent.GetProjection();
            }
            return null;
        }

        /// <summary>
        /// Uses the same walk, orientation and duplicate skipping as ConverToIn4, but keeps the
        /// closing point and collects points found by id in the root. Ids that do not resolve are
        /// left out. Returns an empty list when the root does not implement IRootXmlExhangeClass,
        /// when Lines is null or when there is no metric info.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject () 
        {
            List<XmlPoint> listPoints = new List<XmlPoint>();

            IRootXmlExhangeClass rootXmlExhangeClass = this.GetRootXmlExhangeClass() as IRootXmlExhangeClass;
            MetricInfo mtInfo = GetMetricInfo();
            if (rootXmlExhangeClass != null && Lines != null && mtInfo != null)
            {
                int first_UIDPoint_InContour = -1;
                int old_UIDPoint_InContour = -1;

                for (int i = 0; i < Lines.Count; i++)
                {
                    int ULIDPolyline = Lines[i].ULID;

                    int? fP = Lines[i].FP;
                    int? tP = Lines[i].TP;

                    PL pL = mtInfo.GetPolylineByULID(ULIDPolyline);
                    if(pL != null && pL.Points != null && pL.Points.Count > 1)
                    {
                        bool isTransform = false;
                        if (fP != null && fP != null && tP != null && tP != null && fP.Value == pL.Points[pL.Points.Count - 1] && tP.Value == pL.Points[0])
                        {
                            isTransform = true;
                        }

                        for (int pLPIndex = 0; pLPIndex < pL.Points.Count; pLPIndex++)
                        {
                            int UIDPoint_InContour = -1;

                            if (!isTransform)
                            {
                                UIDPoint_InContour = pL.Points[pLPIndex];
                            }
                            else
                            {
                                UIDPoint_InContour = pL.Points[pL.Points.Count - 1 - pLPIndex];
                            }

                            if (first_UIDPoint_InContour == -1)
                            {
                                first_UIDPoint_InContour = UIDPoint_InContour;
                            }
                            if (old_UIDPoint_InContour == -1 ||
                                (old_UIDPoint_InContour != -1 &&
                                 (pLPIndex > 0 ||
                                  (pLPIndex == 0 && old_UIDPoint_InContour != UIDPoint_InContour))))
                            {
                                XmlPoint point = rootXmlExhangeClass.GetPointById(UIDPoint_InContour);
                                if(point != null)
                                {
                                    listPoints.Add(point);
                                }
                                old_UIDPoint_InContour = UIDPoint_InContour;
                            }
                        }
                    }
                }
            }
            return listPoints;
        }

        /// <summary>
        /// Same walk as GetListPointsOfObject; only the point lookup differs, going through the
        /// root's GetPointByIdWithoutTransform.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            List<XmlPoint> listPoints = new List<XmlPoint>();

            IRootXmlExhangeClass rootXmlExhangeClass = this.GetRootXmlExhangeClass() as IRootXmlExhangeClass;
            MetricInfo mtInfo = GetMetricInfo();
            if (rootXmlExhangeClass != null && Lines != null && mtInfo != null)
            {
                int first_UIDPoint_InContour = -1;
                int old_UIDPoint_InContour = -1;

                for (int i = 0; i < Lines.Count; i++)
                {
                    int ULIDPolyline = Lines[i].ULID;

                    int? fP = Lines[i].FP;
                    int? tP = Lines[i].TP;

                    PL pL = mtInfo.GetPolylineByULID(ULIDPolyline);
                    if (pL != null && pL.Points != null && pL.Points.Count > 1)
                    {
                        bool isTransform = false;
                        if (fP != null && fP != null && tP != null && tP != null && fP.Value == pL.Points[pL.Points.Count - 1] && tP.Value == pL.Points[0])
                        {
                            isTransform = true;
                        }

                        for (int pLPIndex = 0; pLPIndex < pL.Points.Count; pLPIndex++)
                        {
                            int UIDPoint_InContour = -1;

                            if (!isTransform)
                            {
                                UIDPoint_InContour = pL.Points[pLPIndex];
                            }
                            else
                            {
                                UIDPoint_InContour = pL.Points[pL.Points.Count - 1 - pLPIndex];
                            }

                            if (first_UIDPoint_InContour == -1)
                            {
                                first_UIDPoint_InContour = UIDPoint_InContour;
                            }
                            if (old_UIDPoint_InContour == -1 ||
                                (old_UIDPoint_InContour != -1 &&
                                 (pLPIndex > 0 ||
                                  (pLPIndex == 0 && old_UIDPoint_InContour != UIDPoint_InContour))))
                            {
                                XmlPoint point = rootXmlExhangeClass.GetPointByIdWithoutTransform(UIDPoint_InContour);
                                if (point != null)
                                {
                                    listPoints.Add(point);
                                }
                                old_UIDPoint_InContour = UIDPoint_InContour;
                            }
                        }
                    }
                }
            }
            return listPoints;
        }
    }
}
