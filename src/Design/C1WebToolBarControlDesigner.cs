using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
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
	// handles designing of the control
	public class C1WebToolBarControlDesigner : ControlDesigner
	{
		private IComponentChangeService m_ccs = null;
		protected IDesignerHost m_host = null;
		protected DesignerVerbCollection m_verbs = null;
		private DesignerVerbCollection m_parentVerbs = null;

		#region ** initialization
		public override void Initialize(IComponent component) 
		{
			// let base initialize it first
			base.Initialize (component);

			// let as listen for changes in the designer
			m_ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (m_ccs != null)
				m_ccs.ComponentChanged += new ComponentChangedEventHandler(this.m_ccs_ComponentChanged);

			// get host
			m_host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			// adds custom verbs as required
			m_verbs = new DesignerVerbCollection();
			ArrayList verbs = GetOwnVerbs();
			for (int i=0; i<verbs.Count; i++)
				m_verbs.Add((DesignerVerb)verbs[i]);
			m_verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product + "...", new EventHandler(this.OnAbout)));
		}

		protected override void Dispose(bool disposing)
		{
			if (m_ccs != null)
			{
				m_ccs.ComponentChanged -= new ComponentChangedEventHandler(this.m_ccs_ComponentChanged);
				m_ccs = null;
			}
			base.Dispose (disposing);
		}

		// allows descendant to add extra verbs
		protected internal virtual ArrayList GetOwnVerbs()
		{
			return new ArrayList();
		}

		// try to update control after parent changes
		void m_ccs_ComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			// we only interested in own collections
			C1WebToolBarControl mi = this.Component as C1WebToolBarControl;
			if (mi != null && mi.Parent is C1WebToolBarContainerBase)
			{
				// if parent changes, refresh it
				if (ce.Component == (mi.Parent))
					this.UpdateDesignTimeHtml();
				// Within a toggle group, a change can affect how the other buttons look, so each
				// sibling is marked dirty and redrawn.
				if (mi.Parent is C1WebToolBarToggleGroup)
				{
					// update others if needed
					for (int i=0; i<mi.Parent.Controls.Count; i++)
						if (mi.Parent.Controls[i] != mi)
						{
							ControlDesigner cd = this.m_host.GetDesigner(mi.Parent.Controls[i]) as ControlDesigner;
							if (cd != null)
							{
								cd.IsDirty = true;
								cd.UpdateDesignTimeHtml();
							}
						}
				}
				// The parent is always marked dirty so it persists its changed children.
				ControlDesigner d = this.m_host.GetDesigner(mi.Parent) as ControlDesigner;
				if (d != null)
					d.IsDirty = true;
			}
		}
		#endregion

		#region ** rendering
		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get 
			{
				return true;
			}
		}

		public override string GetDesignTimeHtml()
		{
			string html = base.GetDesignTimeHtml ();
			return html;
		}

		// allow resizing the control label
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		protected override void OnControlResize()
		{
			// base resizing
			base.OnControlResize ();
		}
		#endregion

		#region ** jscript events attaching to the designer's html

		[DispId(0)]
		public void DefaultMethod() 
		{
			if (this.Behavior == null)
				return;
			C1WebToolBarControl att = this.Component as C1WebToolBarControl;
			if (att == null)
				return;

			// get designer dom
			IHTMLElement el = (IHTMLElement)base.Behavior.DesignTimeElement;
			IHTMLDocument2 doc = (IHTMLDocument2)el.document;
			HTMLWindow2 win = (HTMLWindow2)doc.parentWindow;

			// handle jscript event
			string evType = win.@event.type;
			if (evType == "resize")
				this.ResizeBehavior();
			else if (evType == "resizestart")
			{
			}
		}
		#region ** all in one

		private void ResizeBehavior()
		{
		}
		#endregion

		protected override void OnBehaviorAttached() 
		{
			base.OnBehaviorAttached();

			// Setup our property bag to receive script events
			IHTMLElement el = (IHTMLElement)base.Behavior.DesignTimeElement;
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

		// verbs
		public override DesignerVerbCollection Verbs
		{
			get 
			{
				return m_verbs;
			}
		}

		/// <summary>
		/// Called on every reparent: verbs taken from the old parent are removed first, so they are
		/// never added twice or left from an old parent.
		/// </summary>
		public override void OnSetParent()
		{
			// reset custom verbs (remove those offered from the old parent)
			if (m_parentVerbs != null)
				for (int i=0; i<m_parentVerbs.Count; i++)
					m_verbs.Remove(m_parentVerbs[i]);
			m_parentVerbs = null;
			// if control is a child of a container see if it supports additional ('parent') verbs and add ones source
			System.Web.UI.Control c = this.Component as System.Web.UI.Control;
			if (c == null)
				return;
			// Only a parent designed by C1WebToolBarContainerBaseDesigner supplies verbs;
			// GetDesigner is called even when Parent is null.
			C1WebToolBarContainerBaseDesigner cd = this.m_host.GetDesigner(c.Parent) as C1WebToolBarContainerBaseDesigner;
			if (cd == null)
				return;
			ArrayList list = cd.GetSharedWithChildrenVerbs();
			if (list == null || list.Count == 0)
				return;
			m_parentVerbs = new DesignerVerbCollection();
			for (int i=0; i<list.Count; i++)
			{
				DesignerVerb v = (DesignerVerb)list[i];
				m_parentVerbs.Add(v);
				// Each shared verb is inserted at index 0, so the parent's verbs end up ahead of
				// this designer's own verbs, in reverse order.
				m_verbs.Insert(0, v);
			}
		}

		// about
		private void OnAbout(object sender, EventArgs e)
		{
			Win.ProviderInfo.ShowAboutBox(this.Component);
		}
		#endregion
	}
}
