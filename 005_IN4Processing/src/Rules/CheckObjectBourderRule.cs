/*
 * Rule that, when enabled, measures each edge of an object's boundary ring and reports every edge
 * longer than a configured maximum. The ring includes the closing edge from the last point back to
 * the first. Both settings are read from XML elements. The constructor leaves the check off with a
 * zero limit, so a rule deserialized without CheckOnMoreSegment reports nothing. Each error is
 * located at the line and position of the object's source record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckObjectBourderRule : In4Rule
    {
        public CheckObjectBourderRule()
            : base()
        {
            // Off by default. If only the flag were switched on, the limit of 0 would make every
            // edge of non-zero length an error.
            CheckOnMoreSegment = false;
            MaxSegmentValue = 0;
            ErrCategory = ErrorCategory.TopologyError;
        }

        [XmlElementAttribute("CheckOnMoreSegment")]
        public bool CheckOnMoreSegment { get; set; }

        [XmlElementAttribute("MaxSegmentValue")]
        public double MaxSegmentValue { get; set; }

        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                if (CheckOnMoreSegment)
                {
                    System.Collections.Generic.List<In4DataObject> listAllObjects
                        = in4Data.GetListAllObjectsByName(ObjectName);
                    if (listAllObjects != null && listAllObjects.Count > 0)
                    {
                        for (int i = 0; i < listAllObjects.Count; i++)
                        {
                            // These location defaults stay zero or empty when the object has no
                            // source value, so the error is still added, just without a position.
                            int errorLine = 0;
                            int errorPosition = 0;
                            string errorLineInFile = "";
                            string startValue = "";
                            string description = "";
                            if (listAllObjects[i].In4Data != null)
                            {
                                errorLine = listAllObjects[i].In4Data.LineNumber;
                                errorPosition = listAllObjects[i].In4Data.Position;
                                errorLineInFile = listAllObjects[i].In4Data.LineInFile;
                                startValue = listAllObjects[i].In4Data.GetStringValue();
                            }
                            double value = 0;
                            In4Boundary in4Boundary = listAllObjects[i].GetBoundary();
                            // A boundary with fewer than two points has no edge to measure, so it
                            // is skipped without an error.
                            if (in4Boundary != null && in4Boundary.ListPoints != null && in4Boundary.ListPoints.Count >= 2)
                            {
                                for (int j = 0, sizeAll = in4Boundary.ListPoints.Count; j < sizeAll; j++)
                                {
                                    // The last point wraps to index 0, which closes the ring: for
                                    // 4 points the edges are 0-1, 1-2, 2-3 and 3-0.
                                    int nextJ = j + 1;
                                    if (j + 1 >= in4Boundary.ListPoints.Count)
                                    {
                                        nextJ = 0;
                                    }
                                    double delX = in4Boundary.ListPoints[nextJ].X - in4Boundary.ListPoints[j].X;
                                    double delY = in4Boundary.ListPoints[nextJ].Y - in4Boundary.ListPoints[j].Y;

                                    // Plain Euclidean length: delX 30 and delY 40 give 50.
                                    value = Math.Sqrt(delX * delX + delY * delY);

                                    if (value > MaxSegmentValue)
                                    {
                                        // A fixed en-us culture keeps the decimal separator a dot
                                        // on every machine. F01 prints one decimal, so 50 becomes
                                        // "50.0".
                                        System.Globalization.CultureInfo ruCultureInfo = new System.Globalization.CultureInfo(@"en-us");
                                        description = "Відстань між сусідніми пунктами \"" + in4Boundary.ListPoints[j].Name +
                                            "\" та \"" + in4Boundary.ListPoints[nextJ].Name + "\" дорівнює "
                                            + value.ToString(@"F01", ruCultureInfo) + "м, що перевищує максимально допустиму "
                                            + MaxSegmentValue.ToString(@"F01", ruCultureInfo) + "м.";
                                        // One error is added per offending edge, so a single
                                        // object can produce several entries.
                                        AddError(listError, errorLine, errorPosition, errorLineInFile, startValue, description);
                                    }
                                }

                            }

                        }

                    }
                }
            }
            // Always true; findings reach the caller only through listError.
            return result;
        }
    }
}
