/*
 * Hooks XmlLoader calls right after deserializing; the generic form also receives the caller's
 * parameter.
 */
using System.Text;

namespace RALTAZO.DataProcessing
{
  public interface IPostLoading : IXmlLoading
  {
    bool PostLoading(ref StringBuilder report);
  }

  public interface IPostLoading<T> : IXmlLoading
  {
    bool PostLoading(T param, ref StringBuilder report);
  }
}
