/*
 * Renders a toolbar gap whose size lives in Height under a vertical parent and in Width otherwise.
 * GapWidth is the persisted view of that size, and when the parent layout changes the value is
 * moved to the other dimension.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Summary description for C1WebToolBarSeparator.
	/// </summary>
	[ToolboxItem(false)]
	public class C1WebToolBarSeparator : C1WebToolBarControl
	{
		public C1WebToolBarSeparator()
		{
			GapWidth				= new Unit(7);
		}

		#region Attributes
		
		[Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),PersistenceMode(PersistenceMode.Attribute)]
		public Unit GapWidth
		{
			// Width and Height are hidden from serialization, so this is the only size written to
			// markup.
			get { return (ParentLayout==MenuLayoutEnum.Vertical) ? Height : Width; }
			set 
			{
				if(ParentLayout==MenuLayoutEnum.Vertical) { Height = value; }
				else { Width = value; }
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height=value; }
		}
		#endregion

		#region Style related
		protected override void WriteRenderAttributes(HtmlTextWriter output, C1WebToolBarStyle st)
		{
			base.WriteRenderAttributes(output,st);
			// Adjust the size
			st.Font.Size			= new FontUnit(0);
		}
		#endregion

		#region Parent layout related

		protected override void ProcessNewParentLayout()
		{
			base.ProcessNewParentLayout();
			// E.g. a 7px gap under a vertical parent moves to Width=7px, with Height cleared, when
			// the parent turns horizontal.
			if(ParentLayout==MenuLayoutEnum.Horizontal)
			{
				Width				= Height;
				Height				= Unit.Empty;
			}
			else
			{
				Height				= Width;
				Width				= Unit.Empty;
			}
		}
		#endregion
	}
}
