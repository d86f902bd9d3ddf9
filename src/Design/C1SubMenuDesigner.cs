using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;

using Pair = System.Web.UI.Pair;

namespace C1.Web.C1Command.Design
{
	/// <summary>
	/// Designer for C1SubMenu
	/// </summary>
	public class C1SubMenuDesigner : C1MenuBaseDesigner
	{
		/// <summary>
		/// the actual C1SubMenu-derived control
		/// </summary>
		private C1SubMenu _Submenu
		{
			// Throws an InvalidCastException if the component is not a C1SubMenu.
			get{return ((C1SubMenu)Component);}
		}

		#region properties

		/// <summary>
		/// true while the submenu is collapsed
		/// </summary>
		private bool m_hideSubmenu = false;

		/// <summary>
		/// flag to help remove and restore inhereted class= in frame markup
		/// </summary>
		private bool m_restore_class = false;
		
		/// <summary>
		/// Saved item styles, keyed by item ID
		/// </summary>
		private Hashtable m_savedItemStyles = new Hashtable();

		/// <summary>
		/// Used to store original Width value of HTMLControlDesigner
		/// </summary>
		private object m_wasWidth = null; //string
		#endregion

		#region methods

		/// <summary>
		/// Override to intercept option in right-mouse context menu
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			
			if (WebFormsService != null)
			{
				// hook LoadComplete, so we can reset our visual state for a submenu instance;
				// avoids perpetual visual-hidden state at load, when default state is set on save
				WebFormsService.LoadComplete += new EventHandler(m_wfds_LoadComplete);
			}
			
			if (SelectionService != null)
			{
				// selection state change handlers
				SelectionService.SelectionChanged += new EventHandler(m_ss_SelectionChanged);
			}
			
			if (ComponentChangeService != null)	// keep the parent item mapping in sync
			{
				// This subscribes a second, private handler of the same name as the one in the
				// base class; both run and both are removed on Dispose.
				ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(m_ccs_ComponentChanged);
				ComponentChangeService.ComponentRemoving += new ComponentEventHandler(m_ccs_ComponentRemoving);
			}
		}

		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (ComponentChangeService != null)
			{
				ComponentChangeService.ComponentRemoving -= new ComponentEventHandler(m_ccs_ComponentRemoving);
				ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(m_ccs_ComponentChanged);
			}
			if (SelectionService != null)
			{
				SelectionService.SelectionChanged -= new EventHandler(m_ss_SelectionChanged);
			}
			if (WebFormsService != null)
			{
				WebFormsService.LoadComplete -= new EventHandler(m_wfds_LoadComplete);
			}
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Submenus attach no further event handling
		/// </summary>
		protected override void OnBehaviorAttached()
		{
			base.OnBehaviorAttached();
		}

		/// <summary>
		/// Restore LoadTime-epoch visual representation
		/// </summary>
		private void m_wfds_LoadComplete(object sender, EventArgs e)
		{
			// reset the state and collapse the submenu
			m_hideSubmenu = false;
			// The flag is cleared first, because Collapse returns immediately when it believes it
			// is already collapsed.
			Collapse();
		}

