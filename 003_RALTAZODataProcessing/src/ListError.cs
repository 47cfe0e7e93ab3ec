/*
 * Collects validation errors and answers questions about them: whether any match a given type,
 * category or text, how many of each type exist, and which type and category rank highest. For
 * reporting, the errors are grouped into a two-level summary with counts. It has one
 * ErrorTypeReport per type, each holding one ErrorCategoryReport per category. The summary is
 * sorted by enum value and rendered as short or full text. The report objects are rebuilt on each
 * report call and keep no link to the list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RALTAZO.DataProcessing
{
  public class ListError
  {
 		/// <summary>
 		/// Starts empty, but the Errors setter can replace it with null; the query methods check
 		/// for null, while AddError needs a non-null list.
 		/// </summary>
 		private List<Error> _errors = new List<Error>();

		public ListError()
		{

		}

		#region Public Properties
		public List<Error> Errors
		{
			get { return _errors; }
			set { _errors = value; }
		}

		#endregion Public Properties

		#region Public Methods

		public void AddError(Error error)
		{
			this.Errors.Add(error);
		}

		public bool IsErrorOfCategoryAndType(ErrorCategory ec, ErrorType et)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Category == ec && this.Errors[i].Type == et)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool IsError(ErrorCategory ec)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Category == ec)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool IsError(ErrorCategory ec, string textError)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Category == ec)
					{
						// Text matching is a culture-sensitive substring search in either
						// description, and null descriptions are skipped. An empty textError
						// matches any error with a non-null description, and textError itself must
						// not be null.
						if ((this.Errors[i].Description != null && this.Errors[i].Description.IndexOf(textError) >= 0) ||
							(this.Errors[i].FullDescription != null && this.Errors[i].FullDescription.IndexOf(textError) >= 0))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public bool IsError(ErrorType et)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et)
					{
						return true;
					}
				}
			}
			return false;
		}
		public bool IsError(ErrorType et, string textError)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et)
					{
						if ((this.Errors[i].Description != null && this.Errors[i].Description.IndexOf(textError) >= 0) ||
							(this.Errors[i].FullDescription != null && this.Errors[i].FullDescription.IndexOf(textError) >= 0))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public bool IsError(ErrorType et, ErrorCategory ec)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et && this.Errors[i].Category == ec)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool IsError(ErrorType et, ErrorCategory ec, string textError)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et && this.Errors[i].Category == ec)
					{
						if ((this.Errors[i].Description != null && this.Errors[i].Description.IndexOf(textError) >= 0) ||
							(this.Errors[i].FullDescription != null && this.Errors[i].FullDescription.IndexOf(textError) >= 0))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the category of the first error in list order with the given type, or None when
		/// no error has that type.
		/// </summary>
		private ErrorCategory GetErrorCategory(ErrorType et)
		{
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et)
					{
						return this.Errors[i].Category;
					}
				}
			}
			return ErrorCategory.None;
		}

		/// <summary>
		/// Severity priority is Critical, then Error, then Warning. For example, one warning and
		/// two errors give Error, and a list holding only Info errors gives None.
		/// </summary>
		public ErrorType GetMainErrorType()
		{
			if (IsCriticalError())
				return ErrorType.Critical;
			else if (IsError())
				return ErrorType.Error;
			else if (IsWarning())
				return ErrorType.Warning;
			else
				return ErrorType.None;
		}

		/// <summary>
		/// Uses the same priority, then returns the category of the first error of the winning
		/// type; other categories of that type are not reflected.
		/// </summary>
		public ErrorCategory GetMainErrorCategory()
		{
			if (IsCriticalError())
				return GetErrorCategory(ErrorType.Critical);
			else if (IsError())
				return GetErrorCategory(ErrorType.Error);
			else if (IsWarning())
				return GetErrorCategory(ErrorType.Warning);
			else
				return ErrorCategory.None;
		}

		public bool IsCriticalError()
		{
			return this.IsError(ErrorType.Critical);
		}
		public bool IsError()
		{
			return this.IsError(ErrorType.Error);
		}
		public bool IsWarning()
		{
			return this.IsError(ErrorType.Warning);
		}

		/// <summary>
		/// Linear count of errors with the given type; zero for an empty or null list.
		/// </summary>
		private int GetErrorOfTypeCount(ErrorType et)
		{
			int count = 0;
			if (this.Errors != null && this.Errors.Count > 0)
			{
				for (int i = 0; i < this.Errors.Count; i++)
				{
					if (this.Errors[i].Type == et)
					{
						count += 1;
					}
				}
			}
			return count;
		}
		public int GetCriticalErrorCount()
		{
			return this.GetErrorOfTypeCount(ErrorType.Critical);
		}
		public int GetErrorCount()
		{
			return this.GetErrorOfTypeCount(ErrorType.Error);
		}
		public int GetWarningCount()
		{
			return this.GetErrorOfTypeCount(ErrorType.Warning);
		}

		/// <summary>
		/// Builds a new grouped summary on each call; null entries in the list are skipped by
		/// AddErrorToReport.
		/// </summary>
		public ListErrorReport GetListErrorReport()
		{
			ListErrorReport report = new ListErrorReport();
			if (Errors != null)
			{
				for (int i = 0; i < Errors.Count; i++)
					report.AddErrorToReport(Errors[i]);
			}

			// Sorting sets the order of types and categories in the text output; without it they
			// would follow the order in which each first appeared.
			report.Sort();
			return report;
		}
      	
		public string GetShortErrorReport()
		{
			return GetListErrorReport().GetShortReport();
		}
		public string GetFullErrorReport()
		{
			return GetListErrorReport().GetFullReport();
		}



		
		#endregion Public Methods

		#region Public Class ListErrorReport
		/// <summary>
		/// Top level of the summary: one type report per distinct ErrorType, created the first time
		/// that type is seen.
		/// </summary>
		public class ListErrorReport
		{
			private List<ErrorTypeReport> listErrorTypeReports;

			public ListErrorReport()
			{
				listErrorTypeReports = new List<ErrorTypeReport>();
			}

			public List<ErrorTypeReport> ListErrorTypeReports
			{
				get { return listErrorTypeReports; }
			}

			/// <summary>
			/// Linear search; returns null if no error of this type has been added yet.
			/// </summary>
			public ErrorTypeReport GetTypeReport(ErrorType errorType)
			{
				for (int i = 0; i < listErrorTypeReports.Count; i++)
				{
					if (listErrorTypeReports[i].Type == errorType)
						return listErrorTypeReports[i];
				}
				return null;
			}

			public void AddErrorToReport(Error err)
			{
				if (err != null)
				{
					ErrorTypeReport typeReport = GetTypeReport(err.Type);
					if (typeReport == null)
					{
						typeReport = new ErrorTypeReport(err.Type);
						listErrorTypeReports.Add(typeReport);
					}
					typeReport.AddErrorToReport(err);	
				}
			}

			/// <summary>
			/// Orders the type reports and each one's category list by the enums' underlying
			/// values.
			/// </summary>
			public void Sort()
			{
				listErrorTypeReports.Sort();
				for (int i = 0; i < listErrorTypeReports.Count; i++)
					listErrorTypeReports[i].Sort();
			}

			/// <summary>
			/// Joins the short texts of the type reports with ', '; GetFullReport below does the
			/// same with the full texts.
			/// </summary>
			public string GetShortReport()
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < listErrorTypeReports.Count; i++)
				{
					sb.Append(listErrorTypeReports[i].GetShortReport());
					if (i + 1 < listErrorTypeReports.Count)
						sb.Append(", ");
				}

				return sb.ToString();
			}
			public string GetFullReport()
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < listErrorTypeReports.Count; i++)
				{
					sb.Append(listErrorTypeReports[i].GetFullReport());
					if (i + 1 < listErrorTypeReports.Count)
						sb.Append(", ");
				}

				return sb.ToString();
			}
		}

		#endregion Public Class ListErrorReport

		#region Public Class ErrorTypeReport
		/// <summary>
		/// Bucket for one type. Count is the number of errors of this type added, and each category
		/// report counts those with its category, so the category counts of one type add up to
		/// Count.
		/// </summary>
		public class ErrorTypeReport :IComparable
		{
			private List<ErrorCategoryReport> listCategoryReports;

			public ErrorTypeReport(ErrorType errorType)
			{
				Type = errorType;
				Count = 0;
				listCategoryReports = new List<ErrorCategoryReport>();
			}

			public ErrorType Type { get; set; }
			public int Count { get; set; }

			public List<ErrorCategoryReport> ListCategoryReports
			{
				get { return listCategoryReports; }
			}

			public ErrorCategoryReport GetCategoryReport(ErrorCategory errorCategory)
			{
				for (int i = 0; i < listCategoryReports.Count; i++)
				{
					if (listCategoryReports[i].Category == errorCategory)
						return listCategoryReports[i];
				}
				return null;
			}

			/// <summary>
			/// Each added error raises both this type's count and its category's count by one.
			/// </summary>
			public void AddErrorToReport(Error err)
			{
				if (err != null)
				{
					Count += 1;

					ErrorCategoryReport categReport = GetCategoryReport(err.Category);
					if (categReport == null)
					{
						categReport = new ErrorCategoryReport(err.Category);
						listCategoryReports.Add(categReport);
					}
					categReport.Count += 1;	
				}
			}

			public void Sort()
			{
				listCategoryReports.Sort();
			}

			public string GetShortReport()
			{
				StringBuilder sb = new StringBuilder();
				
				// None and Info buckets render as empty text; any other type that is not Critical
				// or Error gets the warnings label.
				if (Type != ErrorType.None && Type != ErrorType.Info)
				{
					sb.Append((Type == ErrorType.Critical) ? "Критичних помилок" :
                      (Type == ErrorType.Error) ? "Помилок" : "Попереджень");
					sb.Append(" - " + Count.ToString());
				}

				return sb.ToString();
			}

			public string GetFullReport()
			{
				StringBuilder sb = new StringBuilder();

				if (Type != ErrorType.None && Type != ErrorType.Info)
				{
					sb.Append((Type == ErrorType.Critical) ? "Критичних помилок" :
										(Type == ErrorType.Error) ? "Помилок" : "Попереджень");
					// Example: three errors, two GeometryError and one TopologyError, render as
					// the label plus ' - 3 (' then the category parts such as 'GeometryError - 2,
					// TopologyError - 1' and ')'.
					sb.Append(" - " + Count.ToString() + " (");

          int i;
					for (i = 0; i < listCategoryReports.Count; i++)
					{
						sb.Append(listCategoryReports[i].GetReport());
						if (i + 1 < listCategoryReports.Count)
							sb.Append(", ");
					}
					sb.Append(")");
				}

				return sb.ToString();
			}

      public virtual int CompareTo(object obj)
      {
        if (obj is ErrorTypeReport)
        {
          ErrorTypeReport otr = (ErrorTypeReport)obj;
          // Enum CompareTo compares underlying values, so types sort by their ErrorType values;
          // arguments that are not type reports count as equal.
          return this.Type.CompareTo(otr.Type);
        }
        return 0;
      }

      
		}

		#endregion Public Class ErrorTypeReport

		#region Public Class ErrorCategoryReport
		public class ErrorCategoryReport : IComparable
		{
			public ErrorCategoryReport(ErrorCategory errorCategory)
			{
				Category = errorCategory;
				Count = 0;
			}

			public ErrorCategory Category { get; set; }
			public int Count { get; set; }

			public string GetReport()
			{
				// Uses the enum member name, not the Ukrainian label that Error.StrCategory gives.
				return Category.ToString() + " - " + Count;
			}

      public virtual int CompareTo(object obj)
      {
        if (obj is ErrorCategoryReport)
        {
          ErrorCategoryReport ocr = (ErrorCategoryReport)obj;
          return this.Category.CompareTo(ocr.Category);
        }
        return 0;
      }
		}
		#endregion Public Class ErrorCategoryReport
  }
}
