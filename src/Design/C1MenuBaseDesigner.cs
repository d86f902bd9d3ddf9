using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Xml;
using mshtml;

namespace C1.Web.C1Command.Design
{
	/// <summary>
	/// Base class for C1WebMenu and C1SubMenu designers
	/// </summary>
	public class C1MenuBaseDesigner : ReadWriteControlDesigner
	{
		/// <summary>
		/// the actual C1MenuBase-derived control
		/// </summary>
		private C1MenuBase _Menu
		{
			// Throws an InvalidCastException if this designer is attached to a component that is
			// not a C1MenuBase.
			get{return ((C1MenuBase)Component);}
		}

		/// <summary>
		/// Set while a resize is in progress, to block layout updates from looping
		/// </summary>
		internal bool SuppressLayoutUpdate
		{
			// Item designers set this around their own Width writes to the menu, so a second item
			// resize does not re-enter while one is being applied.
			get{return m_resizeInprogress;}
			set{m_resizeInprogress = value;}
		}

		#region properties

		/// <summary>
		/// The designer host service provided by each designer, for inheritance and serialization purposes
		/// </summary>
		protected IDesignerHost m_host = null;

		/// <summary>
		/// ISelectionService
		/// </summary>
		protected ISelectionService SelectionService = null;
		
		/// <summary>
		/// IWebFormsDocumentService
		/// </summary>
		protected IWebFormsDocumentService WebFormsService = null;
		
		/// <summary>
		/// IComponentChangeService
		/// </summary>
		protected IComponentChangeService ComponentChangeService = null;

		/// <summary>
		/// Local Command Verbs
		/// </summary>
		protected DesignerVerbCollection m_verbs = null;

		/// <summary>
		/// flag to block double-ups while resizing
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

			// allow editing of the child content
			base.ReadOnly = false;

			//retrieve external services
			m_host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			// Services may be unavailable; every later use of SelectionService, WebFormsService
			// and ComponentChangeService must tolerate null.
			SelectionService = GetService(typeof(ISelectionService)) as ISelectionService;
			WebFormsService = GetService(typeof(IWebFormsDocumentService)) as IWebFormsDocumentService;
			ComponentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (ComponentChangeService != null)
			{
				// Subclasses that subscribe again must unsubscribe in their own Dispose before
				// calling base.Dispose.
				ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(m_ccs_ComponentChanged);
			}
			
			//create verbs, i.e. context menu items
			m_verbs = new DesignerVerbCollection();
			// Insert and Create Submenu have no handler here and are disabled below; at the menu
			// level only append, export and About are usable.
			m_verbs.Add(new DesignerVerb("&Insert Item", null));
			m_verbs.Add(new DesignerVerb("&Append Item", new EventHandler(OnAppendMenuItem)));
			m_verbs.Add(new DesignerVerb("Create &Submenu", null));
			
			((MenuCommand)m_verbs[0]).Enabled = ((MenuCommand)m_verbs[2]).Enabled = false;
			
