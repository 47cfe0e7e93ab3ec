/*
 * Holds one exchange file in two forms: an XDocument and a deserialized
 * UkrainianCadastralExchangeFile, both filled by LoadData through an XmlProcessing instance. Most
 * query methods delegate to the deserialized object and return an empty string, -1, Unknown, null
 * or false when it is absent. ChangeEnglishAlphabet applies the alphabet rules from
 * XmlCheckingSet, rebuilds the deserialized object from the changed document and writes the
 * document text to a builder. CheckData runs the XML checks and the pre-conversion checks into one
 * ListError. LoadData has to succeed first for the other calls to give results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
  public class XmlData: RALTAZO.DataProcessing.IDataProcessing
  {
    private string _xmlFileName;
    /// <summary>
    /// The processor that parses and checks the XML. The parameterless constructor creates its own;
    /// the other constructor takes a caller's instance.
    /// </summary>
    private XmlProcessing _xmlProcessing;
    private UkrainianCadastralExchangeFile _exchangeFileData;
    private XDocument _xmlDoc;
    private StringBuilder _reportDataLoad;
    /// <summary>
    /// Receives errors from loading and checking. CheckData clears and refills it on every call.
    /// </summary>
    private List<XmlError> _listXmlErrors = new List<XmlError>();

    public XmlData()
    {      
      _xmlProcessing = new XmlProcessing();
    }

    public XmlData(XmlProcessing xmlProcessing)
    {
      _xmlProcessing = xmlProcessing;
    }

    ~XmlData()
    {       
    }

    #region Properties
    public UkrainianCadastralExchangeFile ExchangeFileData
    {
      get { return _exchangeFileData; }
      set { _exchangeFileData = value; }
    }

    public XDocument XmlDoc
    {
      get { return _xmlDoc; }
      set { _xmlDoc = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Повертає, чи хоча б частина земельних ділянок знаходиться в одній проекції
    /// </summary>    
    /// <returns></returns>
    public bool IsOneProjection()
    {
      if (_exchangeFileData != null)
      {
        return _exchangeFileData.IsOneProjection();        
      }

      return false;
    }

    /// <summary>
    /// Повертає тип системи кординат
    /// </summary>    
    /// <param name="projParam">параметри проекції</param>
    /// <returns></returns>
    public RALTAZO.DataProcessing.CoordinateSystemType GetCoordinateSystemType(ref string projParam)
    {
      if (_exchangeFileData != null)
      {               
        return _exchangeFileData.GetCoordinateSystemType(ref projParam);
      }

      return RALTAZO.DataProcessing.CoordinateSystemType.Unknown;
    }

    /// <summary>
    /// Повертає номер зони проекції, якщо він не вказаний у файлі, то визначає по координаті X
    /// </summary>
    /// <returns></returns>
    public int GetProjectionZoneNumber()
    {
      if (_exchangeFileData != null)
      {
        return _exchangeFileData.GetProjectionZoneNumber();
      }

      return -1;
    }

    /// <summary>
    /// Повертає назву проекції, якщо вона не вказана відображати пусте значення
    /// </summary>
    /// <returns></returns>
    public DataProjection GetProjection()
    {
      if (_exchangeFileData != null)
      {
        return _exchangeFileData.GetProjection();
      }

      return null;
    }
    
    public bool CheckBeforeConversion(ref string checkReport, ref ListError listError)
    {
      bool definedCoordinateSystem = false;
      // The caller has no use for the coordinate-system flag here, so a local receives it and it
      // is discarded.
      return CheckBeforeConversion(ref checkReport, ref listError, ref definedCoordinateSystem);
    }

    public bool CheckBeforeConversion(ref string checkReport, ref ListError listError, ref bool definedCoordinateSystem)
    {
      if (_exchangeFileData != null)
      {
        return _exchangeFileData.CheckBeforeConversion(ref checkReport, ref listError, ref definedCoordinateSystem);        
      }

      // Without deserialized data, the report gets a fixed message. listError is created when null
      // and one critical error is added, so the caller always sees a reason for false.
      checkReport = "Об'єкт обмінного файлу не сформовано.";

      if (listError == null)
      {
        listError = new ListError();
      }

      listError.AddError(new XmlError(ErrorType.Critical, checkReport, "Порушена структура обмінного файлу. XML дані не завантажені у відповідному форматі.", ErrorCategory.None));

      return false;
    }       
    #endregion

    #region Xml load methods   

    /// <summary>
    /// Ім'я xml файлу
    /// </summary>    
    public string FileName
    {
      get { return _xmlFileName; }
      set { _xmlFileName = value; }
    }

    public string ReportDataLoading
    {
      get 
      {
        // Returns an empty string before any load or check. Each LoadData or CheckData call, and
        // each re-parse in ChangeEnglishAlphabet, starts a new report.
        if (_reportDataLoad == null)
        {
          return "";
        }

        return _reportDataLoad.ToString(); 
      }
    }
    #endregion    

    public void GetBoundingBox(ref double minX, ref double minY, ref double maxX, ref double maxY)
    {
      // Only minX is reset here; the other three keep whatever the caller passed unless the
      // exchange object sets them. Missing data raises InvalidOperationException instead of
      // returning defaults.
      minX = 0;

      if (_exchangeFileData != null)
      {
        _exchangeFileData.GetMinMaxCoordinate(ref minX, ref minY, ref maxX, ref maxY);
      }
      else
      {
        throw new InvalidOperationException("XML дані не завантажені у відповідному форматі.");
      }
    }

    public string GetKOATUU()
    {
      string KOATUU = "";

      if (_exchangeFileData != null)
      {
        KOATUU = _exchangeFileData.GetKOATUU();
      }

      return KOATUU;
    }

    public string GetCadastralZoneNumber()
    { 
       string cadastralZoneNumbert = "";

       if (_exchangeFileData != null)
       {
         cadastralZoneNumbert = _exchangeFileData.GetCadastralZoneNumber();
       }

       return cadastralZoneNumbert;
    }

    public string GetCadastralQuarterNumber()
    { 
       string cadastralQuarterNumbert = "";

       if (_exchangeFileData != null)
       {
         cadastralQuarterNumbert = _exchangeFileData.GetCadastralQuarterNumber();
       }

       return cadastralQuarterNumbert;
    }

    public List<string> GetListCadastralNumbers()
    {
      // An empty list is returned when nothing is loaded; otherwise the list comes straight from
      // the exchange object.
      List<string> listGetListCadastralNumbers = new List<string>();

      if (_exchangeFileData != null)
      {
        listGetListCadastralNumbers = _exchangeFileData.GetListCadastralNumbers();
      }      

      return listGetListCadastralNumbers;
    }   

    public bool LoadData(StreamReader sr, IProgressBar progressBar)
    {
      if (_xmlProcessing != null)
      {
        _reportDataLoad = new StringBuilder();

        // Cleared before parsing so that a failed load leaves no data from an earlier file.
        _exchangeFileData = null;

        // The document, exchange object, error list and report are passed by ref, so the processor
        // fills them directly.
        if (_xmlProcessing.LoadXMLData(sr, ref _xmlDoc, ref _exchangeFileData, ref _listXmlErrors, ref _reportDataLoad))
        {
          // Success is taken to mean the processor produced the exchange object; the file name is
          // carried over to it.
          _exchangeFileData.FileName = this.FileName;

          return true;
        }
      }

      return false;
    }

    public bool ChangeEnglishAlphabet(StreamReader sr, ref StringBuilder changedTextExchFile)
    {
      bool success = false;

      success = XmlCheckingSet.ChangeEnglishAlphabet(this);
     
      // Re-parsing and output happen only when a rule actually changed something and a document
      // exists. Without an exchange object, the rule result alone decides whether the text is
      // written.
      if (success && _xmlDoc != null)
      {
        if(_exchangeFileData != null)
        {
          _reportDataLoad = new StringBuilder();

          string tempFileName = _exchangeFileData.FileName;

          // Nulled before re-deserialization so a failed parse leaves no stale object. On success
          // the new object takes the saved file name.
          _exchangeFileData = null;
          try
          {
            XmlSerializer xs = new XmlSerializer(typeof(UkrainianCadastralExchangeFile));
            // Reads from the edited XDocument, so the rebuilt object reflects the replaced
            // characters.
            UkrainianCadastralExchangeFile tempExchangeFileData = (UkrainianCadastralExchangeFile)xs.Deserialize(_xmlDoc.CreateReader());

            if (tempExchangeFileData != null)
            {
              success = tempExchangeFileData.PostLoading(ref _reportDataLoad);
            }
            else
            {
              success = false;
            }

            if (success)
            {
              _exchangeFileData = tempExchangeFileData;
              _exchangeFileData.FileName = tempFileName;
            }
          }
          catch (Exception ex)
          {
            success = false;
            _reportDataLoad.AppendLine("Порушена структура обмінного файлу.");

            XmlProcessing.processException(_reportDataLoad, ex);                        
          }
        }
        
        // The full document is written as indented XML with its declaration into
        // changedTextExchFile, which is created if the caller passed null.
        if (success)
        {
          if (changedTextExchFile == null)
          {
            changedTextExchFile = new StringBuilder();
          }

          XmlWriterSettings settings = new XmlWriterSettings();
          settings.OmitXmlDeclaration = false;
          settings.Indent = true;

          using (XmlWriter xw = XmlWriter.Create(changedTextExchFile, settings))
          {
            _xmlDoc.WriteTo(xw);
          }
        }
      }      

      return success;
    }

    /// <summary>
    /// Перевірка xml даних:
    /// 1. контекста;
    /// 2. інструктівно - методичні даних;
    /// 3. формально - логічна.
    /// </summary>
    /// <param name="progressBar"></param>
    /// <returns></returns>
    public ListError CheckData(IProgressBar progressBar)
    {
      // A fresh list per call; it is returned even when no processor is set.
      ListError listError = new ListError();

      if (_xmlProcessing != null)
      {
        _reportDataLoad = new StringBuilder();
        
        if (_listXmlErrors == null)
        {
          _listXmlErrors = new List<XmlError>();
        }

        // Cleared so errors from a previous load or check are not reported twice.
        _listXmlErrors.Clear();

        if (_xmlDoc != null)
        {
          // After the XML checks, their errors are copied into listError. The pre-conversion check
          // then appends to the same list, and only its errors matter; its boolean result is not
          // used.
          _xmlProcessing.CheckXML(_xmlDoc, true, ref _listXmlErrors, ref _reportDataLoad, progressBar);

          for (int i = 0; i < _listXmlErrors.Count; i++)
          {
            listError.AddError(_listXmlErrors[i]);
          }

          string checkReport = "";

          bool definedCoordinateSystem = false;

          if (!CheckBeforeConversion(ref checkReport, ref listError, ref definedCoordinateSystem))
          { 
          }
        }
        else
        {
          // With no parsed document, the result holds a single critical error.
          listError.AddError(new XmlError(ErrorType.Critical, "Об'єкт обмінного файлу не сформовано.", "Порушена структура обмінного файлу. XML дані не завантажені у відповідному форматі.", ErrorCategory.None));
        }
      }

      return listError;
    }
  }
}
