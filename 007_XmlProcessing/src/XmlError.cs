using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;
using System.Xml.Linq;

namespace XmlProcessing
{
  /// <summary>
  /// Помилки які виникають при валідації xml
  /// </summary>  
  [Serializable]
  public class XmlError: Error
  {
    #region Fields
    private object _sender;    
    private XmlSeverityType _xmlType;
    #endregion

    #region Constructors
    /// <summary>
    /// Конструктор класу
    /// </summary>
    public XmlError()
    {
    }

    /// <summary>
    /// Конструктор класу 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="errorType"></param>
    /// <param name="message"></param>
    public XmlError(object sender, ErrorType errorType, string message, ErrorCategory category)
        : base(errorType, message,null, category)
    {
        this._sender = sender;
    }

    /// <summary>
    /// Конструктор класу
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="errorType"></param>
    /// <param name="message"></param>
    /// <param name="fullDescription"></param>
    /// <param name="category"></param>
    public XmlError(object sender, ErrorType errorType, string message, string fullDescription, ErrorCategory category)
        : base(errorType, message, fullDescription, category) 
    {
        this._sender = sender;
    }

    /// <summary>
    /// Конструктор класу 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="type"></param>
    /// <param name="message"></param>
    public XmlError(object sender, XmlSeverityType type, string message)
        : base(type == XmlSeverityType.Error ? ErrorType.Error : ErrorType.Warning, message)
    {
        _sender = sender;
        _xmlType = type;       
    }

    /// <summary>
    /// Конструктор класу
    /// </summary>
    /// <param name="type"></param>
    /// <param name="description"></param>
    public XmlError(ErrorType type, string description)
        : base(type, description)
    {        
        _sender = null;
    }

    /// <summary>
    /// Конструктор класу
    /// </summary>
    /// <param name="type"></param>
    /// <param name="description"></param>
    /// <param name="fullDescription"></param>
    public XmlError(ErrorType type, string description, string fullDescription)
        : base(type, description, fullDescription)
    {        
        _sender = null;
    }

    /// <summary>
    /// Конструктор класу
    /// </summary>
    /// <param name="type"></param>
    /// <param name="description"></param>
    /// <param name="fullDescription"></param>
    /// <param name="category"></param>
    public XmlError(ErrorType type, string description, string fullDescription, ErrorCategory category)
        : base(type, description, fullDescription, category)
    {
        _sender = null;
    }

    #endregion

    /// <summary>
    /// Xml елемен, в якому виявлена помилка
    /// </summary>
    [XmlIgnore]
    [PropertyDescription("", "Xml елемент", "Xml елемент, в якому виявлена помилка", VisibleInTable = false)]
    public object Sender
    {
        get { return _sender; }
    }

    /// <summary>
    /// Xml тип помилки
    /// </summary>
    [PropertyDescription("", "Xml тип", "Xml тип помилки", VisibleInTable = false)]
    public XmlSeverityType XmlType
    {
        get { return _xmlType; }
    }

    /// <summary>
    /// Always reports the xml validator as the source; the setter ignores values so that the value
    /// survives base class or deserializer assignment.
    /// </summary>
    [PropertyDescription("", "Джерело", "Джерело помилки", VisibleInTable = false)]
    public override ErrorSource Source 
    {   
        get { return ErrorSource.XmlError; }
        set { 
            //Do nothing
        }
    }

    public override string Location 
    { 
        get 
        {            
            string location = "";

            // The location is derived from the sender and is empty for errors that were not raised
            // on an XElement, such as ones built without a sender.
            if (Sender is XElement)
            {
                location = XmlProcessing.GetXElementPath((XElement)Sender);
            }

            return location; 
        }
        set
        {
            //Do nothing
        }
    }

    /// <summary>
    /// All errors compare as equal, so sorting keeps no meaningful order among them.
    /// </summary>
    public override int CompareTo(object obj)
    {
        return 0;    
    }
  }
}
