using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using System.Xml.Linq;
using System.Xml.XPath;

namespace XmlProcessing.Rules
{
    /// <summary>
    /// Класс правила для проверки обязательности наличия элемента
    /// </summary>
    public class CheckObjectRequiredRule : XmlRule
    {
        /// <summary>
        /// Параметр, указывающий на то, что только один родительский объект может иметь элемент
        /// </summary>
        [XmlElement("CheckIfOnlyOneParent")]
        public bool CheckIfOnlyOneParent { get; set; }


        /// <summary>
        /// Минимально допустимое количество объектов
        /// </summary>
        [XmlElement("MinObjectCount")]
        public int MinObjectCount { get; set; }

        /// <summary>
        /// Проверка на не пустое значение
        /// </summary>
        [XmlElement("NotEmptyValue")]
        public bool NotEmptyValue { get; set; }


        /// <summary>
        /// Список описаний ошибок, соответствующих элементам
        /// </summary>
        [XmlElement("ListErrorApplying")]
        public List<ErrorApplying> ListErrorApplying { get; set; }

        /// <summary>
        /// Проверяет есть ли для объекта отдельное описание ошибки и возвращает его
        /// </summary>
        /// <param name="xmlElement">XML элемент</param>
        /// <returns>Указатель на описание ошибки</returns>
        public ErrorDefinition CheckElementForErrorApplying(XElement xmlElement)
        {
            // Returns a copy of the first ErrorApplying whose XmlPath is a suffix of the element's
            // full path, or null if none matches.
            if (this.ListErrorApplying != null && xmlElement != null)
            {
                //получем XML путь к элементы
                string xmlPath = XmlProcessing.GetXElementPath(xmlElement);

                foreach (ErrorApplying errApply in this.ListErrorApplying)
                {
                    //получем длину последней части XML пути
                    int nLenPath = errApply.XmlPath != null ? errApply.XmlPath.Length : 0;
                    // Suffix match on plain text: an XmlPath of "B/C" also matches a full path
                    // ending in "AB/C", because segment boundaries are not checked.
                    int nLenCurPath = xmlPath.Length;

                    //если они совпадают, то возвращаем указатель на описание ошибки
                    if (errApply.ErrorDefinition != null
                        && errApply.XmlPath != null && nLenPath > 0 && nLenCurPath >= nLenPath)
                    {
                        if (xmlPath.Substring(nLenCurPath - nLenPath, nLenPath) == errApply.XmlPath)
                        {
                            //делаем копию и устанавливаем элемент
                            ErrorDefinition errDefinition = new ErrorDefinition(errApply.ErrorDefinition);
                            errDefinition.Element = xmlElement;
                            return errDefinition;
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Инициализация объекта по умолчанию
        /// </summary>
        public CheckObjectRequiredRule()
        {
            // By default at least one element is required per parent, and empty values are
            // allowed.
            MinObjectCount = 1;
            NotEmptyValue = false;
            
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.FileStructureError;
        }

        /// <summary>
        /// Правило выполняет проверку установления объекта.
        /// В том случае есть включен параметр NotEmptyValue, то
        /// правило необходимо применять для кажлого элемента
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Ошибки, найденные при проверке</param>
        /// <returns>Корректно ли отработало правило</returns>
        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;

            if (xmlDocument != null)
            {
                // Attribute-only mode checks emptiness only; MinObjectCount is not applied here.
                if (this.IsOnlyAttributePath)
                {
                    foreach (XElement xmlElement in this.GetAllPossibleElements(xmlDocument))
                    {
                        //если необходимо проверить непустой ли объект
                        if (this.NotEmptyValue && xmlElement.Value != null
                                    && xmlElement.Value.Trim().Length == 0)
                        {
                            //проверяем есть ли отдельное описание для ошибки
                            ErrorDefinition errDefinition = this.CheckElementForErrorApplying(xmlElement);
                            if (errDefinition != null)
                            {
                                //если есть, то добавляем ошибку с новым описанием
                                this.AddError(listXmlErrors, errDefinition);
                            }
                            else
                            {    // если не установлено минимально необходимое кол-во
                                //объектов или не установлено совпадение по Xml пути
                                //добавляем использует стандартную ошибку
                                AddError(listXmlErrors, xmlElement);
                            }


                            bCorrect = false;
                        }
                    }
                }
                else
                {
                    //перебираем родительские объекты, для которых есть необходимый
                    //набор дочерних элементов с заданным путем
                    foreach (XElement xmlParrentElement in GetPossibleParrentElements(xmlDocument))
                    {
                        int nCounter = 0;
                        //проверяем количество проверяемых элементов
                        foreach (XElement xmlElement in GetLastAttributeElements(xmlParrentElement))
                        {
                            //если необходимо проверить непустой ли объект
                            if (this.NotEmptyValue && xmlElement.Value != null
                                && xmlElement.Value.Trim().Length == 0)
                            {
                                //проверяем есть ли отдельное описание для ошибки
                                ErrorDefinition errDefinition = this.CheckElementForErrorApplying(xmlElement);
                                if (errDefinition != null)
                                {
                                    //если есть, то добавляем ошибку с новым описанием
                                    this.AddError(listXmlErrors, errDefinition);
                                }
                                else
                                {    // если не установлено минимально необходимое кол-во
                                    //объектов или не установлено совпадение по Xml пути
                                    //добавляем использует стандартную ошибку
                                    AddError(listXmlErrors, xmlElement);
                                }


                                bCorrect = false;
                            }
                            // Empty elements are still counted, so they satisfy MinObjectCount
                            // even though they are reported as empty.
                            nCounter++;
                        }

                        //если необходимо проверить количество элементов
                        if (nCounter < MinObjectCount && !this.NotEmptyValue)
                        {
                            AddError(listXmlErrors, xmlParrentElement);
                            bCorrect = false;
                        }
                    }
                }
            }

            return bCorrect;
        }  /// <summary>
        /// Выполняет проверку правильности указания минимально возможного
        /// количества объектов.
        /// В том случае есть включен параметр NotEmptyValue, то
        /// правило необходимо применять для кажлого элемента
        /// </summary>
        /// <param name="xmlElement">Элемент для проверки</param>
        /// <param name="listXmlErrors">Ошибки, найденные при проверке</param>
        /// <returns>Корректно ли отработало правило</returns>
        public override bool CheckXmlData(XElement xmlElement, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;
            // Per-element form: it checks only emptiness for elements this rule applies to; counts
            // need the whole document.
            if (xmlElement != null && this.IsPossibleElements(xmlElement))
            {
                //если необходимо проверить непустой ли объект
                if (this.NotEmptyValue && xmlElement.Value != null
                            && xmlElement.Value.Trim().Length == 0)
                {
                    //проверяем есть ли отдельное описание для ошибки
                    ErrorDefinition errDefinition = this.CheckElementForErrorApplying(xmlElement);
                    if (errDefinition != null)
                    {
                        //если есть, то добавляем ошибку с новым описанием
                        this.AddError(listXmlErrors, errDefinition);
                    }
                    else
                    {    // если не установлено минимально необходимое кол-во
                        //объектов или не установлено совпадение по Xml пути
                        //добавляем использует стандартную ошибку
                        AddError(listXmlErrors, xmlElement);
                    }


                    bCorrect = false;
                }
            }

            return bCorrect;
        }
    }
}
