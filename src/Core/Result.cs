using System;

namespace Welririx.Core
{
	/// <summary>
	/// How serious a <see cref="Result"/> is, from the least to the most severe. The Logging
	/// values are also the levels that <see cref="ServerApplication.LogEntry"/> writes at.
	/// </summary>
	public enum ResultSeverity
	{
		Success,
		NoDataFound,
		LoggingDebug,
		LoggingWarning,
		Warning,
		LoggingError,
		Error
	}

	/// <summary>
	/// The outcome of an operation: a code, a severity and a message. Adding two results gives a
	/// new result that holds both: the code, severity and exception of the more severe side, and
	/// the messages of both.
	/// </summary>
	public class Result
	{
		public static readonly Result Success = new Result(0, ResultSeverity.Success, "");
		public static readonly Result NoDataFound = new Result(0, ResultSeverity.NoDataFound, "No data found.");

		private readonly long _code;
		private readonly ResultSeverity _severity;
		private readonly string _message;
		private readonly Exception _exception;

		public Result(long code, ResultSeverity severity, string message) : this(code, severity, message, null)
		{
		}

		public Result(long code, ResultSeverity severity, string message, Exception exception)
		{
			_code = code;
			_severity = severity;
			_message = message ?? "";
			_exception = exception;
		}

		public long Code
		{
			get { return _code; }
		}

		public ResultSeverity Severity
		{
			get { return _severity; }
		}

		public string Message
		{
			get { return _message; }
		}

		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// True only while nothing but <see cref="Success"/> was added.
		/// </summary>
		public bool IsSuccess
		{
			get { return _severity == ResultSeverity.Success; }
		}

		public static Result operator +(Result left, Result right)
		{
			Result worst = right._severity > left._severity ? right : left;
			string message = left._message.Length == 0 ? right._message
				: right._message.Length == 0 ? left._message
				: left._message + Environment.NewLine + right._message;

			return new Result(worst._code, worst._severity, message, worst._exception);
		}
	}
}
