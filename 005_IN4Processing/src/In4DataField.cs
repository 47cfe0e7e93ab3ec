/*
 * Processes one data field. The raw value in _in4Data.Value is split on the model's
 * MultipleDelimiter, and the offset and length of each piece inside the source text are recorded.
 * Then either the inherited processing runs for this field or the call is passed to child field
 * data, depending on whether the pass matches the field's dependent type. Callers run ProcessData
 * once with processDependent false and once with it true. The second run clears and rebuilds the
 * multiple-value lists, so the lists reflect only the final split.
 */
using RALTAZO.DataProcessing;
namespace IN4Processing
{
    public class In4DataField : In4DataComplexEntity
    {
        public In4DataField(In4ModelField modelField)
            : base(modelField)
        {
        }

        /// <summary>
        /// The identity is the field number boxed as a nullable int, so it is null when no field
        /// model is attached.
        /// </summary>
        public override object ID
        {
            get
            {
                return Number;
            }
        }

        /// <summary>
        /// Returns an empty nullable when the model entity is not an In4ModelField.
        /// </summary>
        public int? Number
        {
            get
            {
                if (FieldModel != null)
                {
                    return FieldModel.Number;
                }
                else
                {
                    return new int?();
                }
            }
        }

        public In4ModelField FieldModel
        {
            get { return ModelEntity as In4ModelField; }
        }

        /// <summary>
        /// Each Parent*Data accessor uses an "as" cast, so at most one of the three is non-null for
        /// a given parent; the rest return null.
        /// </summary>
        public In4DataAttribute ParentAttributeData
        {
            get { return ParentEntity as In4DataAttribute; }
        }

        public In4DataField ParentFieldData
        {
            get { return ParentEntity as In4DataField; }
        }

        public In4DataDependentField ParentDependentFieldData
        {
            get { return ParentEntity as In4DataDependentField; }
        }

