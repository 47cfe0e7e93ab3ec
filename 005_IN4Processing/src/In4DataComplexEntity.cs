/*
 * Parses a complex value (attribute, field or dependent field) against its model and builds child
 * field data. ProcessData runs up to three stages in order. For a Dependent model it picks a
 * dependent-field model per item and processes a new dependent child. For a composite model it
 * cuts each item by the composite delimiter into field children with their source positions. For
 * numeric, date, enum and dictionary models it converts each item in place, and tries a second
 * type when one is set. Single values use ListFieldData and DependentFieldData, split values use
 * the per-item lists indexed by item number, and errors go to the ListError passed in.
 */
using RALTAZO.DataProcessing;
using IN4Processing.In4Dictionaries;
using System;
using System.Collections.Generic;

namespace IN4Processing
{
    public class In4DataComplexEntity : In4DataEntity
    {
        /// <summary>
        /// Shared bounds for accepted dates, parsed once when the type initialises. Because they
        /// are public and mutable, a change affects the date check of every instance.
        /// </summary>
        public static DateTime? testMinDate = StringProcess.ConvertStringToDate("01.01.1900");
        public static DateTime? testMaxDate = StringProcess.ConvertStringToDate("01.01.2100");

        /// <summary>
        /// Fields of a single (non-split) value, created on the first accepted AddFieldData.
        /// </summary>
        private List<In4DataField> _listFieldData;
        /// <summary>
        /// Per-item field lists of a split value: the outer index is the item number, and the inner
        /// list holds that item's fields in the order they were added.
        /// </summary>
        private List<List<In4DataField>> _listMultipleFieldData;
        private In4DataDependentField _dependentFieldData;
        /// <summary>
        /// Per-item dependent children of a split value, indexed by item number.
        /// </summary>
        private List<In4DataDependentField> _listMultipleDependentFieldData;

        public In4DataComplexEntity(In4ModelComplexEntity modelEntity)
            : base(modelEntity)
        {
        }
        /// <summary>
        /// Null when the attached model is not a complex-entity model; the add methods then ignore
        /// every child and ProcessData returns false.
        /// </summary>
        public In4ModelComplexEntity ComplexEntityModel { get { return ModelEntity as In4ModelComplexEntity; } }

        public List<List<In4DataField>> ListMultipleFieldData { get { return _listMultipleFieldData; } }

        public List<In4DataField> ListFieldData
        {
            get { return _listFieldData; }
            set
            { _listFieldData = value; }
        }
        public In4DataDependentField DependentFieldData
        {
            get { return _dependentFieldData; }
            set
            { _dependentFieldData = value; }
        }
        public List<In4DataDependentField> ListMultipleDependentFieldData { get { return _listMultipleDependentFieldData; } }

        /// <summary>
        /// Accepts the child only when its model is one of this model's dependent fields; otherwise
        /// the call is ignored without an error. An accepted child replaces the stored one and is
        /// registered as a child entity.
        /// </summary>
        public void SetDependentFieldData(In4DataDependentField dependentFieldData)
        {
            if (dependentFieldData != null && ComplexEntityModel != null && ComplexEntityModel.IsDependentField(dependentFieldData.DependentFieldModel))
            {
                _dependentFieldData = dependentFieldData;
                this.AddChildEntity(dependentFieldData);
            }
        }
        /// <summary>
        /// Item numbers must be filled in order. A multiple equal to the list length appends, a
        /// smaller one replaces that item, and a larger or negative one is ignored. Example: with
        /// two stored items, multiple 2 appends, 1 replaces and 3 does nothing. The list is created
        /// even if the child is then rejected.
        /// </summary>
        public void AddMultipleDependentFieldData(int multiple, In4DataDependentField dependentFieldData)
        {
            if (_listMultipleDependentFieldData == null)
            {
                _listMultipleDependentFieldData = new List<In4DataDependentField>();
            }
            if (dependentFieldData != null && ComplexEntityModel != null && ComplexEntityModel.IsDependentField(dependentFieldData.DependentFieldModel)
                && 0 <= multiple && multiple <= _listMultipleDependentFieldData.Count)
            {
                if (multiple == _listMultipleDependentFieldData.Count)
                {
                    _listMultipleDependentFieldData.Add(dependentFieldData);
                }
                else
                {
                    _listMultipleDependentFieldData[multiple] = dependentFieldData;
                }
                this.AddChildEntity(dependentFieldData);
            }
        }

