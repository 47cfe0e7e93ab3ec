namespace RALTAZO.DataProcessing
{
  /// <summary>
  /// Marks a class that XmlLoader may load from an XML file or an embedded resource.
  /// </summary>
  public interface IXmlLoading
  {
  }
}
