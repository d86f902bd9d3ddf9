using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text;
using System.Security.Permissions;
using System.Xml;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
  [
    ParseChildren(false),
    PersistChildrenAttribute(true),
    Designer(typeof(C1MenuBaseDesigner))
  ]

  abstract public class C1MenuBase : Panel, IPostBackEventHandler
  {
    #region c1menu types

    [Flags]
    public enum LoadTreeFlags
    {
      None = 0,
      Append = 1,
      MergeByName = 2,
      ReuseItems = 4,
      DuplicateLastItem = 8
    }

    protected static object EventItemCommand = new object();

    #endregion

    #region c1menu-specific tags

    protected const string c_scriptFmt = "\n<script language=\"javascript\">\n<!--\n{0}\n// -->\n</script>";
    protected const string c_scriptSrcFmt = "\n<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>";

    private const string c_XmlTag = "c1menu";
    private const string c_XmlTagMenuItem = "c1menuitem";

    #endregion

    #region Properties

    [
    DefaultValue(MenuLayoutEnum.Vertical),
    PersistenceMode(PersistenceMode.Attribute),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Category("Appearance"),
    Description("Indicates whether to layout menu items vertically or horizontally.")
    ]

    abstract public MenuLayoutEnum MenuLayout { get; set; }
    abstract public MenuLayoutEnum GetMenuLayout();

    #endregion

    #region Browsable(false) abstracts

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false),
    EditorBrowsable(EditorBrowsableState.Never)
    ]

    abstract public string RootID { get; }

    #endregion

    #region events

    public event ItemCommandEventHandler ItemCommand
    {
      add { base.Events.AddHandler(EventItemCommand, value); }
      remove { base.Events.RemoveHandler(EventItemCommand, value); }
    }

    #endregion

    #region event raisers

    override protected bool OnBubbleEvent(object source, EventArgs e)
    {
      CommandEventArgs ce = e as CommandEventArgs;
      if (ce != null)
      {
        ItemCommandEventArgs args = new ItemCommandEventArgs(ce.CommandName, ce.CommandArgument, source);
        OnItemCommand(args);
        return true;
      }
      return false;
    }

    protected virtual void OnItemCommand(ItemCommandEventArgs e)
    {
      ItemCommandEventHandler handler = (Events[EventItemCommand] as ItemCommandEventHandler);
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region ctor

    public C1MenuBase()
    {
    }

    #endregion

    #region Property Initializers

    [
    DefaultValue(typeof(Unit), "10%"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
    PersistenceMode(PersistenceMode.Attribute),
    Category("Appearance"),
    Description("Icon bar width."),
    TypeConverter(typeof(UnitConverter))
    ]

    public Unit IconBarWidth
    {
      get { object o = ViewState["IconBarWidth"]; return (o == null) ? new Unit("10%") : (Unit) o; }
      set { ViewState["IconBarWidth"] = value; }
    }

    C1MenuItemStyle _itemStyle = null;

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    PersistenceMode(PersistenceMode.Attribute),
    Category("Appearance"),
    Description("The style applied to items in this menu.")
    ]

    public C1MenuItemStyle ItemStyle
    {
      get { if (_itemStyle == null) CreateControlStyle(); return _itemStyle; }
    }

    C1MenuItemStyle _selStyle = null;

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    PersistenceMode(PersistenceMode.Attribute),
    NotifyParentProperty(true),
    Category("Appearance"),
    Description("The style applied to selected items in this menu.")
    ]

    public C1MenuItemStyle SelectedItemStyle
    {
      get { if (_selStyle == null) CreateControlStyle(); return _selStyle; }
    }

    C1MenuItemStyle _disStyle = null;

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
    PersistenceMode(PersistenceMode.Attribute),
    NotifyParentProperty(true),
    Category("Appearance"),
    Description("The style applied to disabled items in this menu.")
    ]

    public C1MenuItemStyle DisabledItemStyle
    {
      get { if (_disStyle == null) CreateControlStyle(); return _disStyle; }
    }

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false),
    EditorBrowsable(EditorBrowsableState.Never)
    ]

    public HorizontalAlign HorizontalAlign
    {
      get { return HorizontalAlign.Left; }
      set {}
    }

    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false),
    EditorBrowsable(EditorBrowsableState.Never)
    ]

    public bool Wrap
    {
      get { return false; }
      set {}
    }

    #endregion Property Initializers

    #region Methods

    public C1MenuItem AddItem(string text)
    {
      C1MenuItem item = new C1MenuItem();
      item.ID = SessionInfo.GetForSession(this.Page, this.Context).GenerateUid();
      this.Controls.Add(item);
      item.Text = text;
      return item;
    }

    internal void SetPropertyRecursive(string prop, object value)
    {
      PropertyDescriptor pd = TypeDescriptor.GetProperties(this)[prop];
      pd.SetValue(this, value);
      foreach (Control ci in this.Controls)
      {
        C1MenuItem miItem = (ci as C1MenuItem);
        C1SubMenu subMenu = (miItem == null) ? null : miItem.SubMenu;
        if (subMenu != null)
        {
          subMenu.SetPropertyRecursive(prop, value);
        }
      }
    }

    #endregion Methods

    #region css support (overridables)

    protected internal virtual string InhCssClass { get { return CssClass; } }
    protected internal virtual Color InhForeColor { get { return ForeColor; } }
    protected internal virtual Color InhBackColor { get { return BackColor; } }
    protected internal virtual FontUnit InhFontSize { get { return Font.Size; } }
    protected internal virtual string InhFontName { get { return Font.Name; } }
    protected internal virtual bool InhFontBold { get { return Font.Bold; } }
    protected internal virtual bool InhFontItalic { get { return Font.Italic; } }
    protected internal virtual bool InhFontOverline { get { return Font.Overline; } }
    protected internal virtual bool InhFontStrikeout { get { return Font.Strikeout; } }
    protected internal virtual bool InhFontUnderline { get { return Font.Underline; } }
    protected internal virtual Color InhBorderColor { get { return BorderColor; } }
    protected internal virtual Unit InhBorderWidth { get { return BorderWidth; } }
    protected internal virtual BorderStyle InhBorderStyle { get { return BorderStyle; } }
    protected internal virtual int ZIndex { get { return 0; } }

    #endregion

    #region client generation support

    static protected string PopulateFuncName(string id) { return "c1_populate_" + id; }
    protected string PopulateFuncName() { return PopulateFuncName(this.ID.ToString()); }

    #endregion

    #region styles & selection generation support

    protected string MenuStackName { get { return "c1_stack_" + RootID; } }

    protected internal virtual string MakeStyles(bool nested)
    {
      StringBuilder sb = new StringBuilder(WebControlHelper.ToInlineCssStyle(this.ControlStyle, !nested, false));
      if (this.BackImageUrl != null && this.BackImageUrl.Length > 0)
      {
        sb.AppendFormat("{0}:{1};", "backgroundImage", string.Format("url({0})", this.BackImageUrl));
      }
      return sb.ToString();
    }

    protected internal virtual string MakeCssStyle(bool nested)
    {
      StringBuilder sb = new StringBuilder(WebControlHelper.ToCssStyleText(this.ControlStyle, !nested, false));
      if (this.BackImageUrl != null && this.BackImageUrl.Length > 0)
      {
        sb.AppendFormat("{0}:{1};", "background-image", string.Format("url({0})", this.BackImageUrl));
      }
      return sb.ToString();
    }

    protected virtual string MakeItemStyles()
    {
      return ItemStyle.ToScriptStyleString();
    }

    protected virtual string MakeSelectedItemStyles()
    {
      StringBuilder sb = new StringBuilder(SelectedItemStyle.ToScriptStyleString());
      if (sb.Length == 0)
      {
        TypeConverter tc = new WebColorConverter();
        sb.AppendFormat("{0}:{1};", "color", tc.ConvertToString(InhBackColor));
        sb.AppendFormat("{0}:{1};", "backgroundColor", tc.ConvertToString(InhForeColor));
      }
      return sb.ToString();
    }

    protected virtual string MakeDisabledItemStyles()
    {
      return DisabledItemStyle.ToScriptStyleString();
    }

    protected internal virtual void AddAboutItem(StringBuilder sb, string stackName) { }

    #endregion

    protected override Style CreateControlStyle()
    {
      _itemStyle = new C1MenuItemStyle(this, ViewState, C1MenuItemStyle.Prefix.ItemStyle);
      _selStyle = new C1MenuItemStyle(this, ViewState, C1MenuItemStyle.Prefix.SelectedItemStyle);
      _disStyle = new C1MenuItemStyle(this, ViewState, C1MenuItemStyle.Prefix.DisabledItemStyle);
      return base.CreateControlStyle();
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      RegisterScriptFiles();
    }

    /// <summary>
    /// add menu client scripts and doc down trigger to body
    /// </summary>
    void RegisterScriptFiles()
    {
      string keyName = "c1c_init_menus";
      if (this.Page.IsClientScriptBlockRegistered(keyName)) return;

      this.Page.RegisterClientScriptBlock(keyName, string.Format(
        c_scriptSrcFmt, "/c1webcommand_client/v1_0/c1menu.js"
        ));

      foreach (Control c in this.Page.Controls)
      {
        LiteralControl l = (c as LiteralControl);
        if (l != null)
        {
          int ip = l.Text.IndexOf("<BODY");
          if (ip < 0)
            ip = l.Text.IndexOf("<body");
          if (ip < 0)
            ip = l.Text.IndexOf("<Body");
          if (ip >= 0)
          {
            l.Text = l.Text.Insert(ip + 5, " onload=\"document.expando=true;\" onmousedown=\"c1c_doc_onmousedown(event);\" ");
            break;
          }
        }
      }
    }

    public void RaisePostBackEvent(string eventArgument)
    {
    }

    protected override void Render(HtmlTextWriter output)
    {
      MenuLayoutEnum layout = GetMenuLayout();
      string tagName = (layout == MenuLayoutEnum.Horizontal) ? "span" : "div";
      output.WriteBeginTag(tagName);

      WebControlHelper.WriteAttributeIfNotEmpty(output, "ID", this.ID);
      if (layout == MenuLayoutEnum.Horizontal)
        output.WriteAttribute("c1_horz", "true");
      WebControlHelper.WriteAttributeIfNotEmpty(output, "CLASS", this.ControlStyle.CssClass);
      string styles = this.MakeCssStyle(false);
      if (this is C1SubMenu)
      {
        SessionInfo tp = SessionInfo.GetForSession(this.Page, this.Context);
        if (tp.SupportsStyles)
          styles += "display:block;visibility:hidden;position:absolute;";
        else
          styles += "display:none;position:absolute;";
      }
      WebControlHelper.WriteAttributeIfNotEmpty(output, "style", styles);
      WebControlHelper.WriteAttributeIfNotEmpty(output, "c1_item_styles", MakeItemStyles());
      WebControlHelper.WriteAttributeIfNotEmpty(output, "c1_sel_item_styles", MakeSelectedItemStyles());

      output.Write('>');

      // output the c1tags for each child
      bool raisesEvent = (Events[EventItemCommand] != null);
      foreach (object o in this.Controls)
      {
        if (o is C1MenuItem)
        {
          output.Write(((C1MenuItem)o).RenderItemHtml(raisesEvent));
        }
      }

      output.WriteEndTag(tagName);  // "div"/"span"
    }

    void SaveTreeRecursive(XmlTextWriter xtw, string prefix, string ns, bool styles)
    {
      // main tag
      xtw.WriteStartElement(prefix, c_XmlTag, ns);

      // standard attrs
      if (styles && this.CssClass.Length > 0)
        xtw.WriteAttributeString(prefix, "CssClass", ns, this.CssClass);
      xtw.WriteAttributeString(prefix, "Width", ns, this.Width.ToString());
      xtw.WriteAttributeString(prefix, "IconBarWidth", ns, this.IconBarWidth.ToString());

      // extended styles
      if (styles)
      {
        WebControlHelper.WriteStyleAttributes(this.ControlStyle, prefix, ns, "ControlStyle-", xtw);
        this.ItemStyle.WriteXmlAttributes(prefix, ns, "ItemStyle-", xtw);
        this.SelectedItemStyle.WriteXmlAttributes(prefix, ns, "SelectedItemStyle-", xtw);
        this.DisabledItemStyle.WriteXmlAttributes(prefix, ns, "DisabledItemStyle-", xtw);
      }

      // children
      foreach (Control c in this.Controls)
      {
        C1MenuItem mItem = (c as C1MenuItem);
        if (mItem != null)
        {
          xtw.WriteStartElement(prefix, c_XmlTagMenuItem, ns);

          xtw.WriteAttributeString(prefix, "Text", ns, mItem.Text);
          if (styles && mItem.CssClass.Length > 0)
            xtw.WriteAttributeString(prefix, "CssClass", ns, mItem.CssClass);
          if (mItem.CommandName.Length > 0)
            xtw.WriteAttributeString(prefix, "CommandName", ns, mItem.CommandName);
          if (mItem.CommandArgument.Length > 0)
            xtw.WriteAttributeString(prefix, "CommandArgument", ns, mItem.CommandArgument);
          if (mItem.ImageUrl.Length > 0)
            xtw.WriteAttributeString(prefix, "ImageUrl", ns, mItem.ImageUrl);
          if (mItem.StatusText.Length > 0)
            xtw.WriteAttributeString(prefix, "StatusText", ns, mItem.StatusText);
          if (mItem.LinkUrl.Length > 0)
            xtw.WriteAttributeString(prefix, "LinkUrl", ns, mItem.LinkUrl);
          if (mItem.CausesValidation)
            xtw.WriteAttributeString(prefix, "CausesValidation", ns, "true");
          if (mItem.Checked)
            xtw.WriteAttributeString(prefix, "Checked", ns, "true");
          if (mItem.Delimiter)
            xtw.WriteAttributeString(prefix, "Delimiter", ns, "true");
          if (mItem.Radio)
            xtw.WriteAttributeString(prefix, "Radio", ns, "true");
          if (mItem.Caption)
            xtw.WriteAttributeString(prefix, "Caption", ns, "true");

          TypeConverter sct = System.ComponentModel.TypeDescriptor.GetConverter(typeof(ScriptDefCollection));
          string defs = sct.ConvertTo(mItem.ClientScripts, typeof(string)) as string;
          if (!WebControlHelper.IsNullOrBlank(defs))
          {
            xtw.WriteAttributeString(prefix, "ClientScripts", ns, defs);
          }

          if (styles)
          {
            WebControlHelper.WriteStyleAttributes(mItem.ControlStyle, prefix, ns, "ControlStyle-", xtw);
            mItem.SelectedStyle.WriteXmlAttributes(prefix, ns, "SelectedStyle-", xtw);
            mItem.DisabledStyle.WriteXmlAttributes(prefix, ns, "DisabledStyle-", xtw);
          }

          // children...

          C1SubMenu tsm = mItem.SubMenu;
          if (tsm != null)
            tsm.SaveTreeRecursive(xtw, prefix, ns, styles);

          // close menu item
          xtw.WriteEndElement();
        }
      }

      // close menu
      xtw.WriteEndElement();
    }

    void LoadTreeRecursive(XmlTextReader xtr, string ns, LoadTreeFlags flags, bool styles)
    {
      int ic;

      // erase any current state if we're not appending or appending but last item
      if ((flags & LoadTreeFlags.Append) == 0)
      {
        if ((flags & LoadTreeFlags.DuplicateLastItem) != 0)
        {
          for (ic = this.Controls.Count - 1; ic > 0; ic--)
            this.Controls.RemoveAt(ic);
        }
        else
          this.Controls.Clear();
      }

      if (ns == null) ns = string.Empty;

      string val;
      bool parsedAttrs = false;
      bool readFirst = true;
      C1MenuItem mitem = null;

      while (readFirst || xtr.Read())
      {
        readFirst = false;

        switch (xtr.NodeType)
        {
          case XmlNodeType.Element:
            if (xtr.LocalName == c_XmlTag && xmlNameSpacesMatch(xtr.NamespaceURI, ns))
            {
              if (!parsedAttrs)
              {
                parsedAttrs = true;

                // standard attrs

                if (styles)
                {
                  val = xtr["CssClass", ns];
                  if (val != null) this.CssClass = val;
                }

                val = xtr["Width", ns];
                if (val != null) this.Width = new Unit(val);

                val = xtr["IconBarWidth", ns];
                if (val != null) this.IconBarWidth = new Unit(val);

                // extended styles

                if (styles)
                {
                  WebControlHelper.ReadStyleAttributes(this.ControlStyle, ns, "ControlStyle-", xtr);
                  this.ItemStyle.ReadXmlAttributes(ns, "ItemStyle-", xtr);
                  this.SelectedItemStyle.ReadXmlAttributes(ns, "SelectedItemStyle-", xtr);
                  this.DisabledItemStyle.ReadXmlAttributes(ns, "DisabledItemStyle-", xtr);
                }
              }
              else
              {
                xtr.MoveToElement();
                C1MenuBase cm = mitem.AddSubMenu();
                cm.LoadTreeRecursive(xtr, ns, flags, styles);
                if (cm.Controls.Count == 0)
                  mitem.SubMenu = null;
              }
              break;
            }

            if (xtr.LocalName == c_XmlTagMenuItem && xmlNameSpacesMatch(xtr.NamespaceURI, ns))
            {
              mitem = AddItem(xtr["Text", ns]);
              if (styles)
              {
                val = xtr["CssClass", ns];
                if (val != null) mitem.CssClass = val;
              }

              val = xtr["CommandName", ns];
              if (val != null) mitem.CommandName = val;

              val = xtr["CommandArgument", ns];
              if (val != null) mitem.CommandArgument = val;

              val = xtr["ImageUrl", ns];
              if (val != null) mitem.ImageUrl = val;

              val = xtr["StatusText", ns];
              if (val != null) mitem.StatusText = val;

              val = xtr["LinkUrl", ns];
              if (val != null) mitem.LinkUrl = val;

              val = xtr["CausesValidation", ns];
              if (val != null && val.ToLower() == "true") mitem.CausesValidation = true;

              val = xtr["Checked", ns];
              if (val != null && val.ToLower() == "true") mitem.Checked = true;

              val = xtr["Delimiter", ns];
              if (val != null && val.ToLower() == "true") mitem.Delimiter = true;

              val = xtr["Radio", ns];
              if (val != null && val.ToLower() == "true") mitem.Radio = true;

              val = xtr["Caption", ns];
              if (val != null && val.ToLower() == "true") mitem.Caption = true;

              val = xtr["Script", ns];
              if (val != null) mitem.ClientScripts["onmousedown"] = val;

              val = xtr["ClientScripts", ns];
              if (val != null)
              {
                TypeConverter sct = System.ComponentModel.TypeDescriptor.GetConverter(typeof(ScriptDefCollection));
                mitem.ClientScripts = sct.ConvertFrom(val) as ScriptDefCollection;
              }

              if (styles)
              {
                WebControlHelper.ReadStyleAttributes(mitem.ControlStyle, ns, "ControlStyle-", xtr);
                mitem.SelectedStyle.ReadXmlAttributes(ns, "SelectedStyle-", xtr);
                mitem.DisabledStyle.ReadXmlAttributes(ns, "DisabledStyle-", xtr);
              }

              break;
            }
            break;

          case XmlNodeType.EndElement:
            if (xtr.LocalName == c_XmlTag && xmlNameSpacesMatch(xtr.NamespaceURI, ns))
            {
              // only drop out when we get back to starting tag 
              return;
            }
            break;
        }
      }
    }

    bool xmlNameSpacesMatch(string ns1, string ns2)
    {
      if (WebControlHelper.IsNullOrBlank(ns1) && WebControlHelper.IsNullOrBlank(ns2)) return true;
      return (ns1 == ns2);
    }

    public void SaveTree(XmlTextWriter xtw)
    {
      SaveTreeRecursive(xtw, null, null, true);
    }

    public void SaveTree(XmlTextWriter xtw, bool styles)
    {
      SaveTreeRecursive(xtw, null, null, styles);
    }

    public void LoadTree(XmlTextReader xtr)
    {
      this.EnableViewState = false;
      LoadTreeRecursive(xtr, null, LoadTreeFlags.None, true);
    }

    public void LoadTree(XmlTextReader xtr, bool styles)
    {
      this.EnableViewState = false;
      LoadTreeRecursive(xtr, null, LoadTreeFlags.None, styles);
    }
  }
}
