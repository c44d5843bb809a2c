/*
 * Tests MailPresort against a local presort.exe copied from the test output into a fresh settings
 * folder. Each test builds a mailing DataSet with Mailing, passes it by ref and then checks the
 * rows. On success the rows come back ordered by ZIP code, numbered in SortSequence, with
 * unsortable postal codes last. On failure the mailing is left as it was, and a missing program, a
 * nonzero exit code and a missing sorted file each give their own result.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Welririx.Core;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class PresortTests
	{
		private readonly Group1Component _component = new Group1Component();

		/// <summary>
		/// The header names fifteen columns, and each row in these tests gives fourteen values with
		/// none for SortSequence; the asserts expect the presort to fill that column in.
		/// </summary>
		internal static DataSet Mailing(params string[] rows)
		{
			return Lookup.Data("RunKey,EntityKey,AccountKey,ContactKey,SendToLine1,SendToLine2,AddressLine1,AddressLine2,City,State,PostalCode,EMail,DeliveryOption,SendCopiesQuantity,SortSequence", rows);
		}

		// The shipped settings, with the presort job stand-in copied into the application folder.
		private static void UseLocalPresort(params string[] settings)
		{
			// JobBatchFilePath comes first because Settings.Use applies pairs in order, so a
			// caller's later pair with the same name replaces it; {Path} becomes the new folder.
			string folder = Settings.Use(new[] { "JobBatchFilePath", "{Path}/presort/presort.exe" }.Concat(settings).ToArray());
			Directory.CreateDirectory(Path.Combine(folder, "presort"));
			// No overwrite is needed because Settings.Use creates a new uniquely named folder on
			// each call.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "presort", "presort.exe"), Path.Combine(folder, "presort", "presort.exe"));
		}

		[Fact]
		public void MailPresortSortsTheMailingByZipWithTheExceptionsLast()
		{
			UseLocalPresort();
			DataSet data = Mailing("7,1,11,101,A,,1 ELM ST,,SEATTLE,WA,98101,,1,1", "7,1,12,102,B,,2 OAK AVE,,CHICAGO,IL,6060,,1,1",
				"7,1,13,103,C,,3 FIFTH AVE,,NEW YORK,NY,10001,,2,3", "7,1,14,104,,,4 MAIN ST,,CHICAGO,IL,60601-1234,,1,1");
			// Set after the rows are built so that the value's quotes and comma reach the job in
			// one field; a later assert checks that it comes back unchanged.
			data.Tables[0].Rows[3]["SendToLine1"] = "Lee \"The Oak\" Jones, Jr.";

			Result result = _component.MailPresort(ref data);

			Assert.True(result.IsSuccess, result.Message);
			DataRow[] rows = data.Tables[0].Select();
			// The first three rows are in ZIP order (10001, 60601-1234, 98101), and the four-digit
			// "6060" ends up last with no SortSequence.
			Assert.Equal(new object[] { "10001", "60601-1234", "98101", "6060" }, rows.Select(r => r["PostalCode"]));
			Assert.Equal(new object[] { 1, 2, 3, DBNull.Value }, rows.Select(r => r["SortSequence"]));
			// Row zero shows that every other column comes back from the sorted output, with
			// SortSequence set to 1.
			Assert.Equal(new object[] { 7, 1, 13, 103, "C", "", "3 FIFTH AVE", "", "NEW YORK", "NY", "10001", "", 2, "3", 1 }, rows[0].ItemArray);
			Assert.Equal("Lee \"The Oak\" Jones, Jr.", rows[1]["SendToLine1"]);
			// The exception row still belongs to contact 102.
			Assert.Equal(102, rows[3]["ContactKey"]);
		}

		[Fact]
		public void AMissingOrFailingJobLeavesTheMailingUnread()
		{
			// The later JobBatchFilePath pair points at a program that does not exist; the call
			// fails before the mailing is touched.
			UseLocalPresort("JobBatchFilePath", "{Path}/presort/missing.exe");
			DataSet data = Mailing("7,1,11,101,A,,1 ELM ST,,SEATTLE,WA,98101,,1,1");

			Result result = _component.MailPresort(ref data);

			Assert.Contains("Unable to find the file", result.Message);
			Assert.Equal("A", data.Tables[0].Rows.Cast<DataRow>().Single()["SendToLine1"]);

			// The job finds no input.csv beside it, so it exits with 1.
			UseLocalPresort("InputFilePath", "\\presort\\request.csv");
			result = _component.MailPresort(ref data);

			// A nonzero exit is reported as a LoggingWarning that quotes the code, and the mailing
			// again stays as given.
			Assert.Equal(ResultSeverity.LoggingWarning, result.Severity);
			Assert.Contains("Exit code is 1", result.Message);
			Assert.Equal("A", data.Tables[0].Rows.Cast<DataRow>().Single()["SendToLine1"]);
		}

		[Fact]
		public void NoSortedFileGivesNoDataFound()
		{
			// The output path names a file that is not in the folder, which the test expects to
			// give NoDataFound and not an error.
			UseLocalPresort("OutputFilePath", "\\presort\\none.csv");
			DataSet data = Mailing("7,1,11,101,A,,1 ELM ST,,SEATTLE,WA,98101,,1,1");

			Assert.Equal(ResultSeverity.NoDataFound, _component.MailPresort(ref data).Severity);
		}
	}
}
