using System.Diagnostics;

namespace GeometryProcessing
{
	/// <summary>
	/// Program log: hands messages on to the trace listeners the program sets up.
	/// </summary>
	public static class Log
	{
		public static void Info(string message)
		{
			Trace.TraceInformation(message);
		}
	}
}
