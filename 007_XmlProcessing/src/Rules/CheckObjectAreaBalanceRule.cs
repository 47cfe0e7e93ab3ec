using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правило аналізу відповідності площі внесеної в атрибут з площею ділянки заданої геометрією.
    /// </summary>
    public class CheckObjectAreaBalanceRule : XmlRule
    {
        private string _geometryXmlPath = null;
        private string _errorParentElementXmlPath = null;
        private string _errorChildElementXmlPath = null;
        private string _childGeometryXmlPath;


        /// <summary>
        /// Конструктор.
        /// </summary>
        public CheckObjectAreaBalanceRule()
            : base()
        {
            // AreaError defaults to 1.0; as used in CheckAreaBalance, a difference smaller than
            // this is not reported. Both directional checks start disabled, so the rule reports
            // nothing until one of them is enabled.
            this.CheckOnMore = false;
            this.ErrorMoreDescription = "";
            this.CheckOnLess = false;
            this.ErrorLessDescription = "";
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.AreaError;
            this.CheckOnlySum = false;
            this.AreaError = 1.0f;
        }

        /// <summary>
        /// XPath для пошуку геометрії контуру.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GeometryXmlPath")]
        public string GeometryXmlPath
        {
            get { return this._geometryXmlPath; }
            set { this._geometryXmlPath = value; }
        }

        /// <summary>
        /// XPath для пошуку геометрії контуру дочірного об'єкту.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ChildGeometryXmlPath")]
        public string ChildGeometryXmlPath
        {
            get { return this._childGeometryXmlPath; }
            set { this._childGeometryXmlPath = value; }
        }

        /// <summary>
        /// XPath для пошуку елемента до якого буде додано помилку.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorParentElementXmlPath")]
        public string ErrorParentElementXmlPath
        {
            get { return this._errorParentElementXmlPath; }
            set { this._errorParentElementXmlPath = value; }
        }

        /// <summary>
        /// XPath для пошуку елемента до якого буде додано помилку.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorChildElementXmlPath")]
        public string ErrorChildElementXmlPath
        {
            get { return this._errorChildElementXmlPath; }
            set { this._errorChildElementXmlPath = value; }
        }

        /// <summary>
        /// Чи потрібно перевіряти тільки суму площ всіх дочірних об'єктів.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnlySum")]
        public bool CheckOnlySum { get; set; }


        /// <summary>
        /// Перевірку на більше необхідно проводити (True - перевіряти, False - ні).
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnMore")]
        public bool CheckOnMore { get; set; }

        /// <summary>
        /// Опис помилки в площамі (коли перевищую задану в атрибуті).
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorMoreDescription")]
        public string ErrorMoreDescription { get; set; }

        /// <summary>
        /// Перевірку на менше необхідно проводити (True - перевіряти, False - ні).
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckOnLess")]
        public bool CheckOnLess { get; set; }

        /// <summary>
        /// Опис помилки в площамі (коли менша задано в атрибуті).
        /// </summary>
        [System.Xml.Serialization.XmlElement("ErrorLessDescription")]
        public string ErrorLessDescription { get; set; }

        /// <summary>
        /// Опис об'єкту для повідомлення про помилки.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ParentObjectName")]
        public string ParentObjectName { get; set; }

        /// <summary>
        /// Опис дочірнього об'єкту для повідомлення про помилки.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ChildObjectName")]
        public string ChildObjectName { get; set; }

        /// <summary>
        /// Площею відхелення для перевірки на більше і менше якого є сенс в метрах квадратних.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AreaError")]
        public double AreaError { get; set; }

        /// <summary>
        /// Перевірка документу XML за конретним правилом.
        /// </summary>
        /// <param name="xmlDocument">Документ XML.</param>
        /// <param name="listXmlErrors">Містить розширений варіант XElement XML, що містить перелік відомостей про неприпустимі комбінації символів (пунктуації).</param>
        /// <returns>True - перевірку успішно закінчено, False - виникли помилки при виконанні перевірки або список параметрів неповний.</returns>
        public override bool CheckXmlData(System.Xml.Linq.XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool res = true;
            // Both GeometryXmlPath and ChildGeometryXmlPath must be non-empty, or no object is
            // checked and true is returned.
            if (xmlDocument != null && this.GeometryXmlPath != null && this.GeometryXmlPath.Length > 0 && this.ChildGeometryXmlPath != null && this.ChildGeometryXmlPath.Length > 0)
            {
                // для того, щоб розбір даних проходив коректно, необхідне два рядки наступного коду:
                NumberFormatInfo nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";

                List<XmlPoint> listPoints = null;
                List<XmlPolyline> listPolylines = null;
                // res is overwritten here by the polyline result; later polygon failures can only
                // set it to false.
                res = XmlProcessing.GetListXmlPolylines(xmlDocument, listPoints, ref listPolylines, null);

                // знаходимо всі об'єкти для яких необхідно обчислити і порівняти сорханність
                IEnumerable<System.Xml.Linq.XElement> objects = GetPossibleParrentElements(xmlDocument);
                foreach (System.Xml.Linq.XElement element in objects)
                {
                    System.Xml.Linq.XElement errorElement = null;
                    // The parent error target is chosen once per object; in per-child mode it is
                    // replaced by each child's own target.
                    if (this.ErrorParentElementXmlPath != null && this.ErrorParentElementXmlPath.Length > 0)
                    {
                        errorElement = element.XPathSelectElement(this.ErrorParentElementXmlPath);
                    }

                    // шукаємо геометрія якого елемента
                    System.Xml.Linq.XElement geometryPoly = element.XPathSelectElement(this.GeometryXmlPath);
                    if (geometryPoly != null)
                    {
                        XmlPolygon poly = null;
                        if (!XmlProcessing.GetXmlPolygon(xmlDocument, geometryPoly, listPolylines, ref poly, null))
                        {
                            res = false;
                        }

                        if (poly != null)
                        {
                            double polyArea = poly.GetArea();
                            // Total area of the children, used only when CheckOnlySum is true.
                            double childArea = 0.0f;

                            // заходимо в середину елемента і шукаємо дочірні контури
                            System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> childPolys = element.XPathSelectElements(this.ChildGeometryXmlPath);
                            foreach (System.Xml.Linq.XElement childGeometryPoly in childPolys)
                            {
                                XmlPolygon childPoly = null;
                                // A child whose polygon cannot be built marks the run as failed,
                                // and its area is not counted.
                                if (!XmlProcessing.GetXmlPolygon(xmlDocument, childGeometryPoly, listPolylines, ref childPoly, null))
                                {
                                    res = false;
                                }

                                if (childPoly != null)
                                {
                                    double chPolyArea = childPoly.GetArea();

                                    if (this.CheckOnlySum)
                                    {
                                        childArea = childArea + chPolyArea;
                                    }
                                    else
                                    {
                                        // errorElement is reassigned for each child. When no
                                        // child-specific element is found, it falls back to the
                                        // child geometry element, so the parent's error element is
                                        // not reused for children.
                                        errorElement = null;
                                        if (this.ErrorChildElementXmlPath != null && this.ErrorChildElementXmlPath.Length > 0)
                                        {
                                            errorElement = childGeometryPoly.XPathSelectElement(this.ErrorChildElementXmlPath);
                                        }

                                        if (errorElement == null)
                                        {
                                            errorElement = childGeometryPoly;
                                        }

                                        CheckAreaBalance(errorElement, polyArea, chPolyArea, listXmlErrors);
                                    }
                                }
                            }

                            // In sum mode a single comparison is made per parent, attached to the
                            // parent error element or, when none is found, to the parent geometry.
                            if (this.CheckOnlySum)
                            {
                                if (errorElement == null)
                                {
                                    errorElement = geometryPoly;
                                }

                                CheckAreaBalance(errorElement, polyArea, childArea, listXmlErrors);
                            }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Compares parentArea with childArea and records at most one error. The "more" case is
        /// checked first, so only one direction is reported even when both flags are set.
        /// </summary>
        public void CheckAreaBalance(System.Xml.Linq.XElement errorElement, double parentArea, double childArea, List<XmlError> listXmlErrors)
        {
            // для того, щоб розбір даних проходив коректно, необхідне два рядки наступного коду:
            CultureInfo ci = new CultureInfo("en-us");

            string descript = "";
            string errMsg = "";

            string child = "";
            string parent = "";
            if (this.ChildObjectName != null)
            {
                child = this.ChildObjectName;
            }
            if (this.ParentObjectName != null)
            {
                parent = this.ParentObjectName;
            }

            // A non-positive AreaError falls back to 1.0 so that tiny rounding differences are not
            // reported. Example: parent 100.0 and children 100.6 gives a difference of 0.6 < 1.0,
            // so nothing is reported.
            double areaErr = this.AreaError;
            if (areaErr <= 0)
            {
                areaErr = 1.0f;
            }

            if ((this.CheckOnMore && childArea - parentArea >= areaErr) || (this.CheckOnLess && parentArea - childArea >= areaErr))
            {
                if (this.CheckOnMore && childArea - parentArea >= areaErr)
                {
                    if (this.CheckOnlySum)
                    {
                        descript = "Сума площ об'єктів \"" + child + "\" " + childArea.ToString("F02", ci) + " кв.м. більша за полощу об'єкту \"" + parent + "\" " + parentArea.ToString("F02", ci) + " кв.м.";
                    }
                    else
                    {
                        descript = "Площа об'єкту \"" + child + "\" " + childArea.ToString("F02", ci) + " кв.м. більша за полощу об'єкту \"" + parent + "\" " + parentArea.ToString("F02", ci) + " кв.м.";
                    }

                    errMsg = this.ErrorMoreDescription;
                }
                else
                {
                    if (this.CheckOnlySum)
                    {
                        descript = "Сума площ об'єктів \"" + child + "\" " + childArea.ToString("F02", ci) + " кв.м. менша за полощу об'єкту \"" + parent + "\" " + parentArea.ToString("F02", ci) + " кв.м.";
                    }
                    else
                    {
                        descript = "Площа об'єкту \"" + child + "\" " + childArea.ToString("F02", ci) + " кв.м. менша за полощу об'єкту \"" + parent + "\" " + parentArea.ToString("F02", ci) + " кв.м.";
                    }

                    errMsg = this.ErrorLessDescription;
                }
            }

            // An empty ErrorMoreDescription or ErrorLessDescription stops the error from being
            // added even when the threshold is exceeded.
            if (errMsg != null && errMsg.Length > 0)
            {
                AddError(listXmlErrors, errorElement, errMsg, descript);
            }
        }
    }
}
