/*
 * Checks, for every object named ObjectName, that a reference value and the values of attribute
 * CheckAttributeName agree on whether they are multiple and on how many multiple values they hold.
 * The reference value is attribute AttributeName, the first of its fields numbered FieldNumber, or
 * its dependent field data. CheckIn4Data picks the reference entity for each object and measures
 * its multiplicity once. It then hands the whole check attribute, or each of its CheckFieldNumber
 * fields, to CheckIn4Value. CheckIn4Value measures the checked side the same way and records an
 * error at the checked entity when the two sides differ.
 */
using System.Collections.Generic;
using RALTAZO.DataProcessing;
using System.Xml.Serialization;


namespace IN4Processing.Rules
{
    public class CheckMultipleCountRule : In4Rule
    {

        public CheckMultipleCountRule()
        {
            ErrCategory = ErrorCategory.MissingAttribute;
        }

        /// <summary>
        /// Name of the attribute whose value count is compared against the reference attribute,
        /// read from the CheckAttributeName XML element.
        /// </summary>
        private string _checkAttributeName = null;
        [XmlElement("CheckAttributeName")]
        public string CheckAttributeName
        {
            get { return _checkAttributeName; }
            set
            {
                _checkAttributeName = value;
            }
        }
        /// <summary>
        /// The default -1, or any negative value, makes CheckIn4Data compare the whole check
        /// attribute; zero or more compares every field with that number separately.
        /// </summary>
        private int _checkFieldNumber = -1;
        [XmlElement("CheckFieldNumber")]
        public int CheckFieldNumber
        {
            get { return _checkFieldNumber; }
            set
            {
                _checkFieldNumber = value;
            }
        }
        /// <summary>
        /// Returns false when the two sides differ in multiplicity or count, and records an error
        /// only if listError is given. Returns true when they agree or when either entity is null,
        /// so a missing reference skips the comparison entirely. in4DataEntity is the reference
        /// side, whose flag and count the caller has already measured and passes in.
        /// </summary>
        public bool CheckIn4Value(In4DataEntity in4DataEntity, In4DataEntity in4CheckDataEntity, bool isMultiple, int multipleCount, ListError listError)
        {
            bool result = true;
            if (in4CheckDataEntity != null && in4DataEntity != null )
            {
                int lineNum = 0;
                int position = 0;
                string lineInFile = "";
                string codeText = "";
                string errorDescription = "";
                int checkMultipleCount = 0;
                bool isCheckMultiple=false;
                // A non-multiple checked entity keeps count 0, so it matches a reference that is
                // also non-multiple. Example: a reference with 3 multiple values and a checked
                // entity with 2 gives 3 != 2 and an error; two single values give false/0 on each
                // side and no error.
                if (in4CheckDataEntity != null && in4CheckDataEntity.In4Data != null)
                {
                    if (in4CheckDataEntity.In4Data.Multiple && in4CheckDataEntity.In4Data.ListMultipleValue != null)
                    {
                        isCheckMultiple = true;
                        checkMultipleCount = in4CheckDataEntity.In4Data.ListMultipleValue.Count;
                    }
                    // The error is positioned at the checked entity's source line, not at the
                    // reference's.
                    lineNum = in4CheckDataEntity.In4Data.LineNumber;
                    position = in4CheckDataEntity.In4Data.Position;
                    lineInFile = in4CheckDataEntity.In4Data.LineInFile;
                    codeText = in4CheckDataEntity.In4Data.GetStringValue();
                }
                if (isCheckMultiple != isMultiple || checkMultipleCount != multipleCount)
                {
                    result = false;
                    errorDescription = "Кількість значень " + in4CheckDataEntity.ModelEntity.FullNameToObjectInGenitive + " відрізняється від кількості значень "+
                        in4DataEntity.ModelEntity.FullNameToAttributeInGenitive + ".";
                    if (listError != null)
                        AddError(listError, lineNum, position, lineInFile, codeText, errorDescription);
                }
            }
            return result;
        }
        #region IRule Members

        /// <summary>
        /// Returns true in every case; findings go only into listError, and nothing runs when
        /// in4Data or listError is null.
        /// </summary>
        public override bool CheckIn4Data(In4Data in4Data, ListError listError)
        {
            bool result = true;
            if (in4Data != null && listError != null)
            {
                List<In4DataObject> lstObjects = in4Data.GetListAllObjectsByName(ObjectName);
                if (lstObjects != null && lstObjects.Count > 0)
                {
                    for (int i = 0; i < lstObjects.Count; i++ )
                    {
                        // checkEntity stays null when the attribute is missing or empty, or when
                        // no field or dependent data is found; CheckIn4Value then skips every
                        // comparison for this object.
                        In4DataEntity checkEntity = null;
                        In4DataAttribute attribute = lstObjects[i].GetAttribute(AttributeName);
                        if (attribute != null && !attribute.IsEmpty())
                        {
                            // With a field number, only the first non-null field of that number
                            // serves as the reference, even if the attribute has several.
                            if (FieldNumber >= 0)
                            {
                                List<In4DataField> fields = attribute.GetAllFieldByNumber(FieldNumber);
                                if (fields != null)
                                {
                                    for (int iF = 0; iF < fields.Count; iF++)
                                    {
                                        if (fields[iF] != null)
                                        {
                                            checkEntity = fields[iF];
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (IsAttributeDependent)
                            {
                                // Single dependent data takes precedence; otherwise the first
                                // entry of the multiple dependent list is used.
                                if (attribute.DependentFieldData != null)
                                {
                                    checkEntity = attribute.DependentFieldData;
                                }
                                else if (attribute.ListMultipleDependentFieldData != null && attribute.ListMultipleDependentFieldData.Count > 0)
                                {
                                    checkEntity = attribute.ListMultipleDependentFieldData[0];
                                }
                            }
                            else // SimpleAttribute
                            {
                                checkEntity = attribute;
                            }
                        }
                        // The reference's multiplicity is measured once per object and reused for
                        // every checked field below.
                        int multpleCount = 0;
                        bool isMultiple = false;
                        if (checkEntity != null && checkEntity.In4Data != null && 
                            checkEntity.In4Data.Multiple && checkEntity.In4Data.ListMultipleValue!=null)
                        {
                            isMultiple = true;
                            multpleCount = checkEntity.In4Data.ListMultipleValue.Count;
                        }
                        In4DataAttribute checkAttribute = lstObjects[i].GetAttribute(CheckAttributeName);
                        if (checkAttribute != null)
                        {
                            if (CheckFieldNumber >= 0)
                            {
                                List<In4DataField> fields = checkAttribute.GetAllFieldByNumber(CheckFieldNumber);
                                if (fields != null)
                                {
                                    // Each field numbered CheckFieldNumber is compared on its own,
                                    // so several mismatching fields produce several errors for one
                                    // object.
                                    for (int iF = 0; iF < fields.Count; iF++)
                                    {
                                        CheckIn4Value(checkEntity, fields[iF], isMultiple, multpleCount, listError);
                                    }
                                }
                            }
                            else // SimpleAttribute
                            {
                                CheckIn4Value(checkEntity, checkAttribute, isMultiple, multpleCount, listError);
                            }
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
