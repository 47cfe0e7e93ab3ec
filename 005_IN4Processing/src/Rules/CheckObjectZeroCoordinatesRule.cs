/*
 * Rule that flags every object of the configured name whose IsZeroCoordinates test succeeds,
 * adding one error per such object at its source record. PostLoading checks the rule's own
 * configuration against the loaded model: the object name must be set and known to the model. Each
 * configuration failure is appended to the report and makes PostLoading return false. CheckIn4Data
 * itself always returns true and leaves the outcome to the error list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing.Rules
{
    public class CheckObjectZeroCoordinatesRule : In4Rule
    {
        public CheckObjectZeroCoordinatesRule()
            : base()
        {
            // Findings are filed as topology errors with Error severity.
            ErrCategory = ErrorCategory.TopologyError;
            ErrType = ErrorType.Error;
        }

        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                int errorLine = 0;
                int errorPosition = 0;
                string errorLineInFile = "";
                string startValue = "";
                string description = "";

                List<In4DataObject> listAllObjects = null;
                // With no object name configured, nothing is checked.
                if (ObjectName != null && ObjectName.Length > 0)
                {
                    listAllObjects = in4Data.GetListAllObjectsByName(ObjectName);
                    if (listAllObjects != null && listAllObjects.Count > 0)
                    {
                        for (int j = 0; j < listAllObjects.Count; j++)
                        {
                            // The location fields are refreshed for every object before the test,
                            // so each error points at its own record.
                            errorLine = listAllObjects[j].In4Data.LineNumber;
                            errorPosition = listAllObjects[j].In4Data.Position;
                            errorLineInFile = listAllObjects[j].In4Data.LineInFile;
                            startValue = listAllObjects[j].In4Data.GetStringValue();
                            description = "";
                            if (listAllObjects[j].IsZeroCoordinates())
                            {
                                description = "Координати вузлів об'єкта \"" + ObjectName + "\" не повинні бути нульовими.";
                                AddError(listError, errorLine, errorPosition, errorLineInFile, startValue, description);
                            }
                        }

                    }
                }

            }
            return result;

        }

        public override bool PostLoading(In4Model in4Model, ref StringBuilder report)
        {
            // A null report is replaced so that messages can still be appended; through ref, the
            // new builder reaches the caller.
            if (report == null)
            {
                report = new StringBuilder();
            }

            bool result = true;

            // Stays empty when the rule has no Name, so the messages then carry an empty rule
            // name.
            string ruleName = "";
            if (Name != null && Name.Length > 0)
            {
                ruleName = Name;
            }

            if (in4Model != null && ObjectName != null && ObjectName.Length > 0)
            {
                In4ModelObject objectModel = null;

                //ищем в основном списке моделей
                objectModel = in4Model.GetObjectModel(ObjectName);
                // Absence from the model's common object list means the rule names an object the
                // model does not define.
                if (objectModel == null)
                {
                    result = false;
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects, ruleName, ObjectName));
                }
            }
            else
            {
                result = false;
                // Only one message is written here, and a missing model takes precedence over a
                // missing object name.
                if (in4Model == null)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0, ruleName));
                }
                else if (ObjectName == null || ObjectName.Length <= 0)
                {
                    report.AppendLine(String.Format(Resource.RuleDescriptionError_0_object_name_not_set, ruleName));
                }
            }

            return result;
        }
    }
}
