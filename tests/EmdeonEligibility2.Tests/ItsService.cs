/*
 * Runs the ITSWebService program under dotnet as a child process on a port chosen by FreePort,
 * with fixed credentials that tests write into their scripts. Construction returns only after the
 * service reports it is listening; Dispose kills the process.
 */
namespace EmdeonEligibility2.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;

	/// <summary>
	/// Starts the ITS web service stand-in on a free loopback port for the tests of one class,
	/// and stops it after them.
	/// </summary>
	public class ItsService : IDisposable
	{
		public const string LOGIN = "norrimex";
		public const string PASSWORD = "secret";

		public readonly int Port = FreePort();
		private readonly Process service;

		public ItsService()
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet");
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ITSWebService.dll"));
			start.ArgumentList.Add(Port.ToString());
			start.ArgumentList.Add(LOGIN);
			start.ArgumentList.Add(PASSWORD);
			start.RedirectStandardOutput = true;
			service = Process.Start(start);
			// Blocks until the service prints its first line, which it writes only after its
			// listener has started, so no test connects too early.
			string sLine = service.StandardOutput.ReadLine();
			if(sLine == null || !sLine.StartsWith("Listening"))
			{
				throw new InvalidOperationException("The ITS web service stand-in did not start: " + sLine);
			}
		}

		public string Url
		{
			get
			{
				return "http://127.0.0.1:" + Port + "/ITS/itsws.asmx";
			}
		}

		/// <summary>
		/// Binding port 0 lets the system pick an unused loopback port. The listener is stopped at
		/// once, so the port is free for another process, but nothing reserves it.
		/// </summary>
		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return iPort;
		}

		public void Dispose()
		{
			service.Kill();
			service.WaitForExit();
		}
	}
}