		/// <summary>
		/// Maintain internal bimaping for use below
		/// </summary>
		private void m_ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if(e.Component == this.Component)	//subitem
			{
				C1MenuItem mi = _Submenu.ParentMenuItem;
				// The item's SubMenuID is kept pointing back at this submenu when the submenu's ID
				// changes.
				if (mi != null
					&& mi.SubMenuID != _Submenu.ID) // assure bidirectional mapping
				{
					TypeDescriptor.GetProperties(mi)["SubMenuID"].SetValue(mi, _Submenu.ID);
				}
			}
		}

		/// <summary>
		/// Maintain internal mapping
		/// </summary>
		private void m_ccs_ComponentRemoving(object sender, ComponentEventArgs e)
		{
			if(e.Component == this.Component)	//subitem
			{
				C1MenuItem mi = _Submenu.ParentMenuItem;
				if (mi != null) // assure mapping is terminated
				{
					// Clearing SubMenuID keeps a deleted submenu from being referenced by its
					// former item.
					TypeDescriptor.GetProperties(mi)["SubMenuID"].SetValue(mi, null);
				}
			}
		}

		/// <summary>
		/// Collapse the submenu when it changes
		/// </summary>
		public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			base.OnComponentChanged(sender, e);

			// A submenu with no parent item has no place to be shown, so it is kept collapsed.
			if (WebControlHelper.IsEmptyIdentity(_Submenu.ParentItemID))
			{
				Collapse();
			}
		}
		
		/// <summary>
		/// handle moving in and out of views, and expandable item selection status
		/// </summary>
		private void m_ss_SelectionChanged(object sender, EventArgs e)
		{
			bool isOurSelection = SelectionService.GetComponentSelected(this.Component);
			if (!isOurSelection)
			{
				// check if not any interior item is selected at designer, so we should stay selected too
				foreach(Control ca in _Submenu.Controls)
				{
					if (SelectionService.GetComponentSelected(ca))
					{
						isOurSelection = true;
						break;
					}
				}
			}

			if (isOurSelection)	// we are active
			{
				Pair[] itms = _Submenu.GetMenuPath();
				// Every submenu from the root down to this one is expanded, so a nested selection
				// is visible.
				foreach(Pair p in itms)
				{
					C1MenuItem mi = p.Second as C1MenuItem;
					
					// expand the submenus along the path
					C1MenuItemDesigner idsgnr = m_host.GetDesigner(mi) as C1MenuItemDesigner;
					if (idsgnr != null)
					{
						idsgnr.ExpandSubMenu();
					}
				}
			}
			else	// submenu is not with focus
			{
				if(WebControlHelper.IsEmptyIdentity(_Submenu.ParentItemID))
				{
					Collapse();
				}
			}
		}
		#endregion

		#region smart rendering support

		/// <summary>
		/// Collapse the control to zero size, saving the styles of its items
		/// </summary>
		internal void Collapse()
		{
			// The guard keeps a second collapse from overwriting the saved styles with the
			// collapsed ones.
			if (m_hideSubmenu) return;	// already here
			
			m_hideSubmenu = true;
			
			// save the current styles of the items
			foreach(Control ca in _Submenu.Controls)
			{
				HtmlControlDesigner idsgnr = m_host.GetDesigner(ca) as HtmlControlDesigner;

				// capture original values
				m_savedItemStyles[ca.ID] = new StyleStateSaver(idsgnr.Behavior);
			}
			// also get the child menu's width
			m_wasWidth = Behavior.GetAttribute("width", true);
            
			// menu <div/>
			Control c = WebControlHelper.FindControlById(_Submenu.RootID, _Submenu.Page);
			if (c != null) 
			{
				// get the parent container's abs position, replicate here
				HtmlControlDesigner c_des = m_host.GetDesigner(c) as HtmlControlDesigner;
				int c_left = DesignHelpers.GetOffsetLeft(c_des.Behavior);
				int c_top = DesignHelpers.GetOffsetTop(c_des.Behavior); 
				
				// and show themselves at correct location
				Behavior.SetStyleAttribute("left", true, String.Format("{0}px", c_left), true);
				Behavior.SetStyleAttribute("top", true, String.Format("{0}px", c_top), true);
			}
			else 
			{ 
				Behavior.SetStyleAttribute("left", true, "0px", true);
				Behavior.SetStyleAttribute("top", true, "0px", true);
			}

			// remove explicit size
			Behavior.SetStyleAttribute("height", true, "0px", true);
			Behavior.SetStyleAttribute("width", true, "0px", true);
			// Overflow hidden and zero size keep the items' own css sizes from showing through.
			Behavior.SetStyleAttribute("overflow", true, "hidden", true);	//<-- assure css-handled styles do not interfere
			Behavior.SetStyleAttribute("zIndex", true, 0, true);
			
			// remove class so things calc correctly
			if (m_restore_class) 
			{
				// Only a class set from inheritance by Expand is removed; a class the user set is
				// kept.
				Behavior.RemoveAttribute("CLASS", true);
				m_restore_class = false;
			}
		}
		
		/// <summary>
		/// Show the control at the given location, restoring item styles and inherited styles
		/// </summary>
		internal void Expand(string left, string top)
		{
			// The guard makes repeated expands harmless and keeps the saved state until the next
			// Collapse.
			if (!m_hideSubmenu) return;	// already here
			
			// restore the original submenu visual state
			m_hideSubmenu = false;

			// restore the child's child items, as they may change at design-time
			foreach(Control ca in _Submenu.Controls)
			{
				StyleStateSaver saved = m_savedItemStyles[ca.ID] as StyleStateSaver;
				if (saved != null)
				{
					HtmlControlDesigner idsgnr = m_host.GetDesigner(ca) as HtmlControlDesigner;
					saved.RestoreStyles(idsgnr.Behavior);
				}
			}
			// The saved styles are cleared after restoring so that the next Collapse starts from
			// fresh values.
			m_savedItemStyles.Clear();
			
			// restore the child menu's width
			if(m_wasWidth != null)
				Behavior.SetStyleAttribute("width", true, m_wasWidth, true);

			Behavior.SetStyleAttribute("overflow", true, "visible", true);
			Behavior.SetStyleAttribute("position", true, "absolute", true);
			Behavior.SetStyleAttribute("left", true, left, true);	
			Behavior.SetStyleAttribute("top", true, top, true);
			
			// inherit the following items from parent menu
			if(_Submenu.InheritParentStyle && _Submenu.ParentMenu != null)
			{
				// restore class=
				if (WebControlHelper.IsNullOrBlank(_Submenu.CssClass) && !WebControlHelper.IsNullOrBlank(_Submenu.InhCssClass)) 
				{
					// The inherited class is applied only when the submenu has none of its own,
					// and is recorded so that Collapse removes it.
					Behavior.SetAttribute("CLASS", _Submenu.InhCssClass, true);
					m_restore_class = true;
				}

				// in-line style
				WebColorConverter coc = new WebColorConverter();

				// set style inheritance props
				if (!_Submenu.InhForeColor.IsEmpty) Behavior.SetStyleAttribute("color", true, coc.ConvertToString(_Submenu.InhForeColor), true);
				// Each inherited style is applied only when it is set; empty values leave the
				// element's current style untouched.
				if (!_Submenu.InhBackColor.IsEmpty) Behavior.SetStyleAttribute("backgroundColor", true, coc.ConvertToString(_Submenu.InhBackColor), true);

				if (!_Submenu.InhFontSize.IsEmpty) 
				{
					FontUnitConverter fuc = new FontUnitConverter();
					Behavior.SetStyleAttribute("fontSize", true, fuc.ConvertToString(_Submenu.InhFontSize), true);
				}
				if (!WebControlHelper.IsNullOrBlank(_Submenu.InhFontName)) 
				{
					Behavior.SetStyleAttribute("fontFamily", true, _Submenu.InhFontName, true);
				}
				if (_Submenu.InhFontBold) 
				{ 
					Behavior.SetStyleAttribute("fontWeight", true, "bold", true);
				}
				if (_Submenu.InhFontItalic) 
				{
					Behavior.SetStyleAttribute("fontStyle", true, "italic", true);
				}
				if (_Submenu.InhFontOverline) 
				{
					Behavior.SetStyleAttribute("textDecorationOverline", true, "true", true);
				}
				if (_Submenu.InhFontStrikeout) 
				{ 
					Behavior.SetStyleAttribute("textDecorationLineThrough", true, "true", true);
				}
				if (_Submenu.InhFontUnderline) 
				{ 
					Behavior.SetStyleAttribute("textDecorationUnderline", true, "true", true);
				}
				// set borders
				if (!_Submenu.InhBorderWidth.IsEmpty)
				{
					Behavior.SetStyleAttribute("borderWidth", true, _Submenu.InhBorderWidth.ToString(), true);
				}
			
				if (_Submenu.InhBorderStyle != BorderStyle.NotSet)
				{
					// The BorderStyle name is lowercased to match the CSS keyword, for example
					// Solid becomes "solid".
					Behavior.SetStyleAttribute("borderStyle", true, _Submenu.InhBorderStyle.ToString().ToLower(), true);
				}

				if (!_Submenu.InhBorderColor.IsEmpty)
				{
					Behavior.SetStyleAttribute("borderColor", true, coc.ConvertToString(_Submenu.InhBorderColor), true);
				}
			}
		}

		#endregion
	}
}
