/*
 * Builds the program's working layout under a random temp root, with Upload and Download below the
 * Ecs folder and two symbolic links that join mapped and unmapped file names. Tests fill it with
 * Script and Queue, call Run, then inspect results with Read and Errors; Dispose deletes the whole
 * tree.
 */
namespace EmdeonEligibility2.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Xml.Linq;

	/// <summary>
	/// A temporary working folder laid out as the README says, in which the built program is run
	/// under mono.
	/// </summary>
	public class WorkingFolder : IDisposable
	{
		private readonly string sRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		public readonly string Ecs;
		public readonly string Upload;
		public readonly string Download;

		public WorkingFolder()
		{
			// The program runs with sRoot as working folder, so "c:" here is an ordinary folder
			// name.
			Ecs = Path.Combine(sRoot, "c:", "norrimex", "ecs");
			Upload = Path.Combine(Ecs, "EmdeonEligibility2", "Upload");
			Download = Path.Combine(Ecs, "EmdeonEligibility2", "Download");
			Directory.CreateDirectory(Upload);
			Directory.CreateDirectory(Download);
			// The files the program tests for with File.Exists, which MONO_IOMAP does not map.
			File.CreateSymbolicLink(Path.Combine(Ecs, "WebEcsError.ccs"), "../../../c:\\norrimex\\ecs\\WebEcsError.ccs");
			File.CreateSymbolicLink(Path.Combine(Ecs, "WebEcsAbort.ccs"), "../../../c:\\norrimex\\ecs\\WebEcsAbort.ccs");
		}

		public void Script(string sLogin, string sPassword, string sUrl)
		{
			File.WriteAllText(Path.Combine(Ecs, "EcsInfo.ccs"),
				"<?xml version=\"1.0\"?>\n<EcsInfo>\n<Login>" + sLogin + "</Login>\n<Password>" + sPassword
				+ "</Password>\n<RunMode>1</RunMode>\n<Url>" + sUrl + "</Url>\n</EcsInfo>\n");
		}

		public void Queue(string sName, string sRequest)
		{
			File.WriteAllText(Path.Combine(Upload, sName), sRequest);
		}

		public void Run(string sHttpProxy)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono");
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "EmdeonEligibility2.exe"));
			start.WorkingDirectory = sRoot;
			start.Environment["MONO_IOMAP"] = "all";
			// Proxy variables from the test runner are removed so the only proxy the program can
			// see is sHttpProxy.
			start.Environment.Remove("HTTP_PROXY");
			start.Environment.Remove("no_proxy");
			start.Environment.Remove("NO_PROXY");
			start.Environment.Remove("http_proxy");
			if(sHttpProxy != null)
			{
				start.Environment["http_proxy"] = sHttpProxy;
			}
			Process program = Process.Start(start);
			// Waits at most 60000 ms, that is one minute.
			if(!program.WaitForExit(60000))
			{
				program.Kill();
				throw new TimeoutException("The program did not finish within a minute");
			}
		}

		public string Read(string sName)
		{
			return File.ReadAllText(Path.Combine(Ecs, sName));
		}

		public List<XElement> Errors()
		{
			// Wrapping the file's ErrorEntry elements in one root makes them parse as a single XML
			// document.
			return new List<XElement>(XElement.Parse("<Errors>" + Read("WebEcsError.ccs") + "</Errors>").Elements("ErrorEntry"));
		}

		public void Dispose()
		{
			Directory.Delete(sRoot, true);
		}
	}
}
