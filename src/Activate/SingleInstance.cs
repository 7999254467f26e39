using System;
using System.Net;
using System.Net.Sockets;

namespace Activate
{
	/// <summary>
	/// Keeps Activate.exe to one running copy on this machine. The first copy listens on a
	/// loopback port for as long as it runs, and the operating system lets no second process
	/// listen there. This holds on Windows and under Mono alike, where named mutexes and file
	/// share modes are not seen by other processes.
	/// </summary>
	public class SingleInstance
	{
		private const int InstancePort = 52437;
		private static TcpListener instanceListener;

		/// <summary>
		/// True when another copy already runs; false for the first, which from then on holds
		/// the port.
		/// </summary>
		public bool CheckRunningInstanse()
		{
			if(instanceListener != null)
			{
				return false;
			}
			try
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, InstancePort);
				listener.Start();
				instanceListener = listener;
				return false;
			}
			catch (SocketException)
			{
				return true;
			}
		}
	}
}
