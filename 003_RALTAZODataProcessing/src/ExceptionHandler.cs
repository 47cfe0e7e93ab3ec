/*
 * Appends an exception's message and then that of each nested inner exception to a report, one
 * line per exception.
 */
using System.Text;
using System;

namespace RALTAZO.DataProcessing
{
  public static class ExceptionHandler
  {
    /// <summary>
    /// Распечатка сообщения и дополнительных сообщений об исключительных обстоятельствах
    /// </summary>
    public static void processException(StringBuilder report, Exception e)
    {
      // Uses the labelled format, e.g. "Exception: 'x'" followed by "InnerException: 'y'".
      processException(report, e, false);
    }

    public static void processException(StringBuilder report, Exception e, bool onlyMessage)
    {
      // A null report makes the call do nothing; the loop follows InnerException until null, so
      // error A wrapping B with onlyMessage true yields the lines "A." and "B.".
      if (report != null)
        for (Exception ex = e; ex != null; ex = ex.InnerException)
        {
          if (ex == e)
            report.AppendLine(string.Format((onlyMessage) ? "{0}." : "Exception: '{0}'", ex.Message));
          else
            report.AppendLine(string.Format((onlyMessage) ? "{0}." : "InnerException: '{0}'", ex.Message));
        }
    }
  }
}
