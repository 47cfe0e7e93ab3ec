/*
 * Compares the perimeter stated in the document with the perimeter computed from the polygon or
 * polyline geometry it refers to. The rule goes through each parent element and reads every
 * attribute element under it as a number. It takes the first element at GeometryXmlPath under the
 * same parent and builds that geometry through XmlProcessing, using polylines collected once for
 * the whole document. A difference larger than PerimeterError is reported. If AttributeXmlPath or
 * GeometryXmlPath is null or empty, nothing is checked and the result is true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using System.Xml.Linq;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Класс правила для проверки периметра объекта
    /// </summary>
    public class CheckObjectPerimeterRule : XmlRule
    {
        /// <summary>
        /// Backing field for GeometryXmlPath; it stays null until set, and CheckXmlData treats null
        /// or empty as nothing to check.
        /// </summary>
        private string _geometryXmlPath;

        /// <summary>
        /// Инициализирует параметры правила по умолчанию
        /// </summary>
        public CheckObjectPerimeterRule()
        {
            // By default polygon geometry is measured and polyline geometry is not, and the stated
            // and computed perimeters may differ by up to 0.01 either way.
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.AttributeError;
            IsPolygonGeometry = true;
            IsBoundaryGeometry = false;
            PerimeterError = 0.01;
        }

        /// <summary>
        /// Xml путь к геометрии объекта
        /// </summary>
        [XmlElement("GeometryXmlPath")]
        public string GeometryXmlPath
        {
            get { return this._geometryXmlPath; }
            set { this._geometryXmlPath = value; }
        }

        /// <summary>
        /// Параметр, указывающий тип геометрии для установления периметра
        /// для полигонов
        /// </summary>
        [XmlElement("IsPolygonGeometry")]
        public bool IsPolygonGeometry { get; set; }

        /// <summary>
        /// Параметр, указывающий тип геометрии для установления периметра
        /// для полилиний
        /// </summary>
        [XmlElement("IsBoundaryGeometry")]
        public bool IsBoundaryGeometry { get; set; }

        /// <summary>
        /// Числовое значение допустимого отличия периметра
        /// </summary>
        [XmlElement("PerimeterError")]
        public double PerimeterError { get; set; }

        /// <summary>
        /// Выполняет проверку правильности периметра объекта
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Ошибки, найденные при проверке</param>
        /// <returns>Корректно ли отработало правило</returns>
        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;

            if (xmlDocument != null
                && this.AttributeXmlPath != null && this.AttributeXmlPath.Length > 0
                && this.GeometryXmlPath != null && this.GeometryXmlPath.Length > 0)
            {
                // Stated values use a dot as decimal separator whatever the current culture, for
                // example "152.37".
                NumberFormatInfo nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";

                //получаем списки точек и линий
                List<XmlPoint> listPoints = null;
                List<XmlPolyline> listPolylines = null;
                // Polylines are collected once per document with no error list, so problems found
                // while collecting only lower the result; the same list is reused for every
                // geometry lookup below.
                bCorrect = XmlProcessing.GetListXmlPolylines(xmlDocument,
                    listPoints, ref listPolylines, null);

                //получаем родительские элементы 
                foreach (XElement xmlParrentElement in GetPossibleParrentElements(xmlDocument))
                {
                    //получаем проверяемые элементы
                    foreach (XElement xmlAttrElement in xmlParrentElement.XPathSelectElements(AttributeXmlPath))
                    {
                        double dPerimeter = 0.0;
                        // If the stated value is not a number, the result becomes false with no
                        // entry in listXmlErrors, and dPerimeter stays 0.0 for the comparison that
                        // follows.
                        try
                        {
                            dPerimeter = Convert.ToDouble(xmlAttrElement.Value, nfi);
                        }
                        catch
                        {
                            bCorrect = false;
                        }

                        //выбираем элемент геометрии объекта
                        XElement xmlElement = xmlParrentElement.XPathSelectElement(GeometryXmlPath);
                        // Only the first match of GeometryXmlPath under the parent is used; if
                        // nothing matches, this attribute element is skipped.
                        if (xmlElement != null)
                        {
                            double dGeometryPerimeter = 0.0;
                            // Set only when a geometry object was actually built, so a failed
                            // lookup never leads to a perimeter comparison.
                            bool bGeometryFound = false;

                            //если геометрия полигон
                            if (this.IsPolygonGeometry)
                            {
                                //находим и получаем данные об объекте
                                XmlPolygon xmlPolygon = null;
                                // Passing null as the error list keeps lookup failures out of
                                // listXmlErrors; they only set the result to false.
                                if (!XmlProcessing.GetXmlPolygon(xmlDocument, xmlElement,
                                    listPolylines,
                                    ref xmlPolygon, null))
                                {
                                    bCorrect = false;
                                }

                                if (xmlPolygon != null)
                                {
                                    //устанавливаем периметр полигона
                                    dGeometryPerimeter = xmlPolygon.GetPerimeter();
                                    bGeometryFound = true;
                                }
                            }

                            //если геометрия полилиния
                            if (this.IsBoundaryGeometry)
                            {
                                // When both geometry flags are on and both lookups succeed, this
                                // polyline perimeter replaces the polygon perimeter found above.
                                XmlBoundary xmlBoundary = null;
                                if (!XmlProcessing.GetXmlBoundary(xmlDocument, xmlElement,
                                    listPolylines,
                                    ref xmlBoundary, null))
                                {
                                    bCorrect = false;
                                }

                                if (xmlBoundary != null)
                                {
                                    dGeometryPerimeter = xmlBoundary.GetPerimeter();
                                    bGeometryFound = true;
                                }
                            }

                            if (bGeometryFound)
                            {
                                // A negative tolerance is replaced by the default 0.01, and the
                                // property keeps that value for later runs of the rule.
                                if (PerimeterError < 0)
                                {
                                    PerimeterError = 0.01;
                                }

                                // The stated value passes when it lies in the closed range
                                // computed perimeter ± PerimeterError. For example, computed
                                // 120.004 with tolerance 0.01 accepts 119.994 to 120.014, so
                                // 120.00 passes and 120.02 is reported.
                                if (dPerimeter > dGeometryPerimeter + PerimeterError
                                    || dPerimeter < dGeometryPerimeter - PerimeterError)
                                {
                                    // The en-us culture prints the computed perimeter with a dot
                                    // and two decimals, for example 120.00.
                                    CultureInfo custom = new CultureInfo("en-us");

                                    // A mismatch adds an error at the attribute element but leaves
                                    // bCorrect unchanged, so the return value reflects only parse
                                    // and lookup failures.
                                    string strError = "Периметр об'єкту дорівнює " + dGeometryPerimeter.ToString("F02", custom) +
                                                      "м, що відрізняється від периметру вказаного в елементі.";

                                    // добавляем данные об ошибки
                                    AddError(listXmlErrors, xmlAttrElement, strError);
                                }
                            }
                        }
                    }
                }
            }

            return bCorrect;        
        }
    }

}
