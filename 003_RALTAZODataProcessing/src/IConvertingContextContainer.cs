/*
 * Declares a container of converting contexts reached by index or instance, which can hold child
 * containers and release all contexts, saving or discarding edits.
 */
namespace RALTAZO.DataProcessing
{
  public interface IConvertingContextContainer
  {
    int ConvertingContextCount { get; }

    AConvertingContext GetConvertingContext(int index);

    void AddConvertingContext(AConvertingContext context);

    bool RemoveConvertingContext(AConvertingContext context);

    bool RemoveConvertingContext(int index);

    AConvertingContext CreateNewConvertingContext();


    int ChildContainerCount { get; }

    IConvertingContextContainer GetChildContainer(int index);

    void ReleaseAllContexts(bool save);
  }
}
