/*
 * Requires every object named ObjectName to carry a non-empty value in at least one of two
 * attributes, AttributeName and Attribute2Name. PostLoading validates that the model defines the
 * object and both attributes. When FieldNumber is non-negative, it also validates that field of
 * the first attribute. CheckIn4Data then inspects each object in the data and records at most one
 * error per object. The field number plays no part in the data check, which looks only at whole
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckOneOfAttributeRequiredRule : In4Rule
    {
        public CheckOneOfAttributeRequiredRule()
        {
            ErrCategory = ErrorCategory.MissingAttribute;
        }
        /// <summary>
        /// Holds the value of Attribute2Name, the second, alternative attribute; null until set
        /// from XML.
        /// </summary>
        public string _attribute2Name = null;
        [XmlElement("Attribute2Name")]
        public string Attribute2Name
        {
            get { return _attribute2Name; }
            set {
                _attribute2Name=value;
            }
        }
        #region IRule Members

        /// <summary>
        /// Each problem appends one line to report, prefixed by the rule Name; report is created if
        /// null and reaches the caller through ref. Returns false if any problem is found. All four
        /// prerequisites must be present before the model is consulted.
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
            if (in4Model != null && ObjectName != null && ObjectName.Length > 0 
                && AttributeName != null && AttributeName.Length>0 
                && Attribute2Name != null && Attribute2Name.Length>0)
            {
                In4ModelObject obj = in4Model.GetObjectModel(ObjectName);
                if (obj != null)
                {
                    In4ModelAttribute attr = obj.GetAttribute(AttributeName);
                    if (attr != null)
                    {
                        // Only the first attribute's field is validated; a negative FieldNumber
                        // skips the field lookup.
                        if (FieldNumber >= 0)
                        {
                            In4ModelField mField = attr.GetField(FieldNumber);
                            if (mField == null)
                            {
                                result = false;
                                report.AppendLine(String.Format(Resource.RuleDescriptionError_0_in_object_1_in_attribute_2_field_numer_3_not_found, 
                                    prefixError, ObjectName, AttributeName, FieldNumber));
                            }
                        }
                    }
                    else
                    {
                        result = false;
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_in_object_1_attribute_2_not_found, 
                            prefixError, ObjectName, AttributeName));
                    }
                    // The second attribute is checked even when the first was missing, so both can
                    // be reported together.
                    attr = obj.GetAttribute(Attribute2Name);
                    if (attr == null)
                    {
                        result = false;
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_in_object_1_attribute_2_not_found,
                            prefixError, ObjectName, Attribute2Name));
                    }
                }
                else
                {
                    result = false;
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, 
                        prefixError, ObjectName));
                }
            }
            else
            {
                result = false;
                // Only the first missing prerequisite is reported, in the order model, object
                // name, first attribute name, second attribute name.
                if (in4Model == null)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0,prefixError));
                }
                else if (ObjectName == null || ObjectName.Length <= 0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_name_not_set, prefixError));
                }
                else if (AttributeName == null || AttributeName.Length <= 0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_first_attribute_name_not_set, prefixError));
                }
                else if (Attribute2Name == null || Attribute2Name.Length <= 0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_second_attribute_name_not_set, prefixError));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true in every case; errors go to listError, and nothing runs when in4Data or
        /// listError is null.
        /// </summary>
        public override bool  CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> lstObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (lstObjects != null && lstObjects.Count > 0)
                {
                    for (int i = 0; i < lstObjects.Count; i++)
                    {
                        bool simpleError = false;
                        int lineNum = 0;
                        int position = 0;
                        string lineInFile = "";
                        string codeText = "";
                        string errorDescription = "";
                        if (lstObjects[i].In4Data != null)
                        {
                            lineNum = lstObjects[i].In4Data.LineNumber;
                            position = lstObjects[i].In4Data.Position;
                            lineInFile = lstObjects[i].In4Data.LineInFile;
                            codeText = lstObjects[i].In4Data.GetStringValue();
                        }
                        In4DataAttribute attribute = lstObjects[i].GetAttribute(AttributeName);
                        In4DataAttribute attribute2 = lstObjects[i].GetAttribute(Attribute2Name);
                        // An object passes as soon as either attribute exists and is non-empty;
                        // the branches below pick a single message when both fail.
                        if (attribute == null || attribute.IsEmpty())
                        {
                            if (attribute2 == null || attribute2.IsEmpty())
                            {
                                // Both attributes absent gives the "none of" message at the
                                // object's location. The next branch handles a first attribute
                                // that is present but empty, whatever the second one's state. So
                                // when both are present and empty, only the first attribute is
                                // named.
                                if (attribute == null && attribute2 == null)
                                {
                                    errorDescription = "В об'єкті \"" + ObjectName + "\" не має жодного з обов'язкових атрибутів \"" +
                                        AttributeName + "\" або \"" + Attribute2Name + "\".";
                                }
                                else if (attribute != null && attribute.IsEmpty())
                                {
                                    if (attribute.In4Data != null)
                                    {
                                        lineNum = attribute.In4Data.LineNumber;
                                        position = attribute.In4Data.Position;
                                        lineInFile = attribute.In4Data.LineInFile;
                                        codeText = attribute.In4Data.GetStringValue();
                                    }
                                    errorDescription = "В об'єкті \"" + ObjectName + "\" значення обов'язкового атрибуту \"" +
                                        AttributeName + "\" не задано.";
                                }
                                else if (attribute2 != null && attribute2.IsEmpty())
                                {
                                    // Reached when the first attribute is absent and the second is
                                    // present but empty; the error then moves to the second
                                    // attribute's source line.
                                    if (attribute2.In4Data != null)
                                    {
                                        lineNum = attribute2.In4Data.LineNumber;
                                        position = attribute2.In4Data.Position;
                                        lineInFile = attribute2.In4Data.LineInFile;
                                        codeText = attribute2.In4Data.GetStringValue();
                                    }

                                    errorDescription = "В об'єкті \"" + ObjectName + "\" значення обов'язкового атрибуту \"" +
                                        Attribute2Name + "\" не задано.";
                                }
                                // Every combination that reaches this point has set a message in
                                // one of the three branches above.
                                simpleError = true;
                            }
                        }
                        if (simpleError)
                        {
                            AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                        }
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
