using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	/// <summary>
	/// Runs example/run.sh on a free port for the tests of one collection and stops it with SIGTERM.
	/// </summary>
	public class ExampleSite : IDisposable
	{
		readonly Process _server;
		public readonly string Url;

		public ExampleSite()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "example", "run.sh")))
				root = Path.GetDirectoryName(root);
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			Url = "http://127.0.0.1:" + port + "/";

			ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(root, "example", "run.sh"));
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["PORT"] = port.ToString();
			foreach (string k in new List<string>(EnvKeys(psi)))
				if (k.StartsWith("MSBuild", StringComparison.OrdinalIgnoreCase))
					psi.EnvironmentVariables.Remove(k);
			_server = Process.Start(psi);

			DateTime end = DateTime.Now.AddMinutes(5);
			while (true)
			{
				try
				{
					using (HttpClient c = new HttpClient())
					{
						c.Timeout = TimeSpan.FromMinutes(2);
						if (c.GetAsync(Url).Result.StatusCode == HttpStatusCode.OK)
							break;
					}
				}
				catch (AggregateException) { }
				if (_server.HasExited || DateTime.Now > end)
					throw new InvalidOperationException("example/run.sh did not serve " + Url);
				Thread.Sleep(1000);
			}
		}

		static IEnumerable<string> EnvKeys(ProcessStartInfo psi)
		{
			foreach (string k in psi.EnvironmentVariables.Keys)
				yield return k;
		}

		public void Dispose()
		{
			Process.Start("kill", "-TERM " + _server.Id).WaitForExit();
			_server.WaitForExit(30000);
		}
	}

	[CollectionDefinition("ExampleSite")]
	public class ExampleSiteCollection : ICollectionFixture<ExampleSite> { }

	/// <summary>
	/// A browser-like client: keeps cookies and posts the page's hidden fields back.
	/// </summary>
	public class Browser
	{
		readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
		readonly string _url;
		public string Html;

		public Browser(ExampleSite site, string userAgent = null)
		{
			_url = site.Url + "Default.aspx";
			if (userAgent != null)
				_client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
			Html = _client.GetStringAsync(_url).Result;
		}

		public string PostBack(string target, string argument, params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
			form["__EVENTTARGET"] = target;
			form["__EVENTARGUMENT"] = argument;
			for (int i = 0; i < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			HttpResponseMessage r = _client.PostAsync(_url, new FormUrlEncodedContent(form)).Result;
			Html = r.Content.ReadAsStringAsync().Result;
			return Html;
		}

		/// <summary>The start tag of the element with this ID.</summary>
		public string Tag(string id)
		{
			return Regex.Match(Html, "<[a-zA-Z]+[^>]*\\sID=\"" + id + "\"[^>]*>").Value;
		}
	}
}
