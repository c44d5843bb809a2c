// Stand-in for PAExec, which runs a program on another machine (not rebuilt here). Called as
// PAExec.exe \\host -h -u "user" -p "password" "batch", it runs the batch file named last on its
// command line on this machine and exits with the batch's exit code.
using System.Diagnostics;

namespace PAExec
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(args[args.Length - 1]);
			startInfo.UseShellExecute = false;
			using (Process batch = Process.Start(startInfo))
			{
				batch.WaitForExit();
				return batch.ExitCode;
			}
		}
	}
}
