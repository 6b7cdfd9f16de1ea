using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Norremex.Cydatra {
	class DIFxPrecursor {
		public static int Main(string[] args) {
			Process installer = null;
			// Stays 1 whenever an exception is caught.
			int ret_code = 1;
			try {
				installer = new Process();
				string processor = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToLower();
				// The architecture is lowercased, so "AMD64" selects dpinst_amd64.exe in this
				// program's directory.
				string filename = AppDomain.CurrentDomain.BaseDirectory + "dpinst_" + processor + ".exe";
				string commandLine = "";
				foreach (string param in args) {
					// Arguments are joined, each followed by one space. One that is empty or holds a
					// space, tab or quote is quoted, with its quotes and the backslashes before them
					// (or before the closing quote) escaped, so the installer reads it back whole.
					commandLine = commandLine + (param.Length > 0 && param.IndexOfAny(new[] { ' ', '\t', '"' }) < 0 ? param
						: "\"" + Regex.Replace(Regex.Replace(param, @"(\\*)""", @"$1$1\"""), @"(\\+)$", @"$1$1") + "\"") + " ";
				}
				ProcessStartInfo startInfo = new ProcessStartInfo(filename, commandLine);
				startInfo.CreateNoWindow = true;
				startInfo.UseShellExecute = false;
				startInfo.RedirectStandardOutput = true;
				startInfo.RedirectStandardInput = true;
				startInfo.RedirectStandardError = true;

				installer.StartInfo = startInfo;
				installer.Start();
				// Both outputs are read (and dropped), so a full pipe never blocks the installer.
				installer.BeginOutputReadLine();
				installer.BeginErrorReadLine();
				installer.WaitForExit();

				// Success only when the high 16 bits of the exit code are clear, so 0x00000101
				// returns 0 and 0x80010000 returns 1.
				ret_code = ((installer.ExitCode & 0xFFFF0000) == 0) ? (0) : (1);
			} catch (Win32Exception e) {
				System.Console.WriteLine("Win32 Exception：{0}", e.ToString());
			} catch (Exception e) {
				System.Console.WriteLine("Exception：{0}", e.ToString());
			} finally {
				installer.Close();
				installer.Dispose();
				installer = null;
			}

			return ret_code;
		}
	}
}
