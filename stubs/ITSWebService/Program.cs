// Stand-in for the ITS web service, the clearinghouse that forwards each eligibility request to a
// payer. It answers the two operations the program calls, Authenticate and SendRequest, as SOAP
// 1.1 document/literal on a port of this machine, and makes each 271 reply from its 270 request.
// Usage: ITSWebService <port> <login> <password>
namespace ITSWebService
{
	using System;
	using System.Net;
	using System.Text;
	using System.Xml;

	public class Program
	{
		private const string SERVICE_NAMESPACE = "https://its.emdeon.com/PRODUCTION/webservices/";
		private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";
		private const int LOGIN_REFUSED = 101;
		private const int FORMAT_REFUSED = 102;
		private const int NOT_X12 = 103;
		// Like the service's host, it refuses a request longer than 4 MB without reading it.
		private const long MAX_REQUEST_LENGTH = 4096 * 1024;

		private static string sLogin;
		private static string sPassword;

		static void Main(string[] args)
		{
			sLogin = args[1];
			sPassword = args[2];

			// The wildcard host also takes requests that come through a proxy for another host.
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://+:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("Listening on port " + args[0]);

			while(true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context);
				}
				catch(Exception ex)
				{
					context.Response.StatusCode = 500;
					Console.WriteLine("Request failed: " + ex.Message);
				}
				context.Response.Close();
			}
		}

		private static void Answer(HttpListenerContext context)
		{
			if(context.Request.ContentLength64 > MAX_REQUEST_LENGTH)
			{
				throw new InvalidOperationException("Maximum request length exceeded");
			}
			XmlDocument request = new XmlDocument();
			request.Load(context.Request.InputStream);
			XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
			names.AddNamespace("soap", SOAP_NAMESPACE);
			XmlElement operation = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);

			int iErrorCode = 0;
			string sResponse = "";
			if(Field(operation, "_Login") != sLogin || Field(operation, "_Password") != sPassword)
			{
				iErrorCode = LOGIN_REFUSED;
				sResponse = "Invalid login or password";
			}
			else if(operation.LocalName == "SendRequest")
			{
				string sRequest = Encoding.UTF8.GetString(Convert.FromBase64String(Field(operation, "_Request")));
				if(Field(operation, "_InputFormat") != "X12")
				{
					iErrorCode = FORMAT_REFUSED;
					sResponse = "Input format must be X12";
				}
				else if(!sRequest.StartsWith("ISA"))
				{
					iErrorCode = NOT_X12;
					sResponse = "Request is not X12: it begins with '" + sRequest.Substring(0, Math.Min(3, sRequest.Length)) + "', not 'ISA'";
				}
				else
				{
					sResponse = Convert.ToBase64String(Encoding.UTF8.GetBytes(sRequest.Replace("ST*270*", "ST*271*")));
				}
			}
			else if(operation.LocalName != "Authenticate")
			{
				throw new InvalidOperationException("Unknown operation " + operation.LocalName);
			}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			context.Response.ContentType = "text/xml; charset=utf-8";
			XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, settings);
			writer.WriteStartElement("soap", "Envelope", SOAP_NAMESPACE);
			writer.WriteStartElement("Body", SOAP_NAMESPACE);
			writer.WriteStartElement(operation.LocalName + "Response", SERVICE_NAMESPACE);
			writer.WriteStartElement(operation.LocalName + "Result", SERVICE_NAMESPACE);
			writer.WriteElementString("ErrorCode", "", iErrorCode.ToString());
			writer.WriteElementString("Response", "", sResponse);
			writer.WriteEndDocument();
			writer.Close();
		}

		private static string Field(XmlElement operation, string sName)
		{
			XmlNode node = operation[sName, SERVICE_NAMESPACE];
			if(node == null)
			{
				return null;
			}
			return node.InnerText;
		}
	}
}
