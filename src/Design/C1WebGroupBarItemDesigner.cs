/*
 * Gives group-bar items the toolbar-control designer unchanged, with the same verbs, resize
 * handling and parent-verb merging.
 */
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
	public class C1WebGroupBarItemDesigner : C1WebToolBarControlDesigner
	{
	}
}
