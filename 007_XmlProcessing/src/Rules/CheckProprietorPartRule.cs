/*
 * Checks that the ownership shares listed under each parent element add up to one whole. PartData
 * holds one fraction, and PartDataCollector merges fractions with equal denominators and adds them
 * into a single reduced fraction. CheckProprietorPartRule reads each owner's share either as a
 * percentage or as a numerator/denominator pair and validates each value. It then checks the
 * total: percentages alone must sum to 100, fractions alone to 1, and a mix is turned into one
 * fraction sum. Only the document overload of CheckXmlData runs the check; the element overload
 * always returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.XPath;
using RALTAZO.DataProcessing;
using System.Globalization;



namespace XmlProcessing.Rules
{
    // данные о части
    public class PartData
    {
        /// <summary>
        /// Stores the pair as given; nothing here reduces the fraction or checks for a zero
        /// denominator.
        /// </summary>
        public PartData(int numerator, int denominator)
        {
            this.Numerator = numerator;
            this.Denominator = denominator;
        }

        public int Numerator { get; set; }
        public int Denominator { get; set; }

    }


    //коллекция данных о части
    public class PartDataCollector
    {
        /// <summary>
        /// Entries are kept in insertion order, with at most one entry per denominator because
        /// AddPartData merges equal denominators.
        /// </summary>
        private List<PartData> listPartData = new List<PartData>();

        public int PartDataCount
        {
            get
            {
                if (listPartData == null)
                    return 0;

                return listPartData.Count;
            }
        }

        /// <summary>
        /// Adds the numerator to the entry with the same denominator, or appends a new entry. For
        /// example, adding 1/4, 1/2 and 2/4 leaves two entries, 3/4 and 1/2; fractions are not
        /// reduced first, so 1/2 and 2/4 stay separate.
        /// </summary>
        public void AddPartData(int numerator, int denominator)
        {
            if (listPartData == null)
            {
                listPartData = new List<PartData>();
            }

            int i = 0;
            for (i = 0; i < listPartData.Count; i++)
            {
                //если есть данные со знаменателем равным текущему 
                if (listPartData[i].Denominator == denominator)
                {
                    //складываем данные о части
                    listPartData[i].Numerator += numerator;



                    break;
                }
            }

            //если ничего не найдено, то добавляем запись о части
            if (i == listPartData.Count)
            {
                // The loop only ends with i equal to Count when no entry matched, because a break
                // leaves i at the matched index.
                listPartData.Add(new PartData(numerator, denominator));
            }

        }


        // получение суммарной части записи
        public PartData GetSummaryPartData()
        {
            // Returns null when the collector is empty.
            PartData summaryPart = null;
            if (listPartData != null)
            {
                for (int i = 0; i < listPartData.Count; i++)
                {
                    if (summaryPart == null)
                    {
                        // The first entry is copied, so the running sum never changes the stored
                        // entries. The reduction below is skipped for it, so a single entry such
                        // as 2/4 is returned unreduced.
                        summaryPart = new PartData(listPartData[i].Numerator, listPartData[i].Denominator);
                        continue;
                    }

                    //если знаменатели равны, то просто суммируем числители
                    if (summaryPart.Denominator == listPartData[i].Denominator)
                    {
                        summaryPart.Numerator += listPartData[i].Numerator;
                    }
                    else //ищем наименьший общий знаменатель
                    {
                        //если первый знаменатель делится на второй знаменатель
                        if (summaryPart.Denominator % listPartData[i].Denominator == 0)
                        {
                            // The running denominator is a multiple of the entry's, so only the
                            // entry's numerator is scaled; for example, 5/6 + 1/3 gives 5 + 2*1 =
                            // 7 over 6.
                            int denDivider = summaryPart.Denominator / listPartData[i].Denominator;
                            summaryPart.Numerator += denDivider * listPartData[i].Numerator;
                        }
                        else
                            //если второй знаменатель делится на первый знаменатель
                            if (listPartData[i].Denominator % summaryPart.Denominator == 0)
                            {
                                // The entry's denominator is the multiple, so the running sum is
                                // rescaled to it; for example, 1/2 + 1/4 becomes 2/4 + 1/4 = 3/4.
                                int denDivider = listPartData[i].Denominator / summaryPart.Denominator;
                                summaryPart.Denominator = listPartData[i].Denominator;
                                summaryPart.Numerator = denDivider * summaryPart.Numerator + listPartData[i].Numerator;
                            }
                            else
                            {
                                //иначе обычным путем прибавляем 
                                //числитель * знаменатель другого слагаемого
                                //т.е. a/b + c/d == a*d + b*c / b*d
                                summaryPart.Numerator = (summaryPart.Numerator * listPartData[i].Denominator) + (listPartData[i].Numerator * summaryPart.Denominator);
                                // When neither denominator divides the other, as in 1/2 + 1/3, the
                                // cross-multiplied result is 5/6.
                                summaryPart.Denominator = (listPartData[i].Denominator * summaryPart.Denominator);
                            }
                    }

                    //производим сокращение для уравнивания полученного остатка
                    int[] arNu = new int[] { 2, 3, 5, 7, 11, 13, 17 };
                    // k restarts at 0 after each division, so a prime that divides more than once
                    // is removed again, for example 12/12 to 6/6 to 3/3 to 1/1. Factors above 17
                    // stay in both parts, which still leaves numerator equal to denominator when
                    // the total is one.
                    int k = 0;
                    while (k < arNu.Length)
                    {
                        if (summaryPart.Numerator % arNu[k] == 0
                            && summaryPart.Denominator % arNu[k] == 0)
                        {
                            summaryPart.Numerator /= arNu[k];
                            summaryPart.Denominator /= arNu[k];
                            k = 0;
                        }
                        else
                        {
                            k++;
                        }
                    }
                }
            }

            // Worked example: entries 1/2, 1/3 and 1/6 give 1/2, then 5/6, then 6/6, which reduces
            // to 1/1.
            return summaryPart;
        }
    }


    /// <summary>
    /// Класс правила для проверки корректности указания 
    /// частей собственности
    /// </summary>
    public class CheckProprietorPartRule : XmlRule
    {
        /// <summary>
        /// Public fields behind the path properties below; each defaults to an empty string, which
        /// CheckElement treats as a lookup to skip.
        /// </summary>
        public string _proprietorPartXmlPath = "";
        public string _percentXmlPath = "";
        public string _partXmlPath = "";
        public string _numeratorXmlPath = "";
        public string _denominatorXmlPath = "";

        /// <summary>
        /// Инициализирует параметры правила по умолчанию
        /// </summary>
        public CheckProprietorPartRule()
        {
            //устанавливаем параметры правила по умолчанию
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.AttributeError;
        }



        /// <summary>
        /// Xml путь к данным о доле собственности
        /// </summary>
        [XmlElement("ProprietorPartXmlPath")]
        public string ProprietorPartXmlPath
        {
            get { return this._proprietorPartXmlPath; }
            set { this._proprietorPartXmlPath = value; }
        }


        /// <summary>
        /// Xml путь к доле в процентах
        /// </summary>
        [XmlElement("PercentXmlPath")]
        public string PercentXmlPath
        {
            get { return this._percentXmlPath; }
            set { this._percentXmlPath = value; }
        }


        /// <summary>
        /// Xml путь к части
        /// </summary>
        [XmlElement("PartXmlPath")]
        public string PartXmlPath
        {
            get { return this._partXmlPath; }
            set { this._partXmlPath = value; }
        }


        /// <summary>
        /// Xml путь к числителю части
        /// </summary>
        [XmlElement("NumeratorXmlPath")]
        public string NumeratorXmlPath
        {
            get { return this._numeratorXmlPath; }
            set { this._numeratorXmlPath = value; }
        }


        /// <summary>
        /// Xml путь к знаменателю части
        /// </summary>
        [XmlElement("DenominatorXmlPath")]
        public string DenominatorXmlPath
        {
            get { return this._denominatorXmlPath; }
            set { this._denominatorXmlPath = value; }
        }



        /// <summary>
        /// Checks the shares under one parent element, where each element returned by
        /// GetLastAttributeElements is one owner and the whole set must total one. Errors are added
        /// to listXmlErrors, and the return is false when any single share or the total is wrong.
        /// </summary>
        public bool CheckElement(XElement parcelElement, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;

            //получем класс для форматирования числовых данных
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            // Percentages are read with a dot as decimal separator whatever the current culture.
            numberFormatInfo.NumberDecimalSeparator = ".";

            //проверяем кол-во объектов 
            int nCounter = GetLastAttributeElements(parcelElement).Count();

            // Running sum of valid percentages; valid fractions go to partDataCollector instead,
            // and invalid values go to neither.
            double dAllPercents = 0.0;
            PartDataCollector partDataCollector = new PartDataCollector();


            //выбираем данные о собственности
            foreach (XElement xmlElementIn in GetLastAttributeElements(parcelElement))
            {
                XElement xmlProprietorPartData = null;
                if (this._proprietorPartXmlPath != null && this._proprietorPartXmlPath.Length > 0)
                {
                    // Only the first match of the path under the owner element is used.
                    xmlProprietorPartData = xmlElementIn.XPathSelectElement(this._proprietorPartXmlPath);
                }

                if (xmlProprietorPartData != null)
                {
                    XElement xmlPercent = null;
                    XElement xmlPart = null;
                    XElement xmlNumerator = null;
                    XElement xmlDenominator = null;

                    if (this._percentXmlPath != null && this._percentXmlPath.Length > 0)
                    {
                        xmlPercent = xmlProprietorPartData.XPathSelectElement(this._percentXmlPath);
                    }

                    // When a percent element is present it is the only value read for this owner,
                    // because every branch below ends in continue; a part element next to it is
                    // not examined.
                    if (xmlPercent != null)
                    {
                        try
                        {
                            double dPercent = Convert.ToDouble(xmlPercent.Value, numberFormatInfo);

                            // The valid range is above 0 and up to 100 inclusive; for example, 0
                            // or 100.5 is reported at the percent element.
                            if (dPercent > 0 && dPercent <= 100)
                            {
                                dAllPercents += dPercent;
                            }
                            else
                            { //добавляем данные об ошибки
                                string strError = "Значення частки земельної ділянки у відсотках повинно бути більше нуля та не більше 100.";

                                bCorrect = false;
                                AddError(listXmlErrors, xmlPercent, strError);
                            }
                            continue;
                        }
                        catch (Exception exp)
                        {
                            string strError = "Помилка визначення частки земельної ділянки у відсотках. ";

                            StringBuilder strMessageDetails = new StringBuilder();
                            ExceptionHandler.processException(strMessageDetails, exp);
                            // Line breaks in the exception details become spaces, so the error
                            // text stays on one line.
                            strError += strMessageDetails.ToString().Replace("\r\n", " ").Replace("\n", " ");

                            bCorrect = false;
                            AddError(listXmlErrors, xmlPercent, strError);
                            continue;
                        }

                    }

                    //если доля в процентах не задана, то получаем данные о части
                    {
                        // Reached only when no percent element was found, so the owner's share
                        // must then be given as a part element.
                        if (this._partXmlPath != null && this._partXmlPath.Length > 0)
                        {
                            xmlPart = xmlProprietorPartData.XPathSelectElement(this._partXmlPath);
                        }


                        //получаем значения числителя и знаменателя
                        if (xmlPart != null)
                        {
                            if (xmlPart != null && this._numeratorXmlPath != null && this._numeratorXmlPath.Length > 0)
                            {
                                xmlNumerator = xmlPart.XPathSelectElement(this._numeratorXmlPath);
                            }


                            if (xmlPart != null && this._denominatorXmlPath != null && this._denominatorXmlPath.Length > 0)
                            {
                                xmlDenominator = xmlPart.XPathSelectElement(this._denominatorXmlPath);
                            }


                            //если числитель и знаменатель заданы
                            if (xmlNumerator != null && xmlDenominator != null)
                            {
                                //получаем значения
                                int nNum = -1;
                                int nDen = -1;

                                try
                                {
                                    // Integers are parsed with the current culture; a value that
                                    // is not a number throws and is handled by the catch below.
                                    nNum = Convert.ToInt32(xmlNumerator.Value);
                                    nDen = Convert.ToInt32(xmlDenominator.Value);

                                    //проверяем результат
                                    //числитель должен бить больше 
                                    //или равен единицы и меньше или равен знаменателю
                                    if (nNum > 0 && nNum <= nDen)
                                    {
                                        // Here 1 <= nNum <= nDen, so every stored fraction has a
                                        // denominator of at least 1 and a value above 0 and up to
                                        // 1.
                                        partDataCollector.AddPartData(nNum, nDen);
                                    }
                                    else
                                    {
                                        //добавляем данные об ошибки
                                        string strError = "Частка земельної ділянки зазначена невірно.";
                                        // Reasons are appended one after another: 5/3 gets the
                                        // note about the numerator exceeding the denominator, and
                                        // 0/0 gets only the zero-numerator note.
                                        if (nNum <= 0)
                                        {
                                            strError += " Чисельник дробу повинен бути більше нуля.";
                                        }
                                        if (nNum > nDen)
                                        {
                                            strError += " Чисельник дробу не повинен бути більше знаменника.";
                                        }
                                        bCorrect = false;
                                        AddError(listXmlErrors, xmlPart, strError);
                                    }
                                    continue;
                                }
                                catch (Exception exp)
                                {
                                    string strError = "Помилка визначення частки земельної ділянки. ";

                                    StringBuilder strMessageDetails = new StringBuilder();
                                    ExceptionHandler.processException(strMessageDetails, exp);
                                    strError += strMessageDetails.ToString().Replace("\r\n", " ").Replace("\n", " ");

                                    bCorrect = false;
                                    // nNum is still -1 when the numerator failed to parse, so the
                                    // error goes to the numerator element; otherwise the
                                    // denominator was the one that failed.
                                    if (nNum == -1) AddError(listXmlErrors, xmlNumerator, strError);
                                    else AddError(listXmlErrors, xmlDenominator, strError);
                                    continue;
                                }
                            }
                            else // числитель или знаменатель не заданы
                            {
                                // Both missing pieces can be named in one message.
                                string strError = "Відсутні дані про частку земельної ділянки.";
                                if (xmlNumerator == null)
                                {
                                    strError += " Чисельник частки не задано.";
                                }
                                if (xmlDenominator == null)
                                {
                                    strError += " Знаменник частки не задано.";
                                }
                                bCorrect = false;
                                AddError(listXmlErrors, xmlPart, strError);
                            }
                        }
                        else // не указаны данные о части
                        {
                            // The proprietor part element exists but has no part element beneath
                            // it.
                            string strError = "Відсутні дані про частку земельної ділянки.";
                            bCorrect = false;
                            AddError(listXmlErrors, xmlProprietorPartData, strError);
                        }
                    }
                }
                else // нет элемента собственности
                {
                    // A missing share element is accepted for a single owner; with two or more
                    // owners each such owner is reported.
                    if (nCounter > 1)
                    {
                        //добавляем данные об ошибки
                        string strError = "Відсутні дані про частку земельної ділянки.";
                        bCorrect = false;
                        AddError(listXmlErrors, xmlElementIn, strError);
                    }
                }

            }




            // проверяем итоговые отношения долей

            //когда зафиксированны проценты
            CultureInfo ci = new CultureInfo("en-us");
            // Only percentages were given, so the sum must be 100 within 0.0001. For example,
            // 33.3333 + 66.6667 passes, while 33.33 + 66.66 = 99.99 is reported.
            if (dAllPercents > 0 && partDataCollector.PartDataCount == 0)
            {
                //корректность установлена
                double dDelta = 0.0001;
                if (dAllPercents < 100.0 - dDelta || dAllPercents > 100.0 + dDelta)
                {
                    //добавляем данные об ошибки
                    string strError = "Сумарне значення часток земельної ділянки складає " + dAllPercents.ToString("F04", ci) + "%, а повинно складати 100%.";
                    bCorrect = false;
                    AddError(listXmlErrors, parcelElement, strError);
                }
            }
            else if (dAllPercents == 0 && partDataCollector.PartDataCount > 0)
            {
                // Only fractions were given, so the reduced sum must have numerator equal to
                // denominator; partSummary is not null here because the collector has entries.
                PartData partSummary = partDataCollector.GetSummaryPartData();

                if (partSummary == null || partSummary.Numerator != partSummary.Denominator)
                {
                    //добавляем данные об ошибки
                    string strError = "Сумарне значення часток земельної ділянки складає " + partSummary.Numerator.ToString()
                                                                            + "/" + partSummary.Denominator.ToString()
                                                                            + ", а повинно складати 1.";
                    bCorrect = false;
                    AddError(listXmlErrors, parcelElement, strError);
                }
            }
            else if (dAllPercents > 0 && partDataCollector.PartDataCount > 0) //если заданны обе части, то суммируем части
            {
                //попытка перевода процентов в десятки
                int nMultiplyer = 1;
                int nRound = 0;
                // The percentage total becomes a fraction over 100, 1000 or 10000 depending on its
                // decimals: 50 gives 50/100, 12.5 gives 125/1000, and 12.05 gives 1205/10000. The
                // tests look only at the first and second decimals, so 12.001 becomes 12/100.
                if (Math.Round(dAllPercents % 1, 6) >= 0.1)
                {
                    nMultiplyer = 10;
                    nRound = 1;
                }
                if (Math.Round((dAllPercents * 10) % 1, 6) >= 0.1)
                {
                    nMultiplyer = 100;
                    nRound = 2;
                }

                if (nRound > 0)
                {
                    // Rounding to the chosen number of decimals before scaling turns a value like
                    // 12.4999999 into 12.5.
                    dAllPercents = Math.Round(dAllPercents, nRound);
                }

                // Rounding to int absorbs a last digit left by floating-point error, so such a
                // total does not fall short of one.
                partDataCollector.AddPartData((int)Math.Round(dAllPercents * nMultiplyer), 100 * nMultiplyer);


                // For example, a fraction of 1/2 plus 50 percent leaves the collector with 1/2 and
                // 50/100, which sum to 100/100 and reduce to 1/1.
                PartData partSummary = partDataCollector.GetSummaryPartData();

                if (partSummary == null || partSummary.Numerator != partSummary.Denominator)
                {
                    //добавляем данные об ошибки
                    string strError = "Сумарне значення часток земельної ділянки складає " + partSummary.Numerator.ToString()
                                                                            + "/" + partSummary.Denominator.ToString()
                                                                            + ", а повинно складати 1.";
                    bCorrect = false;
                    AddError(listXmlErrors, parcelElement, strError);
                }
            }
            else if (nCounter > 1)// когда нет данных о частях
            {
                // Several owners with no valid share at all: the result is false, no message is
                // added here, and each owner was already reported by the checks above.
                bCorrect = false;
            }

            return bCorrect;
        }




        /// <summary>
        /// Выполняет проверку корректности указания частей собственности
        /// </summary>
        /// <param name="xmlElement">Элемент для проверки</param>
        /// <param name="listXmlErrors">Лист ошибок, найденных при проверке</param>
        /// <returns>Успешность выполнения проверки</returns>
        public override bool CheckXmlData(XElement xmlElement, List<XmlError> listXmlErrors)
        {
            // The element overload checks nothing and always reports success.
            return true;
        }


        /// <summary>
        /// Выполняет проверку корректности указания частей собственности
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Лист ошибок, найденных при проверке</param>
        /// <returns>Успешность выполнения проверки</returns>
        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            bool bCorrect = true;
            if (xmlDocument != null)
            {
                // Each parent is checked on its own; one failing parent makes the result false,
                // but the remaining parents are still checked.
                foreach (XElement xmlParcelElement in GetPossibleParrentElements(xmlDocument))
                {
                    if (!CheckElement(xmlParcelElement, listXmlErrors))
                    {
                        bCorrect = false;
                    }
                }
            }

            return bCorrect;
        }       
    }


}
