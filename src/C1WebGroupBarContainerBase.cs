using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Adds the four group-button styles. Like the item styles, they are created on first access
	/// through CreateControlStyle.
	/// </summary>
	[ToolboxItem(false)]
	public class C1WebGroupBarContainerBase : C1WebToolBarContainerBase
	{
		C1WebToolBarStyle _ButtonStyle = null;
		C1WebToolBarStyle _HoverButtonStyle = null;
		C1WebToolBarStyle _SelectedButtonStyle = null;
		C1WebToolBarStyle _DisabledButtonStyle = null;

		public C1WebGroupBarContainerBase() 			
		{
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle ButtonStyle 
		{
			get
			{
				// The button styles stay null until CreateControlStyle runs. This getter forces
				// that, so it never returns null.
				if (!ControlStyleCreated) 
				{
					//  create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _ButtonStyle;
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle HoverButtonStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					//  create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _HoverButtonStyle;
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle SelectedButtonStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					//  create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _SelectedButtonStyle;
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle DisabledButtonStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					//  create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _DisabledButtonStyle;
			}
		}
		/// <summary>
		/// The base call runs first, so the item styles exist before the button styles are created.
		/// </summary>
		protected override Style CreateControlStyle()
		{
			if (_ButtonStyle != null) return base.CreateControlStyle();
			Style style =base.CreateControlStyle();

			_ButtonStyle =new C1WebToolBarStyle();
			_HoverButtonStyle =new C1WebToolBarStyle();
			_SelectedButtonStyle =new C1WebToolBarStyle();
			_DisabledButtonStyle =new C1WebToolBarStyle();
			return style;
		}
	}
}