			// The order of verbs matters: the item designer reads them by index 0, 1 and 2.
			m_verbs.Add(new DesignerVerb("Save Menu as &XML...", new EventHandler(OnSaveTreeAsXml)));
			m_verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),typeof(AssemblyProductAttribute))).Product + "...",new EventHandler(OnShowAboutBox)));
		}


		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (SelectionService != null)
			{
				SelectionService = null;
			}
			if (WebFormsService != null)
			{
				WebFormsService = null;
			}
			if (ComponentChangeService != null)
			{
				// The handler is unsubscribed before the reference is dropped, so the service does
				// not keep this designer alive.
				ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(m_ccs_ComponentChanged);
				ComponentChangeService = null;
			}
			if (m_verbs != null)
			{
				m_verbs.Clear();
				m_verbs = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Handles selection of ShowAbout verb
		/// </summary>
		private void OnShowAboutBox(object sender, EventArgs e)
		{
			C1.Win.ProviderInfo.ShowAboutBox(Component);
		}

		private void m_ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
		}

		#region COM Extenders: for mshtml element events

		/// <summary>
		/// COM DISPID_VALUE
		/// </summary>
		[DispId(0)]	// = 0
		public void DefaultComMethod()
		{			
			// mshtml can still call in after the behavior is detached; there is no element to
			// inspect then.
			if (Behavior == null) return;

			//handle events for width resizing logic
			IHTMLElement be = Behavior.DesignTimeElement as IHTMLElement;
			IHTMLDocument2 doc2 = be.document as IHTMLDocument2;
			HTMLWindow2 win2 = doc2.parentWindow as HTMLWindow2;
			
			// This one method receives every event attached in OnBehaviorAttached, so the type
			// string of the current window event decides the branch.
			string eventType = win2.@event.type;
			
			// Returning false and cancelling bubbling stops typing in the menu's text at design
			// time.
			if (eventType == "keypress") // block key input
			{
				win2.@event.returnValue = false;
				win2.@event.cancelBubble = true;
				return;
			}

			// Dragged content is refused, both on entering and on dropping, so nothing can be
			// dropped into the menu's markup.
			if (eventType == "dragenter") // something was dragged over
			{
				win2.@event.returnValue = false;
				win2.@event.cancelBubble = true;
				return;
			}

			if (eventType == "drop") // something was dropped - block it; can't deal with it
			{
				win2.@event.returnValue = false;
				win2.@event.cancelBubble = true;
				return;
			}
			
			if (eventType == "resizestart") // start resize
			{
				// The flag is set first, so Width changes made during this loop are treated as
				// part of the resize and not as user edits.
				m_resizeInprogress = true;

				//collapse the submenus of the items
				C1MenuBase menu = _Menu;
				// Submenus are collapsed so their absolute boxes do not distort the size being
				// measured.
				foreach (WebControl wc in menu.Controls)
				{
					C1MenuItemDesigner dsgn = m_host.GetDesigner(wc) as C1MenuItemDesigner;
					if (dsgn != null)
					{
						dsgn.CollapseSubMenu();
					}

					// also clear sizing info to it gets autosized by browser
					if (menu.GetMenuLayout() == MenuLayoutEnum.Vertical)
					{
						// Clearing the width in a vertical menu lets the browser autosize the
						// items to the new menu width; horizontal items keep their widths.
						TypeDescriptor.GetProperties(wc)["Width"].SetValue(wc, Unit.Empty);
					}
				}
			}
			else if (eventType == "resize") // resize in progress
			{
				// Intermediate resize events are ignored; the work is done only at the start and
				// end of a resize.
				return;
			}
			else if (eventType == "resizeend") // end resize
			{
				m_resizeInprogress = false;
			}
		}			
		
		/// <summary>
		/// Attach mshtml events to interact with IE design-time
		/// </summary>
		protected override void OnBehaviorAttached()
		{
			base.OnBehaviorAttached();

			IHTMLElement el = Behavior.DesignTimeElement as IHTMLElement;
			// Assigning this object as the handler makes mshtml call DefaultComMethod (DISPID 0)
			// for each event.
			el.onkeypress = this;
			
			IHTMLElement2 el2 = Behavior.DesignTimeElement as IHTMLElement2;
			el2.onresize = this;
			el2.ondrop = this;
			el2.ondragover = this;
			el2.ondragenter = this;
			
			IHTMLElement3 el3 = Behavior.DesignTimeElement as IHTMLElement3;
			el3.onresizestart = this;
			el3.onresizeend = this;
		}

		/// <summary>
		/// Release mshtml events to stop interacting with IE design-time
		/// </summary>
		protected override void OnBehaviorDetaching()
		{
			IHTMLElement el = Behavior.DesignTimeElement as IHTMLElement;
			el.onkeypress = null;

			IHTMLElement2 el2 = Behavior.DesignTimeElement as IHTMLElement2;
			el2.onresize = null;
			el2.ondrop = null;
			el2.ondragover = null;
			el2.ondragenter = null;

			IHTMLElement3 el3 = Behavior.DesignTimeElement as IHTMLElement3;
			el3.onresizestart = null;
			el3.onresizeend = null;
			base.OnBehaviorDetaching();
		} 

		#endregion

		#endregion

		#region Verbs

		/// <summary>
		/// The menu designer's verb container
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get {return this.m_verbs;}
		}
		#endregion // Verbs

		#region General Tag operations

		/// <summary>
		/// Common interaction with designer menu items
		/// </summary>
		/// <param name="refComp">The item before which the new item is inserted; null to append</param>
		/// <param name="undoLabel">The undo name to use throughout</param>
		internal string InsertItemHtml(IComponent refComp, string undoLabel)
		{
			// This stays null only if creating the transaction or the markup throws before the id
			// is generated.
			string cid = null;
			
			// first, wrap everything in a transcation
			using(DesignerTransaction dt = m_host.CreateTransaction(undoLabel))
			{
				// new item
				string ihtml = C1MenuItemDesigner.CreateItemHtml(m_host, out cid);

				// where to insert it
				HtmlControlDesigner hcd = (refComp == null ? null : m_host.GetDesigner(refComp) as HtmlControlDesigner);
				if (hcd != null)
				{
					// insert relative to reference item
					IHTMLElement el = hcd.Behavior.DesignTimeElement as IHTMLElement;
					// The new markup is placed before the reference item's element, so it lands
					// directly ahead of that item.
					el.insertAdjacentHTML("beforeBegin", ihtml);
				}
				else
				{
					// append into root menu
					IHTMLElement el = Behavior.DesignTimeElement as IHTMLElement;
					// Appending to innerHTML re-parses the whole menu content, so the new item
					// becomes the last child.
					el.innerHTML += ihtml;
				}

				// commit
				dt.Commit();
			}
			
			// refresh our built-in designer view
			UpdateDesignTimeHtml();

			return cid; //return the id of the newly added item
		}

		/// <summary>
		/// Add an item to the end of the menu
		/// </summary>
		private void OnAppendMenuItem(object sender, EventArgs e)
		{
			InsertItemHtml(null, "Add Item");
		}

		/// <summary>
		/// Handle export via context menu
		/// </summary>
		private void OnSaveTreeAsXml(object sender, EventArgs e)
		{
			SaveXmlFile();
		}

		/// <summary>
		/// Exports the menu tree structure to an XML file
		/// </summary>
		internal void SaveXmlFile()
		{
			SaveFileDialog dlg = new SaveFileDialog();

			dlg.Title = "Save as XML";
			dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// A null encoding makes the writer use UTF-8.
				XmlTextWriter writer = new XmlTextWriter(dlg.FileName,null);
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 4;
				_Menu.SaveTree(writer);
				writer.Flush();
				// The writer is not in a try/finally, so an exception from SaveTree leaves the
				// file open.
				writer.Close();
			}
		}

		#endregion
	}
}
