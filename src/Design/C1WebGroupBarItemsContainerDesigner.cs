/*
 * Adds an "Append Group Item" verb to the items-container designer. Each new item is captioned
 * "Item" and appended through the inherited AddControl.
 */
using System;
using System.Collections;
using C1.Util.Localization;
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
	// designs the template
	public class C1WebGroupBarItemsContainerDesigner : C1WebToolBarContainerBaseDesigner
	{
		protected internal override ArrayList GetSharedWithChildrenVerbs()
		{
			ArrayList verbs = base.GetSharedWithChildrenVerbs();
			// Because this list is shared with children, item designers that call it in
			// OnSetParent also show this verb, next to Append Button and Append Separator.
			verbs.Add(new DesignerVerb("Append Group Item", new EventHandler(this.OnAppendItem)));
			return verbs;
		}

		#region ** verbs
		private void OnAppendItem(object sender, EventArgs e)
		{
			C1WebGroupBarItem i = new C1WebGroupBarItem();
			i.Text = "Item";
			this.AddControl(i);
		}
		#endregion
	}
}
