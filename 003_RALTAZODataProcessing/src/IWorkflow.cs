/*
 * Declares how processing records a workflow error text, an update status and parcels ending in
 * exception.
 */
namespace RALTAZO.DataProcessing
{
  public interface IWorkflow
  {
    void SetWorkflowException(string textError);

    void SetWorkflowUpdateStatus();

    bool GetWorkflowUpdateStatus();

    string GetWorkflowTextError();

    void IncreaseParcelsWithExceptionCount();
  }
}
