/*
 * Runs parsing for one attribute value in two passes selected by processDependent. In the first
 * pass (false) the text of a Multiple attribute is split into items with their source positions,
 * and non-dependent attributes are parsed by the inherited complex-entity logic, while dependent
 * attributes wait. In the second pass (true) dependent attributes are parsed, and composite
 * non-dependent ones only forward the pass to the field children built earlier. The first pass
 * must run before the second, because only the first pass splits items and creates fields.
 */
using IN4Processing.In4Dictionaries;
using RALTAZO.DataProcessing;
using System;

namespace IN4Processing
{
    public class In4DataAttribute : In4DataComplexEntity, IReferenceDataObject
    {
        public In4DataAttribute(In4ModelAttribute attributModel)
            : base(attributModel)
        {
            // ObjectId starts at -1 until a caller assigns it.
            this.ObjectId = -1;
            this.GlobalId = Guid.Empty;
        }

        public int ObjectId { get; set; }
        public Guid GlobalId { get; set; }

        /// <summary>
        /// Identifies the attribute by its model name, so the ID is an empty string when no
        /// attribute model is attached.
        /// </summary>
        public override object ID
        {
            get { return this.Name; }
        }
        public In4ModelAttribute AttributeModel { get { return ModelEntity as In4ModelAttribute; } }
        public string Name
        {
            get
            {
                if (AttributeModel == null)
                {
                    return "";
                }
                return AttributeModel.Name;
            }
        }
        public In4DataObject ParentObjectData { get { return this.ParentEntity as In4DataObject; } }

        /// <summary>
        /// Hides, rather than overrides, the base ProcessData, so this version runs only through a
        /// reference typed as In4DataAttribute. Missing data, value or model yields true here,
        /// while the base returns false in that case.
        /// </summary>
        public bool ProcessData(ListError listError, bool processDependent)
        {
            bool processSuccess = true;
            if (_in4Data == null || _in4Data.Value == null || AttributeModel == null)
            {
                return processSuccess;
            }

            string in4Value = _in4Data.Value.ToString();

            #region Обробка множинності
            // Splitting happens only in the first pass, and only when the delimiter produces at
            // least two parts; a single part leaves Multiple unset and the value whole. Each
            // item's position is its start offset in the text, plus the quote counts of earlier
            // items, added to Position. Example: "AB;C" at Position 10 gives items at 10 and
            // 10+3+q, where q is the quote count of "AB"; each length is the part's length plus
            // its own quote count.
            if (!processDependent && AttributeModel.Multiple)
            {
                string[] parts = in4Value.Split(AttributeModel.MultipleDelimiter.ToCharArray());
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
                        // After the first item the start skips the delimiter. IndexOf from the
                        // previous end then finds the actual start of a non-empty part; an empty
                        // part keeps the computed start.
                        if (i > 0 && lastPartPositionStart + 1 < in4Value.Length)
                        {
                            lastPartPositionStart++;
                        }
                        if (parts[i] != null && parts[i].Length > 0)
                        {
                            int position = in4Value.IndexOf(parts[i], lastPartPositionEnd);
                            if (position >= 0)
                            {
                                lastPartPositionStart = position;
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
                }
            }
            #endregion

            // Dependent attributes are skipped in the first pass and non-dependent ones in the
            // second; the two remaining combinations fall through to the base parsing.
            if ((AttributeModel.Type == In4AttributeType.Dependent && !processDependent) ||
                (AttributeModel.Type != In4AttributeType.Dependent && processDependent))
            {
                //Складові поля атрибуту (із розділювачем)
                if (AttributeModel.Type != In4AttributeType.Dependent && AttributeModel.Composite)
                {
                    // Split composite attributes forward the second pass to the fields of every
                    // item, and single ones to their own field list; in both cases fields are
                    // visited from last to first.
                    if (this._in4Data.Multiple && AttributeModel.Multiple)
                    {
                        if (ListMultipleFieldData != null && ListMultipleFieldData.Count > 0)
                        {
                            for (int multiple = 0; multiple < ListMultipleFieldData.Count; multiple++)
                            {
                                if (ListMultipleFieldData[multiple] != null)
                                {
                                    for (int i = ListMultipleFieldData[multiple].Count - 1; i >= 0; i--)
                                    {
                                        ListMultipleFieldData[multiple][i].ProcessData(listError, processDependent);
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
                return processSuccess;
            }

            if (!base.ProcessData(listError, processDependent))
            {
                processSuccess = false;
            }

            return processSuccess;
        }
    }
}
