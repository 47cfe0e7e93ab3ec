/*
 * Holds the boundary contours of a land parcel and turns them into other forms. Outer contours are
 * repeated Boundary elements and inner ones sit inside an Internals wrapper. Create parses an XML
 * string into an instance through XmlLoader, and IsEquals compares two instances contour by
 * contour down to line identifiers and end points. ConverToIn4 writes all contours as IN4 text
 * under a lock on the shared Point.SequenceNumber counter. GetPolygon, GetProjection and the two
 * point-list methods gather geometry by asking each Boundary in turn, outer contours first.
 */
using System;
using System.Xml;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region Externals

    /// <summary>
    /// Межі земельної ділянки (ME) 
    /// </summary>
    public class Externals : BaseXmlExhangeClass, IXmlLoading
	{

		#region Поля

		/// <summary>
        /// Межовий контур зовнішньої (головної) ділянки.
		/// </summary>
        private List<Boundary> _boundary;

		/// <summary>
        /// Межовий контур внутрішньої ділянки.
		/// </summary>
		private List<Boundary> _internals;
		#endregion

		#region Конструктори

		/// <summary>
		/// Конструктор класу.
		/// </summary>
		public Externals()
		{
		}

        /// <summary>
        /// Завантаження межових контурів.
        /// </summary>
        /// <param name="xmlText"></param>
        /// <returns></returns>
        public static Externals Create(string xmlText)
        {
            // The whole string is read from memory. The report builder here is local, so loading
            // messages are not passed back, and only what LoadObject returns reaches the caller.
            System.IO.StringReader stringReader = new System.IO.StringReader(xmlText);
            XmlReader xmlReader = XmlReader.Create(stringReader);
            StringBuilder reportBuilder = new StringBuilder();
            return XmlLoader.LoadObject<Externals>(xmlReader, ref reportBuilder);
        }

		#endregion

        #region Властивості

		/// <summary>
        /// Межовий контур зовнішньої (головної) ділянки  .
		/// </summary>
		[XmlElement("Boundary")]
        public List<Boundary> Boundary
        {
            get
            {
                return _boundary;
            }
            set
            {
                _boundary = value;
            }
        }

        /// <summary>
        /// Межовий контур внутрішньої ділянки.
        /// </summary>
        [XmlArray("Internals")]
        [XmlArrayItem("Boundary")]
        public List<Boundary> Internals
        {
            // XmlArray with XmlArrayItem means inner contours are read from and written to
            // Boundary children of one Internals element, unlike the outer list above.
            get
            {
                return _internals;
            }
            set
            {
                _internals = value;
            }
        }
        
		#endregion

        #region Методи
        /// <summary>
        /// Перевіряє чи цей об'єкт аналогічний з даним.
        /// </summary>
        /// <param name="externals">об'єкт для порівняння.</param>
        /// <returns>Стан перевірки.</returns>
        public bool IsEquals(Externals externals)
        {
            // Starts as a match and is set false at the first difference; later checks run only
            // while it stays true.
            bool retValue = true;
            if (externals == null)
            {
                return false;
            }
            #region Зовнішні контури
            // The outer lists match in shape only when both are null or both hold the same count,
            // so a null list against an empty one counts as different.
            if ((_boundary == null && externals._boundary == null) || (_boundary != null && externals._boundary != null && _boundary.Count == externals._boundary.Count))
            {
                if (_boundary != null && externals._boundary != null && _boundary.Count == externals._boundary.Count)
                {
                    for (int i = 0; i < _boundary.Count; i++)
                    {
                        // A pair of contours passes when both are null, or when both exist with
                        // equal Closed and with Lines either both null or of equal length. For
                        // example, 3 lines against 4 fails here before any line is looked at.
                        if ((_boundary[i] == null && externals._boundary[i] == null) || (_boundary[i] != null && externals._boundary[i] != null && _boundary[i].Closed == externals._boundary[i].Closed && (_boundary[i].Lines == null && externals._boundary[i].Lines == null || (_boundary[i].Lines != null && externals._boundary[i].Lines != null && _boundary[i].Lines.Count == externals._boundary[i].Lines.Count))))
                        {
                            if (_boundary[i] != null && _boundary[i].Lines != null)
                            {
                                for (int j = 0; j < _boundary[i].Lines.Count; j++)
                                {
                                    // Lines are compared position by position with ==, on ULID, FP
                                    // and TP only, so the same lines in another order do not
                                    // match.
                                    if (_boundary[i].Lines[j] == null && externals._boundary[i].Lines[j] == null || (_boundary[i].Lines[j] != null && externals._boundary[i].Lines[j] != null && _boundary[i].Lines[j].ULID == externals._boundary[i].Lines[j].ULID && _boundary[i].Lines[j].FP == externals._boundary[i].Lines[j].FP && _boundary[i].Lines[j].TP == externals._boundary[i].Lines[j].TP))
                                    {
                                    }
                                    else
                                    {
                                        retValue = false;
                                        break;
                                    }
                                }
                                // Carries the inner break out to the contour loop, so the scan
                                // stops at the first mismatching line.
                                if (retValue == false)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            retValue = false;
                            break;
                        }
                    }
                }
            }
            else
            { 
                retValue = false;
            }
            #endregion

            // Inner contours are checked only when the outer ones all matched, using the same
            // rules as above.
            if (retValue != false)
            {
                #region Внутрішні контури
                if ((_internals == null && externals._internals == null) || (_internals != null && externals._internals != null && _internals.Count == externals._internals.Count))
                {
                    if (_internals != null && externals._internals != null && _internals.Count == externals._internals.Count)
                    {
                        for (int i = 0; i < _internals.Count; i++)
                        {
                            if ((_internals[i] == null && externals._internals[i] == null) || (_internals[i] != null && externals._internals[i] != null && _internals[i].Closed == externals._internals[i].Closed && (_internals[i].Lines == null && externals._internals[i].Lines == null || (_internals[i].Lines != null && externals._internals[i].Lines != null && _internals[i].Lines.Count == externals._internals[i].Lines.Count))))
                            {
                                if (_internals[i] != null && _internals[i].Lines != null)
                                {
                                    for (int j = 0; j < _internals[i].Lines.Count; j++)
                                    {
                                        if (_internals[i].Lines[j] == null && externals._internals[i].Lines[j] == null || (_internals[i].Lines[j] != null && externals._internals[i].Lines[j] != null && _internals[i].Lines[j].ULID == externals._internals[i].Lines[j].ULID && _internals[i].Lines[j].FP == externals._internals[i].Lines[j].FP && _internals[i].Lines[j].TP == externals._internals[i].Lines[j].TP))
                                        {
                                        }
                                        else
                                        {
                                            retValue = false;
                                            break;
                                        }
                                    }
                                    if (retValue == false)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                retValue = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    retValue = false;
                }
                #endregion
            }
            return retValue;
        }

        /// <summary>
        /// Конвертувати дані у рядок для вигрузки в файл IN4 
        /// </summary>
        /// <param name="progressBar">Стан виконання операції.</param>
        /// <param name="reportBuilder">Звіт про конвертацію.</param>
        /// <returns>Повертає рядок xml декларації.</returns>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder stringBuilder = new StringBuilder();
            List<Point> listLastPoints;
       
            // Nothing is written unless the first outer contour has at least one line. In that
            // case the result is an empty string, though progress is still reported below.
            if (this.Boundary != null && this.Boundary.Count > 0 && this.Boundary[0] != null && this.Boundary[0].Lines != null && this.Boundary[0].Lines.Count > 0)
            {
                // Point numbering is shared through Point.SequenceNumber. The lock keeps other
                // code that locks the same object from changing it mid-run, and resetting it to 1
                // makes each call number its points from 1.
                lock (Point.SequenceNumber)
                {
                    Point.SequenceNumber.Number = 1;
                    listLastPoints = new List<Point>();

                    for (int i = 0; i < Boundary.Count; i++)
                    {
                        // The flag is false only for a single outer contour with no inner ones.
                        // Any other mix sets it true on every outer contour, while inner contours
                        // keep whatever flag they already have.
                        if (Boundary.Count == 1 && (Internals == null || Internals.Count == 0))
                        {
                            Boundary[i].IsConvertLastPoint = false;
                        }
                        else
                        {
                            Boundary[i].IsConvertLastPoint = true;
                        }

                        stringBuilder.Append(Boundary[i].ConverToIn4(null, ref reportBuilder));
                        // LastPoint is read after the contour's own conversion, and points are
                        // collected in order: outer contours first, then inner ones.
                        listLastPoints.Add(Boundary[i].LastPoint);
                    }

                    if (Internals != null && Internals.Count > 0)
                    {
                        for (int i = 0; i < Internals.Count; i++)
                        {
                            stringBuilder.Append(Internals[i].ConverToIn4(null, ref reportBuilder));
                            listLastPoints.Add(Internals[i].LastPoint);
                        }
                    }

                    // With more than two collected points, the first and last are dropped and the
                    // rest are written from the end backward. For points A, B, C, D this writes C
                    // then B; with two or fewer points nothing extra is written. Null entries are
                    // skipped but still removed.
                    if (listLastPoints.Count > 2)
                    {
                        listLastPoints.RemoveAt(listLastPoints.Count - 1);
                        listLastPoints.RemoveAt(0);

                        while (listLastPoints.Count > 0)
                        {
                            if (listLastPoints[listLastPoints.Count - 1] != null)
                            {
                                stringBuilder.Append(listLastPoints[listLastPoints.Count - 1].ConverToIn4(null, ref reportBuilder));
                            }
                            listLastPoints.RemoveAt(listLastPoints.Count - 1);
                        }
                    }

                    // Removes the comma that sits one character before the end and keeps the final
                    // character. The length check of more than 4 skips very short output.
                    if (stringBuilder.Length > 4 && stringBuilder[stringBuilder.Length - 2] == ',')
                    {
                        stringBuilder.Remove(stringBuilder.Length - 2, 1);
                    }
                } // lock (Point.SequenceNumber)
            }
            if (progressBar != null)
            {
                // Progress advances by one step per unit of GetAllDescendantsAndSelfCount, all
                // after the text is built.
                int allChildCount = GetAllDescendantsAndSelfCount();
                for (int i = 0; i < allChildCount; i++)
                {                    
                    progressBar.ProcessStepIncrement();                    
                }
                // Loops with no pause while the progress bar reports a stop, so the call does not
                // return until IsStopProcessing turns false.
                while (progressBar.IsStopProcessing)
                {
                }
                // On cancel a note is added to the report, and the text built so far is still
                // returned, the same as on the normal path.
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return stringBuilder.ToString();
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Повертає багатокутник створений з меж НГМ.
        /// </summary>
        /// <returns>Багатокутник для обєкта.</returns>
        public XmlPolygon GetPolygon()
        {
            List<XmlExtrnalPolygon> boundaryList = new List<XmlExtrnalPolygon>();
            // Each outer contour that yields a non-null XmlBoundary becomes its own
            // XmlExtrnalPolygon; contours that give null are left out.
            if (this.Boundary != null && this.Boundary.Count > 0)
            {
                for (int i = 0; i < this.Boundary.Count; i++)
                {
                    XmlBoundary xmlBoundary = this.Boundary[i].GetBoundary();
                    if (xmlBoundary != null)
                    {
                        XmlExtrnalPolygon externalPolygon = new XmlExtrnalPolygon(xmlBoundary);
                        boundaryList.Add(externalPolygon);
                    }
                }
                // All inner contours are attached to the first outer polygon, however many outer
                // polygons exist. With no usable outer contour, the inner ones are ignored.
                if (boundaryList.Count > 0 && Internals != null && Internals.Count > 0)
                {
                    for (int i = 0; i < Internals.Count; i++)
                    {
                        XmlBoundary boundary = Internals[i].GetBoundary();
                        if (boundary != null)
                        {
                            boundaryList[0].AddInternalBoundary(boundary);
                        }
                    }
                }
            }
            // Built even from an empty list, so the caller gets a polygon object rather than null.
            XmlPolygon retValue = new XmlPolygon(boundaryList);

            return retValue;
        }

        /// <summary>
        /// Визначає систему координат для цього об'єкту.
        /// </summary>
        public RALTAZO.DataProcessing.DataProjection GetProjection()
        {
            RALTAZO.DataProcessing.DataProjection retValue = null;
            if (this.Boundary != null && this.Boundary.Count > 0)
            {
                // Takes the projection of the first outer contour that has one, in list order.
                // Inner contours are never consulted, and null is returned when no outer contour
                // gives a projection.
                for (int i = 0; i < this.Boundary.Count; i++)
                {
                    retValue = this.Boundary[i].GetProjection();
                    if (retValue != null)
                    {
                        break;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Отримати точки для об'єкта в системі координат об'єкта.
        /// </summary>
        /// <returns>Список точок об'єкта.</returns>
        public List<XmlPoint> GetListPointsOfObject()
        {
            List<XmlPoint> retValue = new List<XmlPoint>();
            // Points come from outer contours first, then inner ones, skipping null entries. Inner
            // contours are read only when the outer list is non-empty.
            if (_boundary != null && _boundary.Count > 0)
            {
                for (int i = 0; i < _boundary.Count; i++)
                {
                    if (_boundary[i] != null)
                    {
                        retValue.AddRange( _boundary[i].GetListPointsOfObject());
                    }
                }
                if (_internals != null && _internals.Count > 0)
                {
                    for (int i = 0; i < _internals.Count; i++)
                    {
                        if (_internals[i] != null)
                        {
                            retValue.AddRange(_internals[i].GetListPointsOfObject());
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Отримати точки для об'єкта в старій системі координат.
        /// </summary>
        /// <returns>Список точок об'єкта.</returns>
        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            // Uses the same gathering order and null rules as GetListPointsOfObject, but each
            // contour supplies its points through GetListPointsOfObjectWithoutTransform.
            List<XmlPoint> retValue = new List<XmlPoint>();
            if (_boundary != null && _boundary.Count > 0)
            {
                for (int i = 0; i < _boundary.Count; i++)
                {
                    if (_boundary[i] != null)
                    {
                        retValue.AddRange(_boundary[i].GetListPointsOfObjectWithoutTransform());
                    }
                }
                if (_internals != null && _internals.Count > 0)
                {
                    for (int i = 0; i < _internals.Count; i++)
                    {
                        if (_internals[i] != null)
                        {
                            retValue.AddRange(_internals[i].GetListPointsOfObjectWithoutTransform());
                        }
                    }
                }
            }
            return retValue;
        }



        #endregion
    }
    #endregion
}
