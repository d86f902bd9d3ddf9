/*
 * Collection editor for child controls that keeps CollectionEditor's behaviour. The constructor
 * only passes the collection type to the base class.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Web.UI.WebControls;

namespace C1.Web.C1Command.Design
{
	#region ** ControlsCollectionEditor class

	/// <summary>
	/// Collection editor for child controls. 
	/// </summary>
	public class ControlsCollectionEditor : CollectionEditor
	{
		public ControlsCollectionEditor(Type type) : base(type)
		{
		}
	}
	#endregion
}
