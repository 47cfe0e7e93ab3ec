using System;

namespace RALTAZO.DataProcessing
{
  /// <summary>
  /// Service name or description of an enum member, beside its display [Description].
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
  public class DescriptionServiceAttribute : Attribute
  {
    public DescriptionServiceAttribute(string description)
    {
      Description = description;
    }

    public string Description { get; private set; }
  }
}
