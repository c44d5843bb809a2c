/*
 * Tests MailPresort in remote mode. In this mode the settings name the host "tmp" and UNC-style
 * paths that resolve to /tmp/g1presorthost on this machine, and the job is started through the
 * PAExec.exe copied into the settings folder's bin. xUnit runs the constructor before each test,
 * so presort.exe is always in the host folder first. The Password setting is protected with DPAPI
 * and base64 encoded. One test checks the sorted result and that the traced command masks the
 * password and never shows the network access password. The other checks that a refused logon
 * writes nothing and keeps the mailing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Welririx.Core;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class RemotePresortTests
	{
		// The presort host "tmp" is this machine: \\tmp\g1presorthost\... is /tmp/g1presorthost/...
		private const string HostFolder = "/tmp/g1presorthost/presort";
		private readonly Group1Component _component = new Group1Component();

		public RemotePresortTests()
		{
			Directory.CreateDirectory(HostFolder);
			// Overwrite is on because this host folder is fixed and shared across tests and runs,
			// unlike the per-call settings folders.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "presort", "presort.exe"), Path.Combine(HostFolder, "presort.exe"), true);
		}

		private static void UseRemotePresort(string user)
		{
			// DPAPI with LocalMachine scope and no extra entropy, then base64, is the form the
			// Password setting is given in here.
			string password = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes("files-pw"), null, DataProtectionScope.LocalMachine));
			// LogLevel is raised to LoggingDebug for the test that reads the traced command line.
			string folder = Settings.Use("LocalPresort", "false", "Host", "tmp", "InputFilePath", "\\g1presorthost\\presort\\input.csv",
				"OutputFilePath", "\\g1presorthost\\presort\\sorted.csv", "OutputExceptionFilePath", "\\g1presorthost\\presort\\exceptions.csv",
				"JobBatchFilePath", HostFolder + "/presort.exe", "User", user, "Password", password,
				"NetworkAccessPassword", "paexec-pw", "LogLevel", "LoggingDebug");
			Directory.CreateDirectory(Path.Combine(folder, "bin"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "PAExec.exe"), Path.Combine(folder, "bin", "PAExec.exe"));
		}

		[Fact]
		public void MailPresortOnThePresortHostSortsTheMailingAndLogsTheCommandMasked()
		{
			UseRemotePresort("presort");
			DataSet data = PresortTests.Mailing("7,1,11,101,A,,1 ELM ST,,SEATTLE,WA,98101,,1,1", "7,1,12,102,B,,2 OAK AVE,,CHICAGO,IL,X,,1,1",
				"7,1,13,103,C,,3 FIFTH AVE,,NEW YORK,NY,10001,,2,3");
			StringWriter log = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(log);
			// The listener is attached only around the call and removed in finally, so a throw
			// cannot leave it on the process-wide Trace.Listeners.
			Trace.Listeners.Add(listener);

			Result result;
			try
			{
				result = _component.MailPresort(ref data);
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}

			Assert.True(result.IsSuccess, result.Message);
			Assert.Equal(new object[] { "10001", "98101", "X" }, data.Tables[0].Select().Select(r => r["PostalCode"]));
			Assert.Equal(new object[] { 1, 2, DBNull.Value }, data.Tables[0].Select().Select(r => r["SortSequence"]));
			// Expected command: host \\tmp, user qualified as WORKGROUP\presort, and the password
			// replaced by ten asterisks.
			Assert.Contains("PAExec.exe \\\\tmp -h -u \"WORKGROUP\\presort\" -p \"**********\" \"" + HostFolder + "/presort.exe\"", log.ToString());
			Assert.DoesNotContain("paexec-pw", log.ToString());
		}

		[Fact]
		public void ARefusedLogonWritesNothing()
		{
			UseRemotePresort("");
			// input.csv is deleted first, so its absence afterwards shows that nothing was written
			// during this run.
			File.Delete(Path.Combine(HostFolder, "input.csv"));
			DataSet data = PresortTests.Mailing("7,1,11,101,A,,1 ELM ST,,SEATTLE,WA,98101,,1,1");

			Result result = _component.MailPresort(ref data);

			Assert.Equal("System failed to connect to Group1 Presort Server with provided credentials", result.Message);
			Assert.False(File.Exists(Path.Combine(HostFolder, "input.csv")));
			Assert.Equal("A", data.Tables[0].Rows[0]["SendToLine1"]);
		}
	}
}
