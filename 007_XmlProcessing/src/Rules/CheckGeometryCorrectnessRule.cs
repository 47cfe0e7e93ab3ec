using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Globalization;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правило проверки корректности геометрии 
    /// (проверка на самопересечение + проверка на пустоту)
    /// </summary>
    public class CheckGeometryCorrectnessRule : XmlRule
    {
        /// <summary>
        /// Инициализирует параметры правила по умолчанию
        /// </summary>
        public CheckGeometryCorrectnessRule()
        {
            // Defaults: polygons only, geometry optional, segment length not checked
            // (MaxSegmentValue 0 turns it off).
            IsPolygonGeometry = true;
            IsPolylineGeometry = false;
            Required           = false;
            ErrCategory        = RALTAZO.DataProcessing.ErrorCategory.FormatError;
            ErrType            = RALTAZO.DataProcessing.ErrorType.Error;
            CheckOnMoreSegment = false;
            MaxSegmentValue    = 0;
        }

        /// <summary>
        /// Параметр указывает, что необходимо проверять геометрию в формате полигона
        /// </summary>
        [XmlElement("IsPolygonGeometry")]
        public bool IsPolygonGeometry { get; set; }


        /// <summary>
        /// Параметр указывает, что необходимо проверять геометрию в формате полилинии
        /// </summary>
        [XmlElement("IsPolylineGeometry")]
        public bool IsPolylineGeometry { get; set; }


        /// <summary>
        /// Необходимо ли предоставлять атрибут 
        /// геометрии (необходимо так же установить тип проверяемой геометрии)
        /// </summary>
        [XmlElement("Required")]
        public bool Required { get; set; }



        /// <summary>
        /// Проверять ли расстояние между смежными точками
        /// </summary>
        [XmlElement("CheckOnMoreSegment")]
        public bool CheckOnMoreSegment { get; set; }



        /// <summary>
        /// Максимально допустимое расстояние между смежными точками
        /// </summary>
        [XmlElement("MaxSegmentValue")]
        public double MaxSegmentValue { get; set; }

        /// <summary>
        /// Проверяет соответствует ли указанная граница XML документа правилам проверки
        /// </summary>
        /// <param name="geometryElement">Объект проверки</param>
        /// <param name="xmlBoundary">Граница</param>
        /// <param name="listXmlErrors">Возвращаемый список ошибок</param>
        public bool CheckDistanseBetweenTwoPoints(XElement geometryElement, XmlBoundary xmlBoundary,
                                    List<XmlError> listXmlErrors)
        {
            // Checks the straight-line distance of each neighbouring point pair against
            // MaxSegmentValue; one error is added per overlong segment.
            bool bCorrect = true;

            //если задано максимальное расстояние между соседними точками
            if (this.CheckOnMoreSegment && this.MaxSegmentValue > 0)
            {
                //для каждой пары точек проверяем расстояние между ними
                try
                {
                    // Fewer than two points leaves no pair to measure, so the boundary passes.
                    if (xmlBoundary != null
                        && xmlBoundary.ListPoints != null && xmlBoundary.ListPoints.Length >= 2)
                    {
                        double dLength = 0.0;

                        int nPointCount = xmlBoundary.ListPoints.Length;
                        if (xmlBoundary.IsClosed)
                        {
                            // A closed boundary gets one more pair, from the last point back to
                            // the first; with 4 points that gives pairs 0-1, 1-2, 2-3, 3-0.
                            nPointCount++;
                        }

                        //цикл по всем парам точек
                        for (int i = 0; i + 1 < nPointCount; i++)
                        {
                            int nNextIndex = i + 1;

                            // Only reached for the closing pair of a closed boundary.
                            if (i + 1 >= xmlBoundary.ListPoints.Length)
                            {
                                //то сравниваем с первой точкой
                                nNextIndex = 0;
                            }


                            //вычисляем расстояние между парой точек
                            double xDist = xmlBoundary.ListPoints[nNextIndex].X - xmlBoundary.ListPoints[i].X;
                            double yDist = xmlBoundary.ListPoints[nNextIndex].Y - xmlBoundary.ListPoints[i].Y;

                            dLength = Math.Sqrt(xDist * xDist + yDist * yDist);

                            //если расстояние больше максимального
                            if (dLength > this.MaxSegmentValue)
                            {
                                CultureInfo custom = new CultureInfo("en-us");

                                string strError = "Відстань між сусідніми пунктами " +
                                                     "ID=" + xmlBoundary.ListPoints[i].Id + " та " +
                                                     "ID=" + xmlBoundary.ListPoints[nNextIndex].Id + " дорівнює " +
                                                     dLength.ToString("F01", custom) + "м, що перевищує " +
                                                     "максимально допустиму " + MaxSegmentValue.ToString("F01", custom) + "м.";

                                // добавляем данные об ошибки
                                AddError(listXmlErrors, geometryElement, strError);

                                bCorrect = false;
                            }
                        }
                    }
                }
                catch
                {
                    // Exceptions are passed on unchanged to the caller.
                    throw;
                }
            }


            return bCorrect;
        }



        /// <summary>
        /// Метод выполняет проверку данных XML документа
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Список ошибок при проверке</param>
        /// <returns>Успешность выполнения метода</returns>
        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;
            if (xmlDocument != null)
            {
                //разделитель и точки получаем в формате - "123.34"
                NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
                numberFormatInfo.NumberDecimalSeparator = ".";

                List<XmlPoint>    listPoints    = null;
                List<XmlPolyline> listPolylines = null;
                // The result overwrites bCorrect; any later failure clears it again.
                bCorrect = XmlProcessing.GetListXmlPolylines(xmlDocument,
                    listPoints, ref listPolylines, null);

                //перебираем все возможные элементы
                foreach (XElement xmlElement in GetAllPossibleElements(xmlDocument))
                {
                    //если необходимо обработать полигонные объекты
                    if (this.IsPolygonGeometry)
                    {
                        // поиск объект в xml
                        XmlPolygon xmlPolygon = null;
                        // Unlike the perimeter rule, errors from the lookup are added to the
                        // caller's list.
                        if (!XmlProcessing.GetXmlPolygon(xmlDocument, xmlElement,
                            listPolylines, ref xmlPolygon, listXmlErrors))
                        {
                            bCorrect = false;
                        }


                        // проверяем корректность полигонной геометрии
                        if (xmlPolygon != null
                            && !xmlPolygon.CheckGeometryCorrectness(xmlElement, listXmlErrors))
                        {
                            bCorrect = false;
                        }

                        //проверка расстояний между смежными точками полигона
                        //проверяем только, если необходимо и установлено максимальное допустимое расстояние
                        if (this.CheckOnMoreSegment && this.MaxSegmentValue > 0 && xmlPolygon != null)
                        {
                            //проверяем внешние полигоны
                            if (xmlPolygon.ListExtrnalPolygons != null && xmlPolygon.ListExtrnalPolygons.Count > 0)
                            {
                                for (int i = 0; i < xmlPolygon.ListExtrnalPolygons.Count; i++)
                                {
                                    //проверка для границы
                                    if (xmlPolygon.ListExtrnalPolygons[i].ExternalBoundary != null
                                        && xmlPolygon.ListExtrnalPolygons[i].ExternalBoundary.PointsCount > 2)
                                    {
                                        if (!this.CheckDistanseBetweenTwoPoints(xmlElement,
                                            xmlPolygon.ListExtrnalPolygons[i].ExternalBoundary,
                                            listXmlErrors))
                                        {
                                            bCorrect = false;
                                        }
                                    }


                                    //проверяем внутренние полигоны
                                    if (xmlPolygon.ListExtrnalPolygons[i].ListInternalBoundaries != null
                                        && xmlPolygon.ListExtrnalPolygons[i].ListInternalBoundaries.Count > 0)
                                    {
                                        //цикл по внутренним границам
                                        for (int j = 0; j < xmlPolygon.ListExtrnalPolygons[i].ListInternalBoundaries.Count; j++)
                                        {
                                            XmlBoundary xmlBoundary = xmlPolygon.ListExtrnalPolygons[i].ListInternalBoundaries[j];

                                            if (!this.CheckDistanseBetweenTwoPoints(xmlElement, xmlBoundary, listXmlErrors))
                                            {
                                                bCorrect = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //если необходимо обработать объекты границ
                    if (this.IsPolylineGeometry)
                    {
                        // поиск объект в xml
                        XmlBoundary xmlBoundary = null;
                        if (!XmlProcessing.GetXmlBoundary(xmlDocument, xmlElement,
                            listPolylines, ref xmlBoundary, listXmlErrors))
                        {
                            bCorrect = false;
                        }

                        // проверяем корректность полигонной геометрии
                        if (xmlBoundary != null
                            && !xmlBoundary.CheckGeometryCorrectness(xmlElement, listXmlErrors, false))
                        {
                            bCorrect = false;
                        }


                        //проверяем расстояние между смежными точками
                        if (!CheckDistanseBetweenTwoPoints(xmlElement, xmlBoundary, listXmlErrors))
                        {
                            bCorrect = false;
                        }
                    }
                }
            }
            return bCorrect;
        }
    }
}
