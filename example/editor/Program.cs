using System;
using System.Windows.Forms;
using C1.Web.C1Command;

namespace C1.Web.C1Command.Example
{
	/// <summary>
	/// A window with a ScriptDef in a property grid: EventName drops down the script events.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "ScriptDef";
			form.Width = 400;
			form.Height = 300;
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = new ScriptDef("onclick", "alert('hi')");
			form.Controls.Add(grid);
			Application.Run(form);
		}
	}
}
