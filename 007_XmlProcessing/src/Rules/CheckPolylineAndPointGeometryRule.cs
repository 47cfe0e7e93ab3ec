using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Правила для проверки геометрии данных границ и точек 
    /// </summary>
    public class CheckPolylineAndPointGeometryRule : XmlRule
    {
        /// <summary>
        /// Инициализирует параметры правила по умолчанию
        /// </summary>
        public CheckPolylineAndPointGeometryRule()
        {
            // Both point and polyline data are checked by default; errors from reading them go
            // straight to the caller's list.
            CheckPolylineGeometry = true;
            CheckPointGeometry    = true;
            ErrCategory           = RALTAZO.DataProcessing.ErrorCategory.FormatError;
            ErrType               = RALTAZO.DataProcessing.ErrorType.Error;
        }



        /// <summary>
        /// Параметр указывает, необходимо проверять геометрию 
        /// в объектах границ 
        /// </summary>
        [XmlElement("CheckPolylineGeometry")]
        public bool CheckPolylineGeometry { get; set; }


        /// <summary>
        /// Параметр указывает, необходимо проверять геометрию 
        /// в объектах точек 
        /// </summary>
        [XmlElement("CheckPointGeometry")]
        public bool CheckPointGeometry { get; set; }


        /// <summary>
        /// Метод выполняет проверку данных XML документа
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Список ошибок при проверке</param>
        /// <returns>Успешность выполнения метода</returns>
        public override bool CheckXmlData(XDocument xmlDocument,
                                List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;

            if (xmlDocument != null)
            {
                //получаем списки точек и линий
                List<XmlPoint> listPoints = null;
                // When point checking is off, listPoints stays null and is passed as null to the
                // polyline read.
                if (this.CheckPointGeometry)
                {
                    bCorrect = XmlProcessing.GetListXmlPoints(xmlDocument,
                        ref listPoints, listXmlErrors);
                }

                List<XmlPolyline> listPolylines = null;
                if (this.CheckPolylineGeometry)
                {
                    // A polyline failure clears bCorrect but does not undo a failure from the
                    // point read.
                    if (!XmlProcessing.GetListXmlPolylines(xmlDocument,
                        listPoints, ref listPolylines,
                        listXmlErrors))
                    {
                        bCorrect = false;                        
                    }
                }
            }

            return bCorrect;
        }
    }
}
