using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Globalization;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	/// <summary>
	/// This is base class for all webtoolbar client-side controls (buttons, menu items)
	/// </summary>
	[ 
	Designer(typeof(C1WebToolBarControlDesigner))
	]
	public abstract class C1WebToolBarControl : WebControl, IPostBackEventHandler, INotifier, IPostBackDataHandler
	{
		private const int ParentLayoutChangedMessage = 1;
		private const int AfterAddedToControlTreeMessage = 2;
		private const int AboutToBeAddedToControlTreeMessage = 3;

		private MenuLayoutEnum lastLeftParentLayout = MenuLayoutEnum.Horizontal;

		private readonly ScriptDefCollection clientScripts = new ScriptDefCollection();
		/// <summary>
		/// Constructor.
		/// </summary>
		public C1WebToolBarControl() : base()
		{
		}

		/// <summary>
		/// Creates style descendant ready for use by this control.
		/// </summary>
		/// <returns>Style object compatible with web toolbar styles.</returns>
		protected override Style CreateControlStyle()
		{
			return new C1WebToolBarStyle();
		}
		/// <summary>
		/// <b>BackImageUrl</b> property provides background image URL
		/// for the toolbar control. Depending on orientation value
		/// this image will be repeated horizontally or vertically.
		/// </summary>
		[
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)

		]
		public string BackImageUrl
		{
			get
			{
				return ((C1WebToolBarStyle)ControlStyle).BackImageUrl;
			}
			set
			{
				((C1WebToolBarStyle)ControlStyle).BackImageUrl = value;
			}
		}


		/// <summary>
		/// This property provides target link URI.
		/// </summary>
		[
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string LinkUrl
		{
			get
			{
				Object obj = ViewState["LinkUrl"];
				if (obj == null)
				{
					return "";
				}
				else
				{
					return (string)obj;
				}

			}
			set
			{
				ViewState["LinkUrl"] = value;
			}
		}
		/// <summary>
		/// Client-side scripts associated with the item. Depending on the event, scripts are 
		/// executed before or after custom event handlers.
		/// Please use ClientEvents[] indexer property to access scripts by name if possible.
		/// </summary>
		[
		Category("Behavior"),
		Editor(typeof(CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("Client-side scripts associated with the item."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public ScriptDefCollection ClientScripts
		{
			get
			{
				return clientScripts;
			}
			set
			{
				clientScripts.AssignFrom(value);
			}
		}


		/// <summary>
		/// This property is a shortcut for <see cref="System.Web.UI.WebControls.WebControl.Width"/>, it provides width
		/// of the toolbar control in units, see <see cref="System.Web.UI.WebControls.Unit"/> structure for the units.
		/// </summary>
		[DefaultValue(123)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// Use this method to transfer state to client.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			bool inDesignMode = (Site != null && Site.DesignMode);
			// The designer host has no request, so design mode always renders as IE.
			string browser = inDesignMode ? "IE" : this.Context.Request.Browser.Browser.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			bool isIE = (browser == "IE");
        
			// Requesting a postback reference makes the page emit the postback script, even though
			// the result is discarded.
			if (this.Page != null)
				this.Page.GetPostBackEventReference(this);

			C1WebToolBarContainerBase parCont = this.Parent as C1WebToolBarContainerBase;
			string renderTagName = "div";
			// In a horizontal container at design time a span is used, so the items flow inline.
			if (inDesignMode && parCont != null && parCont.LayoutActual == MenuLayoutEnum.Horizontal)
				renderTagName = "span";

			output.WriteBeginTag(renderTagName);
			WebControlHelper.WriteAttributeIfNotEmpty(output, "ID", this.ID);
			WebControlHelper.WriteAttributeIfNotEmpty(output, "CLASS", ControlStyle.CssClass);
			WebControlHelper.WriteAttributeIfNotEmpty(output, "LinkUrl", LinkUrl);
			WebControlHelper.WriteAttributeIfNotEmpty(output, "TITLE", ToolTip);
			if (ClickEHAttached)
				output.WriteAttribute("clickPostBack", "true");

			// Try sending client-methods
			C1WebToolBarStyle renderStyle = new C1WebToolBarStyle();
			renderStyle.CopyFrom(ControlStyle);
			StringDictionary callStr = GetEventHandlersCallStr();
			// Client scripts are added after the built-in handlers, so a script with the same
			// event name can replace a built-in handler.
			ClientScripts.AppendToDictionary(callStr);
			IDictionaryEnumerator enumerator = callStr.GetEnumerator() as IDictionaryEnumerator;
			while (enumerator.MoveNext())
			{
				WebControlHelper.WriteAttributeIfNotEmpty(output, (string)enumerator.Key, (string)enumerator.Value);
			}


            this.WriteRenderAttributes(output, renderStyle);
			string styleStr = renderStyle.GetCssString();

			if (parCont != null)
			{
				if (parCont.LayoutActual == MenuLayoutEnum.Horizontal)
				{
					// IE fills the height with 100%. Other browsers get the container's computed
					// height as a number.
					if (Height.IsEmpty)
						styleStr = styleStr + "height:" + ((isIE) ? "100%" : parCont.GetEffectiveHeight().ToString(CultureInfo.InvariantCulture)) + ";";
				}
				else
				{
					if (Width.IsEmpty)
					{
						if (isIE) styleStr = styleStr + "width:100%;";
					}
				}
			}
			styleStr = styleStr + "cursor: default;";
			WebControlHelper.WriteAttributeIfNotEmpty(output, "style", styleStr);

			output.Write('>');

			RenderContents(output);
			output.WriteEndTag(renderTagName);
		}

		/// <summary>
		/// Called by <b>Render</b> method to write "attribute=value" pairs
		/// into state object. This method is virtual, so descendants can
		/// override it to inject own specific instructions.
		/// </summary>
		/// <param name="output">Renderer, use its WriteAttribute methods.</param>
		protected virtual void WriteRenderAttributes(HtmlTextWriter output, C1WebToolBarStyle st)
		{
		}
		/// <summary>
		/// Override this method to return hashtable with event names 
		/// as keys and corresponding event handler client call scripts
		/// as values.
		/// </summary>
		/// <returns></returns>
		protected virtual StringDictionary GetEventHandlersCallStr()
		{
			StringDictionary ht = new StringDictionary();
			return ht;
		}


		/// <summary>
		/// Default implementation of process of Click event. The default implementation
		/// tries to find event handler, registered on Click event. If handler is found
		/// the method invokes it.
		/// </summary>
		protected virtual void OnClick(EventArgs e)
		{
			EventHandler eh = Events[keyClick] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		/// <summary>
		/// This event is fired each time the tool bar item
		/// is clicked or activated.
		/// </summary>

		public event EventHandler Click
		{
			add
			{
				Events.AddHandler(keyClick, value);
			}
			remove
			{
				Events.RemoveHandler(keyClick, value);
			}
		}

		private static readonly object keyClick = new object();

		/// <summary>
		/// Returns true if Click event has something attached.
		/// </summary>
		protected bool ClickEHAttached
		{
			get
			{
				return (Events[keyClick] != null);
			}
		}

		//
		// IPostBackEventHandler optional interface proxy
		//
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			OnClick(EventArgs.Empty);
		}


		/// <summary>
		/// Called by <see cref="C1WebToolBarControlDesigner"/> to notify control 
		/// on certain events.
		/// </summary>
		protected virtual internal void Notify(int message, object data)
		{

			switch (message)
			{
				case ParentLayoutChangedMessage:
					ProcessNewParentLayout();
					break;
				case AboutToBeAddedToControlTreeMessage:
					// Records the layout just before the control is added, so the message after it can
					// re-layout only if the layout changed.
					lastLeftParentLayout = ParentLayout;
					break;
				case AfterAddedToControlTreeMessage:
					if (ParentLayout != LastLeftParentLayout)
						ProcessNewParentLayout();
					break;
			}
		}
		/// <summary>
		/// Message processing implementation (see <see cref="INotifier"/> for 
		/// details).
		/// </summary>
		void INotifier.Notify(int message, object data)
		{
			Notify(message, data);
		}

		/// <summary>
		/// Returns the parent orientation recorded before the control was added.
		/// </summary>
		protected MenuLayoutEnum LastLeftParentLayout
		{
			get
			{
				return lastLeftParentLayout;
			}
		}

		/// <summary>
		/// Outmost orientation (of container) of toolbar.
		/// </summary>
		protected MenuLayoutEnum ParentLayout
		{
			get
			{
				C1WebToolBarContainerBase par = this.Parent as C1WebToolBarContainerBase;
				if (par != null)
					return par.LayoutActual;
				else
					return MenuLayoutEnum.Horizontal;
			}
		}

		/// <summary>
		/// This method is called when the parent container
		/// of this item <see cref="ParentLayout"/> has
		/// changed its layout.
		/// </summary>
		protected virtual void ProcessNewParentLayout()
		{
			System.Web.UI.Design.ControlDesigner ct = DesignHelpers.GetControlDesigner(this);
			if (ct != null)
			{
				// Design-time only: changes the element's runtime display to inline or block to
				// match the container orientation.
				mshtml.IHTMLElement2 div = ((System.Web.UI.Design.HtmlControlDesigner)ct).Behavior.DesignTimeElement as mshtml.IHTMLElement2;
				if (div != null)
				{
					mshtml.IHTMLStyle sty = div.runtimeStyle;
					if (sty != null)
					{
						if (ParentLayout == MenuLayoutEnum.Horizontal)
						{
							sty.display = "inline";
						}
						else
						{
							sty.display = "block";
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns name of hidden field in the document that is used to
		/// transfer control client-side state between requests.
		/// </summary>
		protected internal string ClientStateField
		{
			get { return DesignHelpers.GetStateKey(this); }
		}

		#region IPostBackDataHandler

		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return LoadPostData(postDataKey, postCollection);
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			RaisePostDataChangedEvent();
		}

		protected virtual bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return false;
		}

		protected virtual void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}


	/// <summary>
	/// Toolbar item representing simple button.
	/// </summary>
	public abstract class C1WebToolBarButtonBase : C1WebToolBarControl
	{
		/// <summary>
		/// Creates styles associated with this control, and nests them into
		/// main control style.
		/// </summary>
		/// <returns>Style object.</returns>
		protected override Style CreateControlStyle()
		{
			// The state styles are created once, by the first of the getters or ControlStyle. The
			// getters call CreateControlStyle so that these fields are never null.
			if (selectedStyle != null) return base.CreateControlStyle();
			selectedStyle = new C1WebToolBarStyle();
			disabledStyle = new C1WebToolBarStyle();
			hoverStyle = new C1WebToolBarStyle();
			return base.CreateControlStyle();

		}
		private C1WebToolBarStyle selectedStyle = null;
		private C1WebToolBarStyle disabledStyle = null;
		private C1WebToolBarStyle hoverStyle = null;

		/// <summary>
		/// Determines visual attribute of the item when it is pushed.
		/// </summary>
		[
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1WebToolBarStyle SelectedStyle
		{
			get
			{
				// Forces creation so the returned state style is not null before ControlStyle is
				// first used.
				if (!ControlStyleCreated)
					CreateControlStyle();
				return selectedStyle;
			}
		}

		/// <summary>
		/// Determines visual attribute of the item when mouse hovers it.
		/// </summary>
		[
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1WebToolBarStyle HoverStyle
		{
			get
			{
				if (!ControlStyleCreated)
					CreateControlStyle();
				return hoverStyle;
			}
		}

	   
		/// <summary>
		/// Provides CSS formatting options for the control while it is disabled.
		/// </summary>
		[
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1WebToolBarStyle DisabledStyle
		{
			get
			{
				if (!ControlStyleCreated)
					CreateControlStyle();
				return disabledStyle;
			}
		}

		/// <summary>
		/// Override this method to pass button state into client.
		/// </summary>
		protected override void WriteRenderAttributes(HtmlTextWriter output, C1WebToolBarStyle st)
		{
			base.WriteRenderAttributes(output, st);
			C1WebToolBarContainerBase container = this.Parent as C1WebToolBarContainerBase;

			// Merge styles with owner container styles
			if (container != null)
			{
				// The container's ItemStyle (or ButtonStyle for group bar buttons) fills in
				// attributes that the button's own style leaves unset.
				st.MergeWith(GetBaseComposedStyle("ControlStyle"));
			}

			// DISABLED style attribute - write
			if (!Enabled)
			{
				// The disabled style is built as own DisabledStyle, then the container's disabled
				// style, then the normal style, and copied into st, the caller's renderStyle.
				C1WebToolBarStyle stDisabled = new C1WebToolBarStyle();
				stDisabled.CopyFrom(DisabledStyle);
				if (container != null)
					stDisabled.MergeWith((GetBaseComposedStyle("DisabledStyle")));
				stDisabled.MergeWith(st);
				st.CopyFrom(stDisabled);
			}

			// SELECTED style attribute - write
			if (container != null)
			{
				output.WriteAttribute("SelectedStyle", SelectedStyle.GetInheritedCssString(GetBaseComposedStyle("SelectedStyle")));
				output.WriteAttribute("HoverStyle", HoverStyle.GetInheritedCssString(GetBaseComposedStyle("HoverStyle")));
			}
			else
			{
				output.WriteAttribute("SelectedStyle", SelectedStyle.GetCssString());
				output.WriteAttribute("HoverStyle", HoverStyle.GetCssString());
			}
		}
		/// <summary>
		/// This method is overriden to support client side hover on/leave event
		/// and click tracking on the client.
		/// </summary>
		protected override StringDictionary GetEventHandlersCallStr()
		{
			StringDictionary ht = base.GetEventHandlersCallStr();

			// Disabled buttons get no mouse handlers, so they never show hover or pressed feedback
			// on the client.
			if (Enabled)
			{
				ht["onmouseover"] = "c1c_tbctrl_onmouseover(event, this)";
				ht["onmouseout"] = "c1c_tbctrl_onmouseout(event, this)";
				ht["onmousedown"] = "c1c_tbctrl_onmousedown(event, this)";
				ht["onmouseup"] = "c1c_tbctrl_onmouseup(event, this)";
			}

			return ht;
		}

		/// <summary>
		/// Returns the name of ancestor style for specified style name.
		/// </summary>
		protected virtual string GetParentAncestorStyleName(string stylePropertyName)
		{
			switch (stylePropertyName)
			{
				case "ControlStyle": return "ItemStyle";
				case "DisabledStyle": return "DisabledItemStyle";
				case "SelectedStyle": return "SelectedItemStyle";
				case "HoverStyle": return "HoverItemStyle";
			}
			// Returns null for unknown names, which GetBaseComposedStyle turns into a null style.
			return null;
		}

		/// <summary>
		/// Given the style property name "SelectedStyle" it returns
		/// the selected style of the parent container, e.g. if
		/// the buttons parent is ToolBarItemsContainer it will return
		/// ToolBarItemsContainer/SelectedItemStyle.
		/// The similar scheme works for other styles - "ControlStyle",
		/// "DisabledStyle", "HoverStyle".
		/// </summary>
		protected internal C1WebToolBarStyle GetBaseComposedStyle(string stylePropertyName)
		{
			C1WebToolBarStyle style = null;
			C1WebToolBarContainerBase parentC = this.Parent as C1WebToolBarContainerBase;
			if (parentC != null)
			{
				string stname = GetParentAncestorStyleName(stylePropertyName);
				if (stname != null)
					style = parentC.GetComposedStyle(stname);
			}
			// Returns null when there is no toolbar container parent or when the style name has no
			// mapping.
			return style;
		}
	}


	/// <summary>
	/// The stuff represents the 'button' - element or subelement of tool bar.
	/// </summary>
	[
	DefaultEvent("Click"),
	DefaultProperty("Text"),
	ToolboxItem(false)
	]
	public class C1WebToolBarButton : C1WebToolBarButtonBase
	{
		/// <summary>
		/// Text label (caption) of menu item. This can be associated with <b>ImageUrl</b> property.
		/// The image in <b>ImageUrl</b> with text.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string Text
		{
			get
			{
				Object obj = ViewState["Text"];
				if (obj != null)
				{
					return (string)obj;
				}
				else
				{
					return "";
				}

			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// <b>ImageUrl</b> property defines image associated with
		/// this toolbar client control instance. It is associated with <b>ImageWidth</b>
		/// and <b>ImageHeight</b> properties.
		/// </summary>
		[
		DefaultValue(""),
		PersistenceMode(PersistenceMode.Attribute),
		Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string ImageUrl
		{
			get
			{
				return ((C1WebToolBarStyle)ControlStyle).ImageUrl;
			}
			set
			{
				((C1WebToolBarStyle)ControlStyle).ImageUrl = value;
			}
		}

		/// <summary>
		/// <b>IsToggle</b> property connects/disconnects 'toggle' mode of the button.
		/// If the value of this property is <b>true</b> the checkbox-like behavior is 
		/// activated - i.e. after clikc in client browser window the button is kept pushed.
		/// Another important property <see cref="IsPushed"/>. After IsToggle is set to 
		/// <b>true</b> the value of <b>property IsPushed</b> becomes accessile, that is to say 
		/// you can set it in property window in design mode and/or in code.
		/// </summary>
		[
		Category("Behavior"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool IsToggle
		{
			get
			{
				Object obj = ViewState["IsToggle"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)obj;
				}
			}
			set
			{
				// Turning toggle mode off clears the pushed state first, while IsToggle still
				// reads true, so the write to IsPushed is not masked by the getter.
				if (value == false && value != IsToggle)
					IsPushed = false;
				ViewState["IsToggle"] = value;
			}
		}


		/// <summary>
		/// This property determines whether the button is pressed.
		/// This property is valid only for toggling buttons - i.e. where
		/// <see cref="IsToggle"/> is set to <b>true</b>.
		/// </summary>
		[
		Category("Behavior"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool IsPushed
		{
			get
			{
				// Non-toggle buttons always report false, whatever is stored in view state.
				if (IsToggle)
				{
					Object obj = ViewState["IsPushed"];
					if (obj == null)
						return false;
					else
						return (bool)obj;
				}
				else
					return false;
			}
			set
			{
				// Read the effective value first, because the getter masks the stored value with
				// IsToggle.
				bool prevValue = this.IsPushed;
				ViewState["IsPushed"] = value;
				// Only a real change of the effective pushed state reaches the group; setting the
				// same value again does not unpush the other buttons.
				if (prevValue != IsPushed)
				{
					C1WebToolBarToggleGroupBase wbtg = this.Parent as C1WebToolBarToggleGroupBase;
					if (wbtg != null)
						wbtg.UnpushOtherButtons(this);
				}
			}
		}

		/// <summary>
		/// Width of the image referenced in <b>ImageUrl</b> property.
		/// If value of this property is Null it is calculated automatically.
		/// </summary>
		[
		DefaultValue(typeof(Unit), " "),
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Unit ImageWidth
		{
			get
			{
				return imageWidth;
			}
			set
			{
				imageWidth = value;
			}
		}

		/// <summary>
		/// Height of the image referenced in <b>ImageUrl</b>.
		/// If value of this property is Null it is calculated automatically.
		/// </summary>
		[
		DefaultValue(typeof(Unit), " "),
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Unit ImageHeight
		{
			get
			{
				return imageHeight;
			}
			set
			{
				imageHeight = value;
			}
		}

		/// <summary>
		/// Returns width of button image (describedby ImageUrl)
		/// taking into account overall value of 
		/// all buttons in the owner <see cref="C1WebToolBarGroup"/> if and only if
		/// current button's width is not set.
		/// </summary>
		protected internal Unit ImageWidthActual
		{
			get
			{
				return GetImageSize(true);
			}
		}
		/// <summary>
		/// Returns height of button image (describedby ImageUrl)
		/// taking into account overall value of 
		/// all buttons in the owner <see cref="C1WebToolBarGroup"/> if and only if
		/// current button's <see cref="ImageHeight"/> is not set.
		/// </summary>
		protected internal Unit ImageHeightActual
		{
			get
			{
				return GetImageSize(false);
			}
		}

		internal Unit GetImageSize(bool horizontalSize)
		{
			Unit localSize = horizontalSize ? this.ImageWidth : this.ImageHeight;

			// An unset size falls back to the container's size for item images; outside a
			// container it stays empty.
			if (localSize.IsEmpty)
			{
				C1WebToolBarContainerBase container = this.Parent as C1WebToolBarContainerBase;
				if (container != null)
					localSize = container.GetItemImageSize(horizontalSize);
			}
			return localSize;
		}

		/// <summary>
		/// Pass button state to client side writinf to renderer instance
		/// the "attribute=value" pairs.
		/// </summary>
		protected override void WriteRenderAttributes(HtmlTextWriter output, C1WebToolBarStyle st)
		{
			base.WriteRenderAttributes(output, st);

			output.WriteAttribute("IsToggle", IsToggle ? "true" : "false");

			output.WriteAttribute("StateFieldName", ClientStateField);

			C1WebToolBarContainerBase container = this.Parent as C1WebToolBarContainerBase;
			if (container != null)
			{
				// But for rendering we need derived styles, to make the image change...
				C1WebToolBarStyle selSt = SelectedStyle.GetInheritedStyle(GetBaseComposedStyle("SelectedStyle"));
				C1WebToolBarStyle selHover = HoverStyle.GetInheritedStyle(GetBaseComposedStyle("HoverStyle"));

				WebControlHelper.WriteAttributeIfNotEmpty(output, "selectedImageURL", selSt.ImageUrl);
				WebControlHelper.WriteAttributeIfNotEmpty(output, "hoverImageURL", selHover.ImageUrl);

				// A pushed button is rendered with its selected style. The normal style and image
				// are saved in c1c_prev_* attributes so the client can restore them when the
				// button is released.
				if (IsPushed)
				{
					output.WriteAttribute("c1c_prev_state_style", st.GetCssString());
					output.WriteAttribute("c1c_prev_state_img_url", st.ImageUrl);
					st.CopyFrom(selSt);
				}

				// Without a container this stays at its initial empty value, so the image is
				// hidden or not displayed.
				prevImageUrl = st.ImageUrl;

				// Write owner JS-placeholder to enable <IMG>-control generation capabilities.
				output.WriteAttribute("ownerContainer", container.ID);
				output.WriteAttribute("imageID", this.ImageID);
			}
		}

		/// <summary>
		/// Override this method to pass attached event
		/// handlers calls to the client.
		/// </summary>
		protected override StringDictionary GetEventHandlersCallStr()
		{
			StringDictionary ht = base.GetEventHandlersCallStr();
			if (Enabled)
			{
				ht["onmouseover"] = "c1c_tbbtn_onmouseover(event, this)";
				ht["onmouseout"] = "c1c_tbbtn_onmouseout(event, this)";
				ht["onmousedown"] = "c1c_tbbtn_onmousedown(event, this)";
				ht["onmouseup"] = "c1c_tbbtn_onmouseup(event, this)";
			}
			return ht;
		}



		private string prevImageUrl = "";
		private Unit imageWidth = Unit.Empty;
		private Unit imageHeight = Unit.Empty;

		/// <summary>
		/// Render inner HTML into renderer.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			bool IS_IE = DesignHelpers.IsInternetExplorer(this, this.Context);

			string IMGUrl = prevImageUrl;
			string IMGId = this.ImageID;

			string IMGStyle = "margin:3px;";
			Unit imageWidth = this.ImageWidthActual;
			Unit imageHeight = this.ImageHeightActual;

			if (!imageWidth.IsEmpty)
				IMGStyle = IMGStyle + "width:" + imageWidth.ToString() + ";";

			if (!imageHeight.IsEmpty)
				IMGStyle = IMGStyle + "height:" + imageHeight.ToString() + ";";

			// An empty URL keeps the IMG element so the client can set an image later. It is
			// hidden with visibility:hidden when a size is known, which reserves the space, and
			// with display:none otherwise.
			if (IMGUrl == "")
			{
				IMGStyle += ((imageWidth.IsEmpty && imageHeight.IsEmpty) ? "display:none;" : "visibility:hidden;");
			}

			// sizeDef tells the client that the image size is fixed and should not be taken from
			// the image itself.
			string SIZEDEF = ((imageWidth.IsEmpty && imageHeight.IsEmpty) ? "" : " sizeDef=\"true\"");
			string IMGAlign = (IS_IE) ? "" : " ALIGN=\"absmiddle\"";

			// build centered 'td's
			if (IS_IE)
				writer.Write("<table style=\"height:100%;\"><tr><td valign=\"middle\">");

			writer.Write(
				"<IMG ID=\"" + IMGId + "\" " +
				"SRC=\"" + IMGUrl + "\" " +
				"style=\"" + IMGStyle + "\" " +
				IMGAlign + SIZEDEF + " >");

			if (IS_IE)
				writer.Write("</td><td valign=\"middle\">");

			writer.Write(this.Text);
			if (IS_IE)
				writer.Write("</td></tr></table>");
		}

		private string ImageID
		{
			// For example, a ClientID of "tb1" gives "__tb1_Image". Client scripts use this ID to
			// find the image.
			get { return "__" + this.ClientID + "_Image"; }
		}

		/// <summary>
		/// Used to transfer changed 'Pushed' state from clients.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Non-toggle buttons have no pushed state, so no hidden field is sent for them.
			if (this.Page != null && this.IsToggle)
			{
				string hiddenText = "IsPushed=" + (IsPushed ? "true" : "false");
				this.Page.RegisterHiddenField(ClientStateField, hiddenText);
			}
		}

		/// <summary>
		/// Register this control as postback requiring data.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (this.Page != null)
			{
				this.Page.RegisterRequiresPostBack(this);
			}
		}

		protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool res = base.LoadPostData(postDataKey, postCollection);
			// The field comes from OnPreRender, which registers it only for toggle buttons; when
			// it is absent, IsPushed keeps its view-state value.
			string vs = postCollection[ClientStateField];
			if (vs != null)
			{
				// It is ours - unpack it...
				NameValueCollection nvc = DesignHelpers.ParseKeyValuePairs(vs);
				string IsPushedStr = nvc["IsPushed"];
				if (IsPushedStr != null)
				{
					// Goes through the IsPushed setter, so a pushed state that arrives from the
					// client also unpushes the other buttons in a toggle group.
					IsPushed = IsPushedStr == "true";
				}
			}
			return res;
		}
	}

	/// <summary>
	/// This class represents client button of C1WebGroupBar.
	/// It is renderer as DIV element - because it is 'block-oriented'
	/// element unlike C1WebToolBarButton. You can use C1WebGroupBarButton 
	/// only inside C1WebGroupBarItemsContainer.
	/// </summary>
	public class C1WebGroupBarButton : C1WebToolBarButton
	{
		protected override string GetParentAncestorStyleName(string stylePropertyName)
		{
			switch (stylePropertyName)
			{
				case "ControlStyle": return "ButtonStyle";
				case "DisabledStyle": return "DisabledButtonStyle";
				case "SelectedStyle": return "SelectedButtonStyle";
				case "HoverStyle": return "HoverButtonStyle";
			}
			return base.GetParentAncestorStyleName(stylePropertyName);
		}
		protected override void WriteRenderAttributes(HtmlTextWriter output, C1WebToolBarStyle st)
		{
			base.WriteRenderAttributes(output, st);
			C1WebGroup gr = this.Parent as C1WebGroup;
			if (gr != null)
			{
				C1WebGroupBarItemsContainer container = gr.ItemsContainer;
				if (container != null)
					output.WriteAttribute("itemsContainerID", container.ID);
				C1WebGroupBar bar = gr.Parent as C1WebGroupBar;
				if (bar != null)
					output.WriteAttribute("ownerGroupBarID", bar.ID);
			}
		}
		/// <summary>
		/// This method is overriden to support client side hover on/leave event
		/// and click tracking on the client.
		/// </summary>
		protected override StringDictionary GetEventHandlersCallStr()
		{
			StringDictionary ht = base.GetEventHandlersCallStr();
			// Replaces only the mouse-up handler that the button sets. The group bar click logic
			// runs instead of the ordinary button release, including when the button is disabled.
			ht["onmouseup"] = "c1c_grbarbtn_onmouseup(event, this)";
			return ht;
		}
	}

	/// <summary>
	/// This class represents client item of C1WebGroupBar.
	/// It is renderer as DIV element - because it is 'block-oriented'
	/// element unlike C1WebToolBarButton. You can use C1WebGroupBarItem 
	/// only inside C1WebGroupBarItemsContainer.
	/// </summary>
	public class C1WebGroupBarItem : C1WebToolBarButton
	{
	}


	/// <summary>
	/// Base class for all toolbar containers that have "toggle groups" feature
	/// available.
	/// </summary>
	public abstract class C1WebToolBarToggleGroupBase : C1WebToolBarContainerBase
	{
		/// <summary>
		/// Returns false if this container is not supposed to contain
		/// C1WebToolBarButton groups - i.e. it is not 'toggle group'.
		/// </summary>
		protected internal virtual bool IsToggleGroupInternal
		{
			get { return true; }
		}

		#region Toggle group handling
		/// <summary>
		/// This method is called by contained buttons when their <b>IsPushed</b> property
		/// is set - on server and in designmode.
		/// </summary>
		internal void UnpushOtherButtons(C1WebToolBarButton ctrl)
		{
			// Containers that are not toggle groups let any number of buttons stay pushed.
			if (!IsToggleGroupInternal)
				return;
			bool inDesignMode = (Site != null && Site.DesignMode);

			// Only a button that has just become pushed forces the others up; unpushing a button
			// leaves the rest unchanged.
			if (ctrl != null && ctrl.IsToggle && ctrl.IsPushed)
			{
				// Loop all buttons and set pressed state false for others
				for (int i = 0; i < this.Controls.Count; i++)
				{
					C1WebToolBarButton b = this.Controls[i] as C1WebToolBarButton;

					// Each unpushed button re-enters its own IsPushed setter, but its new value is
					// false, so this loop does not recurse further.
					if (b != null && b != ctrl && b.IsToggle && b.IsPushed)
					{
						// Turn off previously turned on third-party button...
						if (inDesignMode)
						{
							// In design mode the change goes through the property descriptor, so
							// the designer sees it as a property edit and persists it; at run time
							// a plain assignment is enough.
							TypeDescriptor.GetProperties(b)["IsPushed"].SetValue(b, false);
						}
						else
							b.IsPushed = false;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// This method is called when control initially is added into the
		/// toolbar control hierarchy. We mark all in-group buttons as toggling ones.
		/// </summary>
		protected override void AddedControl(Control control, int index)
		{
			base.AddedControl(control, index);
			// Every button added to a toggle group becomes a toggle button, so IsPushed is
			// meaningful for it; buttons added before IsToggleGroup is set are not changed.
			if (IsToggleGroupInternal)
			{
				C1WebToolBarButton btn = control as C1WebToolBarButton;
				if (btn != null)
					btn.IsToggle = true;
			}
		}

		/// <summary>
		/// Pass button state to client side writinf to renderer instance
		/// the "attribute=value" pairs.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// We have to pass this predicate to client 
			// if and only if we are really a toggle group client object...
			if (IsToggleGroupInternal)
			{
				// Client-client communication...
				this.Attributes.Add("isToggleGroup", "true");
				// Scan all children buttons - let's make the vector of their ID's
				// to pass to client...
				string s = "";
				// Builds a semicolon-separated list of child button IDs, for example "b1;b2;b3";
				// children that are not toolbar buttons are skipped.
				for (int i = 0; i < this.Controls.Count; i++)
				{
					C1WebToolBarButton btn = this.Controls[i] as C1WebToolBarButton;
					if (btn != null)
					{
						if (s != "")
							s = s + ";";
						s = s + btn.ID;
					}
				}
				// The attribute is omitted when the group has no buttons.
				if (s != "")
					this.Attributes.Add("childButtonListID", s);
			}
			base.Render(writer);
		}
	}

	/// <summary>
	/// Toolbar control that represents container for toolbar controls.
	/// This is kind of panel (GroupBox) that can stay at toolbar
	/// in various shapes. It is analog of ASP.NET server-side MenuItem object.
	/// </summary>
	[ToolboxItem(false), Designer(typeof(C1WebGroupBarItemsContainerDesigner))]
	public class C1WebGroupBarItemsContainer : C1WebToolBarToggleGroupBase
	{
		/// <summary>
		/// Specifies buttons inside this container are organized
		/// in mutually dependent group - with only one associated
		/// button available pressed tram time.
		/// </summary>
		[
		Category("Behavior"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool IsToggleGroup
		{
			get
			{
				Object obj = ViewState["IsToggleGroup"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)obj;
				}
			}
			set
			{
				ViewState["IsToggleGroup"] = value;
			}
		}


		/// <summary>
		/// This property determines whether the menu item with its child items
		/// are displayed or not.
		/// </summary>
		[
		Category("Behavior"),
		PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool IsExpanded
		{
			get
			{
				Object obj = ViewState["IsExpanded"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)obj;
				}
			}
			set
			{
				// The parent group bar is notified only on an actual change, so assigning the same
				// value again raises nothing.
				if (this.IsExpanded != value)
				{
					ViewState["IsExpanded"] = value;
					
					C1WebGroup par1 = this.Parent as C1WebGroup;
					if (par1 != null)
					{
						// Only the chain C1WebGroupBar > C1WebGroup > this container is notified;
						// any other parent layout just stores the value.
						C1WebGroupBar par2 = par1.Parent as C1WebGroupBar;
						if (par2 != null)
						{
							par2.OnGroupExpanded(this);
						}
					} 
				}
			}
		}

		/// <summary>
		/// This property is used for passing state of the control to client 
		/// renderer code.
		/// </summary>
		protected internal override bool IsToggleGroupInternal
		{
			get
			{
				return this.IsToggleGroup;
			}
		}

		/// <summary>
		/// This method is overriden to pass control state (specified in viewstate)
		/// to the client.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			this.Attributes.Add("StateFieldName", ClientStateField);

			// Collapsed containers are still rendered but hidden, so the client can expand them
			// without a postback.
			if (!IsExpanded)
			{
				this.Attributes.CssStyle.Add("display", "none");
			}

			base.Render(writer);
		}

		/// <summary>
		/// Used to transfer changed 'Expanded' state from clients.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			// The expanded state is always sent to a hidden field, so the client can change it and
			// post it back.
			if (this.Page != null)
			{
				string hiddenText = "IsExpanded=" + (IsExpanded ? "true" : "false");
				this.Page.RegisterHiddenField(ClientStateField, hiddenText);
			}
		}

		/// <summary>
		/// Register this control as postback requiring data.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (this.Page != null)
			{
				// Registering ensures LoadPostData runs on every postback, even though the state
				// comes from a hidden field rather than a field named after this control.
				this.Page.RegisterRequiresPostBack(this);
			}
		}


		protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool res = base.LoadPostData(postDataKey, postCollection);
			// The value read here is the hidden field written in OnPreRender; if it is missing,
			// the state is left unchanged.
			string vs = postCollection[ClientStateField];
			if (vs != null)
			{
				// It is ours - unpack it...
				NameValueCollection nvc = DesignHelpers.ParseKeyValuePairs(vs);
				string IsExpandedStr = nvc["IsExpanded"];
				if (IsExpandedStr != null)
				{
					// Any value other than exactly "true" collapses the container.
					IsExpanded = IsExpandedStr == "true";
				}
			}
			// Returns the base result, which is false here, so RaisePostDataChangedEvent is not
			// requested.
			return res;
		}
	}
}
