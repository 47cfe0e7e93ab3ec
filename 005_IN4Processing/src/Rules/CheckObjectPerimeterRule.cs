/*
 * Compares, for every object named ObjectName, the perimeter stated in attribute AttributeName, or
 * in its first field numbered FieldNumber, with the perimeter the object computes from its own
 * data. A perimeter error is recorded when the two differ by more than 0.1. Only double values are
 * compared, and no unit conversion is applied. Errors are placed at the attribute's source line
 * when it has one, otherwise at the object's.
 */
using System.Collections.Generic;
using System.Globalization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckObjectPerimeterRule : In4Rule
    {
        public CheckObjectPerimeterRule()
        {
            ErrCategory = ErrorCategory.PerimeterError;
        }
        /// <summary>
        /// Returns true in every case and records findings in listError. Objects without the
        /// attribute, with an empty attribute or with a non-double value are skipped.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> listObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (listObjects != null && listObjects.Count > 0)
                {
                    for (int i = 0; i < listObjects.Count; i++)
                    {
                        int lineNum = 0;
                        int position = 0;
                        string lineInFile = "";
                        string codeText = "";
                        string errorDescription = "";
                        if (listObjects[i].In4Data != null)
                        {
                            lineNum = listObjects[i].In4Data.LineNumber;
                            position = listObjects[i].In4Data.Position;
                            lineInFile = listObjects[i].In4Data.LineInFile;
                            codeText = listObjects[i].In4Data.GetStringValue();
                        }

                        In4DataAttribute attribute = listObjects[i].GetAttribute(AttributeName);
                        if (attribute != null && !attribute.IsEmpty())
                        {
                            if (attribute.In4Data != null)
                            {
                                lineNum = attribute.In4Data.LineNumber;
                                position = attribute.In4Data.Position;
                                lineInFile = attribute.In4Data.LineInFile;
                                codeText = attribute.In4Data.GetStringValue();
                            }

                            object value = null;
                            if (FieldNumber >= 0)
                            {
                                List<In4DataField> fields = attribute.GetAllFieldByNumber(FieldNumber);
                                // Only the first field of the given number is read; if it or its
                                // value is missing, value stays null and the object is skipped.
                                if (fields != null && fields.Count > 0 && fields[0] != null && fields[0].In4Data != null)
                                {
                                    value = fields[0].In4Data.Value;
                                }
                            }
                            else
                            {
                                value = attribute.GetValue();
                            }


                            if (value is double)
                            {
                                double statedPerimeter = (double)value;
                                double computedPerimeter = listObjects[i].GetPerimeter();
                                // A zero computed perimeter is reported as its own error and
                                // replaces the difference check.
                                if (computedPerimeter == 0)
                                {
                                    errorDescription = "Периметр об'єкту \"" + ObjectName + "\" дорівнює нулю.";
                                    AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                                }
                                else
                                {
                                    double deviation = statedPerimeter - computedPerimeter;
                                    if (deviation < 0) deviation = -deviation;

                                    // The test is strictly greater than 0.1: stated 120.35 against
                                    // computed 120.2 gives 0.15 and an error, while a difference
                                    // of exactly 0.1 passes. The message prints the computed value
                                    // with one decimal in en-us formatting.
                                    if (deviation > 0.1)
                                    {
                                        CultureInfo cultEng = new CultureInfo("en-us");
                                        errorDescription = "Периметр об'єкту \"" + ObjectName + "\" дорівнює " +
                                                           computedPerimeter.ToString("F01", cultEng) + "м, що відрізняється від периметру вказаного в атрибуті \"" +
                                                           AttributeName + "\".";
                                        AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
