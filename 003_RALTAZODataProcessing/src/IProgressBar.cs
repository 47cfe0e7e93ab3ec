/*
 * Declares a progress indicator with a title, process and cancel messages, a step counter advanced
 * by increments up to a maximum, and flags that let long work detect a stop or cancel request.
 */
namespace RALTAZO.DataProcessing
{
  public interface IProgressBar
  {
    void InitActionProcess();

    string Title { get; set;}

    string CancelMessage { get; set;}

    bool IsCancelMessage { get; set;}

    string ProcessMessage { get; set;}

    void ChangeProcessMessage(string newMessage);

    int AdditionalProcessStep { get; set;}

    int ProcessMaxSize { get; set;}

    int ProcessStep { get; }

    int ProcessStepSize { get; set;}

    void ProcessStepIncrement();

    void ProcessStepIncrement(int incrementCount);

    void AddProcessStep(int stepCount);

    void CancelAction();

    bool IsStopProcessing { get;}

    bool IsCancelProcessing { get;}

		void SetProcessMessageLazy(string value);
  }
}
