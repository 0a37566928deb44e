/*
 * Runs a single pass that sends each queued eligibility request file to a SOAP web service and
 * saves the decoded replies. Main builds the class, and its constructor does all the work. The
 * constructor clears the download folder, reads credentials and the service address from an XML
 * settings script through GetLoginInfo, and picks up the system proxy through QueryProxy. It then
 * authenticates once and loops over the .dat files in the upload folder, base64-encoding each one,
 * sending it, and on a zero error code decoding the reply into a same-named download file and
 * deleting the request. Progress goes to a capture log held open in a field for the whole run, an
 * activity file rewritten at each step and an error file that keeps growing.
 */
namespace EmdeonEligibility2
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Net;

	/// <summary>
	/// Sends queued eligibility request files to the web service.
	/// </summary>
	public class EmdeonEligibility
	{

		#region Constants

		// Private Constants
		private const string WEB_ECS_ACTIVITY_FILE = "c:\\norrimex\\ecs\\WebEcsActivity.ccs";
		/// <summary>
		/// Element name of the single entry the activity file holds.
		/// </summary>
		private const string WEB_ECS_ACTIVITY_MESSAGE = "ActMessage";
		private const string ECS_LOGIN_SCRIPT = "c:\\norrimex\\ecs\\EcsInfo.ccs";
		/// <summary>
		/// Element names that GetLoginInfo looks for in the login script; each is compared with the
		/// reader's Name exactly and case-sensitively.
		/// </summary>
		private const string EMDEON_LOGIN_ID_XML_TAG = "Login";
		private const string EMDEON_LOGIN_PASSWORD_XML_TAG = "Password";
		private const string EMDEON_MESSAGE_TYPE_XML_TAG = "InterfaceMode";
		private const string EMDEON_PRODUCTION_XML_TAG = "RunMode";
		private const string EMDEON_UPLOAD_FILENAME_XML_TAG = "FileName";
		private const string EMDEON_NEW_PASSWORD_XML_TAG = "NewPassword";
		private const string EMDEON_BATCH_REALTIME_XML_TAG = "TransmitMode";
		private const string EMDEON_URL_XML_TAG = "Url";
		private const string EMDEON_ERROR_FILE = "c:\\norrimex\\ecs\\WebEcsError.ccs";
		/// <summary>
		/// Element names used for each entry that WriteErrorFile appends to the error file.
		/// </summary>
		private const string EMDEON_ERROR_ENTRY = "ErrorEntry";
		private const string EMDEON_ERROR_TYPE = "ErrorType";
		private const string EMDEON_ERROR_MESSAGE = "ErrorMessage";
		private const string ECS_DONE_FILE = "c:\\norrimex\\ecs\\webecsdone.ccs";
		private const string EMDEON_RESPONSE_FILE = "c:\\norrimex\\ecs\\EmdeonEligibility2\\Download\\emdeonunencodedresponse.ccs";
		private const string EMDEON_ZIPPED_RESPONSE_FILE = "c:\\norrimex\\ecs\\EmdeonEligibility2\\Download\\emdeonresponse.zip";
		private const string EMDEON_WORKING_DIRECTORY = "c:\\norrimex\\ecs\\EmdeonEligibility2";
		private const string EMDEON_UPLOAD_DIRECTORY = "c:\\norrimex\\ecs\\EmdeonEligibility2\\Upload";
		private const string EMDEON_DOWNLOAD_DIRECTORY = "c:\\norrimex\\ecs\\EmdeonEligibility2\\Download";
		private const string WEB_ECS_ABORT_FILE = "c:\\norrimex\\ecs\\WebEcsAbort.ccs";

		#endregion

		#region Variables
		
		/// <summary>
		/// Credentials and settings filled by GetLoginInfo from the login script; sUserID and
		/// sPassword are sent again with every request, not only to Authenticate.
		/// </summary>
		private string sUserID;
		private string sPassword;
		private string sNewPassword;
		private string sUploadFilename;
		private string sURL;
		private string sRequest;
		private string sProduction;
		private string sBatchRealtime;
		private string sMessageType;
		/// <summary>
		/// Last text passed to WriteCaptureFile, used to drop an immediate repeat of the same
		/// message.
		/// </summary>
		private string sLastCaptureMessage;
		private string sUploadFile;
		private string sResponse;
		/// <summary>
		/// Index into fiFiles for the send loop; it is also the base of the 1-based file number in
		/// log messages, so index 0 is logged as file #1.
		/// </summary>
		private int iFileCounter;
		private int iDeleteCounter;
		/// <summary>
		/// Created when the object is built, before the constructor body runs, so the capture log
		/// is truncated at the start of each run; a null encoding makes XmlTextWriter write UTF-8.
		/// </summary>
		public XmlTextWriter XmlCaptureWriter = new System.Xml.XmlTextWriter("c:\\norrimex\\ecs\\WebEcsCapture.ccs", null);
		public string sProxy;
		/// <summary>
		/// Most recent activity text, quoted in the abort error entry so it shows which step was
		/// interrupted.
		/// </summary>
		private string sLastActivityMessage;

		private DirectoryInfo di;
		private DirectoryInfo diDelete;
		private FileInfo[] fiFiles;
		private FileInfo[] fiDeleteFiles;

		#endregion

		/// <summary>
		/// Default Public Constructor
		/// </summary>
		public EmdeonEligibility()
		{

			#region Variable Definitions

			// Create Web Service Service Provider objects
			ITSWebService.ITSWS ITSWS01 = new ITSWebService.ITSWS();
			ITSWebService.ITSReturn RetVal = new ITSWebService.ITSReturn();

			WriteCaptureFile(
				"Emdeon Eligibility Application Started",1);

			// Write Beginning Activity message
			WriteActivityFile("Emdeon Eligibility Applicaton Started");

			// Find all files in upload directory
			di = new DirectoryInfo(EMDEON_UPLOAD_DIRECTORY);
			// The queue is read once here; files added to the upload folder later in the run wait
			// for the next run, and only the .dat extension is picked up.
			fiFiles = di.GetFiles("*.dat");

			WriteCaptureFile(
				" Remove old download files",0);

			diDelete = new DirectoryInfo(EMDEON_DOWNLOAD_DIRECTORY);
			// Every file in the download folder is deleted before any request is sent, so
			// afterwards the folder holds only replies from this run.
			fiDeleteFiles = diDelete.GetFiles("*.*");
			if(fiDeleteFiles != null)
			{
				for(iDeleteCounter = 0;
					iDeleteCounter < fiDeleteFiles.Length;
					iDeleteCounter++)
				{
					fiDeleteFiles[iDeleteCounter].Delete();
				}
			}


			// Find login / upload request session info from login script C:\Norrimex\ecs\EcsInfo.ccs
			WriteCaptureFile(
				" Get startup information",0);
			// Must run after fiFiles is set, because it seeds the upload name from the first
			// queued file, and before the Url assignment below, because it sets sURL.
			GetLoginInfo();

			// Point to URL that sProduction indicates
			WriteCaptureFile(
				" Set the URL '" + sURL + "'",0);
			// Replaces the address the generated client assigns in its own constructor.
			ITSWS01.Url = sURL;

			// Set up iFileCounter and loop counter defined
			iFileCounter = 0;

			// Get the default proxy information

			QueryProxy(ref sProxy);
			// QueryProxy leaves sProxy unset when no proxy is configured, and in that case the
			// client's proxy is left unchanged.
			if(sProxy != null && sProxy.Length > 0)
			{
				try
				{
					// The second argument bypasses the proxy for local addresses, and the
					// process's default credentials are offered to the proxy.
					IWebProxy oProxy = new WebProxy(sProxy,true);
					oProxy.Credentials=CredentialCache.DefaultCredentials;
					ITSWS01.Proxy=oProxy;
				}
				catch(Exception pex)
				{
					WriteExceptionError(
						"Proxy Object Exception: ", pex);
					// A bad proxy string ends the run before authentication; Main still writes the
					// done marker afterwards.
					return;
				}
			}

			// Authenticate user ID and password
			WriteCaptureFile(
				" Authenticate user ID and password",0);
			try
			{
				// One Authenticate call gates the whole loop, and only an ErrorCode of 0 lets any
				// file be sent.
				RetVal = ITSWS01.Authenticate(sUserID,sPassword);
			}
			catch(Exception fex)
			{
				WriteExceptionError(
					"Authentication Exception: ",fex);
				return;
			}
			
			#endregion

			//if login ok
			if(RetVal.ErrorCode == 0)

			{
				WriteCaptureFile(
					" Login/Password Accepted",0);

				// Write activity message
				WriteActivityFile(
					"Login/Password Accepted");

				//loop through each .dat file, one for each request
				while (iFileCounter < fiFiles.Length)
				{

					//check for abort
					
					if(File.Exists(WEB_ECS_ABORT_FILE))
					{
						// Checked before each file, so an abort takes effect between sends: files
						// already answered are gone from the queue and the rest stay for the next
						// run. The error entry gets type 0.
						WriteCaptureFile(
							" User Selected Abort!  Exiting Process", 0);

						WriteErrorFile(
							" User Selected Abort! During " 
							+ sLastActivityMessage
							+ ", Exiting Process",0);

						return;
					}

					sUploadFilename = null;

					// Read request from the upload file
					sUploadFilename =
						fiFiles[iFileCounter].FullName;

					if(sUploadFilename != null)
					{
						// The whole request file is read as text with StreamReader's default UTF-8
						// decoding, then turned back into UTF-8 bytes for base64.
						StreamReader srRequest =
							new StreamReader(sUploadFilename);
						sRequest = srRequest.ReadToEnd();
						srRequest.Close();

						// Base64 convert file to be sent
						byte[] ByteRequest = null;
						ByteRequest = System.Text.Encoding.UTF8.GetBytes(sRequest);
						sRequest = System.Convert.ToBase64String(ByteRequest);

						// Verify this has been done correctly - Test	
						ByteRequest = Convert.FromBase64String(sRequest);
						System.Text.Encoding.UTF8.GetString(ByteRequest);

						// Send X12 request
						int iRetValue=0;



						//log the number of the account number sent
						if(sUploadFilename.IndexOf("acct") > 0)
							if(sUploadFilename.LastIndexOf("_s") > sUploadFilename.IndexOf("acct"))
							{
								// Takes the text between "acct" and the last "_s" in the full
								// path. For example, a file ...\acct12345_s1.dat starts the
								// substring at IndexOf("acct")+4 and stops just before "_s",
								// giving "12345". Names without both markers in that order are
								// logged without an account.
								string AccountNumber=
									sUploadFilename.Substring(sUploadFilename.IndexOf("acct")+4, 
									sUploadFilename.LastIndexOf("_s")-sUploadFilename.IndexOf("acct")-4);

								WriteCaptureFile(
									"Sending Realtime Request, Send File #" 
									+ Convert.ToString(iFileCounter+1) 
									+ ", for Account " + AccountNumber, 0);

								WriteActivityFile(
									"Sending Realtime Request, Send File #" 
									+ Convert.ToString(iFileCounter+1) 
									+ ", for Account " + AccountNumber);
							}
							else
							{
								WriteCaptureFile(
									"Sending Realtime Request, Send File #" 
									+ Convert.ToString(iFileCounter+1)
									, 0);

								WriteActivityFile(
									"Sending Realtime Request, Send File #" 
									+ Convert.ToString(iFileCounter+1));
							}
						else
						{
							WriteCaptureFile(
								"Sending Realtime Request, Send File #" 
								+ Convert.ToString(iFileCounter+1)
								, 0);

							WriteActivityFile(
								"Sending Realtime Request, Send File #" 
								+ Convert.ToString(iFileCounter+1));
						}

						// "X12" is passed as the input format. The request travels as base64 text.
						// A thrown exception is logged, the file stays queued and the next file is sent.
						try
						{
							RetVal = ITSWS01.SendRequest(
								sUserID, sPassword, 
								"X12", 
								sRequest);
						}
						catch(Exception srex)
						{
							WriteExceptionError(
								"Send Request Exception: ",srex);
							iFileCounter++;
							continue;
						}

						iRetValue = RetVal.ErrorCode;

						// Only ErrorCode 0 writes a reply and removes the request from the queue;
						// any other code leaves the .dat file in place for a later run.
						if(iRetValue == 0)
						{
							byte[] outputb = null;

							// The reply reuses the request's file name so each reply matches its
							// request, and an existing file of that name is overwritten.
							string sDownloadPath =
								EMDEON_DOWNLOAD_DIRECTORY + "\\"
								+ fiFiles[iFileCounter].Name;

							WriteCaptureFile(
								"Response Received, Putting out Response File #" 
								+ Convert.ToString(iFileCounter+1) 
								+ ", "
								+ fiFiles[iFileCounter].Name
								, 0);

							WriteActivityFile(
								"Response Received, Putting out Response File #" 
								+ Convert.ToString(iFileCounter+1) 
								+ ", "
								+ fiFiles[iFileCounter].Name);

							StreamWriter swResponse =
								new StreamWriter(sDownloadPath);

							// Convert from base64binary encoding to text
							outputb = Convert.FromBase64String(RetVal.Response);
							string decodedString = Encoding.UTF8.GetString(outputb);
							swResponse.Write(decodedString);
							swResponse.Close();

							WriteCaptureFile(
								"Claim file upload process completed, 1 file has been uploaded", 0);

							WriteCaptureFile(
								"Emdeon Eligibility WebEcs Application Finished Successfully", 0);

							// Write activity message
							WriteActivityFile(
								"Emdeon Eligibility WebEcs Application Finished Successfully");

							//DELETE THE UPLOAD FILE!
							fiFiles[iFileCounter].Delete();

						}
						else
						{
							WriteCaptureFile(
								"Request Failed", 0);

							// Write activity message
							WriteActivityFile(
								"Request Failed");

							// The service's Response text is logged unchanged and stored in the
							// error file, with the service's error code as the entry type.
							sResponse = RetVal.Response;
							WriteCaptureFile(
								sResponse, 0);

							WriteErrorFile(
								sResponse,iRetValue);
						}
					} // if

					iFileCounter++;

				}

			}
			else
			//authentication failed
			{
				// Nothing is sent when authentication fails, so every queued file stays for the
				// next run; the service's error code becomes the error entry's type.
				WriteCaptureFile(
					" Could Not Authenticate, Username or Password Invalid", 0);
				WriteCaptureFile(" Error Code: " + RetVal.ErrorCode, 0);
				WriteCaptureFile(" " + RetVal.Response, 0);
				WriteErrorFile(" " + RetVal.Response,RetVal.ErrorCode);
			}

			// Close capture file
			WriteCaptureFile("",2);
		}
 
		#region Output Files
		/// <summary>
		/// Write a message to the capture log
		/// </summary>
		/// <param name="sLogMessage"></param>
		/// <param name="iMode"></param>
		public void WriteCaptureFile(string sLogMessage,int iMode)
		{
			// Mode 0 indicates not first, not last
			// Mode 1 indicates first capture log write
			// Mode 2 indicates last capture log write
			// Mode 3 indicates exception log write

			if(iMode == 1)
			{
				// Mode 1 sets indentation and writes a fixed header element, then also reaches the
				// timestamped branch below, so the first call writes two elements.
				XmlCaptureWriter.Formatting = System.Xml.Formatting.Indented;
				XmlCaptureWriter.WriteElementString(
					"LogMessage","Using New Web ECS Interface");
			}
			if(iMode == 3)
			{
				// Exception mode skips the timestamp and the repeat check, and it also records the
				// text in the error file with type 1.
				XmlCaptureWriter.WriteElementString(
					"LogMessage","Exception Error: " + sLogMessage + "!");

				WriteErrorFile(
					"Exception Error: " + sLogMessage + "!", 1);
			}
			else
			{
				string sTimeOfDay =
					"[" + DateTime.Now.ToLongTimeString() + "] ";
				// Drops an immediate repeat: logging the same text twice in a row in mode 0 writes
				// one element. The first call compares against null, which never matches, so it is
				// written.
				if(!sLogMessage.Equals(sLastCaptureMessage))
				{
					XmlCaptureWriter.WriteElementString(
						"LogMessage",
						sTimeOfDay + sLogMessage);
				}
			}

			// Mode 2 closes the writer and its file, so it has to be the last capture call of the
			// run.
			if(iMode == 2)
			{
				XmlCaptureWriter.Close();
			}
			else
			{
				XmlCaptureWriter.Flush();
			}

			sLastCaptureMessage = sLogMessage;
		}

		public void WriteExceptionError(string sLogMessage, System.Exception exception)
		{
			// Mode 3 already adds an error entry of type 1 and the call below adds one of type 9,
			// so each logged exception leaves two error entries with the same text.
			WriteCaptureFile(
				"Exception Error: " + 
				sLogMessage + "! " + exception.Message, 3);
				
			WriteErrorFile(
				"Exception Error: " + 
				sLogMessage + "! " + exception.Message, 9);

		}

		public void WriteErrorFile(string sMessage, int iType)
		{
			// The numeric type is stored as decimal text, e.g. 9 becomes "9".
			string sType = "" + iType;
			string sOldEntries = null; 

			if(File.Exists(EMDEON_ERROR_FILE))
			{
				// The file is read in full and then recreated, so each call rewrites the whole
				// error history plus one new entry.
				StreamReader sr = new StreamReader(EMDEON_ERROR_FILE);
				sOldEntries = sr.ReadToEnd();
				sr.Close();
			}

			XmlTextWriter XmlWriter = 
				new System.Xml.XmlTextWriter(EMDEON_ERROR_FILE, null);

			XmlWriter.Formatting = System.Xml.Formatting.Indented;
			
			// The old file content is copied back raw ahead of the new entry, so entries pile up
			// as sibling elements. If there is no old file, sOldEntries stays null and nothing is
			// written before the entry.
			XmlWriter.WriteRaw(sOldEntries);

			XmlWriter.WriteStartElement(EMDEON_ERROR_ENTRY);

			XmlWriter.WriteElementString(EMDEON_ERROR_TYPE, sType);
			XmlWriter.WriteElementString(EMDEON_ERROR_MESSAGE, sMessage);

			XmlWriter.Close();
			return;

		}

		/// <summary>
		/// Recreates the activity file on each call, so it holds only the latest message as a
		/// single element.
		/// </summary>
		public void WriteActivityFile(string sMessage)
		{
			// Write activity file
			XmlTextWriter XmlWriter =
				new System.Xml.XmlTextWriter(WEB_ECS_ACTIVITY_FILE, null);

			XmlWriter.Formatting = System.Xml.Formatting.Indented;

			XmlWriter.WriteElementString(
				WEB_ECS_ACTIVITY_MESSAGE,
				sMessage);

			XmlWriter.Close();

			// Remember the last message
			sLastActivityMessage = sMessage;

			return;
		}
		
		
		private static void WriteDoneFile()
		{
			// Main calls this after the constructor returns, whether the run finished, was aborted
			// or stopped early on a proxy or authentication error; it is skipped only if an
			// exception escapes the constructor.
			StreamWriter swDone = new StreamWriter(ECS_DONE_FILE);
			swDone.Write("Done");
			swDone.Close();
		}
		#endregion
	
		public void GetLoginInfo()
		{
			// With XmlResolver set to null, external resources referenced by the script are not
			// fetched.
			XmlTextReader reader= new System.Xml.XmlTextReader(ECS_LOGIN_SCRIPT);
			reader.XmlResolver = null;

			if(fiFiles != null)
			{
				if(fiFiles.Length >0)
				{
					// Seeds the upload name from the first queued file; a FileName element in the
					// script overrides it.
					sUploadFile  = fiFiles[0].FullName;
					sUploadFilename = sUploadFile;

					WriteCaptureFile(
						" File Name: " + sUploadFilename, 0);
				}
			}

			// Default URL, may be changed by the RunMode or Url setting
			sURL = "https://its.emdeon.com/ITS/itsws.asmx";

			// Find login and password in ECS script
			reader.Read();
			// The first node is consumed before the loop and is never tested against the tag
			// names. For each matched tag, the reader steps onto the element's text and ReadString
			// returns it.
			while(reader.Read())
			{
				if(reader.IsStartElement())
				{
					if (reader.Name == EMDEON_LOGIN_ID_XML_TAG)
					{
						reader.Read();
						sUserID = reader.ReadString();
					}
					if (reader.Name == EMDEON_LOGIN_PASSWORD_XML_TAG)
					{
						reader.Read();
						sPassword = reader.ReadString();
					}
					if (reader.Name == EMDEON_MESSAGE_TYPE_XML_TAG)
					{
						reader.Read();
						sMessageType = reader.ReadString();
					}
					if (reader.Name == EMDEON_PRODUCTION_XML_TAG)
					{
						reader.Read();
						sProduction = reader.ReadString();

						// RunMode "1" selects the cert host and any other value the default host;
						// a Url element replaces either, and whichever of RunMode and Url comes
						// later in the script wins.
						if(sProduction == "1")
						{
							sURL = "https://cert.its.emdeon.com/ITS/itsws.asmx";
						}
						else
						{
							sURL = "https://its.emdeon.com/ITS/itsws.asmx";
						}
					}
					if (reader.Name == EMDEON_URL_XML_TAG)
					{
						reader.Read();
						sURL = reader.ReadString();
					}
					if (reader.Name == EMDEON_UPLOAD_FILENAME_XML_TAG)
					{
						reader.Read();
						sUploadFilename = reader.ReadString();
						sUploadFile = sUploadFilename;
					}
					if (reader.Name == EMDEON_NEW_PASSWORD_XML_TAG)
					{
						reader.Read();
						sNewPassword = reader.ReadString();
					}
					if (reader.Name == EMDEON_BATCH_REALTIME_XML_TAG)
					{
						reader.Read();
						// An empty TransmitMode element reads as "" and so maps to R.
						sBatchRealtime=reader.ReadString();

						//set 0 to B (Batch), anything else to R (Realtime)
						if(sBatchRealtime=="0")
						{
							sBatchRealtime="B";
						}
						else
						{
							sBatchRealtime="R";
						}
					}
				}
			}
			reader.Close();
		}

		[STAThread]
		static void Main() 
		{
			// The constructor performs the entire run; the instance itself is not kept.
			new EmdeonEligibility();
			WriteDoneFile();
		}

		#region QueryProxy
		public void QueryProxy(ref string sProxy)
		{

			InternetSettingsReader proxyInfo = new InternetSettingsReader();
			InternetSettingsReader.PerConnFlags connectionType;
			
			//find if there is a connection
			connectionType=proxyInfo.ConnectionType;

			WriteCaptureFile(
				"Connection Type: " + connectionType, 0);

			// Matches by flag name text rather than by value, so the proxy branch runs whenever
			// the printed connection type contains the PROXY_TYPE_PROXY name.
			if(connectionType.ToString().IndexOf(InternetSettingsReader.PerConnFlags.PROXY_TYPE_PROXY.ToString()) >= 0 )
			{
				if(proxyInfo.ProxyAddr.Length > 0)
					sProxy =  proxyInfo.ProxyAddr;

				// The port is appended only when it is positive: an address host with port 8080
				// gives host:8080, and with port 0 just host.
				if(proxyInfo.ProxyPort > 0)
					sProxy += ":" + proxyInfo.ProxyPort;

				WriteCaptureFile(
					"Setting Proxy: " + sProxy, 0);
			}
			else
			{
				WriteCaptureFile("Do Not Use Proxy", 0);
			}
		}// QueryProxy
		#endregion
	//class
	}

//namespace
}
