using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace WSHelper
{
	public class VistaSecurity
	{
		/// <summary>
		/// True when the current user holds the Administrator role.
		/// </summary>
		public static bool IsAdmin()
		{
			WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Starts this program again, with the same arguments, through the "runas" verb, then
		/// ends this copy. A refused elevation, or a shell without that verb, ends it too.
		/// </summary>
		public static void RestartElevated()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.UseShellExecute = true;
			startInfo.WorkingDirectory = Environment.CurrentDirectory;
			startInfo.FileName = Application.ExecutablePath;
			startInfo.Arguments = string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(a => "\"" + a + "\""));
			startInfo.Verb = "runas";
			// Where the shell has no "runas" verb (Mono) nothing can be asked: a new copy would
			// run with the same rights and restart again, so this ends as a refused elevation.
			if (startInfo.Verbs.Contains("runas"))
			{
				try
				{
					Process.Start(startInfo);
				}
				catch (Win32Exception)
				{
				}
			}
			Environment.Exit(0);
		}
	}

	public class HelperFucntions
	{
		[DllImport("shell32.dll")]
		public static extern IntPtr ShellExecute(
			IntPtr hwnd,
			string lpOperation,
			string lpFile,
			string lpParameters,
			string lpDirectory,
			ShowCommands nShowCmd);

		#region ShowCommands enum

		public enum ShowCommands : int
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
			SW_NORMAL = 1,
			SW_SHOWMINIMIZED = 2,
			SW_SHOWMAXIMIZED = 3,
			SW_MAXIMIZE = 3,
			SW_SHOWNOACTIVATE = 4,
			SW_SHOW = 5,
			SW_MINIMIZE = 6,
			SW_SHOWMINNOACTIVE = 7,
			SW_SHOWNA = 8,
			SW_RESTORE = 9,
			SW_SHOWDEFAULT = 10,
			SW_FORCEMINIMIZE = 11,
			SW_MAX = 11
		}

		#endregion
	}
}
