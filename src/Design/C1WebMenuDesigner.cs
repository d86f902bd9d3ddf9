/*
 * Designer for the menu control that keeps C1MenuBaseDesigner's behaviour. Its overrides only call
 * the base members.
 */
using C1.Util.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using sw = System.Windows;
using swf = System.Windows.Forms;
using swfd = System.Windows.Forms.Design;
using System.Windows.Forms;
using mshtml;
using Microsoft.Win32;
namespace C1.Web.C1Command.Design
{
	// a complex control as the one of C1.NET
	public class C1WebMenuDesigner : C1MenuBaseDesigner
	{
		/// <summary>
		/// A direct cast, so it throws InvalidCastException if the designed component is not a
		/// C1WebMenu.
		/// </summary>
		private C1WebMenu Control
		{ get { return (C1WebMenu)base.Component; } }

		#region ** initializing
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		#endregion
	}
}
