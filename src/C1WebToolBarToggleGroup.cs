/*
 * Declares the public toggle-group control with no behaviour of its own, attaching its designer
 * and hiding it from the toolbox.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Summary description for C1WebToolBarToggleGroup.
	/// </summary>
	
	[Designer(typeof(C1WebToolBarToggleGroupDesigner)), ToolboxItem(false)]
	public class C1WebToolBarToggleGroup : C1WebToolBarToggleGroupBase
	{
		public C1WebToolBarToggleGroup()
		{
		}
	}
}
