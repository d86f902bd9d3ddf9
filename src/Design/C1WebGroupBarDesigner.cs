/*
 * Adds an "Append Groupbar Group" verb to the group-bar designer. The verb creates a C1WebGroup
 * and appends its persisted markup through the inherited AddControl.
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
	public class C1WebGroupBarDesigner : C1WebToolBarContainerBaseDesigner
	{
		protected internal override ArrayList GetNonSharedVerbs()
		{
			ArrayList verbs = base.GetNonSharedVerbs();
			// Placed in the non-shared list, so it appears on the group bar itself but is not
			// offered by child designers through OnSetParent.
			verbs.Add(new DesignerVerb("Append Groupbar Group", new EventHandler(this.OnAppendGroup)));
			return verbs;
		}
		#region ** verbs
		private void OnAppendGroup(object sender, EventArgs e)
		{
			this.AddControl(new C1WebGroup());
		}
		#endregion
	}
}
