/*
 * A menu item web control that keeps its settings in ViewState, renders itself as an HTML string
 * for its parent menu, and turns a postback into Click and Command events. RenderItemHtml writes
 * the outer tag, a div when the parent is laid out vertically and a span otherwise, with client
 * script and style attributes. It then asks GetItemStyleString for the inline style and
 * GetItemContent for the inner markup, which is float-based for vertical parents and span-based
 * for horizontal ones. The link to a submenu is stored only as the SubMenuID string and resolved
 * on the page when read. Assigning SubMenu goes through _setSubMenu, which unlinks old owners and
 * fixes the submenu's root and parent IDs, using _ignoreSubMenuID to keep its own nested calls
 * from repeating that work.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Text;
using System.IO;
using System.ComponentModel.Design;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	[DefaultProperty("Text"),
	DefaultEvent("Click"),	
	PersistChildren(true),
	ParseChildren(false),
	Designer(typeof(C1MenuItemDesigner)),
	ToolboxItem(false)
	]
	public class C1MenuItem : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// Keys into the inherited Events list; the add and remove accessors below and the handler
		/// checks in RenderItemHtml all use these same objects.
		/// </summary>
		protected static object EventClick = new object();
		protected static object EventCommand = new object();

		/// <summary>
		/// True only while _setSubMenu is running; during that time a nested _setSubMenu call on
		/// this item only writes SubMenuID instead of detaching and fixing again.
		/// </summary>
		private bool _ignoreSubMenuID = false;
		/// <summary>
		/// Both extra styles are created together in CreateControlStyle, and the getters create
		/// them on first read if still null.
		/// </summary>
		private C1MenuItemStyle _selectedStyle = null;
		private C1MenuItemStyle _disabledStyle = null;
		/// <summary>
		/// Readonly so the collection instance never changes; the ClientScripts setter copies
		/// entries into it with AssignFrom.
		/// </summary>
		private readonly ScriptDefCollection _scripts = new ScriptDefCollection();

		/// <summary>
		/// Builds the selected and disabled styles on the same ViewState as the control, kept apart
		/// by their prefixes, then returns the normal control style; when called from a getter the
		/// returned style is discarded.
		/// </summary>
		protected override Style CreateControlStyle()
		{
			_selectedStyle = new C1MenuItemStyle(this, ViewState, C1MenuItemStyle.Prefix.SelectedStyle);
		    _disabledStyle = new C1MenuItemStyle(this, ViewState, C1MenuItemStyle.Prefix.DisabledStyle);
			return base.CreateControlStyle();
		}
		#region Events

		protected virtual void OnClick(EventArgs e)
		{
			EventHandler onClickHandler = Events[EventClick] as EventHandler;
			if (onClickHandler != null)
				onClickHandler ( this, e );
		}

		protected virtual void OnCommand (CommandEventArgs e)
		{
			CommandEventHandler commandHandler = Events[EventCommand] as CommandEventHandler;
			if (commandHandler != null)
				commandHandler ( this, e );
			// Bubbles to container controls whether or not a local Command handler is attached.
			RaiseBubbleEvent (this, e);
		}

		/// <summary>
		/// The event argument is not used: Command always carries the CommandName and
		/// CommandArgument properties. Validation runs first when enabled, then Click, then
		/// Command.
		/// </summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			if (CausesValidation)
			{
				Page.Validate();
			}
			OnClick(EventArgs.Empty);
			OnCommand(new CommandEventArgs(CommandName,CommandArgument));
		}

		public event EventHandler Click
		{
			add { Events.AddHandler ( EventClick, value ); }
			remove { Events.RemoveHandler ( EventClick, value ); }
		}

		public event CommandEventHandler Command 
		{
			add { Events.AddHandler(EventCommand, value); }
			remove { Events.RemoveHandler(EventCommand, value); }
		}
		#endregion

		#region Properties

		/// <summary>
		/// A key never set reads as an empty string; a stored value that is not a string would fail
		/// the cast.
		/// </summary>
		private string GetStringProperty ( string key ) 
		{
			object o = ViewState[key];
			return ( o == null ) ? string.Empty : (string)o;
		}

		[
		Category("Behavior"),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Visible),
        PersistenceMode( PersistenceMode.Attribute ),
		DefaultValue(false),
		Description("Whether the menu item causes validation to fire.")
		]
		public bool CausesValidation 
		{
			get 
			{
				// An unset flag reads as false; the other boolean properties below follow the same
				// pattern.
				object o = ViewState["CausesValidation"];
				return (o != null && (bool)o);
			}
			set 
			{
				ViewState["CausesValidation"]=value;
			}		
		}

		[Category("Appearance"),	
		DefaultValue(""),	
		Description("The menu item text."),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
		PersistenceMode( PersistenceMode.Attribute )
		]
		public string Text 
		{
			get 
			{
				return GetStringProperty("Text");
			}
			set 
			{
				ViewState["Text"]=value;
			}		
		}

		[
		Category("Behavior"),
		DefaultValue(""),
		Description("The command name associated with the menu item."),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public string CommandName 
		{
			get 
			{
				return GetStringProperty("CommandName");
			}
			set 
			{
				ViewState["CommandName"] = value;
			}		
		}

		[	
		Category("Behavior"),
		DefaultValue(""),
		Description("The command argument associated with the menu item."),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public string CommandArgument 
		{
			get 
			{
				return GetStringProperty("CommandArgument");
			}
			set 
			{
				ViewState["CommandArgument"] = value;
			}		
		}

		[
		Category("Behavior"),
        DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		Description ( "The submenu attached to this item." ), 
		TypeConverter(typeof(SubMenuTypeConverter))
		]
		public C1SubMenu SubMenu 
		{
			get
			{
				// Resolved by ID on every read, so the result is null when no control with
				// SubMenuID is found on the page or the control found is not a C1SubMenu.
				return (WebControlHelper.FindControlById(SubMenuID, Page) as C1SubMenu);
			}
			set 
			{
				_setSubMenu(value);
			}
		}

		[
		Category("Appearance"),
		Description("The image to show alongside the item."),
		Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        PersistenceMode( PersistenceMode.Attribute ),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible )
		]
		public string ImageUrl 
		{
			get 
			{
				return GetStringProperty("ImageUrl");
			}
			set 
			{
				ViewState["ImageUrl"]=value;
			}		
		}

		[
		Category("Appearance"),
		Description("The style to use when the item is selected."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Content),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public C1MenuItemStyle SelectedStyle
		{
			get 
			{
				if(_selectedStyle == null)
				{
					CreateControlStyle();
				}
				return _selectedStyle;
				
			}
		}
		
		[
		Category("Appearance"),
		Description("The style to use when the item is disabled."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Content),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public C1MenuItemStyle DisabledStyle
		{
			get 
			{
				if(_disabledStyle == null)
				{
					CreateControlStyle();
				}
				return _disabledStyle;
				
			}
		}

		[
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute ),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)
		]
		public string SubMenuID 
		{
			get	
			{
				return GetStringProperty("SubMenuID");
			}
			set	
			{
				ViewState["SubMenuID"] = value;
			}
		}

		[
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Hidden ),
		Browsable(false)
		]
		public bool HasSubMenu
		{
			get 
			{
				// True whenever the stored ID has non-space text, even if no matching control
				// exists on the page.
				return SubMenuID.Trim().Length>0;
			}
		}

		[
		Category("Appearance"),
		Description("The text to show in the status area of the browser when the item is selected."),
		DefaultValue(""),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public string StatusText 
		{
			get 
			{
				return GetStringProperty("StatusText");
			}
			set 
			{
				ViewState["StatusText"] = value;
			}		
		}

		[ 
		Category("Behavior"),
		DefaultValue(false),
		Description("Indicates whether to display a check mark near the item."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public bool Checked
		{
			get 
			{
				object o = ViewState["Checked"];
				return (o != null && (bool)o);
			}
			set 
			{
				ViewState["Checked"]= value;
			}		
		}

		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Indicates whether to show the item as a delimiter."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public bool Delimiter
		{
			get 
			{
				object o = ViewState["Delimiter"];
				return (o != null && (bool)o);
			}
			set 
			{
				ViewState["Delimiter"]= value;
			}
		}

		[
		Category("Appearance"),
		DefaultValue(false),
		Description("If the item is Checked, indicates whether to show a bullet near the item."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public bool Radio
		{
			get 
			{
				object o = ViewState["Radio"];
				return (o != null && (bool)o);
			}
			set 
			{
				ViewState["Radio"]= value;
			}
		}

		[
		Category("Behavior"),
		DefaultValue(false),
		Description("Indicates whether the item is a caption (an item that cannot be clicked or selected)."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public bool Caption
		{
			get 
			{
				object o = ViewState["Caption"];
				return (o != null && (bool)o);
			}
			set 
			{
				ViewState["Caption"]= value;
			}
		}

		[	
		Category("Behavior"),
		DefaultValue(""),
		Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("If not empty, clicking on the item will bring up this URL in the browser."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public string LinkUrl 
		{
			get 
			{
				return GetStringProperty("LinkUrl");
			}
			set 
			{
				ViewState["LinkUrl"] = value;
			}
		}

		[
		Category("Behavior"),
		DefaultValue(""),
		Description("A script attached to the mousedown event (alias for ClientScripts[\"onmousedown\"])."),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public string Script 
		{
			get
			{
				// The same entry that RenderItemHtml checks before generating its own onmousedown
				// script, so setting this replaces that generated script.
				return this.ClientScripts["onmousedown"];
			}
			set 
			{
				ClientScripts["onmousedown"] = value;
			}
		}

		[
		Category("Behavior"),
		DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true),
		Description("Client-side scripts associated with the item."),
        PersistenceMode( PersistenceMode.Attribute )
		]
		public ScriptDefCollection ClientScripts
		{
			get
			{
                return _scripts;
			}
			set
			{
				// Copies the entries rather than keeping the given collection, so callers holding
				// the old reference still see the live one.
				_scripts.AssignFrom(value);
			}
		}

		#endregion
		/// <summary>
		/// Builds a submenu, gives it a generated ID (the same on each request that builds it in
		/// the same order), and adds it at page level, not under this item. It takes the root ID
		/// and width from the parent menu when there is one.
		/// </summary>
		public C1MenuBase AddSubMenu()
		{
			C1SubMenu m = new C1SubMenu();
            // The ID comes from per-session state, and the submenu is added to the page's own
            // control tree, so it renders outside this item's markup.
            m.ID = SessionInfo.GetForSession(this.Page, this.Context).GenerateUid();
			this.Page.Controls.Add(m);
			if(this.Parent is C1MenuBase)
			{
				m.RootMenuID = ((C1MenuBase)this.Parent).RootID;
				m.Width = ((C1MenuBase)this.Parent).Width;
			}
			m.ParentItemID = this.ID;
			// The item keeps only the ID; SubMenu finds the control again by this value.
			SubMenuID = m.ID;

			return m; 
		}

		#region Internal

		/// <summary>
		/// Inline style for the item's ControlStyle; the second flag passed on is true only when
		/// the parent is a C1WebMenu with horizontal layout.
		/// </summary>
		internal string GetItemStyleAttribute() 
		{
			bool floatStyle = true;
			if(this.Parent is C1WebMenu && ((C1WebMenu)this.Parent).GetMenuLayout() == MenuLayoutEnum.Horizontal)
			{
				floatStyle = false;
			}
			return WebControlHelper.ToInlineCssStyle(this.ControlStyle, !floatStyle, false);
		}

		internal string GetSelectedStyleCss()
		{
			return this.SelectedStyle.ToScriptStyleString();
		}

		/// <summary>
		/// Returns the same string as GetSelectedStyleCss; there is no separate active style.
		/// </summary>
		internal string GetActiveStyleCss()
		{
			return this.SelectedStyle.ToScriptStyleString();
		}

		/// <summary>
		/// Unlinks a submenu from any item that owns it: that item's link is cleared through
		/// _setSubMenu(null), then ParentItemID is cleared through its property descriptor.
		/// RootMenuID is cleared on the submenu and its descendants in every case, even if it had
		/// no parent item.
		/// </summary>
		private void _DetachSubMenu ( C1SubMenu subMenu ) 
		{
			if (!WebControlHelper.IsEmptyIdentity (subMenu.ParentItemID))
			{
                C1MenuItem item = subMenu.ParentMenuItem;
                if (item != null)
                {
                    item._setSubMenu(null);
                }
				TypeDescriptor.GetProperties(subMenu)["ParentItemID"].SetValue(subMenu, null);
			}
			subMenu.SetPropertyRecursive("RootMenuID", null);
		}

		/// <summary>
		/// Unlinks the currently resolved submenu, if one is found on the page, and then clears the
		/// stored ID either way.
		/// </summary>
		private void _DetachSubMenu()
		{
			if (SubMenu!=null)
			{
				_DetachSubMenu(SubMenu);
			}
			
			SubMenuID=null;
		}

		/// <summary>
		/// Requires Parent to be a C1MenuBase, since both casts would throw otherwise. Each value
		/// is written only when it differs, with RootMenuID pushed down the submenu's tree.
		/// </summary>
		private void _FixSubMenu(C1SubMenu subMenu)
		{
			if(subMenu.RootMenuID != ((C1MenuBase)(this.Parent)).RootID)
			{
				subMenu.SetPropertyRecursive("RootMenuID", ((C1MenuBase)(this.Parent)).RootID);
			}
			if(subMenu.ParentItemID != this.ID)
			{
				TypeDescriptor.GetProperties(subMenu)["ParentItemID"].SetValue(subMenu, this.ID);
			}
		}

		/// <summary>
		/// Example: an item linked to menu A is given menu B. With the flag set, A is detached, B
		/// is unlinked from any previous owner, the nested call stores B's ID, and _FixSubMenu
		/// gives B this item's root and parent IDs. Assigning the menu already linked does nothing,
		/// and assigning null only detaches.
		/// </summary>
		private void _setSubMenu(C1SubMenu value)
		{
				
			if ( _ignoreSubMenuID )
				TypeDescriptor.GetProperties(this)["SubMenuID"].SetValue ( this, value == null?null:((Control)value).ID);
			else 
			{
				try
				{
					_ignoreSubMenuID=true;
					if (WebControlHelper.IsEmptyIdentity(value))
					{
						if (!WebControlHelper.IsEmptyIdentity(this.SubMenuID))
						{
							_DetachSubMenu();
						}
					}
					else if (this.SubMenuID != ((Control)value).ID) 
					{
						if (!WebControlHelper.IsEmptyIdentity(this.SubMenuID)) 
						{
							_DetachSubMenu();
						}
						_DetachSubMenu(value);
						this._setSubMenu(value);
						// The submenu is fetched again by ID here, so value must be findable on
						// the page under that ID for the fix to run.
						_FixSubMenu(this.SubMenu);
					}	
				}
				finally
				{
					this._ignoreSubMenuID=false;
				}
			}
		}

		internal string RenderItemHtml( bool IncludeSubMenu )
		{
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			HtmlTextWriter output = new HtmlTextWriter(sw);
			C1MenuBase parent = this.Parent as C1MenuBase;
			// Vertical parents get a div per item and horizontal ones a span; the same flag later
			// picks the content layout.
			bool isVerticalItem = parent.GetMenuLayout() == MenuLayoutEnum.Vertical;

			output.WriteBeginTag(isVerticalItem?"div":"span");

			WebControlHelper.WriteAttributeIfNotEmpty(output, "ID",	this.ID);
			// The item's own CssClass wins; only when it is blank does the parent's item or
			// disabled-item class apply, depending on Enabled.
			string outerStyle = this.ControlStyle.CssClass;
			if (WebControlHelper.IsNullOrBlank(outerStyle) && parent != null)
			{
				if(!this.Enabled)
					outerStyle = parent.DisabledItemStyle.ResolveCssClass();
				else 
					outerStyle = parent.ItemStyle.ResolveCssClass();
			}
			WebControlHelper.WriteAttributeIfNotEmpty(output, "CLASS",	outerStyle);

			StringDictionary sd = new StringDictionary();
			// Mouse handlers, submenu attributes, style swap data and the click script are written
			// only for enabled items that are neither captions nor delimiters.
			if(this.Enabled && !this.Caption && !this.Delimiter)
			{
				sd["onmouseover"] = "c1c_onmouseover(event,this);" ;
				sd["onmouseout"]  = "c1c_onmouseout(event,this);" ; 
				if(SubMenu!=null)
				{
					output.WriteAttribute("c1_submenu_id", this.SubMenuID);
					output.WriteAttribute("c1_submenu_open", "over");
				}
				// A generated click script is used only when ClientScripts has no onmousedown
				// entry. The choice goes in order: a non-blank LinkUrl navigates in the same
				// window, for example window.open('a.aspx','_self'); otherwise a postback if
				// IncludeSubMenu is set or a Click or Command handler is attached; otherwise the
				// client-side handler only.
				if(this.ClientScripts.Find("onmousedown")<0)
				{
					string lnkScript;
					if(!WebControlHelper.IsNullOrBlank(LinkUrl))
					{
						lnkScript = string.Format("window.open('{0}','_self');",LinkUrl);
					}
					else if(IncludeSubMenu || this.Events[EventClick]!=null || Events[EventCommand]!=null)
					{
						// The postback carries CommandArgument, but RaisePostBackEvent ignores the
						// argument and reads the properties again.
						lnkScript = this.Page.GetPostBackEventReference(this, CommandArgument) + ";";
					}
					else
					{
						lnkScript = "c1c_onmousedown(event,this);";
					}
					sd["onmousedown"] = lnkScript;
				}

				WebControlHelper.WriteAttributeIfNotEmpty(output, "c1_item_styles",	GetItemStyleAttribute());
				WebControlHelper.WriteAttributeIfNotEmpty(output, "c1_sel_item_styles",	GetSelectedStyleCss());
				// The icon bar counts as present when the parent's IconBarWidth has a non-empty
				// string form.
				bool hasIconBar = parent != null && parent.IconBarWidth.ToString().Length>0;

				// Image swap attributes are written only when both the normal and the selected
				// image URLs are set.
				if(hasIconBar && !WebControlHelper.IsNullOrBlank(ImageUrl) && !WebControlHelper.IsNullOrBlank(SelectedStyle.ImageUrl))
				{
					output.WriteAttribute("c1_img_src",	ImageUrl);
					output.WriteAttribute("c1_img_sel_src",	SelectedStyle.ImageUrl);
				}
			}
			// Written for every item, including disabled ones, captions and delimiters, always in
			// the unselected state.
			WebControlHelper.WriteAttributeIfNotEmpty(output, "style",GetItemStyleString(false, true, isVerticalItem));
			WebControlHelper.WriteAttributeIfNotEmpty(output, "c1_status",	StatusText);
			// Client scripts are merged into the dictionary after the built-in handlers, and each
			// entry is then written through WriteAttributeIfNotEmpty.
			ClientScripts.AppendToDictionary(sd);
			IDictionaryEnumerator en = sd.GetEnumerator() as IDictionaryEnumerator;
			while(en.MoveNext())
			{
				WebControlHelper.WriteAttributeIfNotEmpty(output, (string)en.Key, (string)en.Value);
			}

			output.Write('>');
			// The vertical flag is passed as ParentFormatted, so vertical items get the float-div
			// content and horizontal ones the span content.
			output.Write(GetItemContent(false, isVerticalItem ));
			output.WriteEndTag(isVerticalItem?"div":"span");
			output.Flush();
			return sb.ToString();	
		}

		/// <summary>
		/// Builds CSS by appending in order, so later declarations override earlier ones: parent
		/// item style, parent disabled style, own style, then the disabled or selected styles, then
		/// the cursor. The parentVertical flag is passed inverted to ToCssStyleText and also adds
		/// full width.
		/// </summary>
		internal  string GetItemStyleString(bool StyleSelected, bool ParentFormatted, bool parentVertical) 
		{
			C1MenuBase parent = this.Parent as C1MenuBase;
			StringBuilder sb = new StringBuilder();

			if (parent!=null) 
			{
				sb.Append(parent.ItemStyle.ToCssString());
				if (!this.Enabled)
					sb.Append(parent.DisabledItemStyle.ToCssString());
			}

			sb.Append(WebControlHelper.ToCssStyleText(this.ControlStyle,	!parentVertical,	true));
			if(parentVertical)
				sb.Append("width:100%;");
			if(!this.Enabled)
			{
				sb.Append(this.DisabledStyle.ToCssString());
			}
			else if(StyleSelected && !this.Delimiter && !this.Caption)
			{
				// The length is recorded so the code can tell whether either selected style added
				// any text.
				int l = sb.Length;
				if (parent!=null) 
				{
					sb.Append(parent.SelectedItemStyle.ToCssString());
				}

				sb.Append(this.SelectedStyle.ToCssString());

				// Fallback when no selected style exists: the parent's colors are swapped. For
				// example, parent ForeColor Black and BackColor White give
				// color:White;background-color:Black.
				if (sb.Length==l) 
				{
					WebColorConverter conv = new WebColorConverter();
					if (parent!=null) 
					{
						sb.AppendFormat("{0}:{1};", "color",conv.ConvertToString(parent.BackColor));
						sb.AppendFormat("{0}:{1};", "background-color",conv.ConvertToString(parent.ForeColor));
					}
				}
			}
			// Both cursor values are emitted; a browser that rejects the later one keeps the
			// earlier.
			if(ParentFormatted && this.Enabled && !this.Delimiter && !this.Caption)
			{
				sb.AppendFormat("{0}:{1};", "cursor","pointer");
				sb.AppendFormat("{0}:{1};", "cursor","hand");
			}
			return sb.ToString();
		}

		internal string GetItemContent(bool SelectedStyle, bool ParentFormatted)
		{
			if(ParentFormatted)
				return _SpanContent(SelectedStyle);
			else
				return _TableContent(SelectedStyle);
		}

		/// <summary>
		/// Vertical content: a delimiter becomes a bare rule with nothing else. Otherwise a left
		/// icon column (width from the parent's IconBarWidth, or 10% with no parent; skipped if
		/// that width is blank), a 10% right column with an arrow when HasSubMenu, then the text.
		/// The icon order is check mark or bullet when Checked, then the selected image when
		/// requested, then ImageUrl, then a blank space.
		/// </summary>
		private string _SpanContent(bool SelectedStyle)
		{
			SessionInfo patterns = SessionInfo.GetForSession(this.Page, this.Context);
			StringBuilder sb = new StringBuilder();
			C1MenuBase parent = this.Parent as C1MenuBase;

			string iconWidth = parent==null?"10%":parent.IconBarWidth.ToString();

			if(Delimiter)
			{
				sb.Append("<hr>");
			}
			else
			{
				if(iconWidth.Length>0)
				{
					if(Checked)
					{
						if(!Radio)
						{
							// The session pattern pairs are used as markup in First and inline
							// style in Second; the same holds for Bullet and RightArrow below.
							sb.AppendFormat("<div STYLE=\"float:left;width:{0};{1}\">{2}</div>",
							 iconWidth,
							 patterns.CheckMark.Second,
							 patterns.CheckMark.First);
						}
						else
						{
							sb.AppendFormat("<div STYLE=\"float:left;width:{0};{1}\">{2}</div>",
							 iconWidth,
							 patterns.Bullet.Second,
							 patterns.Bullet.First);
						}
					}	
					else if(SelectedStyle && !WebControlHelper.IsNullOrBlank(this.SelectedStyle.ImageUrl))
					{
						sb.AppendFormat("<div STYLE=\"float:left;width:{0};\"><img src=\"{1}\"></div>",
						iconWidth,
						this.SelectedStyle.ImageUrl);
					}
					else if(!WebControlHelper.IsNullOrBlank(ImageUrl))
					{
						sb.AppendFormat("<div STYLE=\"float:left;width:{0};\"><img src=\"{1}\"></div>",
						iconWidth,
						ImageUrl);
					}
					else
					{
						sb.AppendFormat("<div STYLE=\"float:left;width:{0};\">&nbsp;</div>",
						iconWidth);
					}
				}

				if(this.HasSubMenu)
				{
					sb.AppendFormat("<div STYLE=\"float:right;width:{0};{1}\">{2}</div>",
						 "10%",
						 patterns.RightArrow.Second,
						 patterns.RightArrow.First);
				}
				else
				{
					// The empty right column is still written so text width stays the same whether
					// or not the item has a submenu.
					sb.AppendFormat("<div STYLE=\"float:right;width:{0};\"></div>","10%");
				}

				sb.Append("<div ID=\"item_text\" style=\"width:100%;\">");
				// Text is appended as-is, without HTML encoding, so any markup in it is rendered.
				if(this.Text != null) 
					sb.Append(this.Text);
				sb.Append("</div>");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Horizontal content: no icon column, delimiter rule or submenu arrow. It uses the same
		/// icon order as the vertical layout but writes nothing when no icon applies, followed by
		/// the padded text span.
		/// </summary>
		private string _TableContent(bool SelectedStyle)
		{
			SessionInfo patterns = SessionInfo.GetForSession(this.Page, this.Context);
			StringBuilder sb = new StringBuilder();

			if(Checked)
			{
				if(!Radio)
				{
					sb.AppendFormat("<span STYLE=\"{1}\">{0}&nbsp;</span>",
						patterns.CheckMark.First,
						patterns.CheckMark.Second);
				}
				else
				{
					sb.AppendFormat("<span STYLE=\"{1}\">{0}&nbsp;</span>",
						patterns.Bullet.First,
						patterns.Bullet.Second);
				}
			}
			else if(SelectedStyle && !WebControlHelper.IsNullOrBlank(this.SelectedStyle.ImageUrl))
			{
				sb.AppendFormat("<img src=\"{0}\">",
					this.SelectedStyle.ImageUrl);
			}
			else if(!WebControlHelper.IsNullOrBlank(ImageUrl))
			{
				sb.AppendFormat("<img src=\"{0}\">",
					ImageUrl);
			}

			sb.Append("<span style=\"padding-left:1ex;padding-right:1ex\" ID=\"item_text\">");
			if(this.Text != null) 
				sb.Append(this.Text);
			sb.Append("</span>");
			return sb.ToString();
		}

		#endregion
	}
}
