/*
 * Toggle-group designer. Buttons appended into the group are captioned "Toggle", and an "Append
 * Toggle Group" entry is listed with no handler and disabled.
 */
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
	// has toggle group related verbs
	public class C1WebToolBarToggleGroupDesigner : C1WebToolBarContainerBaseDesigner
	{
		protected internal override void AddControl(WebControl control)
		{
			// fill out initial caption for the button
			C1WebToolBarButton ttb = control as C1WebToolBarButton;
			if (ttb != null)
				ttb.Text = "Toggle";
 
			base.AddControl (control);		
		}

		protected internal override ArrayList GetSharedWithChildrenVerbs()
		{
			ArrayList verbs = base.GetSharedWithChildrenVerbs();
			// With a null handler and Enabled false, the entry shows in the verb lists of the
			// group and its children but cannot be invoked.
			DesignerVerb v = new DesignerVerb("Append Toggle Group", null);
			v.Enabled = false;
			verbs.Add(v);
			return verbs;
		}
	}
}