        /// <summary>
        /// Presizes the list to the model's field count when there is more than one field, so
        /// adding one field per part does not regrow it.
        /// </summary>
        private List<In4DataField> CreateNewListFields()
        {
            if (ModelEntity is In4ModelComplexEntity && (ModelEntity as In4ModelComplexEntity).Fields != null && (ModelEntity as In4ModelComplexEntity).Fields.Count > 1)
            {
                return new List<In4DataField>((ModelEntity as In4ModelComplexEntity).Fields.Count);
            }
            return new List<In4DataField>();
        }

        /// <summary>
        /// Null fields, and fields whose model IsField rejects, are dropped silently; accepted ones
        /// are appended and registered as children.
        /// </summary>
        public void AddFieldData(In4DataField fieldData)
        {
            if (fieldData != null && ComplexEntityModel != null && ComplexEntityModel.IsField(fieldData.FieldModel))
            {
                if (_listFieldData == null)
                {
                    _listFieldData = CreateNewListFields();
                }
                _listFieldData.Add(fieldData);
                this.AddChildEntity(fieldData);
            }
        }
        /// <summary>
        /// Follows the same ordering rule as AddMultipleDependentFieldData: an item list is
        /// appended only when multiple equals the current count, and a null slot gets a fresh list
        /// before the field is added. Several fields may be added to one item, and an index beyond
        /// the count is ignored.
        /// </summary>
        public void AddMultipleFieldData(int multiple, In4DataField fieldData)
        {
            if (_listMultipleFieldData == null)
            {
                _listMultipleFieldData = new List<List<In4DataField>>();
            }
            if (fieldData != null && ComplexEntityModel != null && ComplexEntityModel.IsField(fieldData.FieldModel)
                && 0 <= multiple && multiple <= _listMultipleFieldData.Count)
            {
                if (multiple == _listMultipleFieldData.Count)
                {
                    _listMultipleFieldData.Add(CreateNewListFields());
                }
                if (_listMultipleFieldData[multiple] == null)
                {
                    _listMultipleFieldData[multiple] = CreateNewListFields();
                }
                _listMultipleFieldData[multiple].Add(fieldData);
                this.AddChildEntity(fieldData);
            }
        }

        /// <summary>
        /// Collects fields with this number from this node and, recursively, from its dependent
        /// fields, in item order. With a repeated value, ListMultipleDependentFieldData is indexed
        /// by item number, and items beyond its length are skipped.
        /// </summary>
        public List<In4DataField> GetAllFieldByNumber(int number)
        {
            List<In4DataField> allFieldData = new List<In4DataField>();

            // A single value counts as one item, so the loop body runs once and reads the
            // non-split members.
            int multipleCount = 1;
            if (this.In4Data.Multiple)
            {
                multipleCount = this.In4Data.ListMultipleValue.Count;
            }
            // Within each item, fields reached through the dependent child come before this node's
            // own field with that number.
            for (int multiple = 0; multiple < multipleCount; multiple++)
            {
                if (this.In4Data.Multiple)
                {
                    if (this.ListMultipleDependentFieldData != null && multiple < this.ListMultipleDependentFieldData.Count)
                    {
                        allFieldData.AddRange(this.ListMultipleDependentFieldData[multiple].GetAllFieldByNumber(number));
                    }
                    if (this.ListMultipleFieldData != null)
                    {
                        In4DataField fieldData = GetMultipleFieldByNumber(multiple, number);
                        if (fieldData != null)
                        {
                            allFieldData.Add(fieldData);
                        }
                    }
                }
                else
                {
                    if (this.DependentFieldData != null)
                    {
                        allFieldData.AddRange(this.DependentFieldData.GetAllFieldByNumber(number));
                    }
                    if (this.ListFieldData != null)
                    {
                        In4DataField fieldData = GetFieldByNumber(number);
                        if (fieldData != null)
                        {
                            allFieldData.Add(fieldData);
                        }
                    }
                }
            }
            return allFieldData;
        }

