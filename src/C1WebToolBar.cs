/*
 * Sets the toolbar's default look and collects static helpers used across the control library. The
 * helpers find a component's designer through its design-time site, name view-state keys, parse
 * 'key=value;' lists, set properties by name, and detect Internet Explorer, which is assumed while
 * designing.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Summary description for C1WebToolBar.
	/// </summary>
	[ToolboxBitmap(typeof(C1WebToolBar))]
	[Designer(typeof(C1WebToolBarDesigner))]
	public class C1WebToolBar : C1WebToolBarContainerBase
	{
		#region Constructors
		public	C1WebToolBar()
		{
			BackColor				= System.Drawing.Color.Silver;
			BorderColor				= System.Drawing.Color.White;
			BorderStyle				= System.Web.UI.WebControls.BorderStyle.Outset;
			BorderWidth				= new Unit("2px");
		}
		#endregion
	}
	#region MenuOptions
	internal class MenuOptions
	{
		public const int OptionOne				= 1;
		public const int OptionTwo				= 2;
		public const int OptionThree			= 3;
	}
	#endregion
	#region DesignHelpers
	internal class DesignHelpers
	{
		internal static IDesigner GetDesigner(IComponent c)
		{
			// Returns null at run time or when no designer host service is available, so callers
			// must handle a missing designer.
			if(c==null || c.Site==null || !c.Site.DesignMode) { return null; }
			IDesignerHost host = c.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null) { return null; }
			return host.GetDesigner(c.Site.Component);
		}
		
		internal static ControlDesigner GetControlDesigner(WebControl control)
		{
			return GetDesigner(control) as ControlDesigner;
		}

		#region ViewState functions
		internal static string GetStateKey(Control control)
		{
			// E.g. a control with ClientID Menu1 gets the key '__Menu1_State'.
			return "__" + control.ClientID + "_State";
		}
		#endregion

		#region ControlClientScriptUtil functions
		internal static NameValueCollection ParseKeyValuePairs(string text)
		{
			NameValueCollection nm = new NameValueCollection();
			if (text != null)
			{
				string[] array = text.Split( ';' );
				foreach ( string str in array)
				{
					// Segments without '=' are skipped and only the first two pieces are kept, so
					// 'a=1;b;c=2=3' yields a=1 and c=2. A repeated key is appended, and
					// NameValueCollection then returns its values joined with commas.
					string[] sArg = str.Split( '=' );
					if(sArg.Length >= 2) { nm.Add(sArg[0],sArg[1]); }
				}
			}
			return nm;
		}
		#endregion
		internal static void SetPropertyValue(object component, string propertyName, object val)
		{
			// Looking the property up through TypeDescriptor means an unknown name is silently
			// ignored instead of throwing.
			PropertyDescriptor property = TypeDescriptor.GetProperties( component )[propertyName];
			if(property!=null) { property.SetValue(component, val); }
		}

		#region Browser functions 
		internal static bool IsInDesignMode(Control control)
		{
			return control.Site!=null && control.Site.DesignMode;
		}

		internal static bool IsInternetExplorer(Control control, HttpContext context)
		{
			// In design mode the context is not touched and IE is assumed; otherwise context must
			// be non-null.
			string browser = IsInDesignMode(control) ? "IE" : context.Request.Browser.Browser.ToUpper(CultureInfo.InvariantCulture);
			return (browser == "IE");
		}
		#endregion
	}
	#endregion
}
