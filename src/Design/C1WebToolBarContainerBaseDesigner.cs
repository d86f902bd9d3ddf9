/*
 * Base designer for toolbar, menu and group containers. Initialize looks up the designer services
 * and builds the verb list from two overridable hooks plus an About verb; derived designers extend
 * those hooks. Append verbs end in AddControl, which adds the new control's persisted markup to
 * the design-time element's innerHTML inside a transaction and then refreshes the rendering.
 * Script events on the element are routed to DefaultMethod. A resize event or a change of the
 * Layout property leads to ProcessResize, which adjusts the runtime heights of first-level child
 * elements.
 */
using System;
using System.Reflection;
using System.Collections;
using C1.Util.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Runtime.InteropServices;
using sw = System.Windows;
using swf = System.Windows.Forms;
using swfd = System.Windows.Forms.Design;
using System.Windows.Forms;
using mshtml;
using Microsoft.Win32;
namespace C1.Web.C1Command.Design
{
	#region ** class C1WebToolBarContainerBaseDesigner

	// base for toolbar and menu designers
	public class C1WebToolBarContainerBaseDesigner : ReadWriteControlDesigner
	{
		/// <summary>
		/// AddControl and ProcessResize dereference this without a null check, so both need the
		/// IDesignerHost service.
		/// </summary>
		protected IDesignerHost m_host = null;
		protected ISelectionService m_ss = null;
		protected IWebFormsDocumentService m_wfds = null;
		protected IComponentChangeService m_ccs = null;
		/// <summary>
		/// Filled once in Initialize and returned by Verbs. It is null before Initialize and after
		/// Dispose.
		/// </summary>
		protected DesignerVerbCollection m_verbs = null;
		protected IDesignerSerializationManager m_serman = null;

		#region ** initializing
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);

			// we should be always read/write
			base.ReadOnly = false;

			// get stuff we need / optionally
			m_host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			m_ss = GetService(typeof(ISelectionService)) as ISelectionService;
			m_wfds = GetService(typeof(IWebFormsDocumentService)) as IWebFormsDocumentService;
			m_ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (m_ccs != null)
				m_ccs.ComponentChanged += new ComponentChangedEventHandler(this.m_ccs_ComponentChanged);
			m_serman = GetService(typeof(IDesignerSerializationManager)) as IDesignerSerializationManager;

