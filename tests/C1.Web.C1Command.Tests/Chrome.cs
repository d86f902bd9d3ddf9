using System;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	/// <summary>
	/// Debian's headless chromium on the example page; on dispose it asserts that no script error was logged.
	/// </summary>
	public class Chrome : IDisposable
	{
		public readonly ChromeDriver Driver;

		public Chrome(ExampleSite site)
		{
			ChromeOptions options = new ChromeOptions();
			options.BinaryLocation = "/usr/bin/chromium";
			options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking",
				"--disable-component-update", "--disable-sync", "--window-size=1200,900");
			options.SetLoggingPreference(LogType.Browser, LogLevel.All);
			ChromeDriverService service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
			service.HideCommandPromptWindow = true;
			Driver = new ChromeDriver(service, options, TimeSpan.FromMinutes(2));
			Driver.Navigate().GoToUrl(site.Url + "Default.aspx");
		}

		public IWebElement this[string id]
		{
			get { return Driver.FindElement(By.Id(id)); }
		}

		public void Hover(string id)
		{
			new Actions(Driver).MoveToElement(this[id]).Perform();
		}

		public object Script(string script, params object[] args)
		{
			return Driver.ExecuteScript(script, args);
		}

		/// <summary>Clicks and waits until the page that the click posts back has loaded.</summary>
		public void ClickAndWait(string id)
		{
			IWebElement old = Driver.FindElement(By.TagName("html"));
			this[id].Click();
			DateTime end = DateTime.Now.AddSeconds(60);
			while (true)
			{
				try { old.GetAttribute("id"); }
				catch (StaleElementReferenceException) { break; }
				if (DateTime.Now > end)
					throw new TimeoutException("no postback");
				System.Threading.Thread.Sleep(100);
			}
		}

		public void Dispose()
		{
			try
			{
				Assert.Empty(Driver.Manage().Logs.GetLog(LogType.Browser).Where(e => e.Message.Contains("Uncaught")));
			}
			finally
			{
				Driver.Quit();
			}
		}
	}
}
