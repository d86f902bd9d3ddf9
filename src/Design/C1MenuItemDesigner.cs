using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using mshtml;

using Key  = System.Web.UI.Pair;

namespace C1.Web.C1Command.Design
{
	/// <summary>
	/// Designer for C1MenuItem
	/// </summary>
	public class C1MenuItemDesigner : ControlDesigner
	{
		/// <summary>
		/// the actual C1MenuItem-derived control
		/// </summary>
		private C1MenuItem _MenuItem
		{
			// Throws an InvalidCastException if the component is not a C1MenuItem.
			get{return ((C1MenuItem)Component);}
		}

		/// <summary>
		/// Returns the item's parent control, which is a C1MenuBase
		/// </summary>
		private C1MenuBase _ParentMenu
		{
			get
			{
				// This is null while the item has no parent or its parent is not a menu; callers
				// check for that.
				return this._MenuItem.Parent as C1MenuBase;
			}
		}

		/// <summary>
		/// Are the items of the menu laid out vertically?
		/// </summary>
		private bool isVertical
		{
			get
			{
				C1MenuBase menu = _ParentMenu;
				// A missing parent, or a parent that is not a C1WebMenu, for example a submenu, is
				// treated as vertical.
				if(menu == null || !(menu is C1WebMenu))
				{
					return true;
				}
				return ((C1WebMenu)menu).GetMenuLayout() != MenuLayoutEnum.Horizontal;
			}
		}

		#region properties

		/// <summary>
		/// owner document host
		/// </summary>
		private IDesignerHost m_host=null;

		/// <summary>
		/// ISelectionService
		/// </summary>
		private ISelectionService m_ss=null;

		/// <summary>
		/// CDS verbs
		/// </summary>
		private DesignerVerbCollection m_verbs=null;

		/// <summary>
		/// IWebFormsDocumentService
		/// </summary>
		private IWebFormsDocumentService m_wfds=null;

		/// <summary>
		/// Used to keep track of selection changes for synchronization purposes
		/// </summary>
		private bool m_sel_last_selected = false;

		/// <summary>
		/// flag to block double-ups in attribute reset, et al
		/// </summary>
		private bool m_resizeInprogress = false;

		#endregion
		
		#region methods

		/// <summary>
		/// Override to intercept option in right-mouse context menu
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			
			// retrieve external services
			m_host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			m_ss = GetService(typeof(ISelectionService)) as ISelectionService;
			if (m_ss != null)
			{
				m_ss.SelectionChanged += new EventHandler(m_ss_SelectionChanged);
			}
			m_wfds = GetService(typeof(IWebFormsDocumentService)) as IWebFormsDocumentService;
			