			// verbs
			m_verbs = new DesignerVerbCollection();
			// Order in the verb list: own verbs first, then shared verbs, then About. An override
			// that calls base first gets the base verbs ahead of its own.
			ArrayList verbs = GetNonSharedVerbs();
			for (int i=0; i<verbs.Count; i++)
				m_verbs.Add((DesignerVerb)verbs[i]);
			verbs = GetSharedWithChildrenVerbs();
			for (int i=0; i<verbs.Count; i++)
				m_verbs.Add((DesignerVerb)verbs[i]);
			// Reading Product needs an AssemblyProductAttribute on the executing assembly; without
			// it the expression throws NullReferenceException.
			m_verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product + "...", new EventHandler(this.OnAbout)));
		}

		// overridable: verbs that combine with children's appended ones
		protected internal virtual ArrayList GetSharedWithChildrenVerbs()
		{
			ArrayList verbs = new ArrayList();
			// These verbs are bound to this container designer's handlers. A child that shows them
			// still appends to this container. A new list is built on every call.
			verbs.Add(new DesignerVerb("&Append Button", new EventHandler(this.OnAppendButton)));
			verbs.Add(new DesignerVerb("Append &Separator", new EventHandler(this.OnAppendSeparator)));
			return verbs;
		}

		// overridable: own verbs, not combined with those of children controls
		protected internal virtual ArrayList GetNonSharedVerbs()
		{
			return new ArrayList();
		}

		protected override void Dispose(bool disposing)
		{
			if (m_ss != null) m_ss = null;
			if (m_wfds != null) m_wfds = null;
			if (m_ccs != null)
			{
				m_ccs.ComponentChanged -= new ComponentChangedEventHandler(this.m_ccs_ComponentChanged);
				m_ccs = null;
			}
			//
			if (m_verbs != null)
			{
				m_verbs.Clear ();
				m_verbs = null;
			}
			base.Dispose (disposing);
		}
		#endregion

		#region ** verbs

		private void OnAbout(object sender, EventArgs e)
		{
			Win.ProviderInfo.ShowAboutBox(this.Component);
		}

		// react on Layout property change
		void m_ccs_ComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			// Only a change to this component's Layout property triggers a re-layout. Other
			// members and other components are ignored.
			if (ce.Component == this.Component)
				if (ce.Member is PropertyDescriptor)
					if ((ce.Member as PropertyDescriptor).Name == "Layout")
						ProcessResize();
		}

		#endregion

		#region ** jscript events attaching to the designer's html

		/// <summary>
		/// DispId 0 makes this the default member. The HTML element invokes it for the events it
		/// was assigned to in OnBehaviorAttached, and the event kind is read from window.event.
		/// </summary>
		[DispId(0)]
		public void DefaultMethod() 
		{
			if (this.Behavior == null)
				return;

			// get designer dom
			IHTMLElement el = (IHTMLElement)base.Behavior.DesignTimeElement;
			IHTMLDocument2 doc = (IHTMLDocument2)el.document;
			HTMLWindow2 win = (HTMLWindow2)doc.parentWindow;

			// handle jscript event
			string evType = win.@event.type;
			if (evType == "keypress")
			{
				// Cancels the default action and stops bubbling, so key presses inside the element
				// do not alter its content.
				win.@event.returnValue = false;
				win.@event.cancelBubble = true;
			}
			else if (evType == "dragenter")
			{
			}
			else if (evType == "drop")
			{
			}
			else if (evType == "resizestart")
			{
			}
			else if (evType == "resize")
			{
				ProcessResize();
			}
		}

		protected override void OnBehaviorAttached() 
		{
			base.OnBehaviorAttached();

			// Setup our property bag to receive script events
			IHTMLElement el = (IHTMLElement)base.Behavior.DesignTimeElement;
			// Assigning the designer object as the handler routes the event to DefaultMethod
			// through its DispId 0 member.
			el.onkeypress = this;

			// setup designer events to attach to the ole event handler
			IHTMLElement2 el2 = (IHTMLElement2)base.Behavior.DesignTimeElement;
			el2.onresize = this;
			el2.ondrop = this;
			el2.ondragover = this;
			el2.ondragenter = this;

			IHTMLElement3 el3 = (IHTMLElement3)base.Behavior.DesignTimeElement;
			el3.onresizestart = this;
		}

		protected override void OnBehaviorDetaching()
		{
			base.OnBehaviorDetaching();
		}
		#endregion

		#region ** Overrides

		#region ** verbs
		public override DesignerVerbCollection Verbs
		{
			get 
			{
				return m_verbs;
			}
		}
		#endregion

		// OnComponentChanged
		public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			base.OnComponentChanged (sender, ce);
		}
		#endregion

		#region ** add controls
		internal string AddItemButton(IComponent component, string command)
		{
			// Every call appends a button captioned "Button" and returns null.
			C1WebToolBarButton b = new C1WebToolBarButton();
			b.Text = "Button";
			this.AddControl(b);
			return null;
		}

		// append a control for all contained controls
		protected internal virtual void AddControl(WebControl control)
		{
			// The transaction makes the markup change one undoable step. If anything inside
			// throws, disposing the uncommitted transaction cancels it.
			using (DesignerTransaction t = m_host.CreateTransaction("Add toolbar control"))
			{
				// persist control
				string cttext = ControlPersister.PersistControl (control, m_host);

				// set parent controls's div's innerHTML
				IHTMLElement el = (IHTMLElement)base.Behavior.DesignTimeElement;
				// Concatenating to innerHTML places the new control after all existing children,
				// so every append verb adds at the end.
				el.innerHTML = el.innerHTML + cttext;

				// commit transaction
				t.Commit();
			}
			// The refresh runs only after the transaction has been committed and disposed.
			UpdateDesignTimeHtml();
		}

		private void OnAppendButton(object sender, EventArgs e)
		{
			AddItemButton (null, "Add Item");
		}

		private void OnAppendSeparator(object sender, EventArgs e)
		{
			AddControl(new C1WebToolBarSeparator());
		}
		#endregion

		#region ** rendering

		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get 
			{
				// Rendering waits until the design-time document has finished loading.
				return true;
			}
		}

		public override string GetDesignTimeHtml()
		{
			string html = base.GetDesignTimeHtml ();
			return html;
		}

		public override void UpdateDesignTimeHtml()
		{
			base.UpdateDesignTimeHtml ();
		}

		public override string GetPersistInnerHtml()
		{
			string html = base.GetPersistInnerHtml ();
			return html;
		}
		#endregion

		/// <summary>
		/// In Horizontal layout, a child with an empty Height gets a runtime height of 100% so it
		/// fills the bar. A child with an explicit Height has any runtime height removed. In both
		/// cases the runtime width is cleared. In other layouts the runtime height is removed. Only
		/// runtimeStyle is touched, so nothing here is persisted.
		/// </summary>
		protected internal void ProcessResize()
		{
			if (this.Behavior == null)
				return;
			// process all child contained controls
			C1WebToolBarContainerBase ctr = this.Component as C1WebToolBarContainerBase;
			if (ctr != null)
				for (int i=0; i<ctr.Controls.Count; i++)
				{
					WebControl ctl = ctr.Controls[i] as WebControl;
					if (ctl != null)
					{
						// get designer for first-level controls
						HtmlControlDesigner de = this.m_host.GetDesigner(ctl) as HtmlControlDesigner;
						if (de != null)
						{
							IHTMLElement2 elm = (IHTMLElement2)de.Behavior.DesignTimeElement;
							IHTMLStyle sty = elm.runtimeStyle;

							if (ctr.LayoutActual == MenuLayoutEnum.Horizontal)
							{
								if (ctl.Height.IsEmpty)
								{
									string h = sty.height as string;
									// new char[1] holds a single '\0', so trailing null characters
									// are trimmed before comparing; a height already at "100%" is
									// then not set again.
									if (h != null) h = h.TrimEnd(new char[1]);
									if (h != "100%")
										sty.height = "100%";
								}
								else
									if (sty.height != null) sty.removeAttribute("height", 0);

								sty.removeAttribute("width", 0);
							}
							else
							{
								// vertical, revert back
								sty.removeAttribute("height", 0);
							}
						}    
					}
				}
		}
	}
	#endregion

}
