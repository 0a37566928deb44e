// Stand-in for the Windows per-connection proxy settings reader, which asks WinINet for the
// machine's proxy. This machine has no WinINet, so it reads the proxy setting that Mono takes
// here: the environment variable http_proxy, as host:port or http://host:port/.
namespace EmdeonEligibility2
{
	using System;

	public class InternetSettingsReader
	{
		[Flags]
		public enum PerConnFlags
		{
			PROXY_TYPE_DIRECT = 1,
			PROXY_TYPE_PROXY = 2,
			PROXY_TYPE_AUTO_PROXY_URL = 4,
			PROXY_TYPE_AUTO_DETECT = 8
		}

		private string sProxyAddr = "";
		private int iProxyPort;

		public InternetSettingsReader()
		{
			string sSetting = Environment.GetEnvironmentVariable("http_proxy");
			if(sSetting == null || sSetting.Length == 0)
			{
				return;
			}

			if(sSetting.StartsWith("http://"))
			{
				sSetting = sSetting.Substring(7);
			}
			sSetting = sSetting.TrimEnd('/');

			int iColon = sSetting.LastIndexOf(':');
			if(iColon >= 0)
			{
				int.TryParse(sSetting.Substring(iColon + 1), out iProxyPort);
				sSetting = sSetting.Substring(0, iColon);
			}
			sProxyAddr = sSetting;
		}

		public PerConnFlags ConnectionType
		{
			get
			{
				if(sProxyAddr.Length > 0)
				{
					return PerConnFlags.PROXY_TYPE_DIRECT | PerConnFlags.PROXY_TYPE_PROXY;
				}
				return PerConnFlags.PROXY_TYPE_DIRECT;
			}
		}

		public string ProxyAddr
		{
			get
			{
				return sProxyAddr;
			}
		}

		public int ProxyPort
		{
			get
			{
				return iProxyPort;
			}
		}
	}
}
