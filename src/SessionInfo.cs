using System;
using System.Web.UI;

namespace C1.Web.C1Command
{
	// for supporting Session based objects, I not use Cache.
	internal class SessionInfo
	{
		public System.Web.UI.Pair RightArrow = null;
		public System.Web.UI.Pair DownArrow = null;
		public System.Web.UI.Pair CheckMark = null;
		public System.Web.UI.Pair Bullet = null;
		public bool SupportsStyles = true;

		const string sessionKey = "c1c_session_info";

		// this default instance must be created by constructor without any argument
		static SessionInfo DefaultInstance = new SessionInfo();

		// Now, I use Session based object to flush out 
		// branch-aware behavior depends on different requests.
		//
		// According to order of HttpApplication event perform, we earnestly hope
		// life of this object will exist all through a lot of HttpRequest
		// as possible.
		public static SessionInfo GetForSession(System.Web.UI.Page page, System.Web.HttpContext context)
		{
			try
			{
				// store this object inside Session object
				object o = page.Session[sessionKey];
				if (o == null)
				{
					// Built once per session from the first request's browser, then reused for
					// later requests.
					o = new SessionInfo(context);
					page.Session[sessionKey] = o;
				}
				return o as SessionInfo;
			}
			catch 
			{
				// return the default default instance
				return DefaultInstance;
			}
		}

		/// <summary>
		/// The default holds the webdings symbols and assumes styles are supported.
		/// </summary>
		public SessionInfo()
		{
			SupportsStyles = true;
			RightArrow = new Pair("4","font-family:webdings;");
			DownArrow = new Pair("6","font-family:webdings;");
			CheckMark = new Pair("a","font-family:webdings;");
			Bullet = new Pair("&nbsp;&bull;",string.Empty);
		}

		public SessionInfo(System.Web.HttpContext context)
		{
            System.Web.HttpBrowserCapabilities cap = context.Request.Browser;

            // Determine whether the browser supports CSS.
			string browser = cap.Browser.ToLower();
			string platform = cap.Platform.ToLower();
			int majorVersion = cap.MajorVersion;
			
			// Netscape at major version 4 or lower is treated as lacking style support.
			if (browser == "netscape" && majorVersion <= 4)
			{
				SupportsStyles = false;
			}

			else
			{
				SupportsStyles = true;
			}

			if (platform.StartsWith("win"))
			{
				// Only "ie" and "netscape" on a Windows platform get the webdings glyphs; every
				// other case gets entity arrows, since the font may be absent there.
				switch (browser)
				{
					case "ie" :
					case "netscape" :
						RightArrow = new Pair("4","font-family:webdings;");
						DownArrow = new Pair("6","font-family:webdings;");
						CheckMark = new Pair("a","font-family:webdings;");
						Bullet = new Pair("&nbsp;&bull;",string.Empty);
						break;

					default :
						RightArrow = new Pair("&rArr;",string.Empty);
						DownArrow = new Pair("&dArr;",string.Empty);
						CheckMark = new Pair("&nbsp;<b>v</b>",string.Empty);
						Bullet = new Pair("&nbsp;&bull;",string.Empty);
						break;
				}
			}
			else
			{
				RightArrow = new Pair("&rArr;",string.Empty);
				DownArrow = new Pair("&dArr;",string.Empty);
				CheckMark = new Pair("&nbsp;<b>v</b>",string.Empty);
				Bullet = new Pair("&nbsp;&bull;",string.Empty);
			}
		}
		/// <summary>
		/// Per-request counter, kept in the request's items, so a tree built again in the same order
		/// gets the same ids on every request, e.g. c1cRtUid1, then c1cRtUid2.
		/// This field counts only where there is no request.
		/// </summary>
		int _trackObjectID = 1;
		public string GenerateUid()
		{
			System.Web.HttpContext context = System.Web.HttpContext.Current;
			if (context == null)
				return "c1cRtUid" + _trackObjectID++;
			int id = context.Items[sessionKey] == null ? 1 : (int)context.Items[sessionKey];
			context.Items[sessionKey] = id + 1;
			return "c1cRtUid" + id;
		}

	}
}
