/*
 * Drop-down type editor for picking a script event name from a fixed list. EditValue shows a
 * reused list box through the Windows Forms editor service. It returns the selected entry only
 * when the user confirmed by click or Enter; otherwise closing the drop-down leaves the value
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using mshtml;
namespace C1.Web.C1Command.Design
{
	///<summary>
	/// Type editor for choosing event name.
	///</summary>
	public class EventNameEditor : UITypeEditor
	{
		/// <summary>
		/// Added to the list box, which is then sorted, so entries always show in alphabetical
		/// order.
		/// </summary>
		private static object[] jsEvents = new object[] {"onclick", "onmousedown", "onmouseenter", "onmouseleave", "onmousemove", "onmouseout", "onmouseover", "onmouseup", "onmousewheel"};

		private IWindowsFormsEditorService editorService = null;
		private bool confirm = false;
		private EventNameListBox listBox = null;

		// edits value
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context instance, a provider or the editor service, the incoming value is
			// returned as is.
			if (context != null && context.Instance != null && provider != null)
			{
				editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if (editorService != null)
				{
					ListBox b = CreateControl(value as string);
					// Reset before each drop-down: DropDownControl blocks until the drop-down
					// closes, and only OnClick sets this to true.
					confirm = false;
					editorService.DropDownControl(b);
					if (confirm)
						if (b.SelectedIndex != -1) value = b.Items[b.SelectedIndex];
				}
			}
			return value;
		}

		// drop down
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		// confirm selection on click
		private void OnClick(object sender, EventArgs e)
		{
			if (editorService != null)
			{	
				confirm = true;
				editorService.CloseDropDown();
			}
		}
		#region ** listbox
		private class EventNameListBox : ListBox
		{
			protected override bool ProcessDialogKey(Keys keyData)
			{
				if (keyData == Keys.Enter)
				{
					// Resolves to ListBox.OnClick, which raises Click and so reaches the editor's
					// OnClick handler. Enter therefore confirms just like a mouse click.
					OnClick( new EventArgs());
				}
				return base.ProcessDialogKey (keyData);
			}
		}

		private EventNameListBox CreateControl(string selected)
		{
			// One list box is built per editor instance and reused across edits, so the Click
			// handler is added once, with the list box.
			if (listBox == null)
			{
				listBox = new EventNameListBox();
				listBox.Click += new EventHandler (OnClick);
				listBox.BorderStyle = BorderStyle.None;
				listBox.Items.AddRange(jsEvents);
				listBox.Sorted = true;
			}
			// A value not in the list gives IndexOf -1, which clears the selection. A null value
			// keeps the selection left from the previous edit.
			if (selected != null)
				listBox.SelectedIndex = listBox.Items.IndexOf(selected);
			return listBox;
		}
		#endregion
	}
}