        /// <summary>
        /// Returns true unless the inherited ProcessData reports failure; every early exit returns
        /// true.
        /// </summary>
        public bool ProcessData(ListError listError, bool processDependent)
        {
            bool isMetadataProcessed = true;

            // With no data, no value or no field model there is nothing to split or validate, and
            // this counts as success.
            if (_in4Data == null || _in4Data.Value == null || FieldModel == null)
            {
                return isMetadataProcessed;
            }

            string value = _in4Data.Value.ToString();

            // The first pass splits multiple values only in the non-dependent run; the dependent
            // run relies on the rebuild further down.
            if (!processDependent && FieldModel.Multiple)
            {
                string[] listValues = value.Split(FieldModel.MultipleDelimiter.ToCharArray());
                // A single piece means the delimiter was absent, so the value is not treated as
                // multiple. Positions are recorded only when there are two or more pieces.
                if (listValues.Length > 1)
                {
                    _in4Data.Multiple = true;
                    int startIndex = 0;
                    int shiftPosition = 0;
                    for (int i = 0; i < listValues.Length; i++)
                    {
                        _in4Data.ListMultipleValue.Add(listValues[i]);
                        int indexInIn4ValueString = startIndex;
                        // For later pieces, startIndex sits just past the previous piece, so
                        // adding one steps over the single delimiter character; the guard keeps
                        // the guess inside the string. For "ab;;cd", the empty middle piece gets
                        // offset 3 and length 0.
                        if (i > 0 && indexInIn4ValueString + 1 < value.Length)
                        {
                            indexInIn4ValueString += 1;
                        }

                        if (listValues[i] != null && listValues[i].Length > 0)
                        {
                            // Searching from startIndex keeps a repeated piece, such as "a;a",
                            // from matching an earlier occurrence. For "ab;cd" the offsets are 0
                            // and 3 and both lengths are 2.
                            int index = value.IndexOf(listValues[i], startIndex);

                            if (index >= 0)
                            {
                                indexInIn4ValueString = index;
                            }
                        }
                        startIndex = indexInIn4ValueString;
                        int countOfQuoted = 0;
                        if (listValues[i] != null)
                        {
                            countOfQuoted = StringProcess.GetQuoteCount(listValues[i]);
                            startIndex += listValues[i].Length;
                        }
                        // The offset is made absolute by adding the field's Position. It is pushed
                        // right by the quote counts of earlier pieces, and the piece's own count
                        // widens its length.
                        _in4Data.ListMultiplePosition.Add(_in4Data.Position + indexInIn4ValueString + shiftPosition);

                        _in4Data.ListMultipleValueLength.
                            Add((startIndex - indexInIn4ValueString) + countOfQuoted);

                        shiftPosition += countOfQuoted;
                    }
                    value = listValues[0];
                }
            }
            // This is a mismatched pass: a dependent field in the non-dependent run, or the
            // reverse. The field itself is skipped, and a non-dependent composite field forwards
            // the pass to its children.
            if ((FieldModel.Type == In4AttributeType.Dependent && !processDependent) ||
                (FieldModel.Type != In4AttributeType.Dependent && processDependent))
            {
                if (FieldModel.Type != In4AttributeType.Dependent && FieldModel.Composite)
                {
                    // When the value was split, each piece has its own child list, so children are
                    // processed per piece.
                    if (_in4Data.Multiple && FieldModel.Multiple)
                    {
                        if (ListMultipleFieldData != null && ListMultipleFieldData.Count > 0)
                        {
                            for (int i = 0; i < ListMultipleFieldData.Count; i++)
                            {
                                if (ListMultipleFieldData[i] != null)
                                {
                                    // Children are visited from last to first. Their return values
                                    // do not change this method's result.
                                    for (int j = ListMultipleFieldData[i].Count - 1; j >= 0; j--)
                                    {
                                        ListMultipleFieldData[i][j].ProcessData(listError, processDependent);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ListFieldData != null && ListFieldData.Count > 0)
                        {
                            for (int i = ListFieldData.Count - 1; i >= 0; i--)
                            {
                                ListFieldData[i].ProcessData(listError, processDependent);
                            }
                        }
                    }
                }
                return isMetadataProcessed;
            }

            // The value is re-read from the source because the first pass may have replaced the
            // local copy with the first piece.
            value = _in4Data.Value.ToString();
            if (FieldModel.Multiple)
            {
                _in4Data.Multiple = false;
                // Clearing before the split keeps pieces from the first pass from being added a
                // second time.
                _in4Data.ListMultipleValue.Clear();
                _in4Data.ListMultiplePosition.Clear();
                _in4Data.ListMultipleValueLength.Clear();
                string[] listValues = value.Split(FieldModel.MultipleDelimiter.ToCharArray());
                if (listValues.Length > 1)
                {
                    _in4Data.Multiple = true;
                    int startIndex = 0;
                    int shiftPosition = 0;
                    for (int i = 0; i < listValues.Length; i++)
                    {
                        _in4Data.ListMultipleValue.Add(listValues[i]);
                        int indexInIn4ValueString = startIndex;
                        if (i > 0 && indexInIn4ValueString + 1 < value.Length)
                        {
                            indexInIn4ValueString = indexInIn4ValueString + 1;
                        }

                        if (listValues[i] != null && listValues[i].Length > 0)
                        {
                            int index = value.IndexOf(listValues[i], startIndex);

                            if (index >= 0)
                            {
                                indexInIn4ValueString = index;
                            }
                        }
                        startIndex = indexInIn4ValueString;
                        int countOfQuoted = 0;
                        if (listValues[i] != null)
                        {
                            countOfQuoted = StringProcess.GetQuoteCount(listValues[i]);
                            startIndex += listValues[i].Length;
                        }
                        _in4Data.ListMultiplePosition.Add(_in4Data.Position + indexInIn4ValueString + shiftPosition);

                        _in4Data.ListMultipleValueLength.
                            Add((startIndex - indexInIn4ValueString) + countOfQuoted);

                        shiftPosition += countOfQuoted;
                    }
                    value = listValues[0];
                }
            }
            // Only the inherited processing can turn the result to false.
            if (!base.ProcessData(listError, processDependent))
            {
                isMetadataProcessed = false;
            }
            return isMetadataProcessed;
        }
    }
}
