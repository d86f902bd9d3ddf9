using System;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.C1Command;
using C1.Web.C1Command.Design;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	public class EventNameEditorTests
	{
		/// <summary>A property grid's drop-down: it clicks the entry named Pick, or closes without a pick.</summary>
		class DropDown : IWindowsFormsEditorService, IServiceProvider
		{
			public string Pick;

			public object GetService(Type serviceType)
			{
				return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
			}

			public void DropDownControl(Control control)
			{
				ListBox list = (ListBox)control;
				if (Pick == null)
					return;
				list.SelectedIndex = list.Items.IndexOf(Pick);
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
			}

			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
		}

		[Fact]
		public void EditorDropsDownTheEventsAndReturnsThePickedOne()
		{
			EventNameEditor editor = new EventNameEditor();
			SubMenuTests.Context context = new SubMenuTests.Context { Instance = new ScriptDef("onclick", "f()") };
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));

			Assert.Equal("onmouseup", editor.EditValue(context, new DropDown { Pick = "onmouseup" }, "onclick"));
			Assert.Equal("onclick", editor.EditValue(context, new DropDown(), "onclick"));
		}
	}
}
