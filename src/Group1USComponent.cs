/*
 * Validates US addresses against a Group1 server and runs a batch mail presort through files.
 * Every construction reads the configuration into static fields that all instances and the static
 * helpers share, so the settings of the last constructed instance apply everywhere. Each
 * validation method opens a g1client.Server and builds a message whose input table has six
 * positional columns from CreateGroup1Message. It fills that table, processes the message, copies
 * the response columns back into contacts, components or DataSet rows, and disconnects in a
 * finally block. MailPresort takes a local or a remote path, each deleting old working files,
 * writing a quoted CSV, running a job process and reading two CSV result files back into the
 * caller's table. The remote path logs on and impersonates a network account separately for every
 * file step.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using Infor.Security.Cryptography;

using Welririx.Property;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.Cass;
using Welririx.Core.ConfigurationNew.Derived.Welririx8;

namespace Welririx.Resources {
	internal class Group1USComponent : Group1Component {
		/// <summary>
		/// Numeric codes passed as the first argument of the Results built here. FAILEDPresort
		/// marks file and job failures, FAILEDRunTimeValidation a failed single contact validation,
		/// and FAILEDBatchValidation a failed collection validation. NULLComponent is used for
		/// logon failures and for a non-zero exit code from the presort job.
		/// </summary>
		private struct Group1ResultCodes {
			public const long NULLComponent = 0;
			public const long FAILEDOperation = 1;
			public const long FAILEDRunTimeValidation = 2;
			public const long FAILEDBatchValidation = 3;
			public const long FAILEDPresort = 4;
			public const long UNDEFINEDReportID = 3;
		}
		
		/// <summary>
		/// Logon type and provider passed to LogonUser. 2 is the Win32 interactive logon type and 0
		/// selects the default logon provider, and every impersonated file step uses this same
		/// pair.
		/// </summary>
		private const int LOGON_TYPE_INTERACTIVE = 2;
		private const int LOGON_TYPE_PROVIDER_DEFAULT = 0;
		/// <summary>
		/// These settings are static, so every instance and every static method reads the same
		/// values, and GetConfigurationSettings overwrites all of them each time a
		/// Group1USComponent is constructed. _host serves as the Group1 server host for validation
		/// and also as the machine name in the remote UNC paths and the PAExec target.
		/// </summary>
		private static string _host = NullDefault.StringDefault;
		private static string _port = NullDefault.StringDefault;
		private static string _accountId = NullDefault.StringDefault;
		private static string _accountPassword = NullDefault.StringDefault;
		/// <summary>
		/// Batch size for the DataSet collection validators. Their loops advance by this many rows,
		/// so it must be positive for those loops to end.
		/// </summary>
		private static int _recordBlockCount = NullDefault.IntDefault;
		/// <summary>
		/// The three data file paths are appended to ServerApplication.Path on the local path, and
		/// to "\\" plus _host on the remote path, with no separator added, so each must carry its
		/// own leading backslash. For example, host g1srv and "\share\in.csv" give
		/// "\\g1srv\share\in.csv".
		/// </summary>
		private static string _inputFilePath = NullDefault.StringDefault;
		private static string _outputFilePath = NullDefault.StringDefault;
		private static string _outputExceptionFilePath = NullDefault.StringDefault;
		private static string _jobBatchFilePath = NullDefault.StringDefault;
		/// <summary>
		/// Chooses the branch MailPresort takes. True runs every step on this machine, and false
		/// runs them on _host through impersonation and PAExec.
		/// </summary>
		private static bool _localPresort = NullDefault.BoolDefault;
		/// <summary>
		/// Account used by LogonUser in every remote file step, taken from the network access
		/// config element rather than from the Group1 element.
		/// </summary>
		private static string _presortUserName = NullDefault.StringDefault;
		private static string _presortDomain = NullDefault.StringDefault;
		/// <summary>
		/// MailPresort sets this to the decrypted value of the stored password before any remote
		/// step runs. LogonUser uses whatever value it holds at that moment.
		/// </summary>
		private static string _presortPassword = NullDefault.StringDefault;
		/// <summary>
		/// Sent to the Group1 server as the "timeout" connection property, converted to a string by
		/// LoadConnectProperty.
		/// </summary>
		private static int _connectionTimeout = NullDefault.IntDefault;
		/// <summary>
		/// These three values are put on every validation message as options by LoadOption.
		/// </summary>
		private static string _outputCasing = NullDefault.StringDefault;
		private static string _outputMultinationalCharacters = NullDefault.StringDefault;
		private static string _outputPostalCodeSeparator = NullDefault.StringDefault;

		/// <summary>
		/// Config elements looked up by GetConfigurationSettings. _netAccessConfig also holds the
		/// stored password that MailPresort decrypts for the remote branch.
		/// </summary>
		private Welririx.Core.ConfigurationNew.Derived.Cass.Group1ConfigElement _group1Config;
		private Welririx.Core.ConfigurationNew.Derived.Welririx8.NetworkAccessConfigElement _netAccessConfig;

		/// <summary>
		/// Win32 logon used by the remote file steps. On success accessToken holds a token handle,
		/// which the caller wraps in a WindowsIdentity to impersonate and must later release with
		/// CloseHandle.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
		public static extern bool LogonUser(
			string userName,
			string domain,
			string passWord,
			int logonType,
			int logonProvider,
			ref IntPtr accessToken);

		/// <summary>
		/// Releases the token handle obtained from LogonUser. Each remote step calls it after
		/// undoing impersonation.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern bool CloseHandle(IntPtr handle);


		//
		// Group1USComponent
		// Basic constructor
		//
		public Group1USComponent() {
			// Get the configuration settings that we need here
			GetConfigurationSettings();
		}

		//
		// MailPresort
		// The main entry point to the mail presort process
		// Populate the presorted mailing
		//
		public Result MailPresort(ref DataSet presortData) {
			// result collects each step's outcome through +=, and each later step runs only while
			// result.IsSuccess still holds after the earlier ones.
			Result result = Result.Success;

			// The contact counter is reset at the start of every presort run, whichever branch
			// runs.
			_contactsValidated = 0;

			try {
				// Check if presort is running locally or remotely
				if (_localPresort) {
					// Deleting the three working files first matters for the read step. If the job
					// then writes no output, ReadOutputFile finds no file and reports
					// Result.NoDataFound, instead of loading rows left by an earlier run.
					ServerApplication.LogEntry("Group1USComponent:MailPresort()", ResultSeverity.LoggingDebug, 0, "Started Local Presort Process");

					// Delete the local working files
					result += DeleteLocalFiles();

					// Write the presort request
					if (result.IsSuccess) {
						// Writes Tables[0] as the job's input CSV. A failure here leaves result
						// unsuccessful, so the job is not started.
						result += WriteInputFile(presortData);
					}

					// Run the G1 Job
					if (result.IsSuccess) {
						// After the job ends, ReadOutputFile and ReadOutputExceptionFile look for
						// its results at _outputFilePath and _outputExceptionFilePath under
						// ServerApplication.Path.
						result += RunG1Job();
					}

					// Read the presorted file and append it to the presortData
					if (result.IsSuccess) {
						// The input rows are already on disk, so the table is emptied and then
						// refilled from the job's results. Sorted rows and exception rows are both
						// appended to this same Tables[0], and the exception rows get no
						// SortSequence value.
						presortData.Tables[0].Clear();
						result += ReadOutputFile(ref presortData);
						// Runs whatever ReadOutputFile returned, so exception rows are still
						// loaded when the sorted file is missing or partly unreadable.
						result += ReadOutputExceptionFile(ref presortData);
					}
					ServerApplication.LogEntry("Group1USComponent:MailPresort()", ResultSeverity.LoggingDebug, 0, "Finished Local Presort Process");

				} else {

					// On the remote branch the same four steps run against _host. Each file step
					// does its own LogonUser, impersonation and token release rather than sharing
					// one session.
					ServerApplication.LogEntry("Group1USComponent:MailPresort()", ResultSeverity.LoggingDebug, 0, "Started Remote Presort Process");

					// We will do all this through remote connection
					EncryptionManager<IEncryptionAlgorithm> encryptionMgr = new EncryptionManager<IEncryptionAlgorithm>();
					// The decrypted password must be in place before DeleteRemoteFiles, because it
					// and every later remote step log on with it. It is decrypted from the stored
					// setting, so a second run never decrypts an already decrypted value.
					_presortPassword = encryptionMgr.Decrypt(_netAccessConfig.Password);
					
					// Delete the remote working files
					result += DeleteRemoteFiles();

					// Write the presort request
					if (result.IsSuccess) {
						// Writes the CSV to the UNC path on _host while impersonating the presort
						// account with the decrypted password.
						result += WriteRemoteInputFile(presortData);
					}

					// Run the G1 Job remote
					if (result.IsSuccess) {
						// Starts the job on _host through PAExec. That call authenticates with the
						// SysConfig network credentials, not with _presortPassword.
						result += RunRemoteG1Job();
					}

					// Read the presorted file and append it to the presortData
					if (result.IsSuccess) {
						// The same refill as the local branch, except that both result files are
						// read over the UNC path under impersonation.
						presortData.Tables[0].Clear();
						result += ReadRemoteOutputFile(ref presortData);
						result += ReadRemoteOutputExceptionFile(ref presortData);
					}
					ServerApplication.LogEntry("Group1USComponent:MailPresort()", ResultSeverity.LoggingDebug, 0, "Finished Remote Presort Process");
				}
			}
			catch (Exception e) {
				// Any exception not handled inside a step, including one thrown by Decrypt or by a
				// missing Tables[0], ends the run here with FAILEDPresort. Steps not yet reached
				// are skipped.
				result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in MailPresort(). " + e.Message, e);
			}

			return result;
		}

		//
		// WriteInputFile
		// Writes the information to a CSV file to be converted
		//
		private Result WriteInputFile(DataSet inputData) {
			// Writes one CSV line per row of Tables[0], with 14 fields in a fixed order, each
			// wrapped in double quotes and joined by commas. A row missing any named column
			// throws, which is reported as FAILEDPresort, and the lines written before it stay in
			// the file.
			Result result = Result.Success;
			string path = NullDefault.StringDefault;

			// The local path joins the application path and the configured relative path without
			// inserting a separator.
			path = ServerApplication.Path + _inputFilePath;

			// This StreamWriter constructor overwrites any existing file. In MailPresort,
			// DeleteLocalFiles has already removed it before this point.
			StreamWriter sw = new StreamWriter(path);
			
			ServerApplication.LogEntry("Group1USComponent:WriteInputFile()", ResultSeverity.LoggingDebug, 0, "Started Creation/Writing of the Local Files");

			try {
				foreach (DataRow dr in inputData.Tables[0].Rows) {
					// Each double quote in the text fields is doubled so that a quote-aware reader
					// sees a literal quote. The four key fields, DeliveryOption and
					// SendCopiesQuantity are written as they are.
					string[] stringArray = { dr["RunKey"].ToString(),
											dr["EntityKey"].ToString(),
											dr["AccountKey"].ToString(),
											dr["ContactKey"].ToString(),
											dr["SendToLine1"].ToString().Replace("\"", "\"\""),
											dr["SendToLine2"].ToString().Replace("\"", "\"\""),
											dr["AddressLine1"].ToString().Replace("\"", "\"\""),
											dr["AddressLine2"].ToString().Replace("\"", "\"\""),
											dr["City"].ToString().Replace("\"", "\"\""),
											dr["State"].ToString().Replace("\"", "\"\""),
											dr["PostalCode"].ToString().Replace("\"", "\"\""),
											dr["EMail"].ToString().Replace("\"", "\"\""),
											dr["DeliveryOption"].ToString(),
											dr["SendCopiesQuantity"].ToString() };

					// For example, RunKey 7 and SendToLine1 Ann "Jo" Lee produce a line starting
					// "7", and containing the field "Ann ""Jo"" Lee". Every field is quoted,
					// including empty ones, which become "".
					sw.WriteLine("\"" + string.Join("\",\"", stringArray) + "\"");
				}
			}
			catch (Exception e) {
				result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in WriteInputFile(). " + e.Message, e);
			}
			finally {
				// Closing flushes the buffered lines to disk. It runs whether or not a row failed,
				// so the file always holds the rows written up to that point.
				sw.Close();
			}

			ServerApplication.LogEntry("Group1USComponent:WriteInputFile()", ResultSeverity.LoggingDebug, 0, "Finished Creation/Writing of the Local Files");

			return result;
		}

		//
		// WriteRemoteInputFile
		// Writes the information to a CSV file to be converted
		//
		private Result WriteRemoteInputFile(DataSet inputData) {
			// Same CSV layout and quoting as WriteInputFile, but the file is written to the share
			// on _host while impersonating the presort account.
			Result result = Result.Success;
			string path = NullDefault.StringDefault;

			// UNC path built from the host name and the configured path. For example, g1srv and
			// "\g1\in.csv" give "\\g1srv\g1\in.csv".
			path = "\\\\" + _host + _inputFilePath;

			IntPtr tokenHandle = new IntPtr(0);
			ServerApplication.LogEntry("Group1USComponent:WriteRemoteInputFile()", ResultSeverity.LoggingDebug, 0, "Started Creation/Writing of the Remote Files");
			// If logon fails, the method returns at once with a NULLComponent error, skipping the
			// finishing log entry. Nothing is impersonated in that case, so there is nothing to
			// undo.
			if (LogonUser(_presortUserName, _presortDomain, _presortPassword, LOGON_TYPE_INTERACTIVE, LOGON_TYPE_PROVIDER_DEFAULT, ref tokenHandle)) {
				// Impersonating the token makes the following share access run under the presort
				// account instead of the process identity.
				System.Security.Principal.WindowsIdentity newId = new System.Security.Principal.WindowsIdentity(tokenHandle);
				System.Security.Principal.WindowsImpersonationContext impersonatedUser = newId.Impersonate();

				StreamWriter sw = null;
				try {
					// The writer is opened inside the try, so a file that cannot be opened still
					// reaches the finally that undoes impersonation and closes the token.
					sw = new StreamWriter(path);
					foreach (DataRow dr in inputData.Tables[0].Rows) {
						string[] stringArray = { dr["RunKey"].ToString(),
											dr["EntityKey"].ToString(),
											dr["AccountKey"].ToString(),
											dr["ContactKey"].ToString(),
											dr["SendToLine1"].ToString().Replace("\"", "\"\""),
											dr["SendToLine2"].ToString().Replace("\"", "\"\""),
											dr["AddressLine1"].ToString().Replace("\"", "\"\""),
											dr["AddressLine2"].ToString().Replace("\"", "\"\""),
											dr["City"].ToString().Replace("\"", "\"\""),
											dr["State"].ToString().Replace("\"", "\"\""),
											dr["PostalCode"].ToString().Replace("\"", "\"\""),
											dr["EMail"].ToString().Replace("\"", "\"\""),
											dr["DeliveryOption"].ToString(),
											dr["SendCopiesQuantity"].ToString() };

						// Uses the same quoting rule as WriteInputFile, so ReadRemoteOutputFile's
						// parser can undo it on results that keep it.
						sw.WriteLine("\"" + string.Join("\",\"", stringArray) + "\"");
					}
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in WriteRemoteInputFile(). " + e.Message, e);
				}
				finally {
					if (sw != null) {
						sw.Close();
					}
					// Restores the thread's own identity before the token is released. This runs
					// on success and on failure, so later work on this thread does not run as the
					// presort account.
					impersonatedUser.Undo();
					if (tokenHandle != IntPtr.Zero) {
						CloseHandle(tokenHandle);
					}
				}
			} else {
				return new Result(Group1ResultCodes.NULLComponent, ResultSeverity.LoggingError, "System failed to connect to Group1 Presort Server with provided credentials");
			}
			ServerApplication.LogEntry("Group1USComponent:WriteRemoteInputFile()", ResultSeverity.LoggingDebug, 0, "Finished Creation/Writing of the Remote Files");

			return result;
		}

		//
		// ReadOutputFile
		// Reads the entries into the output data set
		//
		private Result ReadOutputFile(ref DataSet outputData) {
			Result result = Result.Success;
			// Parses the local sorted file into new rows of Tables[0]. Each line must carry 15
			// fields, the last of which is the SortSequence.
			string path = ServerApplication.Path + _outputFilePath;

			ServerApplication.LogEntry("Group1USComponent:ReadOutputFile()", ResultSeverity.LoggingDebug, 0, "Started Reading/Importing Local Presorted Files");
			if (File.Exists(path)) {
				try {
					// TextFieldParser splits on commas. By default it strips enclosing quotes and
					// turns doubled quotes back into one, undoing the quoting that the write step
					// applied.
					using (TextFieldParser parser = new TextFieldParser(path)) {
						parser.TextFieldType = FieldType.Delimited;
						parser.Delimiters = new string[] { "," };

						while (!parser.EndOfData) {
							try {
								// A line the parser cannot split raises MalformedLineException,
								// which is caught per line so reading continues with the next
								// line. A line with fewer than 15 fields throws
								// IndexOutOfRangeException instead, which only the outer catch
								// takes, so reading stops there and the rows added so far remain.
								string[] fields = parser.ReadFields();

								DataRow currentRow = outputData.Tables[0].NewRow();

								// Keys, DeliveryOption and SortSequence pass through
								// Converter.CastToInt, while text fields and SendCopiesQuantity
								// are stored as read.
								currentRow["RunKey"] = Converter.CastToInt(fields[0]);
								currentRow["EntityKey"] = Converter.CastToInt(fields[1]);
								currentRow["AccountKey"] = Converter.CastToInt(fields[2]);
								currentRow["ContactKey"] = Converter.CastToInt(fields[3]);
								currentRow["SendToLine1"] = fields[4];
								currentRow["SendToLine2"] = fields[5];
								currentRow["AddressLine1"] = fields[6];
								currentRow["AddressLine2"] = fields[7];
								currentRow["City"] = fields[8];
								currentRow["State"] = fields[9];
								currentRow["PostalCode"] = fields[10];
								currentRow["EMail"] = fields[11];
								currentRow["DeliveryOption"] = Converter.CastToInt(fields[12]);
								currentRow["SendCopiesQuantity"] = fields[13];
								currentRow["SortSequence"] = Converter.CastToInt(fields[14]);

								outputData.Tables[0].Rows.Add(currentRow);
							}
							catch (MalformedLineException e) {
								result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "Line " + e.Message +
													 " is invalid and will be skipped in ReadOutputFile(). ", e);
							}
						}
					}
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ReadOutputFile(). " + e.Message, e);
				}
			} else {
				// A missing file replaces the result with Result.NoDataFound rather than adding to
				// it. MailPresort still goes on to read the exception file.
				result = Result.NoDataFound;
			}

			ServerApplication.LogEntry("Group1USComponent:ReadOutputFile()", ResultSeverity.LoggingDebug, 0, "Finished Reading/Importing Local Presorted Files");

			return result;
		}

		//
		// ReadRemoteOutputFile
		// Reads the entries into the output data set
		//
		private Result ReadRemoteOutputFile(ref DataSet outputData) {
			// Parses the sorted file from the share on _host into Tables[0], using the same
			// 15-field layout and per-line error handling as ReadOutputFile, while impersonating
			// the presort account.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ReadRemoteOutputFile()", ResultSeverity.LoggingDebug, 0, "Started Reading/Importing Remote Presorted Files");

			string path = NullDefault.StringDefault;

			// The same UNC construction as the remote write step, so both point at one share on
			// _host.
			path = "\\\\" + _host + _outputFilePath;

			IntPtr tokenHandle = new IntPtr(0);
			// A logon failure returns a NULLComponent error at once and skips the finishing log
			// entry.
			if (LogonUser(_presortUserName, _presortDomain, _presortPassword, LOGON_TYPE_INTERACTIVE, LOGON_TYPE_PROVIDER_DEFAULT, ref tokenHandle)) {
				System.Security.Principal.WindowsIdentity newId = new System.Security.Principal.WindowsIdentity(tokenHandle);
				System.Security.Principal.WindowsImpersonationContext impersonatedUser = newId.Impersonate();

				// When the file is missing, the finally below is never reached, so that branch
				// undoes impersonation and closes the token itself.
				if (File.Exists(path)) {
					try {
						// The using block closes the parser before the finally below ends
						// impersonation, so the file is released while still running as the
						// presort account.
						using (TextFieldParser parser = new TextFieldParser(path)) {
							parser.TextFieldType = FieldType.Delimited;
							parser.Delimiters = new string[] { "," };

							while (!parser.EndOfData) {
								try {
									string[] fields = parser.ReadFields();

									DataRow currentRow = outputData.Tables[0].NewRow();

									currentRow["RunKey"] = Converter.CastToInt(fields[0]);
									currentRow["EntityKey"] = Converter.CastToInt(fields[1]);
									currentRow["AccountKey"] = Converter.CastToInt(fields[2]);
									currentRow["ContactKey"] = Converter.CastToInt(fields[3]);
									currentRow["SendToLine1"] = fields[4];
									currentRow["SendToLine2"] = fields[5];
									currentRow["AddressLine1"] = fields[6];
									currentRow["AddressLine2"] = fields[7];
									currentRow["City"] = fields[8];
									currentRow["State"] = fields[9];
									currentRow["PostalCode"] = fields[10];
									currentRow["EMail"] = fields[11];
									currentRow["DeliveryOption"] = Converter.CastToInt(fields[12]);
									currentRow["SendCopiesQuantity"] = fields[13];
									currentRow["SortSequence"] = Converter.CastToInt(fields[14]);

									outputData.Tables[0].Rows.Add(currentRow);
								}
								catch (MalformedLineException e) {
									result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "Line " + e.Message +
														 " is invalid and will be skipped in ReadRemoteOutputFile(). ", e);
								}
							}
						}
					}
					catch (Exception e) {
						// An unexpected error stops reading. Rows already added stay in the table,
						// and the finally still undoes impersonation.
						result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ReadRemoteOutputFile(). " + e.Message, e);
					}
					finally {
						impersonatedUser.Undo();
						if (tokenHandle != IntPtr.Zero) {
							CloseHandle(tokenHandle);
						}
					}
				} else {
					// Replaces the result with NoDataFound and cleans up impersonation inline,
					// because this branch has no try block.
					result = Result.NoDataFound;
					impersonatedUser.Undo();
					if (tokenHandle != IntPtr.Zero) {
						CloseHandle(tokenHandle);
					}
				}
			} else {
				return new Result(Group1ResultCodes.NULLComponent, ResultSeverity.LoggingError, "System failed to connect to Group1 Presort Server with provided credentials");
			}

			ServerApplication.LogEntry("Group1USComponent:ReadRemoteOutputFile()", ResultSeverity.LoggingDebug, 0, "Finished Reading/Importing Remote Presorted Files");

			return result;
		}

		//
		// ReadOutputExceptionFile
		// Reads the entries into the output exception data set
		//
		private Result ReadOutputExceptionFile(ref DataSet outputExceptionData) {
			// Reads the local exception file into Tables[0]. These lines carry only 14 fields, so
			// no SortSequence is read and those rows keep that column's default.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ReadOutputExceptionFile()", ResultSeverity.LoggingDebug, 0, "Started Reading/Importing Local Exception Files");

			string path = ServerApplication.Path + _outputExceptionFilePath;
			// A missing exception file gives NoDataFound, which MailPresort adds after the
			// sorted-file result.
			if (File.Exists(path)) {
				try {
					using (TextFieldParser parser = new TextFieldParser(path)) {
						parser.TextFieldType = FieldType.Delimited;
						parser.Delimiters = new string[] { "," };

						while (!parser.EndOfData) {
							try {
								string[] fields = parser.ReadFields();

								DataRow currentRow = outputExceptionData.Tables[0].NewRow();

								// The same field mapping as the sorted file, minus field 14. A
								// line with fewer than 14 fields stops reading through the outer
								// catch.
								currentRow["RunKey"] = Converter.CastToInt(fields[0]);
								currentRow["EntityKey"] = Converter.CastToInt(fields[1]);
								currentRow["AccountKey"] = Converter.CastToInt(fields[2]);
								currentRow["ContactKey"] = Converter.CastToInt(fields[3]);
								currentRow["SendToLine1"] = fields[4];
								currentRow["SendToLine2"] = fields[5];
								currentRow["AddressLine1"] = fields[6];
								currentRow["AddressLine2"] = fields[7];
								currentRow["City"] = fields[8];
								currentRow["State"] = fields[9];
								currentRow["PostalCode"] = fields[10];
								currentRow["EMail"] = fields[11];
								currentRow["DeliveryOption"] = Converter.CastToInt(fields[12]);
								currentRow["SendCopiesQuantity"] = fields[13];

								outputExceptionData.Tables[0].Rows.Add(currentRow);
							}
							catch (MalformedLineException e) {
								result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "Line " + e.Message +
													 " is invalid and will be skipped in ReadOutputExceptionFile(). ", e);
							}
						}
					}
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ReadOutputExceptionFile(). " + e.Message, e);
				}
			} else {
				result = Result.NoDataFound;
			}

			ServerApplication.LogEntry("Group1USComponent:ReadOutputExceptionFile()", ResultSeverity.LoggingDebug, 0, "Finished Reading/Importing Local Exception Files");

			return result;
		}

		//
		// ReadRemoteOutputExceptionFile
		// Reads the entries into the output data set
		//
		private Result ReadRemoteOutputExceptionFile(ref DataSet outputExceptionData) {
			// Remote counterpart of ReadOutputExceptionFile. It reads 14 fields per line from the
			// share on _host under impersonation, with cleanup handled the same way as in
			// ReadRemoteOutputFile.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ReadRemoteOutputExceptionFile()", ResultSeverity.LoggingDebug, 0, "Started Reading/Importing Remote Exception Files");

			string path = NullDefault.StringDefault;

			path = "\\\\" + _host + _outputExceptionFilePath;

			IntPtr tokenHandle = new IntPtr(0);
			if (LogonUser(_presortUserName, _presortDomain, _presortPassword, LOGON_TYPE_INTERACTIVE, LOGON_TYPE_PROVIDER_DEFAULT, ref tokenHandle)) {
				System.Security.Principal.WindowsIdentity newId = new System.Security.Principal.WindowsIdentity(tokenHandle);
				System.Security.Principal.WindowsImpersonationContext impersonatedUser = newId.Impersonate();

				// When the file is missing, the else branch below sets NoDataFound and does its
				// own Undo and CloseHandle, because the finally is only attached to the try in
				// this branch.
				if (File.Exists(path)) {
					try {
						using (TextFieldParser parser = new TextFieldParser(path)) {
							parser.TextFieldType = FieldType.Delimited;
							parser.Delimiters = new string[] { "," };

							while (!parser.EndOfData) {
								try {
									string[] fields = parser.ReadFields();

									DataRow currentRow = outputExceptionData.Tables[0].NewRow();

									currentRow["RunKey"] = Converter.CastToInt(fields[0]);
									currentRow["EntityKey"] = Converter.CastToInt(fields[1]);
									currentRow["AccountKey"] = Converter.CastToInt(fields[2]);
									currentRow["ContactKey"] = Converter.CastToInt(fields[3]);
									currentRow["SendToLine1"] = fields[4];
									currentRow["SendToLine2"] = fields[5];
									currentRow["AddressLine1"] = fields[6];
									currentRow["AddressLine2"] = fields[7];
									currentRow["City"] = fields[8];
									currentRow["State"] = fields[9];
									currentRow["PostalCode"] = fields[10];
									currentRow["EMail"] = fields[11];
									currentRow["DeliveryOption"] = Converter.CastToInt(fields[12]);
									currentRow["SendCopiesQuantity"] = fields[13];

									outputExceptionData.Tables[0].Rows.Add(currentRow);
								}
								catch (MalformedLineException e) {
									result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "Line " + e.Message +
														 " is invalid and will be skipped in ReadRemoteOutputExceptionFile(). ", e);
								}
							}
						}
					}
					catch (Exception e) {
						result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ReadRemoteOutputExceptionFile(). " + e.Message, e);
					}
					finally {
						impersonatedUser.Undo();
						if (tokenHandle != IntPtr.Zero) {
							CloseHandle(tokenHandle);
						}
					}
				} else {
					result = Result.NoDataFound;
					impersonatedUser.Undo();
					if (tokenHandle != IntPtr.Zero) {
						CloseHandle(tokenHandle);
					}
				}
			} else {
				return new Result(Group1ResultCodes.NULLComponent, ResultSeverity.LoggingError, "System failed to connect to Group1 Presort Server with provided credentials");
			}

			ServerApplication.LogEntry("Group1USComponent:ReadRemoteOutputExceptionFile()", ResultSeverity.LoggingDebug, 0, "Finished Reading/Importing Remote Exception Files");

			return result;
		}

		//
		// RunG1Job
		// Runs the batch file that calls the G1 job
		//
		private static Result RunG1Job() {
			// Runs the configured batch file directly with no arguments. InternalRunG1Job checks
			// it with File.Exists as given, so a relative _jobBatchFilePath resolves against the
			// current directory, not against ServerApplication.Path.
			return InternalRunG1Job(_jobBatchFilePath, string.Empty);
		}

		//
		// RunRemoteG1Job
		// Runs the batch file that calls the G1 job remotely
		//
		private static Result RunRemoteG1Job() {

			string userName = ServerApplication.SysConfig.NetworkAccessDomain + "\\" + ServerApplication.SysConfig.NetworkAccessUser;

			string userPassword = ServerApplication.SysConfig.NetworkAccessPassword;

			// find the psExec file and set path
			string strFilePath = Path.Combine(ServerApplication.Path, "bin\\PAExec.exe");

			string strCommandArgs = string.Format(@"\\{0} -h -u ""{1}"" -p ""{2}"" ""{3}""", _host, userName, userPassword, _jobBatchFilePath);
			if (ServerApplication.IsLogging(ResultSeverity.LoggingDebug)) {
				// The same argument string with the password replaced by asterisks. It is built
				// only when debug logging is on, so the real password is not written to the log.
				string strTempCommandArgs = string.Format(@"\\{0} -h -u ""{1}"" -p ""{2}"" ""{3}""", _host, userName, "**********", _jobBatchFilePath);
				ServerApplication.LogEntry("Group1USComponent:InternalRunG1Job()", ResultSeverity.LoggingDebug, 0, "Executing: " + strFilePath + " " + strTempCommandArgs);
			}

			return InternalRunG1Job(strFilePath, strCommandArgs);
		}

		//
		// InternalRunG1Job
		// Runs the batch file that calls the G1 job
		//
		private static Result InternalRunG1Job(string filePath, string commandArgs) {
			// Starts a process, logs its output line by line, waits for it to end and turns a
			// non-zero exit code into a warning result. The remote path reaches the job through
			// PAExec, while the local path runs the job file itself.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:InternalRunG1Job()", ResultSeverity.LoggingDebug, 0, "Started Execution of the Presort Process on " + _host);

			// When the file is missing, the method records FAILEDPresort without starting
			// anything.
			if (File.Exists(filePath)) {
				try {
					System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
					startInfo.FileName = filePath;
					startInfo.Arguments = commandArgs;
					// Redirecting output requires UseShellExecute to be false.
					startInfo.UseShellExecute = false;
					startInfo.RedirectStandardOutput = true;
					startInfo.RedirectStandardError = true;

					System.Diagnostics.Process presortProcess = new System.Diagnostics.Process();
					// Each stdout line is logged at debug level and each stderr line at error
					// level. The handlers run on thread-pool threads once the asynchronous reads
					// begin, and e.Data is null at end of stream, so a final entry with nothing
					// after the prefix is normal.
					presortProcess.OutputDataReceived += delegate(object sender, System.Diagnostics.DataReceivedEventArgs e) {
						ServerApplication.LogEntry("Group1USComponent:InternalRunG1Job()", ResultSeverity.LoggingDebug, 0, "Batch Output: " + e.Data);
					};
					presortProcess.ErrorDataReceived += delegate(object sender, System.Diagnostics.DataReceivedEventArgs e) {
						ServerApplication.LogEntry("Group1USComponent:InternalRunG1Job()", ResultSeverity.LoggingError, 0, "Batch Error: " + e.Data);
					};
					presortProcess.StartInfo = startInfo;
					presortProcess.Start();
					// The asynchronous reads must begin after Start. Draining both pipes this way
					// keeps the child from blocking on a full buffer while this thread waits.
					presortProcess.BeginOutputReadLine();
					presortProcess.BeginErrorReadLine();
					// The parameterless WaitForExit has no timeout and also waits for the
					// redirected streams to finish, so a job that never ends blocks this call
					// indefinitely.
					presortProcess.WaitForExit();

					// Only exit code 0 leaves result untouched. Any other code adds a warning that
					// refers to the logged output.
					if (presortProcess.ExitCode != 0) {
						result += new Result(Group1ResultCodes.NULLComponent, ResultSeverity.LoggingWarning, 
						                     "Failed to execute presort process on Group1 server.  Exit code is " + presortProcess.ExitCode + ".  See log for output."); 
					}
					presortProcess.Dispose();
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred in InternalRunG1Job()", e);
				}
			} else {
				result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "Unable to find the file '" + filePath + "' required to initiate the presort process");
			}

			ServerApplication.LogEntry("Group1USComponent:InternalRunG1Job()", ResultSeverity.LoggingDebug, 0, "Finished Execution of the Presort Process CASS Server");

			return result;
		}

		//
		// DeleteLocalFiles
		// Delete the file created for the file presort in InternalRunG1Job()
		//
		private Result DeleteLocalFiles() {
			// Removes the three local working files one at a time. An absent file is skipped, and
			// a failed delete is recorded while the remaining files are still attempted.
			Result result = Result.Success;
			string strLocalInputFilePath = NullDefault.StringDefault;
			string strLocalOutputFilePath = NullDefault.StringDefault;
			string strLocalOutputExceptionFilePath = NullDefault.StringDefault;

			ServerApplication.LogEntry("Group1USComponent:DeleteLocalFiles()", ResultSeverity.LoggingDebug, 0, "Started Deletion of the Local Files");

			// Uses the same path joins as the write and read steps, so the files deleted here are
			// exactly the ones those steps use.
			strLocalInputFilePath = ServerApplication.Path + _inputFilePath;
			if (File.Exists(strLocalInputFilePath)) {
				try {
					File.Delete(strLocalInputFilePath);
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete LocalInputFile in DeleteLocalFiles(). " + e.Message, e);
				}
			}

			strLocalOutputFilePath = ServerApplication.Path + _outputFilePath;
			if (File.Exists(strLocalOutputFilePath)) {
				try {
					File.Delete(strLocalOutputFilePath);
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete LocalOutputFile in DeleteLocalFiles(). " + e.Message, e);
				}
			}

			strLocalOutputExceptionFilePath = ServerApplication.Path + _outputExceptionFilePath;
			if (File.Exists(strLocalOutputExceptionFilePath)) {
				try {
					File.Delete(strLocalOutputExceptionFilePath);
				}
				catch (Exception e) {
					result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete LocalExceptionOutputFile in DeleteLocalFiles(). " + e.Message, e);
				}
			}

			ServerApplication.LogEntry("Group1USComponent:DeleteLocalFiles()", ResultSeverity.LoggingDebug, 0, "Finished Deletion of the Local Files");

			return result;
		}

		//
		// DeleteRemoteFiles
		// Delete the file created for the file presort remotely
		//
		private Result DeleteRemoteFiles() {
			// Removes the three working files from the share on _host under a single impersonation
			// session. If LogonUser fails, nothing is deleted and result stays as it was.
			// WriteRemoteInputFile then logs on again and reports the failure if it happens again.
			Result result = Result.Success;
			string strRemoteInputFilePath = NullDefault.StringDefault;
			string strRemoteOutputFilePath = NullDefault.StringDefault;
			string strRemoteOutputExceptionFilePath = NullDefault.StringDefault;

			ServerApplication.LogEntry("Group1USComponent:DeleteRemoteFiles()", ResultSeverity.LoggingDebug, 0, "Started Deletion of the Remote Files");

			IntPtr tokenHandle = new IntPtr(0);
			if (LogonUser(_presortUserName, _presortDomain, _presortPassword, LOGON_TYPE_INTERACTIVE, LOGON_TYPE_PROVIDER_DEFAULT, ref tokenHandle)) {
				System.Security.Principal.WindowsIdentity newId = new System.Security.Principal.WindowsIdentity(tokenHandle);
				System.Security.Principal.WindowsImpersonationContext impersonatedUser = newId.Impersonate();

				// Each file is checked and deleted independently, so a failure on one still lets
				// the others be removed.
				strRemoteInputFilePath = "\\\\" + _host + _inputFilePath;
				if (File.Exists(strRemoteInputFilePath)) {
					try {
						File.Delete(strRemoteInputFilePath);
					}
					catch (Exception e) {
						result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete RemoteInputFile in DeleteRemoteFiles(). " + e.Message, e);
					}
				}

				strRemoteOutputFilePath = "\\\\" + _host + _outputFilePath;
				if (File.Exists(strRemoteOutputFilePath)) {
					try {
						File.Delete(strRemoteOutputFilePath);
					}
					catch (Exception e) {
						result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete RemoteOutputFile in DeleteRemoteFiles(). " + e.Message, e);
					}
				}

				strRemoteOutputExceptionFilePath = "\\\\" + _host + _outputExceptionFilePath;
				if (File.Exists(strRemoteOutputExceptionFilePath)) {
					try {
						File.Delete(strRemoteOutputExceptionFilePath);
					}
					catch (Exception e) {
						result += new Result(Group1ResultCodes.FAILEDPresort, ResultSeverity.LoggingError, "UNHANDLED exception occurred when tried to delete RemoteExceptionOutputFile in DeleteRemoteFiles(). " + e.Message, e);
					}
				}
				
				// Impersonation ends only after all three files are handled. The delete errors are
				// caught inside each block, so execution always reaches this point.
				impersonatedUser.Undo();
				if (tokenHandle != IntPtr.Zero) {
					CloseHandle(tokenHandle);
				}
			}

			ServerApplication.LogEntry("Group1USComponent:DeleteRemoteFiles()", ResultSeverity.LoggingDebug, 0, "Finished Deletion of the Remote Files");

			return result;
		}

		//
		// Custom Method
		// GetAllPresortTemplates
		// Get the output layout of the current system
		//
		public Result GetAllPresortTemplates(out string[] templates) {
			// Always returns a single fixed template name with a Success result.
			Result result = Result.Success;
			templates = new string[1];
			templates[0] = "Generic Template";

			return result;
		}

		//
		// ValidateUSAddress
		// Validate the US address with the provided component
		//
		public Result ValidateUSAddress(IUSAddress addr) {
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSAddress()", ResultSeverity.LoggingDebug, 0, "Started Validation US Service Address Process");
			// These two properties are set on the address before any Group1 call is made.
			addr.AutoLoad = false;
			addr.AddressKey = 1;
			g1client.Server server = null;

			try {
				server = new g1client.Server();

				// Load to properties into server
				LoadConnectProperty(server);

				// Reads the street parts, and addr.Suffix must not be null because its Code is
				// read here.
				string _house = addr.StreetNumber;
				string _street = addr.StreetName;
				string _suffix = addr.Suffix.Code;

				string _status = String.Empty;
				string _statusCode = String.Empty;
				string _statusDescription = String.Empty;

				// Joins number, name and suffix with single spaces and trims the ends. For
				// example, 123, MAIN and ST give "123 MAIN ST", and an empty suffix gives "123
				// MAIN". The pre-direction goes separately into the LeadingDirectional column, and
				// the AddressLine2 column is left empty.
				string _address = (_house + " " + _street + " " + _suffix).Trim();

				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable container = message.GetDataTable();
				DataRow inputRow = container.NewRow();
				// Positions 0 and 2 to 5 follow the column order set up in CreateGroup1Message.
				inputRow[0] = _address;
				inputRow[2] = addr.City;
				inputRow[3] = addr.State;
				inputRow[4] = addr.ZIP;
				inputRow[5] = addr.PreDirection.Code;
				container.Rows.Add(inputRow);

				g1client.Message response = service1.Process(message);
				DataTable resultSet = response.GetDataTable();
				// The three status columns are read only when the response has them. Other columns
				// are read directly from Rows[0], so a response without rows or without one of
				// those columns throws and ends in GetGeneralException.
				foreach (DataColumn column in resultSet.Columns) {
					if (column.ColumnName == "Status") {
						_status = resultSet.Rows[0]["Status"].ToString();
					} else if (column.ColumnName == "Status.Code") {
						_statusCode = resultSet.Rows[0]["Status.Code"].ToString();
					} else if (column.ColumnName == "Status.Description") {
						_statusDescription = resultSet.Rows[0]["Status.Description"].ToString();
					}
				}

				_address = resultSet.Rows[0]["AddressLine1"].ToString();
				// The standardized line is split on single spaces, and its first token is the house
				// number. The street name and suffix come from the response's own columns, so a
				// pre-direction or a street name of several words stays whole. For example,
				// "123 N MARTIN LUTHER KING BLVD" gives "123", "MARTIN LUTHER KING", "BLVD".
				string[] _houseStreetSuffix = _address.Trim().Split(' ');
				string _city = resultSet.Rows[0]["City"].ToString();
				string _state = resultSet.Rows[0]["StateProvince"].ToString();
				string _postalCode = resultSet.Rows[0]["PostalCode"].ToString();
				string _preDirection = CASSHelper.GetStringValue(resultSet.Rows[0]["LeadingDirectional"].ToString());
				string _error = response.GetError();

				//Validation successful, proceed with update
				if (_error == null && _status == "") {
					addr.StreetNumber = _houseStreetSuffix[0];
					// StreetName and StreetSuffix are read only on this success path, so those
					// columns are needed only when validation passes.
					addr.StreetName = resultSet.Rows[0]["StreetName"].ToString();
					addr.Suffix.Code = resultSet.Rows[0]["StreetSuffix"].ToString();
					addr.City = _city;
					addr.State = _state;
					addr.ZIP = _postalCode;
					addr.PreDirection.Code = _preDirection;
					// this._error is cleared on success. On failure it holds the code and
					// description joined as "code: description", for example "E101: Not found".
					this._error = "";
				}
				//Validation error, update validation fields and raise an exception
				else {
					this._error = string.Format("{0}: {1}", _statusCode, _statusDescription);
					// The result is replaced, not added to, by whatever GetAddressException
					// returns.
					result = GetAddressException();
				}
			}
			catch (Exception e) {
				// Any exception, including missing response columns or a failed Connect, replaces
				// the result with GetGeneralException's result.
				result = GetGeneralException(e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSAddress()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Service Address Process");
			return result;
		}

		//
		// ValidateUSContact
		// Validate the US contact with the provided component
		//
		public Result ValidateUSContact(IContact contact) {
			// Sends the contact's main address lines and copies the standardized values back when
			// validation passes. Only the response columns that are present set their local, and
			// missing ones keep the initial values below, which are still written back on success.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContact()", ResultSeverity.LoggingDebug, 0, "Started Validation US Contact Address Process");
			g1client.Server server = null;

			string addr1 = NullDefault.StringDefault;
			string addr2 = NullDefault.StringDefault;
			string city = NullDefault.StringDefault;
			string state = NullDefault.StringDefault;
			string postal = NullDefault.StringDefault;
			string dp = NullDefault.StringDefault;
			string lot = NullDefault.StringDefault;
			string car = NullDefault.StringDefault;
			int cass = NullDefault.IntDefault;
			string status = NullDefault.StringDefault;
			string code = NullDefault.StringDefault;
			string desc = NullDefault.StringDefault;

			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable container = message.GetDataTable();
				DataRow inputRow = container.NewRow();
				inputRow[0] = contact.AddressLine1;
				inputRow[1] = contact.AddressLine2;
				inputRow[2] = contact.City;
				inputRow[3] = contact.State;
				inputRow[4] = contact.PostalCode;
				container.Rows.Add(inputRow);

				g1client.Message response = service1.Process(message);
				DataTable resultSet = response.GetDataTable();
				// Each response column is matched by name, so their order in the response does not
				// matter. Unmatched columns are ignored, and every value comes from Rows[0], so
				// the response needs at least one row.
				foreach (DataColumn column in resultSet.Columns) {
					{
						switch (column.ColumnName) {
							case "AddressLine1":
								addr1 = resultSet.Rows[0]["AddressLine1"].ToString();
								break;
							case "AddressLine2":
								addr2 = resultSet.Rows[0]["AddressLine2"].ToString();
								break;
							case "City":
								city = resultSet.Rows[0]["City"].ToString();
								break;
							case "StateProvince":
								state = resultSet.Rows[0]["StateProvince"].ToString();
								break;
							case "PostalCode":
								postal = resultSet.Rows[0]["PostalCode"].ToString();
								break;
							case "USCarrierRouteCode":
								car = resultSet.Rows[0]["USCarrierRouteCode"].ToString();
								break;
							case "PostalBarCode":
								// The bar code value is converted with Converter.CastToInt before
								// it is stored on the contact.
								cass = Converter.CastToInt(resultSet.Rows[0]["PostalBarCode"]);
								break;
							case "USLOTCode":
								lot = resultSet.Rows[0]["USLOTCode"].ToString();
								break;
							case "DPVFootnote":
								dp = resultSet.Rows[0]["DPVFootnote"].ToString();
								break;
							case "Status":
								status = resultSet.Rows[0]["Status"].ToString();
								break;
							case "Status.Code":
								code = resultSet.Rows[0]["Status.Code"].ToString();
								break;
							case "Status.Description":
								desc = resultSet.Rows[0]["Status.Description"].ToString();
								break;
						}
					}
				}

				string _error = response.GetError();
				//Validation successful, proceed with update
				if (_error == null && status == "") {
					contact.AddressLine1 = addr1;
					contact.AddressLine2 = addr2;
					contact.City = city;
					contact.State = state;
					contact.PostalCode = postal;
					contact.CarrierRoute = car;
					contact.LineOfTravel = lot;
					contact.DeliveryPoint = dp;
					contact.CassBarCode = cass;
					// The validation date and CASSVersion 1 are set only on success. The failure
					// branch leaves them alone and records status and description instead.
					contact.CassValidationDate = DateTime.Now;
					contact.CASSVersion = 1;
					this._error = "";
				}
				//Validation error, update validation fields and raise an exception
				else {
					this._error = string.Format("{0}: {1}", code, desc);
					contact.CassValidationStatus = status;
					// The description is capped at 50 characters. For example, a 63-character
					// "code: description" keeps characters 0 to 49.
					if (this._error.Length > 50) {
						contact.CassValidationDescription = this._error.Substring(0, 50);
					} else {
						contact.CassValidationDescription = this._error;
					}
					result = GetAddressException();
				}
			}
			catch (Exception e) {
				// Unlike ValidateUSAddress, an exception here adds a FAILEDRunTimeValidation
				// result and leaves the contact unchanged.
				result += new Result(Group1ResultCodes.FAILEDRunTimeValidation, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ValidateUSContact(). " + e.Message, e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContact()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Contact Address Process");
			return result;
		}

		//
		// ValidateUSContactSeasonal
		// Validate the US seasonal contact with the provided component
		//
		public Result ValidateUSContactSeasonal(IContact contact) {
			// Same flow as ValidateUSContact, but it reads and writes the contact's Seasonal
			// address properties and its seasonal validation fields.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonal()", ResultSeverity.LoggingDebug, 0, "Started Validation US Seasonal Contact Address Process");
			g1client.Server server = null;

			string addr1 = NullDefault.StringDefault;
			string addr2 = NullDefault.StringDefault;
			string city = NullDefault.StringDefault;
			string state = NullDefault.StringDefault;
			string postal = NullDefault.StringDefault;
			string dp = NullDefault.StringDefault;
			string lot = NullDefault.StringDefault;
			string car = NullDefault.StringDefault;
			int cass = NullDefault.IntDefault;
			string status = NullDefault.StringDefault;
			string code = NullDefault.StringDefault;
			string desc = NullDefault.StringDefault;

			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable container = message.GetDataTable();
				DataRow inputRow = container.NewRow();
				inputRow[0] = contact.SeasonalAddressLine1;
				inputRow[1] = contact.SeasonalAddressLine2;
				inputRow[2] = contact.SeasonalCity;
				inputRow[3] = contact.SeasonalState;
				inputRow[4] = contact.SeasonalPostalCode;
				container.Rows.Add(inputRow);

				g1client.Message response = service1.Process(message);
				DataTable resultSet = response.GetDataTable();
				foreach (DataColumn column in resultSet.Columns) {
					{
						switch (column.ColumnName) {
							case "AddressLine1":
								addr1 = resultSet.Rows[0]["AddressLine1"].ToString();
								break;
							case "AddressLine2":
								addr2 = resultSet.Rows[0]["AddressLine2"].ToString();
								break;
							case "City":
								city = resultSet.Rows[0]["City"].ToString();
								break;
							case "StateProvince":
								state = resultSet.Rows[0]["StateProvince"].ToString();
								break;
							case "PostalCode":
								postal = resultSet.Rows[0]["PostalCode"].ToString();
								break;
							case "USCarrierRouteCode":
								car = resultSet.Rows[0]["USCarrierRouteCode"].ToString();
								break;
							case "PostalBarCode":
								cass = Converter.CastToInt(resultSet.Rows[0]["PostalBarCode"]);
								break;
							case "USLOTCode":
								lot = resultSet.Rows[0]["USLOTCode"].ToString();
								break;
							case "DPVFootnote":
								dp = resultSet.Rows[0]["DPVFootnote"].ToString();
								break;
							case "Status":
								status = resultSet.Rows[0]["Status"].ToString();
								break;
							case "Status.Code":
								code = resultSet.Rows[0]["Status.Code"].ToString();
								break;
							case "Status.Description":
								desc = resultSet.Rows[0]["Status.Description"].ToString();
								break;
						}
					}
				}

				string _error = response.GetError();
				//Validation successful, proceed with update
				if (_error == null && status == "") {
					// Only the Seasonal fields are overwritten, and the contact's main address is
					// left as it was.
					contact.SeasonalAddressLine1 = addr1;
					contact.SeasonalAddressLine2 = addr2;
					contact.SeasonalCity = city;
					contact.SeasonalState = state;
					contact.SeasonalPostalCode = postal;
					contact.SeasonalCarrierRoute = car;
					contact.SeasonalLineOfTravel = lot;
					contact.SeasonalDeliveryPoint = dp;
					contact.SeasCassBarCode = cass;
					contact.SeasCassValidationDate = DateTime.Now;
					contact.SeasonalCASSVersion = 1;
					this._error = "";
				}
				//Validation error, update validation fields and raise an exception
				else {
					this._error = string.Format("{0}: {1}", code, desc);
					contact.SeasonalCassValidationStatus = status;
					// The same 50-character cap as the main-address description.
					if (this._error.Length > 50) {
						contact.SeasonalCassValidationDescription = this._error.Substring(0, 50);
					} else {
						contact.SeasonalCassValidationDescription = this._error;
					}
					result = GetAddressException();
				}
			}
			catch (Exception e) {
				result += new Result(Group1ResultCodes.FAILEDRunTimeValidation, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ValidateUSContactSeasonal(). " + e.Message, e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonal()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Seasonal Contact Address Process");
			return result;
		}

		//
		// ValidateUSComponent
		// Validate the US component with the provided component
		//
		public Result ValidateUSComponent(IComponent component, bool validateCarrierRoute, params string[] args) {
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSComponent()", ResultSeverity.LoggingDebug, 0, "Started Validation US Contact Address Process based on provided component object");
			g1client.Server server = null;

			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable container = message.GetDataTable();
				DataRow inputRow = container.NewRow();
				// Each named property must hold a string or null for the cast to succeed. Fewer
				// than five args throws IndexOutOfRangeException, which the catch turns into
				// GetGeneralException.
				inputRow[0] = (string)component.GetProperty(args[0]);
				inputRow[1] = (string)component.GetProperty(args[1]);
				inputRow[2] = (string)component.GetProperty(args[2]);
				inputRow[3] = (string)component.GetProperty(args[3]);
				inputRow[4] = (string)component.GetProperty(args[4]);
				container.Rows.Add(inputRow);

				g1client.Message response = service1.Process(message);
				DataTable resultSet = response.GetDataTable();
				// Every response column is read directly from Rows[0], so any absent column throws
				// before the component is touched.
				string _status = resultSet.Rows[0]["Status"].ToString();
				string _statusCode = resultSet.Rows[0]["Status.Code"].ToString();
				string _statusDesc = resultSet.Rows[0]["Status.Description"].ToString();
				string _address1 = resultSet.Rows[0]["AddressLine1"].ToString();
				string _address2 = resultSet.Rows[0]["AddressLine2"].ToString();
				string _city = resultSet.Rows[0]["City"].ToString();
				string _state = resultSet.Rows[0]["StateProvince"].ToString();
				string _postal = resultSet.Rows[0]["PostalCode"].ToString();
				string _car = resultSet.Rows[0]["USCarrierRouteCode"].ToString();
				string _lot = resultSet.Rows[0]["USLOTCode"].ToString();
				string _dp = resultSet.Rows[0]["DPVFootnote"].ToString();
				int _cass = Converter.CastToInt(resultSet.Rows[0]["PostalBarCode"]);

				string _error = response.GetError();
				//Validation successful, proceed with update
				if (_error == null && _status == "") {
					component.SetProperty(args[0], _address1);
					component.SetProperty(args[1], _address2);
					component.SetProperty(args[2], _city);
					component.SetProperty(args[3], _state);
					component.SetProperty(args[4], _postal);
					// These four positions are read only when validateCarrierRoute is true, and
					// then args must have at least nine entries.
					if (validateCarrierRoute) {
						// An empty or null name skips that property. The last name receives the
						// constant 1 rather than a response value.
						if (args[5] != null  && args[5] != "") {
							component.SetProperty(args[5], _car);
						}
						if (args[6] != null && args[6] != "") {
							component.SetProperty(args[6], _lot);
						}
						if (args[7] != null && args[7] != "") {
							component.SetProperty(args[7], _dp);
						}
						if (args[8] != null && args[8] != "") {
							component.SetProperty(args[8], 1);
						}
					}
					this._error = "";
				}
				//Validation error, update validation fields and raise an exception
				else {
					this._error = string.Format("{0}: {1}", _statusCode, _statusDesc);
					result = GetAddressException();
				}
			}
			catch (Exception e) {
				result = GetGeneralException(e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSComponent()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Contact Address Process based on provided component object");
			return result;
		}

		//
		// ValidateUSContactCollection
		// Validate the US contact collection with the provided contact collection, determine what to send
		// out based on provided generic type
		//
		public Result ValidateUSContactCollection(IContactCollection contactCollection, string type) {
			// Case-sensitive dispatch. "Seasonal" goes to the seasonal validator, and "Contact",
			// any other text or null goes to the main-address validator.
			if (type == "Contact") {
				return ValidateUSContactCollection(contactCollection);
			}

			if (type == "Seasonal") {
				return ValidateUSContactSeasonalCollection(contactCollection);
			}

			return ValidateUSContactCollection(contactCollection);
		}

		//
		// ValidateUSContactCollection
		// Validate the US contact collection with the provided lookup data set, determine what to send
		// out based on provided generic type
		//
		public Result ValidateUSContactCollection(DataSet lookupData, string type) {
			// The same dispatch rule as the collection overload, applied to a lookup DataSet.
			if (type == "Contact") {
				return ValidateUSContactCollection(lookupData);
			}

			if (type == "Seasonal") {
				return ValidateUSContactSeasonalCollection(lookupData);
			}

			return ValidateUSContactCollection(lookupData);
		}

		//
		// ValidateUSContactCollection
		// Validate the US contact collection with the provided contact collection
		//
		public Result ValidateUSContactCollection(IContactCollection contactCollection) {
			// Sends the whole collection in one message, without splitting it by
			// _recordBlockCount, and writes the standardized values back into each contact.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactCollection()", ResultSeverity.LoggingDebug, 0, "Started Validation US Contact Addresses Process");
			g1client.Server server = null;

			_contactsValidated = 0;
			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable inputDataTable = message.GetDataTable();
				int _indexStart = 0;
				// Covers every item from 0 to Count, so the message size grows with the
				// collection.
				int _indexEnd = contactCollection.Count;

				PopulateContactInputDataTable(_indexStart, _indexEnd, contactCollection, ref inputDataTable);

				g1client.Message response = service1.Process(message);

				if (response != null) {
					// Response row i updates collection item i, so the response must keep the
					// input order and must not have more rows than the collection.
					UpdateContactAddresses(response, contactCollection);
				}
			}
			catch (Exception e) {
				// An exception during a write-back leaves the contacts handled before it updated.
				result = GetGeneralException(e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactCollection()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Contact Addresses Process");
			return result;
		}

		//
		// ValidateUSContactSeasonalCollection
		// Validate the US seasonal contact collection with the provided contact collection
		//
		public Result ValidateUSContactSeasonalCollection(IContactCollection contactCollection) {
			// Seasonal counterpart of the collection validator above. It resets
			// _seasonalsValidated and maps response rows to items by position.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonalCollection()", ResultSeverity.LoggingDebug, 0, "Started Validation US Seasonal Contact Addresses Process");
			g1client.Server server = null;

			_seasonalsValidated = 0;
			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable inputDataTable = message.GetDataTable();
				int _indexStart = 0;
				int _indexEnd = contactCollection.Count;
				// Fills the message from the Seasonal address properties of every item.
				PopulateSeasonalInputDataTable(_indexStart, _indexEnd, contactCollection, ref inputDataTable);

				g1client.Message response = service1.Process(message);
				if (response != null) {
					UpdateSeasonalAddresses(response, contactCollection);
				}
			}
			catch (Exception e) {
				result = GetGeneralException(e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonalCollection()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Seasonal Contact Addresses Process");
			return result;
		}

		//
		// ValidateUSContactSeasonalCollection
		// Validate the US seasonal contact collection with the provided lookup data set
		//
		public Result ValidateUSContactSeasonalCollection(DataSet lookupData) {
			// Validates the seasonal addresses in the lookup rows in a single message covering
			// every row, unlike the main-address DataSet validator, which sends batches.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonalCollection()", ResultSeverity.LoggingDebug, 0, "Started Validation US Seasonal Contact Addresses Process");
			g1client.Server server = null;

			_seasonalsValidated = 0;
			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable inputDataTable = message.GetDataTable();
				int _indexStart = 0;
				int _indexEnd = lookupData.Tables[0].Rows.Count;
				PopulateSeasonalContactInputDataTable(_indexStart, _indexEnd, lookupData, CassRunType.ValidateUSCollection, ref inputDataTable);

				// Logs a single batch that runs from 0 to the row count.
				ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonalCollection()", ResultSeverity.LoggingDebug, 0, string.Format("Validating batch {0} to {1} out of {2}", _indexStart, _indexEnd, _indexEnd));
				g1client.Message response = service1.Process(message);

				if (response != null) {
					// UpdateSeasonalAddresses returns a Result, so a write-back failure is added
					// to this method's result.
					result += UpdateSeasonalAddresses(response, lookupData, _indexStart, CassRunType.ValidateUSCollection);
				}
			}
			catch (Exception e) {
				result += new Result(Group1ResultCodes.FAILEDBatchValidation, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ValidateUSContactSeasonalCollection(). " + e.Message, e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactSeasonalCollection()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Seasonal Contact Addresses Process");
			return result;
		}

		//
		// ValidateUSContactCollection
		// Validate the US contact collection with the provided lookup data set
		//
		public Result ValidateUSContactCollection(DataSet lookupData) {
			// Validates the main addresses of the lookup rows in batches of _recordBlockCount
			// rows, reusing one connection and one message for every batch.
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactCollection()", ResultSeverity.LoggingDebug, 0, "Started Validation US Contact Addresses Process");
			g1client.Server server = null;

			_contactsValidated = 0;
			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable inputDataTable = message.GetDataTable();
				int _indexStart = 0;
				int _indexEnd = lookupData.Tables[0].Rows.Count;

				// With 250 rows and a block of 100, the batches cover 0 to 100, 100 to 200 and 200
				// to 250. The populate step clamps the last batch, while the log line still shows
				// 300.
				while (_indexStart < lookupData.Tables[0].Rows.Count) {
					// The populate step clears the reused input table first, so each Process call
					// sends only the current batch.
					PopulateContactInputDataTable(_indexStart, _indexStart + _recordBlockCount, lookupData, CassRunType.ValidateUSCollection, ref inputDataTable);

					ServerApplication.LogEntry("Group1USComponent:ValidateUSContactCollection()", ResultSeverity.LoggingDebug, 0, string.Format("Validating batch {0} to {1} out of {2}", _indexStart, _indexStart + _recordBlockCount, _indexEnd));
					g1client.Message response = service1.Process(message);

					if (response != null) {
						// indexStart lets response row i map to lookup row indexStart + i.
						result += UpdateContactAddresses(response, lookupData, _indexStart, CassRunType.ValidateUSCollection);
					}

					_indexStart += _recordBlockCount;
				}
			}
			catch (Exception e) {
				// An exception stops the remaining batches, and rows updated in earlier batches
				// keep their changes.
				result += new Result(Group1ResultCodes.FAILEDBatchValidation, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ValidateUSContactCollection(). " + e.Message, e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSContactCollection()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Contact Addresses Process");
			return result;
		}

		//
		// ValidateUSAddressCollection
		// Validate the US service collection with the provided lookup data set
		//
		public Result ValidateUSAddressCollection(DataSet lookupData) {
			Result result = Result.Success;

			ServerApplication.LogEntry("Group1USComponent:ValidateUSAddressCollection()", ResultSeverity.LoggingDebug, 0, "Started Validation US Service Addresses Process");
			g1client.Server server = null;

			_addressesValidated = 0;
			try {
				server = new g1client.Server();
				// Load to properties into server
				LoadConnectProperty(server);
				server.Connect();
				g1client.Service service1 = server.GetService("ValidateAddress");
				g1client.Message message = CreateGroup1Message();
				DataTable inputDataTable = message.GetDataTable();
				int _indexStart = 0;
				int _indexEnd = lookupData.Tables[0].Rows.Count;

				while (_indexStart < _indexEnd) {
					PopulateAddressInputDataTable(_indexStart, _indexStart + _recordBlockCount, lookupData, ref inputDataTable);

					ServerApplication.LogEntry("Group1USComponent:ValidateUSAddressCollection()", ResultSeverity.LoggingDebug, 0, string.Format("Validating batch {0} to {1} out of {2}", _indexStart, _indexStart + _recordBlockCount, _indexEnd));
					g1client.Message response = service1.Process(message);

					if (response != null) {
						// UpdateAddresses returns nothing, because per-row failures are recorded
						// in the rows themselves rather than in result.
						UpdateAddresses(response, lookupData, _indexStart);
					}

					_indexStart += _recordBlockCount;
				}
			}
			catch (Exception e) {
				result += new Result(Group1ResultCodes.FAILEDBatchValidation, ResultSeverity.LoggingError, "UNHANDLED exception occurred in ValidateUSAddressCollection(). " + e.Message, e);
			}
			finally {
				// Be explicit with the actor disconnecting from Group1 
				// The .net framework sometimes fail call the garbage collector
				// use the block below to gurantee the disconnection from Group1. 
				if (server != null) {
					server.Disconnect();
				}
			}

			ServerApplication.LogEntry("Group1USComponent:ValidateUSAddressCollection()", ResultSeverity.LoggingDebug, 0, "Finished Validation US Service Addresses Process");
			return result;
		}

		//
		// PopulateContactInputDataTable
		// Populate the input data table with contact data
		//
		private int PopulateContactInputDataTable(int indexStart, int indexEnd, DataSet lookupData, CassRunType cassRunType, ref DataTable dataTable) {
			// Clears the table, clamps the end to the row count and copies the address columns of
			// rows indexStart up to indexEnd. Only the ValidateUSCollection run type adds rows,
			// and any other type leaves the table empty.
			dataTable.Clear();
			if (indexEnd > lookupData.Tables[0].Rows.Count) {
				indexEnd = lookupData.Tables[0].Rows.Count;
			}

			switch (cassRunType) {
				case CassRunType.ValidateUSCollection:
					for (int i = indexStart; i < indexEnd; i++) {
						DataRow dataRow = lookupData.Tables[0].Rows[i];
						DataRow inputRow = dataTable.NewRow();
						inputRow[0] = CASSHelper.GetStringValue(dataRow["ADDR1"]);
						inputRow[1] = CASSHelper.GetStringValue(dataRow["ADDR2"]);
						inputRow[2] = CASSHelper.GetStringValue(dataRow["CITY"]);
						inputRow[3] = CASSHelper.GetStringValue(dataRow["STATE"]);
						inputRow[4] = CASSHelper.GetStringValue(dataRow["ZIP"]);

						dataTable.Rows.Add(inputRow);
					}
					break;
			}
			// Returns the clamped batch size. For example, a start of 200 and an end of 300 over
			// 250 rows returns 50.
			return indexEnd - indexStart;
		}

		//
		// PopulateAddressInputDataTable
		// Populate the input data table with service data
		//
		private int PopulateAddressInputDataTable(int indexStart, int indexEnd, DataSet lookupData, ref DataTable dataTable) {
			// Fills the input table from service rows, composing AddressLine1 from the number,
			// directionals, name and suffix and putting STSUB in the AddressLine2 column.
			dataTable.Clear();

			if (indexEnd > lookupData.Tables[0].Rows.Count) {
				indexEnd = lookupData.Tables[0].Rows.Count;
			}

			for (int i = indexStart; i < indexEnd; i++) {
				DataRow dataRow = lookupData.Tables[0].Rows[i];
				DataRow inputRow = dataTable.NewRow();
				if (CASSHelper.GetStringValue(dataRow["PREDIR"]).Trim() != NullDefault.StringDefault && CASSHelper.GetStringValue(dataRow["POSTDIR"]).Trim() != NullDefault.StringDefault) {
					inputRow[0] = CASSHelper.GetStringValue(dataRow["STNO"]).Trim()
						          + " " + CASSHelper.GetStringValue(dataRow["PREDIR"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["STNAME"]).Trim()
						          + " " + CASSHelper.GetStringValue(dataRow["SUFFIX"]).Trim()
						          + " " + CASSHelper.GetStringValue(dataRow["POSTDIR"]).Trim();
				} else if (CASSHelper.GetStringValue(dataRow["PREDIR"]).Trim() != NullDefault.StringDefault) {
					inputRow[0] = CASSHelper.GetStringValue(dataRow["STNO"]).Trim()
						          + " " + CASSHelper.GetStringValue(dataRow["PREDIR"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["STNAME"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["SUFFIX"]).Trim();
				} else if (CASSHelper.GetStringValue(dataRow["POSTDIR"]).Trim() != NullDefault.StringDefault) {
					inputRow[0] = CASSHelper.GetStringValue(dataRow["STNO"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["STNAME"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["SUFFIX"]).Trim()
						          + " " + CASSHelper.GetStringValue(dataRow["POSTDIR"]).Trim();
				} else {
					// The suffix is always appended after a space, so an empty suffix leaves a
					// trailing space, as in "12 ELM ".
					inputRow[0] = CASSHelper.GetStringValue(dataRow["STNO"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["STNAME"]).Trim()
					              + " " + CASSHelper.GetStringValue(dataRow["SUFFIX"]).Trim();
				}
				inputRow[1] = CASSHelper.GetStringValue(dataRow["STSUB"]);
				inputRow[2] = CASSHelper.GetStringValue(dataRow["CITY"]);
				inputRow[3] = CASSHelper.GetStringValue(dataRow["STATE"]);
				inputRow[4] = CASSHelper.GetStringValue(dataRow["ZIP"]);

				dataTable.Rows.Add(inputRow);
			}
			return indexEnd - indexStart;
		}

		//
		// PopulateSeasonalContactInputDataTable
		// Populate the input data table with seasonal contact data
		//
		private int PopulateSeasonalContactInputDataTable(int indexStart, int indexEnd, DataSet lookupData, CassRunType cassRunType, ref DataTable dataTable) {
			// Unlike the main-address version, this does not clamp indexEnd, so the caller must
			// pass an end no larger than the row count. The caller here passes exactly Rows.Count.
			dataTable.Clear();

			switch (cassRunType) {
				case CassRunType.ValidateUSCollection:
					for (int i = indexStart; i < indexEnd; i++) {
						DataRow dataRow = lookupData.Tables[0].Rows[i];
						DataRow inputRow = dataTable.NewRow();
						inputRow[0] = CASSHelper.GetStringValue(dataRow["SEASADDR1"]);
						inputRow[1] = CASSHelper.GetStringValue(dataRow["SEASADDR2"]);
						inputRow[2] = CASSHelper.GetStringValue(dataRow["SEASCITY"]);
						inputRow[3] = CASSHelper.GetStringValue(dataRow["SEASSTATE"]);
						inputRow[4] = CASSHelper.GetStringValue(dataRow["SEASZIP"]);

						dataTable.Rows.Add(inputRow);
					}
					break;
			}
			// Returns indexEnd minus indexStart as given.
			return indexEnd - indexStart;
		}

		//
		// PopulateContactInputDataTable
		// Populate the input data table with community residents
		//
		private static void PopulateContactInputDataTable(int indexStart, int indexEnd, IContactCollection contactCollection, ref DataTable dataTable) {
			// Clamps the end to the collection size before clearing and filling, so a range past
			// the end simply stops at the last item.
			if (indexEnd > contactCollection.Count) {
				indexEnd = contactCollection.Count;
			}

			dataTable.Clear();

			for (int i = indexStart; i < indexEnd; i++) {
				// Each item must be an IContact, otherwise the cast throws.
				IContact dataRow = (IContact)contactCollection[i];
				DataRow inputRow = dataTable.NewRow();
				inputRow[0] = dataRow.AddressLine1;
				inputRow[1] = dataRow.AddressLine2;
				inputRow[2] = dataRow.City;
				inputRow[3] = dataRow.State;
				inputRow[4] = dataRow.PostalCode;

				dataTable.Rows.Add(inputRow);
			}
		}

		//
		// PopulateSeasonalInputDataTable
		// Populate the input data table with seasonal contacts
		//
		private static void PopulateSeasonalInputDataTable(int indexStart, int indexEnd, IContactCollection contactCollection, ref DataTable dataTable) {
			if (indexEnd > contactCollection.Count) {
				indexEnd = contactCollection.Count;
			}

			dataTable.Clear();

			for (int i = indexStart; i < indexEnd; i++) {
				// The same cast rule applies, and the Seasonal properties of each item are copied.
				IContact dataRow = (IContact)contactCollection[i];
				DataRow inputRow = dataTable.NewRow();
				inputRow[0] = dataRow.SeasonalAddressLine1;
				inputRow[1] = dataRow.SeasonalAddressLine2;
				inputRow[2] = dataRow.SeasonalCity;
				inputRow[3] = dataRow.SeasonalState;
				inputRow[4] = dataRow.SeasonalPostalCode;

				dataTable.Rows.Add(inputRow);
			}
		}

		//
		// UpdateContactAddresses
		// Populate the input community residents with data from the g1 response
		//
		private void UpdateContactAddresses(g1client.Message message, IContactCollection contactCollection) {
			// Copies the standardized fields of response row i onto collection item i. The address
			// fields and CASSVersion 1 are written for every row, including rows that came back
			// with a status.
			DataTable resultSet = message.GetDataTable();
			DataColumnCollection theCollection = resultSet.Columns;
			for (int i = 0; i < resultSet.Rows.Count; i++) {
				IContact dataRow = (IContact)contactCollection[i];
				dataRow.AddressLine1 = resultSet.Rows[i]["AddressLine1"].ToString();
				dataRow.City = resultSet.Rows[i]["City"].ToString();
				dataRow.State = resultSet.Rows[i]["StateProvince"].ToString();
				dataRow.PostalCode = resultSet.Rows[i]["PostalCode"].ToString();
				dataRow.CarrierRoute = resultSet.Rows[i]["USCarrierRouteCode"].ToString();
				dataRow.DeliveryPoint = resultSet.Rows[i]["DPVFootnote"].ToString();
				dataRow.LineOfTravel = resultSet.Rows[i]["USLOTCode"].ToString();
				dataRow.CASSVersion = 1;
				// Status, its code and AddressLine2 are copied only when the response has those
				// columns.
				if (theCollection.Contains("Status")) {
					dataRow.CassValidationStatus = resultSet.Rows[i]["Status"].ToString();
				}
				if (theCollection.Contains("Status.Code")) {
					// Stores "code: description", and when Status.Code is present the
					// Status.Description column is also read and must exist.
					dataRow.CassValidationDescription = string.Format("{0}: {1}", resultSet.Rows[i]["Status.Code"], resultSet.Rows[i]["Status.Description"]);
				}
				if (theCollection.Contains("AddressLine2")) {
					dataRow.AddressLine2 = resultSet.Rows[i]["AddressLine2"].ToString();
				}
				// Counts every response row, whether or not it carried a status.
				_contactsValidated++;
			}
		}

		//
		// UpdateContactAddresses
		// Populate the input lookup data table with community residents and data from the g1 response
		//
		private Result UpdateContactAddresses(g1client.Message message, DataSet lookupData, int indexStart, CassRunType cassRunType) {
			// Writes validation results into lookup rows starting at indexStart. A row with a
			// status is marked as failed, and any other row receives the standardized address.
			Result result = Result.Success;

			DataTable resultSet = message.GetDataTable();

			string contactKey = NullDefault.StringDefault;

			DataColumnCollection theCollection = resultSet.Columns;
			try {
				switch (cassRunType) {
					case CassRunType.ValidateUSCollection:
						for (int i = 0; i < resultSet.Rows.Count; i++) {
							DataRow dataRow = lookupData.Tables[0].Rows[indexStart + i];
							// The key is kept so that the catch message can name the row that
							// failed.
							contactKey = dataRow["CNTCTKEY"].ToString();
							// On failure CASSVER becomes 0 and the description holds only the
							// status code, and the address columns are left as they were.
							if (theCollection.Contains("Status") && resultSet.Rows[i]["Status"].ToString() != NullDefault.StringDefault) {
								dataRow["CASSVER"] = 0;
								dataRow["CASSVALIDATIONSTATUS"] = (string)resultSet.Rows[i]["Status"].ToString();
								dataRow["CASSVALIDATIONDESC"] = (string)resultSet.Rows[i]["Status.Code"].ToString();
								dataRow["CASSVALIDATIONDT"] = DateTime.Now;
							} else {
								// On success the address columns are replaced, LOT and CASSBARCODE
								// only when the response has those columns, the status fields are
								// cleared and the row is counted.
								dataRow["ADDR1"] = resultSet.Rows[i]["AddressLine1"].ToString();
								if (theCollection.Contains("AddressLine2")) {
									dataRow["ADDR2"] = resultSet.Rows[i]["AddressLine2"].ToString();
								}
								dataRow["CITY"] = resultSet.Rows[i]["City"].ToString();
								dataRow["STATE"] = resultSet.Rows[i]["StateProvince"].ToString();
								dataRow["ZIP"] = resultSet.Rows[i]["PostalCode"].ToString();
								dataRow["CARRT"] = resultSet.Rows[i]["USCarrierRouteCode"].ToString();
								dataRow["DPC"] = resultSet.Rows[i]["DPVFootnote"].ToString();
								if (theCollection.Contains("USLOTCode")) {
									dataRow["LOT"] = resultSet.Rows[i]["USLOTCode"].ToString();
								}
								if (theCollection.Contains("PostalBarCode")) {
									dataRow["CASSBARCODE"] = Converter.CastToInt(resultSet.Rows[i]["PostalBarCode"]);
								}
								dataRow["CASSVALIDATIONDT"] = DateTime.Now;
								dataRow["CASSVER"] = 1;
								dataRow["CASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
								dataRow["CASSVALIDATIONDESC"] = NullDefault.StringDefault;
								_contactsValidated++;
							}
						}
						break;
					case CassRunType.ValidateUSService:
						// This run type reads every response column directly and writes the
						// address and status fields for each row, counting all of them.
						for (int i = 0; i < resultSet.Rows.Count; i++) {
							DataRow dataRow = lookupData.Tables[0].Rows[indexStart + i];
							dataRow["ADDR1"] = resultSet.Rows[i]["AddressLine1"].ToString();
							if (theCollection.Contains("AddressLine2")) {
								dataRow["ADDR2"] = resultSet.Rows[i]["AddressLine2"].ToString();
							}
							dataRow["CITY"] = resultSet.Rows[i]["City"].ToString();
							dataRow["STATE"] = resultSet.Rows[i]["StateProvince"].ToString();
							dataRow["ZIP"] = resultSet.Rows[i]["PostalCode"].ToString();
							dataRow["CARRT"] = resultSet.Rows[i]["USCarrierRouteCode"].ToString();
							dataRow["DPC"] = resultSet.Rows[i]["DPVFootnote"].ToString();
							dataRow["LOT"] = resultSet.Rows[i]["USLOTCode"].ToString();
							dataRow["CASSBARCODE"] = Converter.CastToInt(resultSet.Rows[i]["PostalBarCode"]);
							dataRow["CASSVALIDATIONDT"] = DateTime.Now;
							dataRow["CASSVER"] = 1;
							dataRow["CASSVALIDATIONSTATUS"] = resultSet.Rows[i]["Status"].ToString();
							dataRow["CASSVALIDATIONDESC"] = string.Format("{0}: {1}", resultSet.Rows[i]["Status.Code"], resultSet.Rows[i]["Status.Description"]);
							_contactsValidated++;
						}
						break;
				}
			}
			catch (Exception e) {
				// An exception ends the whole batch. Earlier rows keep their updates, and the
				// result names the key of the row being processed.
				result += new Result(Group1ResultCodes.FAILEDBatchValidation, ResultSeverity.LoggingError, "Failed to assign cass related values to the contact - " + contactKey + " record in UpdateContactAddresses(). " + e.Message, e);
			}

			return result;
		}

		//
		// UpdateAddresses
		// Populate the input lookup data table with services and data from the g1 response
		//
		private void UpdateAddresses(g1client.Message message, DataSet lookupData, int indexStart) {
			// Writes parsed street parts into service rows starting at indexStart. A row with a
			// status is marked invalid, and a row without one gets its parts written and is marked
			// valid.
			DataTable resultSet = message.GetDataTable();

			DataColumnCollection theCollection = resultSet.Columns;

			for (int i = 0; i < resultSet.Rows.Count; i++) {
				DataRow dataRow = lookupData.Tables[0].Rows[indexStart + i];
				// On a status failure the row is marked "N" with only the status code as its
				// description, and its address columns are left untouched.
				if (theCollection.Contains("Status") && resultSet.Rows[i]["Status"].ToString() != NullDefault.StringDefault) {
					dataRow["CASSISVALID"] = "N";
					dataRow["CASSVALIDATIONSTATUS"] = (string)resultSet.Rows[i]["Status"].ToString();
					dataRow["CASSVALIDATIONDESC"] = (string)resultSet.Rows[i]["Status.Code"].ToString();
					dataRow["CASSVALIDATIONDT"] = DateTime.Now;
				} else {
					// Each row has its own try, so one row failing does not stop the rest of the
					// batch.
					try {
						if (theCollection.Contains("HouseNumber")) {
							dataRow["STNO"] = resultSet.Rows[i]["HouseNumber"].ToString();
						} else {
							// The columns belong to the whole response table, so a missing
							// HouseNumber or StreetName column fails every row of the batch in the
							// same way.
							throw new Exception("Invalid or Missing Street Number");
						}
						if (theCollection.Contains("LeadingDirectional")) {
							dataRow["PREDIR"] = resultSet.Rows[i]["LeadingDirectional"].ToString();
						}
						if (theCollection.Contains("StreetName")) {
							dataRow["STNAME"] = resultSet.Rows[i]["StreetName"].ToString();
						} else {
							throw new Exception("Invalid or Missing Street Name");
						}
						if (theCollection.Contains("StreetSuffix")) {
							dataRow["SUFFIX"] = resultSet.Rows[i]["StreetSuffix"].ToString();
						}
						if (theCollection.Contains("TrailingDirectional")) {
							dataRow["POSTDIR"] = resultSet.Rows[i]["TrailingDirectional"].ToString();
						}
						if (theCollection.Contains("ApartmentNumber")) {
							dataRow["STSUB"] = resultSet.Rows[i]["ApartmentNumber"].ToString();
						}
						dataRow["CITY"] = resultSet.Rows[i]["City"].ToString();
						dataRow["STATE"] = resultSet.Rows[i]["StateProvince"].ToString();
						dataRow["ZIP"] = resultSet.Rows[i]["PostalCode"].ToString();
						dataRow["CASSVALIDATIONDT"] = DateTime.Now;
						dataRow["CASSISVALID"] = "Y";
						dataRow["CASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
						dataRow["CASSVALIDATIONDESC"] = NullDefault.StringDefault;
						_addressesValidated++;
					}
					catch (Exception e) {
						// A failed row gets "N", status "F" and the exception message as its
						// description. Fields written before the exception keep their new values.
						dataRow["CASSISVALID"] = "N";
						dataRow["CASSVALIDATIONSTATUS"] = "F";
						dataRow["CASSVALIDATIONDESC"] = e.Message;
						dataRow["CASSVALIDATIONDT"] = DateTime.Now;
					}
				}
			}
		}

		/// <summary>
		/// Copies the five seasonal address fields of response row i onto item i. AddressLine2 is
		/// read directly here, and no status or version fields are set.
		/// </summary>
		private void UpdateSeasonalAddresses(g1client.Message message, IContactCollection contactCollection) {
			DataTable resultSet = message.GetDataTable();
			for (int i = 0; i < resultSet.Rows.Count; i++) {
				IContact dataRow = (IContact)contactCollection[i];
				dataRow.SeasonalAddressLine1 = resultSet.Rows[i]["AddressLine1"].ToString();
				dataRow.SeasonalAddressLine2 = resultSet.Rows[i]["AddressLine2"].ToString();
				dataRow.SeasonalCity = resultSet.Rows[i]["City"].ToString();
				dataRow.SeasonalState = resultSet.Rows[i]["StateProvince"].ToString();
				dataRow.SeasonalPostalCode = resultSet.Rows[i]["PostalCode"].ToString();
				// Counts every response row.
				_seasonalsValidated++;
			}
		}

		/// <summary>
		/// Seasonal counterpart of the DataSet UpdateContactAddresses. It uses the same status rule
		/// and the same error handling, writing to the SEAS-prefixed columns.
		/// </summary>
		private Result UpdateSeasonalAddresses(g1client.Message message, DataSet lookupData, int indexStart, CassRunType cassRunType) {
			Result result = Result.Success;

			DataTable resultSet = message.GetDataTable();

			string contactKey = NullDefault.StringDefault;

			DataColumnCollection theCollection = resultSet.Columns;
			try {
				switch (cassRunType) {
					case CassRunType.ValidateUSCollection:
						for (int i = 0; i < resultSet.Rows.Count; i++) {
							DataRow dataRow = lookupData.Tables[0].Rows[indexStart + i];
							contactKey = dataRow["CNTCTKEY"].ToString();
							// On failure SEASCASSVER becomes 0, and the seasonal address columns
							// stay as they were.
							if (theCollection.Contains("Status") && resultSet.Rows[i]["Status"].ToString() != NullDefault.StringDefault) {
								dataRow["SEASCASSVER"] = 0;
								dataRow["SEASCASSVALIDATIONSTATUS"] = (string)resultSet.Rows[i]["Status"].ToString();
								dataRow["SEASCASSVALIDATIONDESC"] = (string)resultSet.Rows[i]["Status.Code"].ToString();
								dataRow["SEASCASSVALIDATIONDT"] = DateTime.Now;
							} else {
								dataRow["SEASADDR1"] = resultSet.Rows[i]["AddressLine1"].ToString();
								if (theCollection.Contains("AddressLine2")) {
									dataRow["SEASADDR2"] = resultSet.Rows[i]["AddressLine2"].ToString();
								}
								dataRow["SEASCITY"] = resultSet.Rows[i]["City"].ToString();
								dataRow["SEASSTATE"] = resultSet.Rows[i]["StateProvince"].ToString();
								dataRow["SEASZIP"] = resultSet.Rows[i]["PostalCode"].ToString();
								dataRow["SEASCARRT"] = resultSet.Rows[i]["USCarrierRouteCode"].ToString();
								dataRow["SEASDPC"] = resultSet.Rows[i]["DPVFootnote"].ToString();
								if (theCollection.Contains("USLOTCode")) {
									dataRow["SEASLOT"] = resultSet.Rows[i]["USLOTCode"].ToString();
								}
								if (theCollection.Contains("PostalBarCode")) {
									dataRow["SEASCASSBARCODE"] = Converter.CastToInt(resultSet.Rows[i]["PostalBarCode"]);
								}
								dataRow["SEASCASSVALIDATIONDT"] = DateTime.Now;
								dataRow["SEASCASSVER"] = 1;
								dataRow["SEASCASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
								dataRow["SEASCASSVALIDATIONDESC"] = NullDefault.StringDefault;
								_seasonalsValidated++;
							}
						}
						break;
					case CassRunType.ValidateUSService:
						for (int i = 0; i < resultSet.Rows.Count; i++) {
							DataRow dataRow = lookupData.Tables[0].Rows[indexStart + i];
							dataRow["SEASADDR1"] = resultSet.Rows[i]["AddressLine1"].ToString();
							if (theCollection.Contains("AddressLine2")) {
								dataRow["SEASADDR2"] = resultSet.Rows[i]["AddressLine2"].ToString();
							}
							dataRow["SEASCITY"] = resultSet.Rows[i]["City"].ToString();
							dataRow["SEASSTATE"] = resultSet.Rows[i]["StateProvince"].ToString();
							dataRow["SEASZIP"] = resultSet.Rows[i]["PostalCode"].ToString();
							dataRow["SEASCARRT"] = resultSet.Rows[i]["USCarrierRouteCode"].ToString();
							dataRow["SEASDPC"] = resultSet.Rows[i]["DPVFootnote"].ToString();
							dataRow["SEASLOT"] = resultSet.Rows[i]["USLOTCode"].ToString();
							dataRow["SEASCASSBARCODE"] = Converter.CastToInt(resultSet.Rows[i]["PostalBarCode"]);
							dataRow["SEASCASSVALIDATIONDT"] = DateTime.Now;
							dataRow["SEASCASSVER"] = 1;
							dataRow["SEASCASSVALIDATIONSTATUS"] = resultSet.Rows[i]["Status"].ToString();
							dataRow["SEASCASSVALIDATIONDESC"] = string.Format("{0}: {1}", resultSet.Rows[i]["Status.Code"], resultSet.Rows[i]["Status.Description"]);
							_seasonalsValidated++;
						}
						break;
				}
			}
			catch (Exception e) {
				// An exception ends the batch, and the result names the key of the row being
				// processed.
				result += new Result(Group1ResultCodes.FAILEDBatchValidation, ResultSeverity.LoggingError, "Failed to assign cass related values to the contact - " + contactKey + " record in UpdateSeasonalAddresses(). " + e.Message, e);
			}

			return result;
		}

		//
		// LoadConnectProperty
		// Sets the connection paramters for G1
		//
		private static void LoadConnectProperty(g1client.Server server) {
			// Applies the five connection settings from the static fields, and each validation
			// method calls it before Connect. The timeout is sent as its string form.
			server.SetConnectionProperty("url.host", _host);
			server.SetConnectionProperty("url.port", _port);
			server.SetConnectionProperty("account.ID", _accountId);
			server.SetConnectionProperty("account.password", _accountPassword);
			server.SetConnectionProperty("timeout", _connectionTimeout.ToString());
		}

		//
		// GetConfigurationSettings
		// Gets the configuration settings from Configuration Setup Manager
		//
		private void GetConfigurationSettings() {
			// Create the configurations if it does not exist already
			if (_netAccessConfig == null) {
				// The as cast yields null when the config is of another type, and the next line
				// then throws, which ends the constructor with an exception.
				Welririx8Config welririx8Config = ServerApplication.ConfigContext.GetConfig("WELRIRIX8") as Welririx8Config;
				_netAccessConfig = welririx8Config.Config.NetworkAccess;
			}
			// Both fields start null on a new instance, so the two lookups run on every
			// construction.
			if (_group1Config == null) {
				CassConfig cassConfig = ServerApplication.ConfigContext.GetConfig("CASS") as CassConfig;
				_group1Config = cassConfig.Config.Group1;
			}

			// Set the static variables with the retrieved values
			_host = _group1Config.Host;
			_port = _group1Config.Port;
			_accountId = _group1Config.AccountId;
			_accountPassword = _group1Config.AccountPassword;
			_recordBlockCount = _group1Config.RecordBlockCount;
			_inputFilePath = _group1Config.InputFilePath;
			_outputFilePath = _group1Config.OutputFilePath;
			_outputExceptionFilePath = _group1Config.OutputExceptionFilePath;
			_jobBatchFilePath = _group1Config.JobBatchFilePath;
			_localPresort = _group1Config.LocalPresort;
			_supportsMoveUpdates = _group1Config.SupportsMoveUpdates;
			_presortUserName = _netAccessConfig.User;
			_presortDomain = _netAccessConfig.Domain;
			// This is the stored form of the password. A construction after a remote presort puts
			// the stored form back, and MailPresort decrypts it again before its next remote run.
			_presortPassword = _netAccessConfig.Password;
			_connectionTimeout = _group1Config.ConnectionTimeout;
			_outputCasing = _group1Config.OutputCasing;
			_outputMultinationalCharacters = _group1Config.OutputMultinationalCharacters;
			_outputPostalCodeSeparator = _group1Config.OutputPostalCodeSeparator;
		}

		//
		// LoadOption
		// Alter the message options
		//
		private void LoadOption(g1client.Message msg) {
			// The record type option is fixed, and the other three options come from
			// configuration.
			msg.PutOption("OutputCasing", _outputCasing);
			msg.PutOption("OutputRecordType", "AEP");
			msg.PutOption("OutputMultinationalCharacters", _outputMultinationalCharacters);
			msg.PutOption("OutputPostalCodeSeparator", _outputPostalCodeSeparator);
		}

		//
		// CreateGroup1Message
		// Creates message template for groupd1 solution
		//
		private g1client.Message CreateGroup1Message() {
			// Builds an input message with six string columns in a fixed order: AddressLine1,
			// AddressLine2, City, StateProvince, PostalCode, LeadingDirectional. Callers fill rows
			// by position 0 to 5, so reordering these columns would shift every value sent.
			ServerApplication.LogEntry("Group1MessageFactory:CreateGroup1Message()", ResultSeverity.LoggingDebug, 0, "Started creation of Group1 message");

			// Creating Input Message
			g1client.Message msg = new g1client.Message();
			DataTable table = msg.GetDataTable();

			DataColumn column1 = new DataColumn();
			column1.DataType = System.Type.GetType("System.String");
			column1.ColumnName = "AddressLine1";
			table.Columns.Add(column1);

			DataColumn column2 = new DataColumn();
			column2.DataType = System.Type.GetType("System.String");
			column2.ColumnName = "AddressLine2";
			table.Columns.Add(column2);

			DataColumn column3 = new DataColumn();
			column3.DataType = System.Type.GetType("System.String");
			column3.ColumnName = "City";
			table.Columns.Add(column3);

			DataColumn column4 = new DataColumn();
			column4.DataType = System.Type.GetType("System.String");
			column4.ColumnName = "StateProvince";
			table.Columns.Add(column4);

			DataColumn column5 = new DataColumn();
			column5.DataType = System.Type.GetType("System.String");
			column5.ColumnName = "PostalCode";
			table.Columns.Add(column5);

			DataColumn column6 = new DataColumn();
			column6.DataType = System.Type.GetType("System.String");
			column6.ColumnName = "LeadingDirectional";
			table.Columns.Add(column6);

			// Options are applied after the columns are defined, and each new message gets the
			// same option set.
			LoadOption(msg);

			ServerApplication.LogEntry("Group1MessageFactory:CreateGroup1Message()", ResultSeverity.LoggingDebug, 0, "Finished creation of Group1 message");
			return msg;
		}
	}
}
