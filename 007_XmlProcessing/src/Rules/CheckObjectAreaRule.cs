using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правило аналізу відповідності площі внесеної в атрибут з площею ділянки заданої геометрією.
    /// </summary>
    public class CheckObjectAreaRule : XmlRule
    {
        private string _measurementUnitXmlPath = null;
        private string _geometryXmlPath = null;
        private string _errorAreaXmlPath = null;


        /// <summary>
        /// Конструктор.
        /// </summary>
        public CheckObjectAreaRule()
            : base()
        {
            this.CheckOnMore = false;
            this.CheckOnMoreValue = false;
            this.CheckValue = 0.0f;
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.AreaError;
        }

        /// <summary>
        /// Перевірку на записування коректних символів необхідно проводити.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnMore")]
        public bool CheckOnMore { get; set; }

        /// <summary>
        /// Перевірку на максимально допустиму записаному значенні площі.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnMoreValue")]
        public bool CheckOnMoreValue { get; set; }

        /// <summary>
        /// Значення площі.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckValue")]
        public double CheckValue { get; set; }

        /// <summary>
        /// XPath для пошуку одиниць виміру площі, якщо вона є в документі (якщо немає - буде обчислюватись площа в гектарах).
        /// </summary>
        [System.Xml.Serialization.XmlElement("MeasurementUnitXmlPath")]
        public string MeasurementUnitXmlPath
        {
            get { return this._measurementUnitXmlPath; }
            set { this._measurementUnitXmlPath = value; }
        }

        /// <summary>
        /// XPath для пошуку XML-атрибуту, що буде заповнюватися в процесі отримання значення.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GeometryXmlPath")]
        public string GeometryXmlPath
        {
            get { return this._geometryXmlPath; }
            set { this._geometryXmlPath = value; }
        }

        /// <summary>
        /// XPath для пошуку помилковго XML-атрибуту, що буде заповнюватися в процесі отримання значення.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorXmlPath")]
        public string ErrorAreaXmlPath
        {
            get { return this._errorAreaXmlPath; }
            set { this._errorAreaXmlPath = value; }
        }
        
        /// <summary>
        /// Перевірка документу XML за конретним правилом.
        /// </summary>
        /// <param name="xmlDocument">Документ XML.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про неприпустимі комбінації символів (пунктуації).</param>
        /// <returns>True - перевірку успішно закінчено, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public override bool CheckXmlData(System.Xml.Linq.XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool res = true;
            // Both AttributeXmlPath and GeometryXmlPath are required; without either, true is
            // returned with nothing checked.
            if (xmlDocument != null && this.AttributeXmlPath != null && this.AttributeXmlPath.Length > 0 && 
                this.GeometryXmlPath != null && this.GeometryXmlPath.Length > 0)
            {
                // для того, щоб розбір даних проходив коректно, необхідне два рядки наступного коду:
                NumberFormatInfo nfi = new NumberFormatInfo();
                // Forces "." as the decimal separator so values such as "1.2345" parse the same
                // under any thread culture.
                nfi.NumberDecimalSeparator = ".";

                List<XmlPoint> listPoints = null;
                List<XmlPolyline> listPolylines = null;
                res = XmlProcessing.GetListXmlPolylines(xmlDocument, listPoints, ref listPolylines, null);

                // знаходимо всі атрибути для яких необхідно обчислити і порівняти сорханність
                IEnumerable<System.Xml.Linq.XElement> objects = GetPossibleParrentElements(xmlDocument);
                foreach (System.Xml.Linq.XElement element in objects)
                {
                    IEnumerable<System.Xml.Linq.XElement> attributes = element.XPathSelectElements(this.AttributeXmlPath);
                    foreach (System.Xml.Linq.XElement attribute in attributes)
                    {
                        // перевіряємо площу атрибуту
                        double attrVal = 0.0f;
                        try
                        {
                            // An unparsable value marks the run as failed, but the comparison
                            // still runs with an area of 0.
                            attrVal = Convert.ToDouble(attribute.Value, nfi);
                        }
                        catch
                        {
                            res = false;
                        }

                        // перевіряємо од. виміру атрибуту
                        string attrMeasureUnit = "га";
                        if (this.MeasurementUnitXmlPath != null && this.MeasurementUnitXmlPath.Length > 0)
                        {
                            System.Xml.Linq.XElement measureUnitElement = element.XPathSelectElement(this.MeasurementUnitXmlPath);
                            if (measureUnitElement != null)
                            {
                                attrMeasureUnit = measureUnitElement.Value;
                            }
                        }
                        
                        // перевіряємо площу помилки вимірювання
                        double errArea = 0.0f;
                        if (this.ErrorAreaXmlPath != null && this.ErrorAreaXmlPath.Length > 0)
                        {
                            System.Xml.Linq.XElement errAreaElement = element.XPathSelectElement(this.ErrorAreaXmlPath);
                            if (errAreaElement != null)
                            {
                                try
                                {
                                    errArea = Convert.ToDouble(errAreaElement.Value, nfi);
                                }
                                catch
                                {
                                    res = false;
                                }
                            }
                        }

                        // шукаємо геометрія якого елемента
                        System.Xml.Linq.XElement geometryRing = element.XPathSelectElement(this.GeometryXmlPath);
                        if (geometryRing != null)
                        {
                            XmlPolygon poly = null;
                            if (!XmlProcessing.GetXmlPolygon(xmlDocument, geometryRing, listPolylines, ref poly, null))
                            {
                                res = false;
                            }

                            if (poly != null)
                            {
                                double polyArea = poly.GetArea();

                                string polyMeasureUnit = "кв.м";
                                // Any unit other than the exact string "га" leaves polyArea in
                                // square metres unconverted.
                                if (attrMeasureUnit == "га")
                                {
                                    // 1 ha = 10000 m², so 25000 m² from the geometry compares
                                    // against a stated 2.5.
                                    polyArea /= 10000;
                                    polyMeasureUnit = "га";
                                }

                                if (errArea <= 0)
                                {
                                    // The fallback tolerance is 0.0001 in the compared unit, which
                                    // is one square metre when that unit is hectares.
                                    errArea = 0.0001; // метр кв
                                }

                                // The stated value must lie within polyArea ± errArea. Example:
                                // geometry 2.5000 ha and tolerance 0.0001 accept 2.4999 to 2.5001.
                                if (attrVal > (polyArea + errArea) || attrVal < (polyArea - errArea))
                                {
                                    // для того, щоб розбір даних проходив коректно, необхідне два рядки наступного коду:
                                    CultureInfo ci = new CultureInfo("en-us");

                                    string errMsg = "Площа об'єкту дорівнює " + polyArea.ToString(polyMeasureUnit == "га" ? "F04" : "F01", ci) + polyMeasureUnit + ", що відрізняється від площі вказаної в елементі.";
                                    AddError(listXmlErrors, attribute, errMsg);
                                }

                                if (this.CheckOnMoreValue && this.CheckValue > 0)
                                {
                                    // The area is read again because polyArea may have been
                                    // divided by 10000 above; CheckValue is compared in square
                                    // metres.
                                    polyArea = poly.GetArea();
                                    if (polyArea > this.CheckValue)
                                    {
                                        // для того, щоб розбір даних проходив коректно, необхідне два рядки наступного коду:
                                        CultureInfo ci = new CultureInfo("en-us");

                                        // Dividing by 1000000 gives square kilometres for the
                                        // message only; the comparison above is done in square
                                        // metres.
                                        string errMsg = "Полоща об'єкту дорівнює " + (polyArea / 1000000.0f).ToString("F04", ci) + "кв.км, що перевищує максимально допустиму площу " + (this.CheckValue / 1000000.0f).ToString("F04", ci) + "кв.км.";
                                        AddError(listXmlErrors, geometryRing, errMsg);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }
    }
}