			// create verbs, i.e. context menu items
			m_verbs = new DesignerVerbCollection();
			// Verb indices 0, 1 and 2 are enabled or disabled in the Verbs getter, so the order
			// must stay.
			m_verbs.Add(new DesignerVerb("&Insert Item", new EventHandler(OnInsertItem)));
			m_verbs.Add(new DesignerVerb("&Append Item", new EventHandler(OnAppendItem)));
			m_verbs.Add(new DesignerVerb("Create &Submenu", new EventHandler(OnCreateSubmenu)));
			m_verbs.Add(new DesignerVerb("Save Menu as &XML...", new EventHandler(OnSaveTreeAsXml)));
			m_verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),typeof(AssemblyProductAttribute))).Product + "...",new EventHandler(OnShowAboutBox)));
		}


		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_ss != null)
			{
				// Unsubscribing stops selection events from reaching a disposed designer; m_wfds
				// is not cleared.
				m_ss.SelectionChanged -= new EventHandler(m_ss_SelectionChanged);
				m_ss = null;
			}
			
			if (m_verbs != null)
			{
				m_verbs.Clear();
				m_verbs = null;
			}

			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Attach mshtml events to interact with IE design-time
		/// </summary>
		protected override void OnBehaviorAttached()
		{
			base.OnBehaviorAttached();

			// also handle those events
			IHTMLElement2 el = Behavior.DesignTimeElement as IHTMLElement2;
			el.onresize = this;
			
			IHTMLElement3 el3 = Behavior.DesignTimeElement as IHTMLElement3;
			el3.onresizestart = this;
			el3.onresizeend = this;
		}

		#region COM extenders: mshtml event sink

		/// <summary>
		/// COM DISPID_VALUE
		/// </summary>
		[DispId(0)]	// = 0
		public void DefaultComMethod()
		{			
			if (Behavior == null) return;
			
			// needed for resizing logic
			IHTMLElement be = Behavior.DesignTimeElement as IHTMLElement;
			IHTMLDocument2 doc2 = be.document as IHTMLDocument2;
			HTMLWindow2 win2 = doc2.parentWindow as HTMLWindow2;
			
			// One sink receives resize, resizestart and resizeend; the event type picks the
			// handling.
			string eventType = win2.@event.type;

			if (eventType == "resizestart")
			{
				m_resizeInprogress = true;
				// Bubbling is cancelled so the parent menu's own resizestart handler does not run
				// and clear the item widths.
				win2.@event.cancelBubble = true;
				// The submenu is collapsed during the drag so its position does not lag behind the
				// item.
				CollapseSubMenu();
				return;
			}
			else if (eventType == "resize")
			{
				// Only resizes made while this item is being dragged propagate to the parent menu.
				if (m_resizeInprogress) // explicit change to us
				{
					ResizeParentMenu();
				}
			}
			else if (eventType == "resizeend")
			{
				m_resizeInprogress = false;
				// After the drag the submenu is reopened or closed again to match the current
				// selection and the new geometry.
				SynchronizeBoundSubmenu();
			}
		}

		/// <summary>
		/// when resizing a child, resize the parent
		/// </summary>
		private void ResizeParentMenu()
		{
			// only if we're in a vertical context
			C1MenuBase menu = _ParentMenu;
			// Only vertical menus take their width from an item; in a horizontal menu the items
			// sit side by side.
			if(menu == null || (menu.GetMenuLayout() == MenuLayoutEnum.Horizontal))
			{
				return;
			}

			// only if we're sizing explicitly
			if (_MenuItem.Width.IsEmpty)
			{
				// An empty width means the item is autosized, so there is no width to copy.
				return;
			}

			// block endless loop
			C1MenuBaseDesigner menuDesigner = m_host.GetDesigner(menu) as C1MenuBaseDesigner;
			// Without this guard, setting the menu's Width raises changes that could resize items
			// and call back in a loop.
			if (menuDesigner != null && !menuDesigner.SuppressLayoutUpdate)
			{
				menuDesigner.SuppressLayoutUpdate = true;
				// Going through the property descriptor records the change for undo and
				// serialization.
				TypeDescriptor.GetProperties(menu)["Width"].SetValue(menu, _MenuItem.Width);
				menuDesigner.SuppressLayoutUpdate = false;
			}
		}

		#endregion
		
		#region design-time behavior

		/// <summary>
		/// Handles selection of the About verb
		/// </summary>
		private void OnShowAboutBox(object sender, EventArgs e)
		{
			C1.Win.ProviderInfo.ShowAboutBox(this._MenuItem.Parent);
		}
		
		#endregion

		#endregion

		#region Verbs

		/// <summary>
		/// Optionally expand the context menu based on our conditions
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get 
			{
				if (m_verbs != null)
				{
					// insert and append are relative to parent control; a submenu needs a parent menu
					bool enable = _MenuItem.Parent != null;
					((MenuCommand)m_verbs[0]).Enabled = enable;
					((MenuCommand)m_verbs[1]).Enabled = enable;
					((MenuCommand)m_verbs[2]).Enabled = _ParentMenu != null;
				}
				return m_verbs;
			}
		}

		#endregion // Verbs

		#region General Tag operations

		/// <summary>
		/// Insert new item before the selected one
		/// </summary>
		private void OnInsertItem(object sender, EventArgs e)
		{
			C1MenuBaseDesigner dsgnr = m_host.GetDesigner(_MenuItem.Parent) as C1MenuBaseDesigner;
			// A null return from GetDesigner for a parent that is not a menu makes this throw.
			dsgnr.InsertItemHtml(this.Component, "Insert Item");
		}

		/// <summary>
		/// Add a new item at the end of the parent menu
		/// </summary>
		private void OnAppendItem(object sender, EventArgs e)
		{
			C1MenuBaseDesigner dsgnr = m_host.GetDesigner(_MenuItem.Parent) as C1MenuBaseDesigner;
			dsgnr.InsertItemHtml(null, "Add Item");
		}

		/// <summary>
		/// Add an new submenu to the item
		/// </summary>
		private void OnCreateSubmenu(object sender, EventArgs e)
		{
			// Insert submenu tag, assign submenu back
			CreateSubmenu("Create Submenu");
		}

		/// <summary>
		/// Handle export via context menu
		/// </summary>
		private void OnSaveTreeAsXml(object sender, EventArgs e)
		{
			C1MenuBaseDesigner dsgnr = m_host.GetDesigner(_MenuItem.Parent) as C1MenuBaseDesigner;
			dsgnr.SaveXmlFile();
		}
		
		/// <summary>
		/// Create a new submenu control and attach it to this item
		/// </summary>
		private string CreateSubmenu(string undoLabel)
		{
			string cid = null;

			// first, wrap everything in a transcation
			using(DesignerTransaction dt = m_host.CreateTransaction(undoLabel))
			{
				// places
				cid = DesignHelpers.GenerateUniqueId("c1SubMenu" , m_host);
				Key pos = ComputeSubmenuRelativeCoordinates();
				// The submenu is absolutely positioned next to the item, given the item's rendered
				// width and a z-index that lifts it above the page.
				string style = String.Format("DISPLAY: block; Z-INDEX:10001; POSITION:absolute; left:{0}; top:{1}; width:{2}px;", pos.First, pos.Second, (int)Behavior.GetAttribute("offsetWidth", true));
				const string fmt = "<c1c:c1submenu id=\"{0}\" style=\"{3}\" runat=\"server\" RootMenuID=\"{1}\" ParentItemID=\"{2}\" {4} {5} {6}>";
				// The three trailing empty arguments fill the {4}, {5} and {6} slots, leaving
				// those attribute positions blank.
				string shtml = String.Format(fmt, cid, _ParentMenu.RootID, _MenuItem.ID, style , "" , "" , "");
				
				// child items
				string dummy;
				// Each new submenu starts with one item; that item's id is not needed.
				string ihtml = C1MenuItemDesigner.CreateItemHtml(m_host, out dummy);

				// bounding tag
				string ehtml = "</c1c:c1submenu>";
				
				// put it all together
				shtml = shtml + ihtml + ehtml;

				// root menu
				C1MenuBaseDesigner dsgnr = m_host.GetDesigner(_MenuItem.Parent) as C1MenuBaseDesigner;
				IHTMLElement el = dsgnr.Behavior.DesignTimeElement as IHTMLElement;
				IHTMLDocument2 doc2 = el.document as IHTMLDocument2;
				IHTMLElement bodyel = doc2.body;

				// runat server form
				IHTMLElementCollection cols = bodyel.children as IHTMLElementCollection;
				if(cols != null)
				{
					// The submenu is placed inside the first server-side form directly under the
					// body, if one exists, otherwise at the end of the body.
					foreach(IHTMLElement ce in cols)
					{
						if(ce.tagName.ToLower() == "form"
							&& Convert.ToString(ce.getAttribute("runat",0)).ToLower() == "server") // runat?
						{
							bodyel = ce;
							break;
						}
					}
				}
				
				// insert new tag
				bodyel.insertAdjacentHTML("beforeEnd", shtml);
				
				// refresh root menu view
				dsgnr.UpdateDesignTimeHtml();

				// assign submenu id to the property
				TypeDescriptor.GetProperties(_MenuItem)["SubMenuID"].SetValue(_MenuItem, cid);

				// commit
				dt.Commit();
			}
			
			// refresh our built-in designer view
			UpdateDesignTimeHtml();

			return cid;	// newly created submenu ID
		}

		/// <summary>
		/// Common create-item IHTML, which is then inserted identically by both C1MenuItemDesigner and C1MenuBaseDesigner
		/// </summary>
		internal static string CreateItemHtml(IDesignerHost host, out string cid)
		{
			// The generated id is also used as the default text, so a new item shows, for example,
			// its own id as its label.
			cid = DesignHelpers.GenerateUniqueId("C1MenuItem" , host);
			string ihtml = String.Format("<c1c:C1MenuItem id=\"{0}\" runat=\"server\" text=\"{0}\"></c1c:C1MenuItem>" , cid);
			return ihtml;
		}

		#endregion

		/// <summary>
		/// The design-time HTML depends on the document being fully loaded
		/// </summary>
        public override bool DesignTimeHtmlRequiresLoadComplete
        {
            get { return true; }
        }
		    
		/// <summary>
		/// Resize the parent menu when our width changes; refresh when the parent changes
		/// </summary>
		public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			base.OnComponentChanged(sender, e);

			// Only the item's own Width change outside a drag resizes the menu; during a drag the
			// resize event handles it.
			if(e.Component == this.Component)	//this item
			{
				if (e.Member != null && e.Member.Name == "Width" && !m_resizeInprogress)
				{
					ResizeParentMenu();
				}
			}
			else if (e.Component == this._ParentMenu)	//parent
			{
				// refresh when parent changes - we could be inheriting styles
				UpdateDesignTimeHtml();
			}
		}
		
		/// <summary>
		/// Use to synchronize submenu and base controls, consequent to selection changes as configured above
		/// </summary>
		private void m_ss_SelectionChanged(object sender, EventArgs e)
		{
			// don't allow any changes we make here thru to count as a refresh;
			// only "real" changes, not "artifical" resizing and etc
			bool wasDirty = this.IsDirty;
			// Throws when the IWebFormsDocumentService is unavailable, because m_wfds is used
			// without a null check.
			m_wfds.EnableUndo(false);
			
			try
			{
				// When the item has a submenu, the synchronization already re-rendered it;
				// otherwise only the newly selected item and the one just deselected are redrawn.
				if (!SynchronizeBoundSubmenu())
				{
					if (m_ss.PrimarySelection == Component
						|| m_sel_last_selected) // m_sel_last_selected is a kind of delayed refresher for the off-selected item - for smooth UI
					{
						UpdateDesignTimeHtml();
					}
				}
			}
			finally
			{
				this.IsDirty = wasDirty;
				m_wfds.EnableUndo(true);
			}

			// Recorded after the refresh, so the next change still redraws this item once it loses
			// selection.
			m_sel_last_selected = m_ss.PrimarySelection == this.Component;
		}

		/// <summary>
		/// Use to synchronize submenu and base controls, consequent to selection changes as configured above
		/// </summary>
		private bool SynchronizeBoundSubmenu()
		{
			try
			{
				C1SubMenu _Submenu = _MenuItem.SubMenu;
				if (_Submenu == null)
				{
					return false;
				}
				bool onTopSelected = m_ss.PrimarySelection == _MenuItem;
				// The submenu is collapsed only when the selection is neither this item nor
				// anything inside its submenu; selecting inside it keeps it open.
				bool onSubSelected = !onTopSelected && !WebControlHelper.ContainsControl(_Submenu, m_ss.PrimarySelection);

				if (onTopSelected)
				{
					ExpandSubMenu();
				}
				else if (onSubSelected)
				{
					CollapseSubMenu();
				}
				UpdateDesignTimeHtml();

				// refresh the submenu as well, to help things get to an appropriate design-time display
				C1SubMenuDesigner dsgnr = m_host.GetDesigner(_Submenu) as C1SubMenuDesigner;
				if (dsgnr != null)
				{
					dsgnr.UpdateDesignTimeHtml();
				}
				
				return true;
			}
			catch{}
			return false;
		}

		#region Submenu mangling (intercept & render submenu's into this)

		/// <summary>
		/// Compute the relative coordinates of the submenu
		/// </summary>
		private Key ComputeSubmenuRelativeCoordinates() 
		{
			bool vert = isVertical;

			C1MenuBaseDesigner dsgnr = m_host.GetDesigner(_MenuItem.Parent) as C1MenuBaseDesigner;
			int left = DesignHelpers.GetOffsetLeft(dsgnr.Behavior);
			if (vert) 
			{
				// In a vertical menu the submenu opens to the right of the item; in a horizontal
				// one it opens below it.
				left += (int)Behavior.GetAttribute("offsetWidth", true);
			} 
			else 
			{
				left += (int)Behavior.GetAttribute("offsetLeft", true);
			}
			string smLeftStr = String.Format("{0}px", left);
		
			int top = DesignHelpers.GetOffsetTop(dsgnr.Behavior);
			top += (int)Behavior.GetAttribute("offsetTop", true);
			if (!vert) 
			{
				top += (int)Behavior.GetAttribute("offsetHeight", true);
			}
			string smTopStr = String.Format("{0}px", top);

			return new Key(smLeftStr, smTopStr);
		}

		/// <summary>
		/// Swap in the child submenu window into the design-time window
		/// </summary>
		internal void ExpandSubMenu() 
		{
			C1SubMenu _Submenu = _MenuItem.SubMenu;
			if (_Submenu == null) return;

			C1SubMenuDesigner dsgnr = m_host.GetDesigner(_Submenu) as C1SubMenuDesigner;
			if (dsgnr == null)
			{
				return;
			}
			
			Key pos = this.ComputeSubmenuRelativeCoordinates();
			// Expand does nothing if the submenu is already shown, so repeated calls do not
			// reposition it.
			dsgnr.Expand((string)pos.First, (string)pos.Second);
		}

		/// <summary>
		/// Remove the child submenu window from design-time window, and revert to placeholder mode
		///  : used when it's not appropriate to show the child submenu
		/// </summary>
		internal void CollapseSubMenu() 
		{
			C1SubMenu _Submenu = _MenuItem.SubMenu;
			if (_Submenu == null) return;
			
			C1SubMenuDesigner dsgnr = m_host.GetDesigner(_Submenu) as C1SubMenuDesigner;
			if (dsgnr == null)
			{
				return;
			}

			dsgnr.Collapse();
		}
		#endregion

		#region smart rendering support

		/// <summary>
		/// Override for custom designtime representation
		/// </summary>
		public override void OnSetParent() 
		{
			base.OnSetParent();
			// The item is re-rendered when it is moved, because a parent change can switch between
			// vertical and horizontal and change the inherited classes.
			UpdateDesignTimeHtml();
		}

		/// <summary>
		/// Supply a simple rendering for placeholder, based upon selection state
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml()
		{
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			HtmlTextWriter w = new HtmlTextWriter(sw);

			bool vert = isVertical;
			// output defs
			w.WriteBeginTag( vert ? "div" : "span" );
			
			// output body
			bool onTopSelected = m_ss.PrimarySelection == this.Component;
			string cssClass = null;

			// Disabled wins over selected, so a disabled item never shows the selected style.
			if (!_MenuItem.Enabled)
			{
				cssClass = _MenuItem.DisabledStyle.CssClass;
				if (WebControlHelper.IsNullOrBlank(cssClass) && _ParentMenu != null)
				{
					cssClass = _ParentMenu.DisabledItemStyle.ResolveCssClass();	// inherit from parent
				}
			}
			else if (onTopSelected)
			{
				cssClass = _MenuItem.SelectedStyle.CssClass;
				if (WebControlHelper.IsNullOrBlank(cssClass) && _ParentMenu != null)
				{
					cssClass = _ParentMenu.SelectedItemStyle.ResolveCssClass();	// inherit from parent
				}
			}
			else
			{
				cssClass = _MenuItem.ControlStyle.CssClass;
				if (WebControlHelper.IsNullOrBlank(cssClass) && _ParentMenu != null)
				{
					cssClass = _ParentMenu.ItemStyle.ResolveCssClass();	// inherit from parent
				}
			}
			WebControlHelper.WriteAttributeIfNotEmpty(w, "CLASS", cssClass);

			WebControlHelper.WriteAttributeIfNotEmpty(w, "STYLE", _MenuItem.GetItemStyleString(onTopSelected, false, vert));
			w.Write('>');
			w.Write(_MenuItem.GetItemContent(onTopSelected , vert));
			w.WriteEndTag( vert ? "div" : "span" );
			w.Flush();
			return sb.ToString();
		}

		#endregion

	}
}
