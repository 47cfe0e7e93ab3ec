using System;

using System.Text;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;

using IN4Processing;

using XmlProcessing;

namespace In4ToXmlProcessing
{
    /// <summary>
    /// Параметри конвертації In4 в запис у Xml- документ для простого (не комплексного) поля IN4 цього комплексного типу.
    /// </summary>
    public  class In4ToXmlModelField: In4ToXmlModelComplexEntity
    {
        #region Private fields
        /// <summary>
        /// Stays -1 until Number is deserialized. PostLoading looks the IN4 field up by this
        /// number.
        /// </summary>
        int _number = -1;      
        #endregion private fields

        #region Constructors                        
        public In4ToXmlModelField()
            : base()
        {
            //параметри конвертації значень кількох полів за замовчанням не збільшують строку конвертації
            this.CompositeDelimiter = " ";
        }
        #endregion Constructors
        
        #region Properties
        //
        public override object ID
        {
            get
            {
                // The identifier of a field is its number within the parent complex model.
                return this.Number;
            }
        }
        //
        [System.Xml.Serialization.XmlElement("Number")]
        public int Number
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }
        #endregion Properties

        #region Published Methods
        /// <summary>
        /// Довантаження даних після десеріалізації.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool PostLoading(ref StringBuilder report)
        {
            bool retValue = true;

            // A report is created when none is given, so the caller always gets a builder back
            // through ref.
            if (report == null)
            {
                report = new StringBuilder();
            }

            //-------------------------------------------------
            In4ModelComplexEntity parentModelComplex = null;

            // Linking happens only under a complex conversion parent. Otherwise nothing is linked,
            // base loading is not run, and true is returned.
            if (this.ParentEntity is In4ToXmlModelComplexEntity)
            {
                parentModelComplex = this.GetParentIn4ModelEntity() as IN4Processing.In4ModelComplexEntity;

                if (parentModelComplex != null)
                {
                    IN4Processing.In4ModelField field = parentModelComplex.GetField(this.Number);
                    if (field != null)
                    {
                        this.In4ModelEntity = field;
                    }
                    else
                    {
                        report.AppendLine(FullNameToObject + " :- Помилка опису параметрів конвертації In4 в Xml - поля з номером " + this.Number.ToString()
                        + " не знайдено в списку полів моделі " + parentModelComplex.FullNameToObjectInGenitive);

                        // Processing continues after a missing field so that base.PostLoading can
                        // add its own errors to the same report.
                        retValue = false;
                    }
                }
                //
                //-----------------------------------------
                if (!base.PostLoading(ref report))
                {
                    retValue = false;
                }
            }
            
            return retValue;
        }
        /// <summary>
        /// Зв'язування параметрів конвертації In4 в Xml моделі IN4 з схемою Xml-документа
        /// </summary>
        /// <param name="xmlSchema">Схема Xml, якій належить elementIn4</param>
        /// <param name="xmlSchemaElement">Елемент схеми Xml, якому відповідає поточний елемент моделі IN4</param>
        /// <param name="report">Текст помилок</param>
        /// <returns>false - при помилці (помилки в report).</returns>
        public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, XmlSchemaElement xmlSchemaElement, ref System.Text.StringBuilder report)
        {
            bool retValue = true;

            //----------------------------------
            if (!base.ConnectIn4ModelWithXmlSchema(xmlSchema, xmlSchemaElement, ref report))
            {
                retValue = false;
            }
            //
            //-----------------------------------
            return retValue;
        }        
        //Завантаження запису у Xml - документ.
        /// <summary>
        /// Завантаження запису у Xml - документ.
        /// </summary>
        /// <param name="in4DataField">Поле IN4, чиї дані завантажуються.</param>
        /// <param name="xmlDocument">Xml-документ, в який встановлюються дані.</param>
        /// <param name="baseElement">Xml-елемент, в який встанлвлюються дані. Якщо null -
        /// він встановлюється кореневим елементом xmlDocument.</param>
        /// <param name="ListForLastLoading">Список даних (список LastData), які завантажуються останніми.</param>
        public bool LoadToXmlDocument(IN4Processing.In4DataField in4DataField, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading)
        {
            //не встановлювати останній
            bool ignoreSetLastOrder = false;

            // The default call allows deferral, so fields marked to load last are queued instead
            // of written.
            return this.LoadToXmlDocument(in4DataField, xmlDocument, baseElement, ListForLastLoading, ignoreSetLastOrder);
        }
        //Завантаження запису у Xml - документ.
        /// <summary>
        /// Завантаження запису у Xml - документ.
        /// </summary>
        /// <param name="in4DataField">Поле IN4, чиї дані завантажуються.</param>
        /// <param name="xmlDocument">Xml-документ, в який встановлюються дані.</param>
        /// <param name="baseElement">Xml-елемент, в який встанлвлюються дані. Якщо null -
        /// він встановлюється кореневим елементом xmlDocument.</param>
        /// <param name="ListForLastLoading">Список даних (список LastData), які завантажуються останніми.</param>
        /// <param name="ignoreSetLastOrder">Не встановлювати останій порядок завантаження - для встановлення параметрів завершального завантаження.</param>
        public bool LoadToXmlDocument(IN4Processing.In4DataField in4DataField, XDocument xmlDocument, XElement baseElement, List<In4ToXmlDataItem> ListForLastLoading, bool ignoreSetLastOrder)
        {
            // A missing field, a field without a model, or having neither a document nor a base
            // element is a failure. A null document is allowed when a base element is given.
            if (in4DataField == null || in4DataField.FieldModel == null || (xmlDocument == null && baseElement == null))
            {
                return false;
            }
            //Якщо не потрібно конвертувати - вважати, що все добре - повернути true.
            if (!this.ConvertToXML || in4DataField.IsEmpty()) 
            {
                return true;
            }
            //
            //-----------------------------------------------
            //Компоненти (параметри) простої геометрії  (Перелік in4RecordLastEntitiesList) згідно моделі треба завантажувати останніми, в порядку їх вказання в моделі.
            if (this.SetLastOrder && !ignoreSetLastOrder)
            {
                if (ListForLastLoading != null)
                {
                    ListForLastLoading.Add(new In4ToXmlDataItem(this, in4DataField, baseElement));
                }
                //
                return true;
            }

            bool retvalue = true;
            //--------------------------------------------------------------------
            //
            //--------------------
            //

            int count = 1;
            //

            if (in4DataField.In4Data.Multiple)
            {
                // With a repeated field that has an empty value list, the loop does not run and
                // nothing is written, yet the method returns true.
                count = in4DataField.In4Data.ListMultipleValue.Count;
            }
            //
            for (int index = 0; index < count; index++)
            {
                object value = null;
                List<In4DataField> listFieldData = null;
                In4DataDependentField dependentFieldData = null;

                if (in4DataField.In4Data.Multiple)
                {
                    value = in4DataField.In4Data.ListMultipleValue[index];
                    //
                    if (in4DataField.ListMultipleFieldData != null && index < in4DataField.ListMultipleFieldData.Count)
                    {
                        listFieldData = in4DataField.ListMultipleFieldData[index];
                    }
                    //
                    if (in4DataField.ListMultipleDependentFieldData != null && index < in4DataField.ListMultipleDependentFieldData.Count)
                    {
                        dependentFieldData = in4DataField.ListMultipleDependentFieldData[index];
                    }
                    //
                }
                else 
                {
                    value = in4DataField.In4Data.Value;
                    //
                    listFieldData = in4DataField.ListFieldData;
                    //
                    dependentFieldData = in4DataField.DependentFieldData;
                }
                //
                if (value != null && value.ToString() != "-")
                {
                    XElement xmlElement = null;
                    if (in4DataField.In4Data.Multiple)
                    {
                        // For repeated values the index is passed so that each repetition gets its
                        // own element rather than reusing the first one.
                        xmlElement = GetXElementForLoadIn4Data(value, xmlDocument, baseElement, index);
                    }
                    else
                    {
                        xmlElement = GetXElementForLoadIn4Data(value, xmlDocument, baseElement);
                    }
                    //
                    if (xmlElement != null)
                    {

                        int i;
                        // Only one branch runs, in this priority: nested field data, then the
                        // dependent-field branch, then the plain value. A field that has nested
                        // data never writes its own value into its element.
                        if (listFieldData != null && listFieldData.Count > 0)
                        {
                            for (i = 0; i < listFieldData.Count; i++)
                            {
                                if (listFieldData[i] == null)
                                {
                                    continue;
                                }
                                //
                                if (listFieldData[i].Number != null)
                                {
                                    // Entries without a number, or whose number has no matching
                                    // conversion field, are skipped. They do not turn the result
                                    // into false.
                                    In4ToXmlModelField field = this.GetField(listFieldData[i].Number.Value); 
                                    
                                    if (field != null)
                                    {
                                        // Nested fields use the overload that does not ignore the
                                        // deferral flag. Deferred nested fields therefore go into
                                        // the same shared list, with this field's new element as
                                        // their base.
                                        if (!field.LoadToXmlDocument(listFieldData[i], xmlDocument, xmlElement, ListForLastLoading))
                                        {
                                            retvalue = false;
                                        }
                                    }

                                }
                                //
                            }
                            //
                        }
                        //Обхід словника параметрів з залежними умовами їх завнтаження
                        else if (in4DataField.FieldModel.Type == IN4Processing.In4AttributeType.Dependent)
                        {
                            if (dependentFieldData != null)
                            {
                                if (dependentFieldData.Number != null)
                                {
                                    In4ToXmlModelDependentField field = this.GetDependentField(dependentFieldData.Number.Value);
                                    if (field != null)
                                    {
                                        if (!field.LoadToXmlDocument(dependentFieldData, xmlDocument, xmlElement, ListForLastLoading))
                                        {
                                            retvalue = false;
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            LoadIn4ValueToXElement(in4DataField, value, xmlDocument, xmlElement);
                        }


                    }
                }
            }

            return retvalue;
        }
        #endregion Methods#
    }
}
