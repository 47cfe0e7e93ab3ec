/*
 * Declares a named context inside a container that is prepared, converts objects, edits, and is
 * released, optionally saving edits.
 */
namespace RALTAZO.DataProcessing
{
  public interface IConvertingContext
  {
    IConvertingContextContainer ParentContainer { get; set; }

    string ContextName { get; set; }

    bool Convert(object obj);

    void PrepareContext();

    bool StartEditingInContext();

    void StopEditingInContext(bool saveEdits);

    void ReleaseContext(bool saveEdits);
  }
}
