/*
 * Compares, for every object named ObjectName, an area stated in attribute AttributeName, or in
 * its first field numbered FieldNumber, with the area the object computes itself. It can also cap
 * the computed area at CheckValue. The stated value is used only when it is a double. It is scaled
 * by 10000 when the data's area unit is not square metres, so that both figures are compared on
 * the same scale. Errors are placed at the attribute's source line when it has one, otherwise at
 * the object's.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules {
    public class CheckObjectAreaRule : In4Rule {
        public CheckObjectAreaRule() {
            // By default any difference of 1 or more in either direction is reported, and the
            // upper-limit check is off.
            CheckOnMore = false;
            CheckOnMoreValue = false;
            CheckValue = 0;
            ErrCategory = ErrorCategory.None;
        }

        #region Properties

        /// <summary>
        /// Check if attribute value greater than object area
        /// </summary>
        [XmlElement("CheckOnMore")]
        public bool CheckOnMore { get; set; }
        
        /// <summary>
        /// Check if object area greater than check value
        /// </summary>
        [XmlElement("CheckOnMoreValue")]
        public bool CheckOnMoreValue { get; set; }

        /// <summary>
        /// Check area value of object
        /// </summary>
        [XmlElement("CheckValue")]
        public double CheckValue { get; set; }

        #endregion

        /// <summary>
        /// Returns true in every case and records findings in listError. Objects without the
        /// attribute, with an empty attribute or with a non-double value are skipped without an
        /// error.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError) {
            bool result = true;
            if (in4Data != null && listError != null) {
                List<In4DataObject> listObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (listObjects != null && listObjects.Count > 0) {
                    // Предполагаем, что площадь форматно-логического контроля задана в кв метрах
                    bool dataAreaUnitSquareMeter = in4Data.IsAreaMeasurementUnitSquareMeter();
                    for (int i = 0; i < listObjects.Count; i++) {
                        int lineNum = 0;
                        int position = 0;
                        string lineInFile = "";
                        string codeText = "";
                        string errorDescription = "";
                        if (listObjects[i].In4Data != null) {
                            lineNum = listObjects[i].In4Data.LineNumber;
                            position = listObjects[i].In4Data.Position;
                            lineInFile = listObjects[i].In4Data.LineInFile;
                            codeText = listObjects[i].In4Data.GetStringValue();
                        }

                        In4DataAttribute attribute = listObjects[i].GetAttribute(AttributeName);
                        if (attribute != null && !attribute.IsEmpty()) {
                            if (attribute.In4Data != null) {
                                lineNum = attribute.In4Data.LineNumber;
                                position = attribute.In4Data.Position;
                                lineInFile = attribute.In4Data.LineInFile;
                                codeText = attribute.In4Data.GetStringValue();
                            }

                            object value = null;
                            // With a field number only the first field of that number is read; a
                            // missing field or value leaves value null, and the object is skipped.
                            if (FieldNumber >= 0) {
                                List<In4DataField> fields = attribute.GetAllFieldByNumber(FieldNumber);
                                if (fields != null && fields.Count > 0 && fields[0] != null && fields[0].In4Data != null) {
                                    value = fields[0].In4Data.Value;
                                }
                            }
                            else {
                                value = attribute.GetValue();
                            }


                            if (value is double) {
                                double area = (double)value;
                                // Example: a stated 1.2 in data whose unit is not square metres
                                // becomes 12000 before the comparison.
                                if (!dataAreaUnitSquareMeter) area *= 10000;
                                double areaObj = listObjects[i].GetArea();
                                // A zero computed area yields its own error and skips both the
                                // difference check and the limit check.
                                if (areaObj == 0) {
                                    errorDescription = "Полоща об'єкту \"" + ObjectName + "\" дорівнює нулю.";
                                    AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                                }
                                else {
                                    double deviation = area - areaObj;
                                    if (deviation < 0) deviation = -deviation;
                                    CultureInfo cultEng;

                                    // Default mode reports any absolute difference of at least 1,
                                    // while CheckOnMore reports only a stated area that exceeds
                                    // the computed one by at least 1. Example: stated 12000 and
                                    // computed 12001.5 give a deviation of 1.5. That is an error
                                    // in default mode but not under CheckOnMore, because 12000 -
                                    // 12001.5 is negative.
                                    if (!CheckOnMore && deviation >= 1 || CheckOnMore && area - areaObj >= 1) {
                                        cultEng = new CultureInfo("en-us");
                                        if (CheckOnMore) {
                                            errorDescription = "Полоща, вказана в атрибуті \"" + AttributeName + "\" об'єкту \"" + ObjectName
                                                               + "\", більша за пораховану по координатам площу об'єкту, що дорівнює "
                                                               +
                                                               areaObj.ToString("F02", cultEng) + " кв.м.";
                                        }
                                        else {
                                            
                                            // The computed area is shown divided by 10000 with
                                            // four decimals and labelled in hectares, so 12345.0
                                            // prints as 1.2345.
                                            errorDescription = "Полоща об'єкту \"" + ObjectName + "\" дорівнює " +
                                                               (areaObj/10000).ToString("F04", cultEng) + "га, що відрізняється від площі вказаної в атрибуті \"" + AttributeName + "\".";
                                        }

                                        AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                                    }


                                    // Runs independently of the difference check, so one object
                                    // can receive two errors. The limit is active only when
                                    // CheckValue is positive. Values are printed divided by
                                    // 1,000,000 and labelled square kilometres, so a CheckValue of
                                    // 2000000 shows as 2.0000.
                                    if (CheckOnMoreValue && CheckValue>0 && areaObj> CheckValue) {
                                        cultEng = new CultureInfo("en-us");
                                        errorDescription = "Полоща об'єкту \"" + ObjectName + "\" дорівнює " +
                                                               (areaObj / 1000000).ToString("F04", cultEng) + "кв.км, що перевищує максимально допустиму площу " +
                                                               (CheckValue/1000000).ToString("F04", cultEng) + "кв.км.";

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
