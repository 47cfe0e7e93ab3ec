/*
 * Compares, for every object named ObjectName, its own area with the summed areas of its child
 * objects named ChildObjectName. An error is recorded when the two differ by one unit or more.
 * CheckIn4Data does this per object, and the CheckOnMore and CheckOnLess flags only choose which
 * message and which configured description go with the error. PostLoading validates the
 * configuration against the model: both object names must exist, and the child must be listed
 * among the parent's child objects, with each problem written to the report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckObjectAreaBalanceRule : In4Rule
    {
        public CheckObjectAreaBalanceRule()
        {
            // CheckOnMore starts false, and CheckOnLess keeps the bool default, also false, so by
            // default any difference of one unit or more gets the generic message.
            CheckOnMore = false;
            ErrCategory = ErrorCategory.None;
        }

        #region Properties

        /// <summary>
        /// Name of child object
        /// </summary>
        [XmlElement("ChildObjectName")]
        public string ChildObjectName { get; set; }
        
        /// <summary>
        /// Check if total area of child objects greater than object value
        /// </summary>
        [XmlElement("CheckOnMore")]
        public bool CheckOnMore { get; set; }
        /// <summary>
        /// Error generation description 
        /// </summary>
        [XmlElement("ErrorMoreDescription")]
        public string ErrorMoreDescription { get; set; }

        /// <summary>
        /// Check if total area of child objects less than object value
        /// </summary>
        [XmlElement("CheckOnLess")]
        public bool CheckOnLess { get; set; }
        /// <summary>
        /// Error generation description 
        /// </summary>
        [XmlElement("ErrorLessDescription")]
        public string ErrorLessDescription { get; set; }

        #endregion
        
        
        /// <summary>
        /// Returns true in every case; errors go into listError, and nothing is checked when
        /// in4Data or listError is null.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> listObjects=null, listSublingObjects=null;
                listObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (listObjects != null && listObjects.Count > 0)
                {
                    // Предполагаем, что площадь форматно-логического контроля задана в кв метрах
                    bool measurementUnitSquareMeter = in4Data.IsAreaMeasurementUnitSquareMeter();
                    for (int iO = 0; iO < listObjects.Count; iO++)
                    {
                        // The error location defaults to zero and empty text and is taken from the
                        // parent object's source data when it has any.
                        int lineNumber = 0;
                        int position = 0;
                        string lineInFile = "";
                        string codeText = "";
                        string errorDescription = "";
                        string errorDescriptionOfRule = "";
                        if (listObjects[iO].In4Data != null)
                        {
                            lineNumber = listObjects[iO].In4Data.LineNumber;
                            position = listObjects[iO].In4Data.Position;
                            lineInFile = listObjects[iO].In4Data.LineInFile;
                            codeText = listObjects[iO].In4Data.GetStringValue();
                        }

                        double area=listObjects[iO].GetArea();
                        double totalArea = 0;
                        // An object with no matching children has totalArea 0, so any parent area
                        // of 1 or more is reported.
                        listSublingObjects = listObjects[iO].GetListChildObjectsByName(ChildObjectName);
                        if (listSublingObjects != null)
                        {
                            for (int iS = 0; iS < listSublingObjects.Count; iS++)
                            {
                                double subArea=listSublingObjects[iS].GetArea();
                                totalArea += subArea;
                            }
                        }
                        // The absolute difference is taken, and values under 1.0 are tolerated.
                        // Example: area 100.00 with children of 60.25 and 40.50 gives a total of
                        // 100.75 and a deviation of 0.75, so no error.
                        double deviation=totalArea - area;
                        if (deviation < 0) deviation = -deviation;

                        CultureInfo cultEng;

                        if (deviation >= 1.0)
                        {
                            

                            // A directional message is used only when the matching flag is set and
                            // the difference points that way; every other case gets the generic
                            // message. Example: area 100, total 98.5, CheckOnMore true and
                            // CheckOnLess false gives total - area = -1.5, so the generic message
                            // with ErrorDescription is chosen.
                            if (CheckOnMore && totalArea - area >= 1.0 ||
                                CheckOnLess && area - totalArea >= 1.0)
                            {
                                if (CheckOnMore && totalArea - area >= 1.0)
                                {
                                    // The en-us culture fixes the decimal separator as a point, so
                                    // F02 renders a value like 100.75 the same way on every
                                    // machine.
                                    cultEng = new CultureInfo("en-us");
                                    errorDescription = "Сумма площ об'єктів \"" + ChildObjectName + "\" " +
                                                       totalArea.ToString("F02", cultEng)
                                                       + " кв.м. більша за полощу об'єкту \"" + ObjectName + "\" " +
                                                       area.ToString("F02", cultEng) +
                                                       " кв.м.";
                                    errorDescriptionOfRule = ErrorMoreDescription;
                                }
                                else
                                {
                                    // Reached only when CheckOnLess is set and the object's area
                                    // exceeds the children's total by at least 1, because the
                                    // CheckOnMore test above failed.
                                    cultEng = new CultureInfo("en-us");
                                    errorDescription = "Сумма площ об'єктів \"" + ChildObjectName + "\" " +
                                                       totalArea.ToString("F02", cultEng)
                                                       + " кв.м. менша за полощу об'єкту \"" + ObjectName + "\" " +
                                                       area.ToString("F02", cultEng) +
                                                       " кв.м.";
                                    errorDescriptionOfRule = ErrorLessDescription;
                                }
                            }
                            else
                            {
                                cultEng = new CultureInfo("en-us");
                                errorDescription = "Сумма площ об'єктів \"" + ChildObjectName + "\" " +
                                                   totalArea.ToString("F02", cultEng)
                                                   +" кв.м. відрізняється від площі об'єкту \"" + ObjectName+"\" "+
                                                   area.ToString("F02", cultEng)+
                                                   " кв.м.";
                                errorDescriptionOfRule = ErrorDescription;
                            }
                            // When the configuration supplies a non-empty description for the
                            // chosen case, it is passed along with the generated text; otherwise
                            // only the generated text is recorded.
                            if (errorDescriptionOfRule != null && errorDescriptionOfRule.Length > 0)
                                AddError(listError, lineNumber, position, lineInFile, codeText, errorDescriptionOfRule, errorDescription);
                            else
                                AddError(listError, lineNumber, position, lineInFile, codeText, errorDescription); 
                        }

                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Validates the rule's configuration against the model. Each problem appends one line to
        /// report, with the rule Name as prefix; report is created if null and reaches the caller
        /// through ref. Returns false when the parent or child object is unknown or when the child
        /// is not among the parent's children.
        /// </summary>
        public override bool PostLoading(In4Model in4Model, ref StringBuilder report)
        {
            if (report == null) report = new StringBuilder();
            bool result = true;
            string prefixError = "";
            if (Name != null && Name.Length > 0)
            {
                prefixError = Name;
            }
            if (in4Model != null && ObjectName != null && ObjectName.Length > 0)
            {
                In4ModelObject childObj = null, obj = null;
                obj = in4Model.GetObjectModel(ObjectName);
                // A missing parent is reported, but checking continues so that problems with the
                // child name are reported in the same pass.
                if (obj == null)
                {
                    result = false;
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, prefixError, ObjectName));
                }
                if (ChildObjectName != null && ChildObjectName.Length > 0)
                {
                    childObj = in4Model.GetObjectModel(ChildObjectName);
                    if (childObj != null)
                    {
                        // Child membership is checked only when the parent was found; a parent
                        // with no child list at all counts as not containing the child.
                        if (obj != null && (obj.ChildObjectNames == null ||
                            (obj.ChildObjectNames != null && !obj.ChildObjectNames.Contains(ChildObjectName))))
                        {
                            result = false;
                            report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_list_of_child_objects_of_object_2, prefixError, ChildObjectName, ObjectName));
                        }
                    }
                    else
                    {
                        result = false;
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, prefixError, ChildObjectName));
                    }
                }
                else
                {
                    // An unset child name adds a report line but leaves result unchanged.
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_child_object_name_not_set, prefixError));
                }
            }
            else
            {
                result = false;
                // Only one cause is reported: a null model takes priority over an unset object
                // name.
                if (in4Model == null)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0, prefixError));
                }
                else if (ObjectName == null || ObjectName.Length <= 0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_name_not_set, prefixError));
                }
            }
            return result;
        }
    }
}
