/*
 * Each test makes a fresh WorkingFolder, writes the login script, queues request files in Upload,
 * runs the program once, then checks Download, Upload and the .ccs logs. xUnit builds one
 * ItsService for the whole class through IClassFixture, so every test talks to the same service
 * process and port. That service answers a good request with the same text, only ST*270* turned
 * into ST*271*, so each expected reply is built from the request with that same Replace.
 */
namespace EmdeonEligibility2.Tests
{
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Xml.Linq;
	using Xunit;

	/// <summary>
	/// One run of the program a test, each in its own working folder, against the stand-in.
	/// </summary>
	public class EligibilityRunTests : IClassFixture<ItsService>
	{
		/// <summary>
		/// Begins with ISA, so the service accepts it, and holds ST*270* just once. {0} in the BHT
		/// segment gives each request its own reference.
		/// </summary>
		private const string REQUEST = "ISA*00*          *00*          *ZZ*NORRIMEX       *ZZ*PAYER          *261213*1200*^*00501*000000001*0*T*:~"
			+ "GS*HS*NORRIMEX*PAYER*20261213*1200*1*X*005010X279A1~ST*270*0001*005010X279A1~BHT*0022*13*{0}*20261213*1200~"
			+ "SE*3*0001~GE*1*1~IEA*1*000000001~";

		/// <summary>
		/// The class fixture, injected by xUnit into each test instance.
		/// </summary>
		private readonly ItsService service;

		public EligibilityRunTests(ItsService service)
		{
			this.service = service;
		}

		private static string Request(string sReference)
		{
			// REQUEST has no braces other than {0}, so Format only fills the BHT reference:
			// Request("REF1") gives "BHT*0022*13*REF1*20261213*1200~".
			return string.Format(REQUEST, sReference);
		}

		[Fact]
		public void SendsEachQueuedRequestAndSavesItsReply()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, service.Url);
				// The account number in this name is what the capture log assertion below expects
				// to see as "for Account 12345".
				folder.Queue("req_acct12345_s1.dat", Request("REF1"));
				folder.Queue("second.dat", Request("REF2"));
				// A file left from an earlier run, which the assertion below expects to be gone.
				File.WriteAllText(Path.Combine(folder.Download, "old.dat"), "last run");

				folder.Run(null);

