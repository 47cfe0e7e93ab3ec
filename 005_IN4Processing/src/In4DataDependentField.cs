/*
 * Holds and parses a dependent field, the child that a complex entity with a Dependent model
 * creates for each value. Its ID is the model number. ProcessData first splits the text of a
 * Multiple model into items with source positions, then hands the rest to the inherited
 * complex-entity parsing.
 */
using RALTAZO.DataProcessing;
using System;

namespace IN4Processing
{
    public class In4DataDependentField : In4DataComplexEntity
    {
        public In4DataDependentField(In4ModelDependentField modelDependentField)
            : base(modelDependentField)
        {
        }
        /// <summary>
        /// Identified by the model number, which is null when no dependent-field model is attached.
        /// </summary>
        public override object ID
        {
            get
            {
                return this.Number;
            }
        }
        public In4ModelDependentField DependentFieldModel { get { return ModelEntity as In4ModelDependentField; } }

        public int? Number
        {
            get
            {
                if (DependentFieldModel != null)
                {
                    return DependentFieldModel.Number;
                }
                return null;
            }
        }
        /// <summary>
        /// Each parent accessor is null unless the parent entity is of that type.
        /// </summary>
        public In4DataAttribute ParentAttributeData { get { return this.ParentEntity as In4DataAttribute; } }
        public In4DataField ParentFieldData { get { return this.ParentEntity as In4DataField; } }
        public In4DataDependentField ParentDependentFieldData { get { return this.ParentEntity as In4DataDependentField; } }

        /// <summary>
        /// Hides the base ProcessData, so this version runs only through an In4DataDependentField
        /// reference; missing data, value or model returns false. Unlike the attribute version,
        /// splitting here is not limited to one pass.
        /// </summary>
        public bool ProcessData(ListError listError, bool processDependent)
        {
            bool processSuccess = true;
            if (_in4Data == null || _in4Data.Value == null || DependentFieldModel == null)
            {
                return false;
            }

            int lineNumber = _in4Data.LineNumber;
            int position = _in4Data.Position;
            string lineInFile = _in4Data.LineInFile;

            string in4Value = _in4Data.Value.ToString();

            #region Обробка множинності
            if (DependentFieldModel.Multiple)
            {
                // When the parent model is a Multiple attribute or field and the parent has a
                // value, the parent's whole text is split instead of this value's own text. If
                // both checks match, the field's text is used.
                if (this.DependentFieldModel.ParentEntity is In4ModelAttribute && ((In4ModelAttribute)(this.DependentFieldModel.ParentEntity)).Multiple
                    && ParentAttributeData != null && ParentAttributeData.In4Data != null && ParentAttributeData.In4Data.Value != null)
                {
                    in4Value = ParentAttributeData.In4Data.Value.ToString();
                }
                if (this.DependentFieldModel.ParentEntity is In4ModelField && ((In4ModelField)(this.DependentFieldModel.ParentEntity)).Multiple
                    && ParentFieldData != null && this.ParentFieldData.In4Data != null && this.ParentFieldData.In4Data.Value != null)
                {
                    in4Value = ParentFieldData.In4Data.Value.ToString();
                }
                string[] parts = in4Value.Split(DependentFieldModel.MultipleDelimiter.ToCharArray());
                // At least two parts are needed to mark the value as split. Each part's offset in
                // the split text, plus the quote counts of earlier parts, is added to this value's
                // Position. Example: "7,8" with delimiter ',' at Position 5 gives 5 and 5+2+q,
                // where q is the quote count of "7".
                if (parts.Length > 1)
                {
                    _in4Data.Multiple = true;

                    int lastPartPositionEnd = 0;
                    int lastPartPositionStart = 0;
                    int moveSymbols = 0;
                    for (int i = 0; i < parts.Length; i++)
                    {
                        _in4Data.ListMultipleValue.Add(parts[i]);

                        lastPartPositionStart = lastPartPositionEnd;
                        if (i > 0 && lastPartPositionStart + 1 < in4Value.Length)
                        {
                            lastPartPositionStart++;
                        }
                        if (parts[i] != null && parts[i].Length > 0)
                        {
                            int position2 = in4Value.IndexOf(parts[i], lastPartPositionEnd);
                            if (position2 >= 0)
                            {
                                lastPartPositionStart = position2;
                            }
                        }
                        lastPartPositionEnd = lastPartPositionStart;
                        int quoteCount = 0;
                        if (parts[i] != null)
                        {
                            quoteCount = StringProcess.GetQuoteCount(parts[i]);
                            lastPartPositionEnd += parts[i].Length;
                        }

                        _in4Data.ListMultiplePosition.Add(_in4Data.Position + lastPartPositionStart + moveSymbols);
                        _in4Data.ListMultipleValueLength.Add(lastPartPositionEnd - lastPartPositionStart + quoteCount);
                        moveSymbols += quoteCount;
                    }
                    in4Value = parts[0];
                }
            }
            #endregion

            // The inherited parsing then works on the items just recorded, or on the single value
            // when nothing was split.
            if (!base.ProcessData(listError, processDependent))
            {
                processSuccess = false;
            }
            return processSuccess;
        }
    }
}
