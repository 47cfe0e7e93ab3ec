/*
 * Checks that objects named ObjectName are present at least MinObjectCount times. The search
 * covers each parent object named ParentObjectName or, when no parent name is set, the whole file.
 * CheckIn4Data reports each shortfall to listError. PostLoading checks that the configured names
 * exist in the model and that the object is a declared child of the parent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckObjectRequiredRule : In4Rule
    {
        /// <summary>
        /// Parent Object name
        /// if parent object not defined or empty, then search object in all list of objects in file
        /// </summary>
        [XmlElement("ParentObjectName")]
        public string ParentObjectName { get; set; }
        /// <summary>
        /// Search and validate if parent has only one instance
        /// </summary>
        [XmlElement("CheckIfOnlyOneParent")]
        public bool CheckIfOnlyOneParent { get; set; }

        /// <summary>
        /// Minimal required count of objects, default = 1
        /// </summary>
        [XmlElement("MinObjectCount")]
        public int MinObjectCount { get; set; }

        public CheckObjectRequiredRule()
        {
            ParentObjectName = null;
            // With the default of 1 only complete absence is reported, because any count of at
            // least 1 already meets the minimum.
            MinObjectCount = 1;
            ErrCategory = ErrorCategory.MissingObject;
        }

        /// <summary>
        /// Returns true in every case; errors go to listError, and nothing runs when in4Data or
        /// listError is null.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                int lineNum = 0;
                int position = 0;
                string lineInFile = "";
                string codeText = "";
                string errorDescription = "";
                List<In4DataObject> lstOb = null, lstParent=null;
                if (ParentObjectName != null && ParentObjectName.Length > 0)
                {
                    lstParent = in4Data.GetListAllObjectsByName(ParentObjectName);
                    // With CheckIfOnlyOneParent set, the check runs only if exactly one parent
                    // exists; zero parents, or two or more, add no error. Without the flag, every
                    // parent found is checked.
                    if (lstParent != null && 
                        (!CheckIfOnlyOneParent && lstParent.Count > 0 || 
                        CheckIfOnlyOneParent && lstParent.Count==1)
                        )
                    {
                        for (int iP = 0; iP < lstParent.Count; iP++)
                        {
                            // Each error is located at the parent whose children fall short.
                            lineNum = lstParent[iP].In4Data.LineNumber;
                            position = lstParent[iP].In4Data.Position;
                            lineInFile = lstParent[iP].In4Data.LineInFile;
                            codeText = lstParent[iP].In4Data.GetStringValue();
                            errorDescription = "";
                            lstOb = lstParent[iP].GetListChildObjectsByName(ObjectName);
                            // Absence and a short count give mutually exclusive messages. Example:
                            // MinObjectCount 3 with two children gives the "fewer than 3" message,
                            // and no children gives the "absent" message.
                            if (lstOb == null || lstOb != null && lstOb.Count == 0)
                            {
                                errorDescription = "В об'єкті \"" + ParentObjectName + "\" об'єкт \"" + ObjectName + 
                                    "\" відсутній.";
                            }
                            else if (lstOb != null && lstOb.Count<MinObjectCount)
                            {
                                errorDescription = "В об'єкті \"" + ParentObjectName + "\" кількість об'єктів \"" + 
                                    ObjectName + "\" менша за "+MinObjectCount+".";
                            }
                            if (errorDescription != null && errorDescription.Length > 0)
                                AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                        }
                            
                    }
                }
                else
                {
                    // The file-wide error carries no location: line and position stay 0 and the
                    // text fields stay empty.
                    lstOb = in4Data.GetListAllObjectsByName(ObjectName);
                    if (lstOb == null || lstOb != null && lstOb.Count == 0)
                    {
                        errorDescription = "Об'єкт \"" + ObjectName + "\" відсутній.";
                    }
                    else if (lstOb != null && lstOb.Count < MinObjectCount)
                    {
                        errorDescription = "Кількість об'єктів \"" + ObjectName + "\" менша за " + MinObjectCount + ".";
                    }
                    if (errorDescription != null && errorDescription.Length > 0)
                        AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                }
            }
            return result;
        }

        /// <summary>
        /// Validates the configuration against the model. Each problem appends one line to report,
        /// prefixed by the rule Name; report is created if null and reaches the caller through ref.
        /// Returns false if any problem is found.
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
                In4ModelObject prnObj = null, childObj=null;
                if (ParentObjectName != null && ParentObjectName.Length > 0)
                {
                    prnObj = in4Model.GetObjectModel(ParentObjectName);
                    if (prnObj != null)
                    {
                        // A parent with no child list at all counts as not containing ObjectName.
                        if (prnObj.ChildObjectNames == null ||
                            (prnObj.ChildObjectNames!=null && !prnObj.ChildObjectNames.Contains(ObjectName)))
                        {
                            result = false;
                            report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_list_of_child_objects_of_object_2, prefixError, ObjectName, ParentObjectName));
                        }
                    }
                    else
                    {
                        result = false;
                        report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, prefixError, ParentObjectName));
                    }
                }
                // The object itself is looked up even when the parent check failed, so both
                // problems can be reported in one pass.
                childObj = in4Model.GetObjectModel(ObjectName);
                if (childObj == null)
                {
                    result = false;
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects,prefixError, ObjectName));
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
                else if (ObjectName == null  || ObjectName.Length<=0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_name_not_set, prefixError));
                }
            }
            return result;
        }
    }
}