        /// <summary>
        /// Linear search that returns the first field whose model number matches. Fields with no
        /// number are skipped, and null is returned when nothing matches or no list exists.
        /// </summary>
        public In4DataField GetFieldByNumber(int number)
        {
            if (_listFieldData != null)
            {
                for (int i = 0; i < _listFieldData.Count; i++)
                {
                    if (_listFieldData[i].Number != null && _listFieldData[i].Number != null && _listFieldData[i].Number.Value == number)
                    {
                        return _listFieldData[i];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Runs the same search within one item's list. An item number at or past the list length,
        /// or an item without a list, yields null.
        /// </summary>
        public In4DataField GetMultipleFieldByNumber(int multiple, int number)
        {
            if (_listMultipleFieldData != null && multiple < _listMultipleFieldData.Count && _listMultipleFieldData[multiple] != null)
            {
                for (int i = 0; i < _listMultipleFieldData[multiple].Count; i++)
                {
                    if (_listMultipleFieldData[multiple][i].Number != null && _listMultipleFieldData[multiple][i].Number != null && _listMultipleFieldData[multiple][i].Number.Value == number)
                    {
                        return _listMultipleFieldData[multiple][i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The stages are not exclusive: a model can be dependent, composite and typed at once, and
        /// each stage that applies runs in this order on the current data. Returns false at once
        /// when there is no data, value or model. A stage failure sets the result to false, but
        /// later stages still run.
        /// </summary>
        public bool ProcessData(ListError listError, bool processDependent)
        {
            bool processSuccess = true;
            if (_in4Data == null || _in4Data.Value == null || ComplexEntityModel == null)
            {
                return false;
            }
            // Line data and position are captured here; position is later rewritten per part and
            // per item for the children and the errors.
            int lineNumber = _in4Data.LineNumber;
            int position = _in4Data.Position;
            string lineInFile = _in4Data.LineInFile;
            string in4Value = _in4Data.Value.ToString();

            #region Якщо складний обєкт атрибут Depend
            // Dependent stage: for each item (index -1 for a single value) the model chooses a
            // dependent-field model from the surrounding object, attribute and field data. An item
            // for which the model chooses none gets no child.
            if (ComplexEntityModel.Type == In4AttributeType.Dependent)
            {
                // The item count is the number of split values when an earlier multiple pass split
                // the data; otherwise it is one.
                int multipleCount = 1;
                if (_in4Data.Multiple)
                {
                    multipleCount = _in4Data.ListMultipleValue.Count;
                }

                In4DataObject objectData = GetCurrentIn4DataObject();
                In4DataAttribute attrData = GetCurrentIn4DataAttribute();

                In4DataField fieldData = null;
                // When this node is itself a field, it is passed on as the field context;
                // otherwise the field argument is null.
                if (this is In4DataField)
                {
                    fieldData = this as In4DataField;
                }

                for (int multiple = 0; multiple < multipleCount; multiple++)
                {
                    In4ModelDependentField dependentFieldModel = ComplexEntityModel.GetAppropriateDependentField(objectData, attrData, fieldData, _in4Data.Multiple ? multiple : -1);
                    if (dependentFieldModel != null)
                    {
                        // The child copies the line text and line number. When the data is split
                        // it takes the item's own value and position; otherwise it takes the whole
                        // value and this position.
                        In4Value dependentIn4Data = new In4Value(lineInFile, lineNumber, position);

                        if (_in4Data.Multiple)
                        {
                            dependentIn4Data.Value = _in4Data.ListMultipleValue[multiple];
                            dependentIn4Data.Position = _in4Data.ListMultiplePosition[multiple];
                        }
                        else
                        {
                            dependentIn4Data.Value = _in4Data.Value;
                        }
                        In4DataDependentField dependentFieldData = new In4DataDependentField(dependentFieldModel);
                        dependentFieldData.In4Data = dependentIn4Data;

                        if (_in4Data.Multiple)
                        {
                            AddMultipleDependentFieldData(multiple, dependentFieldData);
                        }
                        else
                        {
                            SetDependentFieldData(dependentFieldData);
                        }

                        // Each dependent child is parsed with the caller's pass flag. A failure
                        // marks this result false without stopping the other items.
                        if (!dependentFieldData.ProcessData(listError, processDependent))
                        {
                            processSuccess = false;
                        }
                    }
                }
            }
            #endregion

            #region Якщо складний обєкт з розділювачем
            // Composite stage: each item, or the whole value, is cut by the composite delimiter
            // into parts that become field children in model field order.
            if (ComplexEntityModel.Composite && ComplexEntityModel.Fields != null)
            {
                int multipleCount = 1;
                if (_in4Data.Multiple)
                {
                    multipleCount = _in4Data.ListMultipleValue.Count;
                }

                for (int multiple = 0; multiple < multipleCount; multiple++)
                {
                    if (_in4Data.Multiple)
                    {
                        in4Value = _in4Data.ListMultipleValue[multiple].ToString();
                    }
                    string[] valueParts = Utils.Split(in4Value, ComplexEntityModel.CompositeDelimiter.ToCharArray(), ComplexEntityModel.Fields.Count);
                    string[] valueAllParts = in4Value.Split(ComplexEntityModel.CompositeDelimiter.ToCharArray());

                    // When the delimiter includes a space, empty parts are dropped so that a run
                    // of spaces counts as one separator. With other delimiters, empty parts stay
                    // and map to empty fields. Example with delimiter ' ': "A  B" splits into A,
                    // empty and B, and keeps only A and B.
                    List<string> valuePartsWithoutSpace = new List<string>();
                    if (ComplexEntityModel.CompositeDelimiter.IndexOf(" ") >= 0)
                    {
                        int i;
                        for (i = 0; i < valueAllParts.Length; i++)
                        {
                            if (valueAllParts[i].Length > 0)
                            {
                                valuePartsWithoutSpace.Add(valueAllParts[i]);
                            }
                        }
                    }
                    else
                    {
                        valuePartsWithoutSpace.AddRange(valueAllParts);
                    }
                    // A part count that differs from the model's field count is reported only when
                    // IsCheckOnFieldsCount is set. The error is added but does not change the
                    // result, and the parts are still mapped. The word form in the message depends
                    // on whether the count is one, under five, or more.
                    if (ComplexEntityModel != null && valuePartsWithoutSpace.Count != ComplexEntityModel.Fields.Count && ComplexEntityModel.IsCheckOnFieldsCount)
                    {
                        string message = "";
                        ErrorType errorType = ErrorType.Error;
                        message = string.Format("{0} повинен містити {1}{2}.",
                                                        ComplexEntityModel.SimpleNameToAttribute,
                                                        ComplexEntityModel.Fields.Count,
                                                        ComplexEntityModel.Fields.Count == 1 ? "-не поле" : (ComplexEntityModel.Fields.Count < 5 ? " поля" : "-ть полів"));
                        // The count error uses the position and text of the whole value, even for
                        // a split item.
                        Error error = new In4Error(errorType, lineNumber, _in4Data.Position, lineInFile, _in4Data.Value.ToString(), message, "", ErrorCategory.ProgramExeption);
                        listError.AddError(error);
                    }

                    if (valueAllParts.Length == ComplexEntityModel.Fields.Count + 1
                        && valueAllParts[valueAllParts.Length - 1].Length == 0)
                    {
                        valueParts[valueParts.Length - 1] = valueAllParts[valueParts.Length - 1];
                    }
                    int lastPartPositionEnd = 0;
                    int lastPartPositionStart = 0;
                    string compositeValue = in4Value;
                    int moveSymbols = 0;
                    // Positions are tracked as in the multiple split: each part's start, plus the
                    // quote counts of earlier parts, is added to this value's Position. Example:
                    // "12;345" at Position 20 gives parts at 20 and 20+3+q, where q is the quote
                    // count of "12", with lengths 2 and 3 plus each part's own quote count.
                    for (int i = 0; i < valuePartsWithoutSpace.Count; i++)
                    {
                        lastPartPositionStart = lastPartPositionEnd;
                        if (i > 0 && lastPartPositionStart + 1 < compositeValue.Length)
                        {
                            lastPartPositionStart++;
                        }
                        if (valuePartsWithoutSpace[i] != null && valuePartsWithoutSpace[i].Length > 0)
                        {
                            // An ordinal search from the previous part's end finds the true start
                            // of a non-empty part even when extra delimiters come before it; an
                            // empty part keeps the computed start.
                            int position2 = compositeValue.IndexOf(valuePartsWithoutSpace[i], lastPartPositionEnd, StringComparison.Ordinal);
                            if (position2 >= 0)
                            {
                                lastPartPositionStart = position2;
                            }
                        }
                        lastPartPositionEnd = lastPartPositionStart;
                        int quoteCount = 0;
                        if (valuePartsWithoutSpace[i] != null)
                        {
                            quoteCount = StringProcess.GetQuoteCount(valuePartsWithoutSpace[i]);
                            lastPartPositionEnd += valuePartsWithoutSpace[i].Length;
                        }
                        position = _in4Data.Position + lastPartPositionStart + moveSymbols;
                        moveSymbols += quoteCount;
                        in4Value = valuePartsWithoutSpace[i];
                        // Parts up to the field count become new fields. Any extra part is
                        // appended, with the first delimiter character, to the last field of this
                        // item. Example: two fields and "A;B;C" with delimiter ';' give "A" and
                        // "B;C".
                        if (i < ComplexEntityModel.Fields.Count)
                        {
                            #region In4Data
                            In4Value fieldIn4Data = new In4Value(lineInFile, lineNumber, position);
                            fieldIn4Data.Value = in4Value;
                            fieldIn4Data.ValueLength = lastPartPositionEnd - lastPartPositionStart + quoteCount;
                            #endregion

                            In4DataField fieldData = new In4DataField(ComplexEntityModel.Fields[i]);
                            fieldData.In4Data = fieldIn4Data;
                            if (_in4Data.Multiple)
                            {
                                AddMultipleFieldData(multiple, fieldData);
                            }
                            else
                            {
                                AddFieldData(fieldData);
                            }
                            // Inside a dependent field, non-dependent subfields are parsed
                            // straight away with the first-pass flag; all other fields get the
                            // caller's flag.
                            if ((this is In4DataDependentField) && (ComplexEntityModel.Fields[i].Type != In4AttributeType.Dependent))
                            {
                                if (!fieldData.ProcessData(listError, false))
                                {
                                    processSuccess = false;
                                }
                            }
                            else
                            {
                                if (!fieldData.ProcessData(listError, processDependent))
                                {
                                    processSuccess = false;
                                }
                            }
                        }
                        else
                        {
                            // An extra part joins the last field of this item, if the item has a
                            // field.
                            In4DataField currentPartData = null;
                            if (_in4Data.Multiple)
                            {
                                if (ListMultipleFieldData[multiple].Count > 0)
                                {
                                    currentPartData = ListMultipleFieldData[multiple][ListMultipleFieldData[multiple].Count - 1];
                                }
                            }
                            else
                            {
                                if (ListFieldData.Count > 0)
                                {
                                    currentPartData = ListFieldData[ListFieldData.Count - 1];
                                }
                            }
                            if (currentPartData != null)
                            {
                                if (currentPartData.In4Data.Value != null)
                                {
                                    currentPartData.In4Data.Value = currentPartData.In4Data.Value.ToString() + ComplexEntityModel.CompositeDelimiter[0] + in4Value;
                                }
                                else
                                {
                                    currentPartData.In4Data.Value = in4Value;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region Якщо складний обєкт надмірний 
            // Typed stage: converts each item, or the single value, to the model type and stores
            // the converted object in place of the text. A dictionary model is handled only when a
            // dictionary is attached.
            if (
                ComplexEntityModel.Type == In4AttributeType.Integer ||
                ComplexEntityModel.Type == In4AttributeType.Long ||
                ComplexEntityModel.Type == In4AttributeType.Double ||
                ComplexEntityModel.Type == In4AttributeType.Enum ||
                ComplexEntityModel.Type == In4AttributeType.Date ||
                (ComplexEntityModel.Type == In4AttributeType.Dictionary && ComplexEntityModel.Dictionary != null)
                )
            {
                int multipleCount = 1;
                if (_in4Data.Multiple)
                {
                    multipleCount = _in4Data.ListMultipleValue.Count;
                }
                // Position starts at this value's position and is replaced by each item's recorded
                // position when the value was split.
                position = _in4Data.Position;
                for (int multiple = 0; multiple < multipleCount; multiple++)
                {
                    object multipleValue = null;
                    if (_in4Data.Multiple)
                    {
                        multipleValue = _in4Data.ListMultipleValue[multiple];
                        position = _in4Data.ListMultiplePosition[multiple];
                    }
                    else
                    {
                        multipleValue = _in4Data.Value;
                    }
                    in4Value = multipleValue.ToString();
                    // Items that already hold a converted value of the expected type are skipped,
                    // so a second call on the same data does not parse them again. A lone dash is
                    // also passed without any check.
                    if (
                            (ComplexEntityModel.Type == In4AttributeType.Integer && (multipleValue is long || multipleValue is int)) ||
                            (ComplexEntityModel.Type == In4AttributeType.Long && multipleValue is long) ||
                            (ComplexEntityModel.Type == In4AttributeType.Double && multipleValue is double) ||
                            (ComplexEntityModel.Type == In4AttributeType.Date && multipleValue is DateTime)
                        )
                    {
                        continue;
                    }
                    if (in4Value == "-")
                        continue;

                    // Error type and category default to an error of the program-exception
                    // category; only a dictionary miss below changes them.
                    string message = "";
                    ErrorType errorType = ErrorType.Error;
                    ErrorCategory errorCategory = ErrorCategory.ProgramExeption;

                    // Type2 supplies an alternative type. Types are tried in order, the loop stops
                    // at the first type that yields no message, and the two messages are joined
                    // only when both types fail. Example: Type Integer with Type2 Enum and text
                    // "x" gets the integer message followed by the enum message, if "x" is also
                    // not an enum value.
                    List<In4AttributeType> processTypes = new List<In4AttributeType>();
                    processTypes.Add(this.ComplexEntityModel.Type);
                    if (this.ComplexEntityModel.Type2 != In4AttributeType.None)
                    {
                        processTypes.Add(this.ComplexEntityModel.Type2);
                    }
                    for (int i = 0; i < processTypes.Count; i++)
                    {
                        string message2 = "";
                        switch (processTypes[i])
                        {
                            case In4AttributeType.Integer:
                            case In4AttributeType.Long:
                                {
                                    bool result = false;
                                    int numberPosition = 0;
                                    string numberMessage = "";
                                    long numberValue = 0;
                                    // Integer and Long share one parse, and the long result is
                                    // stored for both types.
                                    numberValue = StringProcess.CheckInt(in4Value, ref result, ref numberPosition, out numberMessage);
                                    if (result && numberMessage.Length == 0)
                                    {
                                        if (_in4Data.Multiple)
                                        {
                                            _in4Data.ListMultipleValue[multiple] = numberValue;
                                        }
                                        else
                                        {
                                            _in4Data.Value = numberValue;
                                        }
                                    }
                                    else
                                    {
                                        processSuccess = false;
                                        message2 = string.Format("{0} - значення \"{1}\" не відповідає формату цілого числа.", ComplexEntityModel.SimpleNameToAttribute, in4Value);
                                    }
                                    break;
                                }
                            case In4AttributeType.Double:
                                {
                                    bool result = false;
                                    int numberPosition = 0;
                                    string numberMessage = "";
                                    double numberValue = 0;
                                    // A failed Double parse only sets a message; the message
                                    // handling below marks the result false.
                                    numberValue = StringProcess.CheckDouble(in4Value, ref result, ref numberPosition, out numberMessage);
                                    if (result && numberMessage.Length == 0)
                                    {
                                        if (_in4Data.Multiple)
                                        {
                                            _in4Data.ListMultipleValue[multiple] = numberValue;
                                        }
                                        else
                                        {
                                            _in4Data.Value = numberValue;
                                        }
                                    }
                                    else
                                    {
                                        message2 = string.Format("{0} - значення \"{1}\" не відповідає формату дійсного числа.", ComplexEntityModel.SimpleNameToAttribute, in4Value);
                                    }
                                    break;
                                }
                            case In4AttributeType.Date:
                                {
                                    if (in4Value != null)
                                    {
                                        // When no date is converted, a format message is set. A
                                        // converted date is stored first and then checked against
                                        // the shared bounds.
                                        DateTime? dateValue = StringProcess.ConvertStringToDate(in4Value);
                                        if (dateValue != null && dateValue.HasValue)
                                        {
                                            if (_in4Data.Multiple)
                                            {
                                                _in4Data.ListMultipleValue[multiple] = dateValue.Value;
                                            }
                                            else
                                            {
                                                _in4Data.Value = dateValue.Value;
                                            }
                                            // An out-of-range date stays stored; only an error
                                            // message is added.
                                            if (dateValue.Value < testMinDate.Value || dateValue.Value > testMaxDate.Value)
                                            {
                                                if (dateValue.Value < testMinDate.Value)
                                                {
                                                    message2 = string.Format("{0} - значення дати \"{1}\" менше \"01.01.1900\".", ComplexEntityModel.SimpleNameToAttribute, in4Value);
                                                }
                                                else
                                                {
                                                    message2 = string.Format("{0} - значення дати \"{1}\" більше \"01.01.2100\".", ComplexEntityModel.SimpleNameToAttribute, in4Value);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            message2 = string.Format("{0} - значення \"{1}\" не відповідає формату дати.", ComplexEntityModel.SimpleNameToAttribute, in4Value);
                                        }
                                    }
                                    break;
                                }
                            case In4AttributeType.Enum:
                                {
                                    // The enum model maps the text to an In4ModelEnumValue, which
                                    // replaces the text on a match.
                                    In4ModelEnumValue enumValue = ComplexEntityModel.GetEnumValueByIn4Value(in4Value);
                                    if (enumValue != null)
                                    {
                                        if (_in4Data.Multiple)
                                        {
                                            _in4Data.ListMultipleValue[multiple] = enumValue;
                                        }
                                        else
                                        {
                                            _in4Data.Value = enumValue;
                                        }
                                    }
                                    else
                                    {
                                        // On a miss, the message lists every allowed In4Value,
                                        // separated by commas.
                                        string strValues = "";
                                        if (ComplexEntityModel.EnumValues != null)
                                        {
                                            for (int j = 0; j < ComplexEntityModel.EnumValues.Count; j++)
                                            {
                                                if (j > 0)
                                                {
                                                    strValues += ", ";
                                                }
                                                strValues += ComplexEntityModel.EnumValues[j].In4Value;
                                            }
                                        }
                                        message2 = string.Format("{0} може приймати одне із значень : {1}.", ComplexEntityModel.SimpleNameToAttribute, strValues);
                                    }
                                    break;
                                }
                            case In4AttributeType.Dictionary:
                                {
                                    // Looks up the dictionary with the text as the key; a found
                                    // item replaces the text.
                                    In4DictionaryItem enumValue = ComplexEntityModel.Dictionary.GetItem(in4Value);
                                    if (enumValue != null)
                                    {
                                        if (_in4Data.Multiple)
                                        {
                                            _in4Data.ListMultipleValue[multiple] = enumValue;
                                        }
                                        else
                                        {
                                            _in4Data.Value = enumValue;
                                        }
                                    }
                                    else
                                    {
                                        message2 = string.Format("{0} значення '{1}' не відповідає класифікатору {2}({3}).", ComplexEntityModel.SimpleNameToAttribute,
                                            in4Value, ComplexEntityModel.Dictionary.Name, ComplexEntityModel.Dictionary.Description);
                                        // A miss in the dictionary named KOATUUDictionary is
                                        // reported as a warning of the attribute-error category
                                        // instead of an error.
                                        if (ComplexEntityModel.Dictionary.Name == "KOATUUDictionary")
                                        {
                                            errorType = ErrorType.Warning;
                                            errorCategory = ErrorCategory.AttributeError;
                                        }
                                    }
                                    break;
                                }
                        }

                        #region Формування помилки і занесення в список
                        // With one type, any message fails the item. With two types, the first
                        // message is kept while the second type is tried, and a second message is
                        // appended to it and fails the item.
                        if (message2.Length > 0)
                        {
                            if (processTypes.Count == 1)//якщо одиничний тип
                            {
                                message = message2;
                                processSuccess = false;
                            }
                            else
                            {
                                if (i == 0)//якщо тип надмірний і це перший проход, тоді назначаємо повідомлення
                                {
                                    message = message2;
                                }
                                else//якщо тип надмірний і це не перший проход, тоді доповнюємо повідомлення
                                {
                                    message += " А також " + message2;
                                    processSuccess = false;
                                }
                            }
                        }
                        else//якщо повідомлення про помилку нема тоді виходимо з циклу
                        {
                            // A type that yields no message clears any earlier message and ends
                            // the type loop, so no error is added for this item.
                            message = "";
                            break;
                        }
                        #endregion
                    }

                    // At most one error is added per item, at the item's position, and it carries
                    // the text of the whole value.
                    if (message.Length > 0)
                    {
                        Error error = new In4Error(errorType, lineNumber, position, lineInFile, _in4Data.Value.ToString(), message, "", errorCategory);
                        listError.AddError(error);
                    }
                }
            }
            #endregion
            return processSuccess;
        }
    }
}