				Assert.Equal(Request("REF1").Replace("ST*270*", "ST*271*"), File.ReadAllText(Path.Combine(folder.Download, "req_acct12345_s1.dat")));
				Assert.Equal(Request("REF2").Replace("ST*270*", "ST*271*"), File.ReadAllText(Path.Combine(folder.Download, "second.dat")));
				Assert.False(File.Exists(Path.Combine(folder.Download, "old.dat")));
				// An empty Upload means each request that got a reply left the queue.
				Assert.Empty(Directory.GetFiles(folder.Upload));
				Assert.Contains("for Account 12345", folder.Read("WebEcsCapture.ccs"));
				Assert.Contains("Finished Successfully", folder.Read("WebEcsActivity.ccs"));
				Assert.Equal("Done", folder.Read("webecsdone.ccs"));
			}
		}

		[Fact]
		public void RequestTheServiceFailsOnStaysQueuedAndTheOthersGoOn()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, service.Url);
				// Longer than the service takes, so sending it throws.
				folder.Queue("big.dat", new StringBuilder().Insert(0, Request("REF1"), 20000).ToString());
				folder.Queue("good.dat", Request("REF2"));

				folder.Run(null);

				Assert.True(File.Exists(Path.Combine(folder.Upload, "big.dat")));
				Assert.True(File.Exists(Path.Combine(folder.Download, "good.dat")));
				// Index 1: the entry after the first one in the error file.
				Assert.Contains("Send Request Exception", folder.Errors()[1].Element("ErrorMessage").Value);
				Assert.Equal("Done", folder.Read("webecsdone.ccs"));
			}
		}

		[Fact]
		public void RefusedLoginSendsNothing()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				// The service checks the password before anything else and answers error code 101,
				// so the run should stop with one error and the file still queued.
				folder.Script(ItsService.LOGIN, "wrong", service.Url);
				folder.Queue("request.dat", Request("REF1"));

				folder.Run(null);

				XElement error = Assert.Single(folder.Errors());
				Assert.Equal("101", error.Element("ErrorType").Value);
				Assert.Contains("Invalid login or password", error.Element("ErrorMessage").Value);
				Assert.Contains("Could Not Authenticate", folder.Read("WebEcsCapture.ccs"));
				Assert.True(File.Exists(Path.Combine(folder.Upload, "request.dat")));
				Assert.Empty(Directory.GetFiles(folder.Download));
			}
		}

		[Fact]
		public void RefusedRequestStaysQueuedAndTheOthersGoOn()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, service.Url);
				// Neither file begins with "ISA", so the service answers 103 and quotes the first
				// three characters, such as 'ABC'.
				folder.Queue("first.dat", "ABC not a request");
				folder.Queue("second.dat", "XYZ not a request");
				folder.Queue("good.dat", Request("REF1"));

				folder.Run(null);

				Assert.Contains("Request Failed", folder.Read("WebEcsCapture.ccs"));
				List<XElement> errors = folder.Errors();
				Assert.Equal(2, errors.Count);
				Assert.Equal("103", errors[1].Element("ErrorType").Value);
				// The second entry holds its own reply only, whichever file was sent first.
				string sSecond = errors[1].Element("ErrorMessage").Value;
				// Two booleans that differ mean exactly one name appears: a message holding both
				// files' replies, or neither, fails.
				Assert.NotEqual(sSecond.Contains("'ABC'"), sSecond.Contains("'XYZ'"));
				Assert.True(File.Exists(Path.Combine(folder.Upload, "first.dat")));
				Assert.True(File.Exists(Path.Combine(folder.Upload, "second.dat")));
				// Download must hold good.dat and nothing else.
				Assert.Equal(new string[] { Path.Combine(folder.Download, "good.dat") }, Directory.GetFiles(folder.Download));
			}
		}

		[Fact]
		public void AbortFileStopsTheRunBeforeSending()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, service.Url);
				folder.Queue("request.dat", Request("REF1"));
				// The abort file exists before the run starts, so the program should stop after
				// logging in and send nothing.
				File.WriteAllText(Path.Combine(folder.Ecs, "WebEcsAbort.ccs"), "");

				folder.Run(null);

				Assert.Contains("User Selected Abort! During Login/Password Accepted", Assert.Single(folder.Errors()).Element("ErrorMessage").Value);
				Assert.True(File.Exists(Path.Combine(folder.Upload, "request.dat")));
				Assert.Empty(Directory.GetFiles(folder.Download));
			}
		}

		[Fact]
		public void SystemProxyCarriesTheRequests()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				// The URL names host its.test, but the request reaches the service through the
				// proxy, which is the service's own port; the service listens on the wildcard
				// host, so it answers whatever host the URL names.
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, "http://its.test:" + service.Port + "/ITS/itsws.asmx");
				folder.Queue("request.dat", Request("REF1"));

				folder.Run("http://127.0.0.1:" + service.Port + "/");

				Assert.Contains("Setting Proxy: 127.0.0.1:" + service.Port, folder.Read("WebEcsCapture.ccs"));
				Assert.True(File.Exists(Path.Combine(folder.Download, "request.dat")));
				Assert.Empty(Directory.GetFiles(folder.Upload));
			}
		}

		[Fact]
		public void UnparsableProxyStopsTheRun()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, service.Url);
				folder.Queue("request.dat", Request("REF1"));

				// The reader splits this into host "bad host" and port 80, and the space in the
				// host should make building the proxy fail.
				folder.Run("bad host:80");

				Assert.Contains("Proxy Object Exception", folder.Read("WebEcsError.ccs"));
				Assert.True(File.Exists(Path.Combine(folder.Upload, "request.dat")));
				Assert.Empty(Directory.GetFiles(folder.Download));
			}
		}

		[Fact]
		public void UnreachableServiceStopsTheRun()
		{
			using(WorkingFolder folder = new WorkingFolder())
			{
				// FreePort releases the port it finds, so nothing listens there and the first
				// call, Authenticate, fails with error type 9.
				folder.Script(ItsService.LOGIN, ItsService.PASSWORD, "http://127.0.0.1:" + ItsService.FreePort() + "/ITS/itsws.asmx");
				folder.Queue("request.dat", Request("REF1"));

				folder.Run(null);

				List<XElement> errors = folder.Errors();
				Assert.Equal(2, errors.Count);
				Assert.Equal("9", errors[1].Element("ErrorType").Value);
				Assert.Contains("Authentication Exception", errors[1].Element("ErrorMessage").Value);
				Assert.Contains("Exception Error: Authentication Exception", folder.Read("WebEcsCapture.ccs"));
				Assert.True(File.Exists(Path.Combine(folder.Upload, "request.dat")));
			}
		}
	}
}
