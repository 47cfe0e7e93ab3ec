using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary> Нормативная цена </summary>
    public class Normative : BaseXmlExhangeClass
    {
        ValuationDocumentation _valuationDocumentation;
        /// <summary> Документ, на основании которого получены данные о нормативной стоимости </summary>
        [XmlElement("ValuationDocumentation")]
        public ValuationDocumentation ValuationDocumentation { get { return _valuationDocumentation; } set { _valuationDocumentation = value; } }

        List<ExecutorInfo> _executor;
        /// <summary> Реквизиты об исполнителе </summary>
        [XmlElement("Executor")]
        public List<ExecutorInfo> Executor { get { return _executor; } set { _executor = value; } }

        /// <summary>
        /// Only the string form is written to XML. Both properties share this field, so a value set
        /// through Value comes out through ValueString and the reverse.
        /// </summary>
        double? _value;
        /// <summary> Значение нормативной цены описания объекта недвижимости (руб.) </summary>
        [XmlElement("Value")]
        public string ValueString { get { return ConvertDoubleToString(_value); } set { _value = ConvertStringToDouble(value); } }

        /// <summary> Значение нормативной цены описания объекта недвижимости (руб.) </summary>
        [XmlIgnore]
        public double? Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// One stored date serves three views: the XML string, an alternative string form with no
        /// setter, and the typed value. A value that does not parse on read is handled by
        /// ConvertStringToDate.
        /// </summary>
        DateTime? _valuationDate;
        /// <summary> Дата оценки </summary>
        [XmlElement("ValuationDate")]
        public string ValuationDateString { get { return ConvertDateToString(_valuationDate); } set { _valuationDate = ConvertStringToDate(value); } }
        /// <summary> Дата оценки в XML-виде 4 </summary>
        [XmlIgnore]
        public string ValuationDateIn4String { get { return ConvertDateToIn4String(_valuationDate); } }
        /// <summary> Дата оценки. Является строго типизированным представлением атрибута ValuationDateString </summary>
        [XmlIgnore]
        public DateTime? ValuationDate { get { return _valuationDate; } set { _valuationDate = value; } }

    }
}
