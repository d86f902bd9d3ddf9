/*
 * Adds an "Append Toggle Group" verb to the toolbar designer. The verb is shared with children, so
 * toolbar items offer it too. It creates a toggle group holding one button captioned "Toggle" and
 * appends it through AddControl.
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
	public class C1WebToolBarDesigner : C1WebToolBarContainerBaseDesigner
	{
		protected internal override ArrayList GetSharedWithChildrenVerbs()
		{
			ArrayList verbs = base.GetSharedWithChildrenVerbs();
			verbs.Add(new DesignerVerb("Append Toggle Group", new EventHandler(this.OnAppendToggleGroup)));
			return verbs;
		}

		#region ** verbs
		private void OnAppendToggleGroup(object sender, EventArgs e)
		{
			C1WebToolBarToggleGroup tg = new C1WebToolBarToggleGroup();
			C1WebToolBarButton b = new C1WebToolBarButton();
			b.Text = "Toggle";
			// The button joins the group before persisting, so its markup is written inside the
			// group's tag.
			tg.Controls.Add(b);
			this.AddControl(tg);
		}
		#endregion
	}
}
