/*
 * Serves as the abstract base for panel containers that nest inside one another and inherit
 * layout, item image size and item styles from the nearest ancestor of the same base type.
 * LayoutActual resolves Auto by walking up the parents, ending at Horizontal at the top. A Layout
 * change or a child being added travels down the tree as INotifier messages, so each container can
 * react in ProcessNewParentLayout. Rendering writes a div sized by the parent's layout and by
 * whether the browser is IE, then emits the children either sequentially (vertical) or in a
 * borderless table. Item styles are created lazily, together with the control style.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	[
	ControlBuilder(typeof(C1WebToolBarBuilder)),
	Designer(typeof(C1WebToolBarContainerBaseDesigner)),
	ParseChildren(false),
	PersistChildren(true)
	]
	public abstract class C1WebToolBarContainerBase : Panel, INotifier , IPostBackDataHandler 
	{
		/// <summary>
		/// Message codes for Notify; each container handles the message itself and then passes it
		/// on to its INotifier children.
		/// </summary>
		internal const int MessageNewParentLayout = 1;
		internal const int MessageAfterAddedToControlTree = 2;
		internal const int MessageAboutToBeAddedToControlTree = 3;

		/// <summary>
		/// The four item styles stay null until CreateControlStyle builds them all together, which
		/// each getter triggers on first read.
		/// </summary>
		C1WebToolBarStyle _DisabledItemStyle = null;
		C1WebToolBarStyle _SelectedItemStyle = null;
		C1WebToolBarStyle _HoverItemStyle = null;
		C1WebToolBarStyle _ItemStyle = null;
		/// <summary>
		/// Parent layout recorded just before this control joins a tree, compared afterwards to
		/// detect a change.
		/// </summary>
		MenuLayoutEnum _LastLeftParentLayout = MenuLayoutEnum.Horizontal;
		Unit _ItemImageWidth = Unit.Empty;
		Unit _ItemImageHeight = Unit.Empty;

		public C1WebToolBarContainerBase()	:base() 			
		{
		}
		#region ** public properties

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle DisabledItemStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					// Create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _DisabledItemStyle;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle SelectedItemStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					//  create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _SelectedItemStyle;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle HoverItemStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					// Create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _HoverItemStyle;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true)
		]
		public C1WebToolBarStyle ItemStyle 
		{
			get
			{
				if (!ControlStyleCreated) 
				{
					// Create the style object so that it can be
					// set by user, and tracks view state if needed
					CreateControlStyle();
				}
				return _ItemStyle;
			}
		}
		[
		DefaultValue(MenuLayoutEnum.Auto),
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public MenuLayoutEnum Layout
		{
			get
			{
				// A missing entry means Auto, so LayoutActual falls back to the parent.
				object o = ViewState["Layout"];
				if(o!= null)
				{
					return (MenuLayoutEnum ) o;
				}
				return MenuLayoutEnum.Auto;
			}
			set
			{
				// Compared on the resolved layout. Example: under a Vertical parent, changing Auto
				// to Vertical leaves the resolved value Vertical, so no child is notified.
				MenuLayoutEnum oldValue = this.LayoutActual;
				ViewState["Layout"] = value;
				bool valueChanged = LayoutActual != oldValue;//changing vew state of parent can effect my own viewstate!!!
				if(valueChanged)
				{
					AdjustChildParentLayout(MessageNewParentLayout, null);//for controls which have children
				}
			}
		}

		/// <summary>
		/// Resolves Auto by recursing up through ancestors of this base type; the first explicit
		/// value wins, and an Auto root resolves to Horizontal, so the result is never Auto.
		/// </summary>
		public MenuLayoutEnum LayoutActual
		{
			get
			{
				if(Layout != MenuLayoutEnum.Auto)
				{
					return Layout;
				}
				C1WebToolBarContainerBase baseParent = Parent as C1WebToolBarContainerBase;
				if(baseParent != null)
				{
					return baseParent.LayoutActual;
				}
				return MenuLayoutEnum.Horizontal;
			}
		}
		[DefaultValue(123)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// A Unit that represents the width of each tool's image  in the <see cref="C1WebToolBar"/>.
		/// </summary>
		[
		DefaultValue(typeof(Unit)," "), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Unit ItemImageWidth
		{
			get
			{
				return _ItemImageWidth;
			}
			set
			{
				_ItemImageWidth = value;
			}
		}

		/// <summary>
		/// A Unit that represents the height of each tool's image  in the <see cref="C1WebToolBar"/>.
		/// </summary>
		[
		DefaultValue(typeof(Unit)," "), 
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Unit ItemImageHeight
		{
			get
			{
				return _ItemImageHeight;
			}
			set
			{
				_ItemImageHeight = value;
			}
		}

		internal Unit GetItemImageSize(bool width)
		{
			// Walks from this control upward and returns the first non-empty size, so a nested bar
			// uses an ancestor's image size unless it sets its own; Empty when no level sets one.
			for(C1WebToolBarContainerBase tb = this; tb != null; 
				tb = tb.Parent as C1WebToolBarContainerBase)
			{
				Unit unit = width ? tb.ItemImageWidth : tb.ItemImageHeight;
				if(!unit.IsEmpty)
				{
					return unit;
				}
			}
			return Unit.Empty;
		}
#endregion

		#region ** protected overrides 
		protected override Style CreateControlStyle() 
		{
			// A getter may have run this before ControlStyle was made: keep the item styles it made.
			if (_ItemStyle != null) return base.CreateControlStyle();
			_ItemStyle = new C1WebToolBarStyle();
			_ItemStyle.BackColor = Color.Silver;
			_ItemStyle.BorderColor = Color.Silver;
			_ItemStyle.BorderStyle = BorderStyle.Solid;
			_ItemStyle.BorderWidth = new Unit(3);
	
			_HoverItemStyle = new C1WebToolBarStyle();
			_HoverItemStyle.BorderColor = Color.White;
			_HoverItemStyle.BorderStyle = BorderStyle.Outset;

			_SelectedItemStyle = new C1WebToolBarStyle();
			_SelectedItemStyle.BorderColor = Color.White; 
			_SelectedItemStyle.BorderStyle = BorderStyle.Inset;

			_DisabledItemStyle = new C1WebToolBarStyle();
			_DisabledItemStyle.ForeColor = Color.Gray;

			return base.CreateControlStyle();
			
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		     
			string key = "C1WebToolBarSource";
			// The fixed key makes the script include appear once per page, however many bars the
			// page holds.
			if(Page != null && !Page.IsClientScriptBlockRegistered(key) )
			{
				string source = String.Format("\n<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>", "/c1webcommand_client/v1_0/c1toolbar.js");
				Page.RegisterClientScriptBlock(key, source);
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		protected override string TagName
		{
			get { return "div"; }
		}

		// Render
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			C1WebToolBarStyle.RenderCssAttributes(ControlStyle, Attributes.CssStyle);
			base.AddAttributesToRender (writer);
		}

		// Indicates specific values of the total control
		// when rendering a panel control.
		protected override void Render(HtmlTextWriter writer)
		{
			bool designMode = Site != null && Site.DesignMode;
 

			string browser = designMode ?
				"IE" :   //if in design mode, do not know dynamic browser
				Context.Request.Browser.Browser.ToUpper(CultureInfo.InvariantCulture);

			// The browser name is compared upper-cased with the invariant culture, and design mode
			// is treated as IE.
			bool isIE = (browser == "IE");

			// Writes the opening tag by hand rather than through the base class, so the attributes
			// set below are emitted directly.
			writer.WriteBeginTag(TagName);
			writer.Write(" ");
			C1WebToolBarStyle.RenderCssAttributes(ControlStyle, Attributes.CssStyle);

			C1WebToolBarContainerBase parentBar = Parent as C1WebToolBarContainerBase;
			if(parentBar != null)
			{
				// Inside a horizontal parent, a bar with no height fills the row on IE, or takes
				// GetEffectiveHeight elsewhere. Inside a vertical parent, a bar with no width
				// spans the full width on IE only.
				if(parentBar.LayoutActual == MenuLayoutEnum.Horizontal)
				{
					if(Height.IsEmpty)
					{
						Attributes.CssStyle["height"] = isIE ? "100%" : GetEffectiveHeight().ToString(CultureInfo.InvariantCulture);
					}
				}
				else
				{
					if(Width.IsEmpty &&isIE)
					{
						Attributes.CssStyle["width"]="100%";
					}
				}
			}
			string minHeight;
			// For non-IE horizontal bars, any height becomes min-height, letting the box grow
			// taller than that value.
			if(LayoutActual == MenuLayoutEnum.Horizontal && !isIE)
			{
				minHeight = Attributes.CssStyle["height"];
				if(minHeight != null && minHeight != "")
				{
					Attributes.CssStyle.Remove("height");
					Attributes.CssStyle["min-height"]=minHeight;
				}				
			}
			// Emits the resolved layout as horz or vert.
			Attributes["barLayout"] = (LayoutActual == MenuLayoutEnum.Horizontal)? "horz" : "vert";


			if( ToolTip != "")
			{
				Attributes["TITLE"] = ToolTip;
			}

			// The ID written is the server ID, not ClientID.
			Attributes.Render(writer);
			WebControlHelper.WriteAttributeIfNotEmpty(writer, "ID", ID);
			writer.Write(" >");			

			RenderContents(writer);

			writer.WriteEndTag(TagName);
		}
		
		protected override void RenderContents(HtmlTextWriter writer)
		{
			bool designMode = (Site != null) && Site.DesignMode;
			string browser = designMode ?
				"IE" :   //if in design mode, do not know dynamic browser
				Context.Request.Browser.Browser.ToUpper(CultureInfo.InvariantCulture);			
			bool isIE = (browser == "IE");

			if(Page != null)
			{
				// Called for its side effect of registering postback script on the page; the
				// returned reference is discarded.
				Page.GetPostBackEventReference(this);
			}
			// Vertical bars render their visible children one after another with no table; both
			// branches skip hidden children.
			if(LayoutActual==MenuLayoutEnum.Vertical)
			{
				foreach(Control ctrl in Controls)
				{
					if(ctrl.Visible)
					{
						ctrl.RenderControl(writer);
					}
				}

			}
			else
			{
				string height = "";
				string width = "";

				// Only IE horizontal bars get a table height: the explicit Height, or 100% when
				// none is set.
				if(!Height.IsEmpty)
				{
					if(isIE && LayoutActual == MenuLayoutEnum.Horizontal)
					{				
						height = Height.ToString(CultureInfo.InvariantCulture);
					}
				}
				else if(isIE && LayoutActual == MenuLayoutEnum.Horizontal)
				{			
					height = "100%";
				}

				if(!Width.IsEmpty)
				{
					if(isIE && LayoutActual == MenuLayoutEnum.Vertical)
					{					
						width = "100%";
					}
				}

				string style = "";
				// Example: IE, horizontal, no Height gives style="height:100%;" on the table;
				// other browsers get no style attribute.
				if(height != "" || width != "")
				{
					style = (@"style=""");
					if(height != "")
					{
						style = style+"height:"+height+";";
					}


					if(width != "")
					{
						style = style+"width:"+width+";";
					}					
					style = style+@"""";
				}

				writer.Write(@"<table border=""0"" cellpadding=""0"" cellspacing=""0"" "+style +">");
		        
				if(LayoutActual==MenuLayoutEnum.Horizontal)
				{
					writer.Write("<TR>") ;
				}
				// Each visible child goes in its own non-wrapping, top-aligned cell of the single
				// row opened above.
				foreach(Control ctrl in Controls)
				{
					if(ctrl.Visible)
					{
						string strEndTag = "</TD>";
						string tdStyle = "";
						if(LayoutActual == MenuLayoutEnum.Vertical && !isIE)
						{
							tdStyle = "style=\"width:"+Width.ToString(CultureInfo.InvariantCulture)+"\"";
						}
						string strBeginTag = "<TD NOWRAP VALIGN=TOP "+ tdStyle+">";

						if(LayoutActual == MenuLayoutEnum.Vertical)
						{
							strBeginTag = "<TR>" + strBeginTag;
							strEndTag = strEndTag + "</TR>";
						}					
						writer.Write(strBeginTag);
						ctrl.RenderControl(writer);
						writer.Write(strEndTag);
					}
				}
				writer.Write("</table>");
			}
		}

		/// <summary>
		/// Returns its own height if set; otherwise the nearest ancestor height along an unbroken
		/// chain of the same resolved layout, and Empty as soon as a layout differs. Example: a
		/// horizontal bar with no height, under a horizontal parent of 30px inside a vertical
		/// grandparent, returns 30px.
		/// </summary>
		internal Unit GetEffectiveHeight()
		{
			if(!Height.IsEmpty)
			{
				return Height;
			}
			MenuLayoutEnum parentLayout = LayoutActual;
			C1WebToolBarContainerBase baseParent = Parent as C1WebToolBarContainerBase;
			while(baseParent != null)
			{
				if(baseParent.LayoutActual != parentLayout)
				{
					return Unit.Empty;
				}
				if(!baseParent.Height.IsEmpty)
				{
					return baseParent.Height;
				}
				baseParent = baseParent.Parent as C1WebToolBarContainerBase;
			}
			return Unit.Empty;
		}
		#endregion


		#region ** message sink
		/// <summary>
		/// Notifies the child before and after the base call links it to this parent, so it can
		/// compare its parent layout at both points and restyle only on a change; at design time
		/// the designer then resizes.
		/// </summary>
		protected override void AddedControl(Control control, int index)
		{
			INotifier sink = control as INotifier;
			if(sink != null)
			{
				sink.Notify(MessageAboutToBeAddedToControlTree,null);
			}

			base.AddedControl (control, index);

			if(sink != null)
			{
				sink.Notify(MessageAfterAddedToControlTree,null);
			}
			
			bool designMode = (Site != null) && Site.DesignMode;
			if(designMode)
			{
				IDesignerHost host = Site.GetService(typeof (IDesignerHost) ) as IDesignerHost;
				if(host != null)
				{
					C1WebToolBarContainerBaseDesigner designer = host.GetDesigner(this) as C1WebToolBarContainerBaseDesigner;
					if(designer != null)
					{
						designer.ProcessResize();
					}
				}
			}
		}		
		
		 
		protected override void AddParsedSubObject(object obj) 
		{
			base.AddParsedSubObject (obj);
		}



		/// <summary>
		/// Forwards only to direct INotifier children, but because Notify forwards again, the
		/// message reaches the whole subtree.
		/// </summary>
		void AdjustChildParentLayout(int message, object data)
		{
			if(HasControls())
			{
				for(int i=0; i<Controls.Count; i++)
				{
					INotifier childSink = Controls[i] as INotifier;
					if(childSink != null)
					{
						childSink.Notify(message, data);
					}
				}
			}
		}
		/// <summary>
		/// Handles the message for this control, then forwards it downward whatever its code,
		/// including codes not handled here.
		/// </summary>
		protected internal virtual 	void Notify(int message, object data)
		{
			switch(message)
			{
				case MessageNewParentLayout:
					ProcessNewParentLayout();
					break;
				case MessageAboutToBeAddedToControlTree:
					// Read before the base AddedControl sets Parent, so it reflects the earlier
					// parent, or Horizontal when there was none.
					_LastLeftParentLayout = ParentLayout;
					break;
				case MessageAfterAddedToControlTree:
					if(ParentLayout != LastLeftParentLayout)
					{
						ProcessNewParentLayout();
					}
					break;
			}
			AdjustChildParentLayout(message,data);
		}

		void INotifier.Notify(int message, object data) 
		{
			Notify(message, data);
		}

		/// <summary>
		/// Does nothing unless a designer is found. With one, the design-surface element shows
		/// inline under a horizontal parent and as a block otherwise.
		/// </summary>
		protected virtual void ProcessNewParentLayout()
		{
			ControlDesigner designer = DesignHelpers.GetControlDesigner(this);
			if(designer != null)
			{
				mshtml.IHTMLElement2 element = designer.Behavior.DesignTimeElement as mshtml.IHTMLElement2;
				if(element != null)
				{
					mshtml.IHTMLStyle runtimeStyle = element.runtimeStyle;
					if(runtimeStyle != null)
					{
						if(ParentLayout == MenuLayoutEnum.Horizontal)
						{
							runtimeStyle.display = "inline";		
						}
						else
						{
							runtimeStyle.display = "block";
						}
					}
				}
			}
		}


		protected MenuLayoutEnum LastLeftParentLayout
		{
			get
			{
				return _LastLeftParentLayout;
			}
		}
		protected MenuLayoutEnum ParentLayout
		{
			get
			{
				C1WebToolBarContainerBase baseParent = Parent as C1WebToolBarContainerBase;
				if(baseParent != null)
				{
					return baseParent.LayoutActual;
				}
				return MenuLayoutEnum.Horizontal;
			}
		}
		
		/// <summary>
		/// Copies this control's style, then merges in the parent's composed style, which
		/// recursively covers every ancestor level. Returns null when the property is missing or is
		/// not a C1WebToolBarStyle.
		/// </summary>
		C1WebToolBarStyle GetComposedStyle(string propertyName,string parentPropertyName)//Get propery value
		{
			PropertyDescriptor property	= TypeDescriptor.GetProperties(this)[propertyName];
			if (property == null)  return null;
			C1WebToolBarStyle thisStyle = property.GetValue(this) as C1WebToolBarStyle;
			
			if(thisStyle == null) return null;
			C1WebToolBarStyle newStyle = new C1WebToolBarStyle();
			newStyle.CopyFrom(thisStyle);
			C1WebToolBarContainerBase baseParent = Parent as C1WebToolBarContainerBase;
			if(baseParent != null)
			{
				// Uses the virtual single-name overload, so a parent subclass that overrides it
				// decides how that name is composed.
				C1WebToolBarStyle parentStyle = baseParent.GetComposedStyle(parentPropertyName);
				if(parentStyle != null)
				{
					newStyle.MergeWith(parentStyle);
				}
			}
			return newStyle;
		}

		protected internal virtual C1WebToolBarStyle GetComposedStyle(string stylePropertyName)
		{
			return GetComposedStyle(stylePropertyName,stylePropertyName);
		}

		#endregion

#region ** Post back handling

		protected internal string ClientStateField 
		{
			get 
			{
				return DesignHelpers.GetStateKey(this);
			}
		}


		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return LoadPostData(postDataKey, postCollection);
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			RaisePostDataChangedEvent();
		}

		/// <summary>
		/// Base containers read no postback data and report no change, so RaisePostDataChangedEvent
		/// is not triggered through this path unless a subclass overrides it.
		/// </summary>
		protected virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return false;
		}
		protected virtual void RaisePostDataChangedEvent()
		{
		}
#endregion
	}
}
