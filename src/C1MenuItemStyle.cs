/*
 * Keeps one menu item style (text, background and border colors, border style and width, image
 * URL, CSS class) inside a StateBag that belongs to the owning control. Each key starts with the
 * Prefix name, so several styles can share one bag. A per-prefix integer bitmask of StyleFlags
 * records which properties hold a value: getters return a stored value only when its bit is on,
 * and setters clear the bit when given an empty value. The flagged properties are written out as
 * prefixed attributes, an inline CSS declaration list, a script style string or XML attributes,
 * and can be read back from XML. When the owner is a C1SubMenu that inherits its parent's style,
 * the CSS class and the style strings first take the parent menu's matching style.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Holds no property values of its own: every property reads and writes the owner's StateBag,
	/// so two instances built over the same bag and prefix see the same data.
	/// ExpandableObjectConverter lets a property grid show the members as nested rows.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1MenuItemStyle
	{
		/// <summary>
		/// Used to reach the designer Site in the image editor and, when it is a C1SubMenu, to find
		/// the parent menu whose style is inherited.
		/// </summary>
		private WebControl _owner = null;
		/// <summary>
		/// Bag supplied by the owner; both the property values and the flag mask are stored here
		/// rather than in fields.
		/// </summary>
		private StateBag _bag;
		internal WebControl Owner
		{
			get {return _owner;}
		}
		/// <summary>
		/// Enum name put in front of every key, so prefix ItemStyle stores ForeColor under
		/// "ItemStyleForeColor".
		/// </summary>
		private string _prefix;
		/// <summary>
		/// Key of the flag mask, for example "ItemStyle__sff".
		/// </summary>
		private string _pShowFor;
		/// <summary>
		/// Seeds the mask with 0 only when it is absent, so wrapping a bag that already holds a
		/// mask keeps the flags set before. ShowFor unboxes this entry to int and depends on it
		/// existing.
		/// </summary>
		public C1MenuItemStyle(WebControl owner, StateBag bag, Prefix prefix)
		{
			_owner = owner;
			_bag = bag;
			_prefix = prefix.ToString();
			_pShowFor = _prefix + "__sff";
			if ((_bag[_pShowFor] == null)) 
			{
				_bag[_pShowFor] = 0;
			}
		}
	#region Public overrided properties
		/// <summary>
		/// Returns the inline CSS form, so string conversion of a style shows its declarations,
		/// including inherited ones.
		/// </summary>
		public override string ToString()
		{
			return ToCssString();
		}

	#endregion

	#region Right Member Variables and ShowFor (avoid Base Member Render) helpers

		/// <summary>
		/// Tests one bit of the stored mask: mask 9 (ForeColorFlag 1 plus BorderColorFlag 8) tested
		/// with BackColorFlag 2 gives 9 &amp; 2 = 0, so false.
		/// </summary>
		private bool ShowFor(StyleFlags rbm)
		{
			int showfor = (int)_bag[_pShowFor];
			return ((showfor & (int)rbm) != 0);
		}

		/// <summary>
		/// The mask is read as an int copy, changed and written back; clearing ForeColorFlag from
		/// mask 9 gives 9 &amp; ~1 = 8.
		/// </summary>
		private void SetupRBM(StyleFlags rbm, bool show)
		{
			int showfor = (int)_bag[_pShowFor];
			if (show)
			{
				showfor |= (int)rbm;
			}
			else
			{
				showfor &= ~(int)rbm;
			}
			_bag[_pShowFor] = showfor;
		}
		/// <summary>
		/// Returns null whenever the bit is off, even if a value still sits in the bag under that
		/// key, so the mask decides what counts as set.
		/// </summary>
		private object GetSFEView(string name, StyleFlags rbm)
		{
			if ((ShowFor(rbm)))
				return _bag[_prefix + name];
			return null;
		}
		/// <summary>
		/// An empty string becomes null, so setting "" stores null and clears the bit. Property
		/// setters pass null for Color.Empty, Unit.Empty and NotSet, so default values never turn a
		/// flag on.
		/// </summary>
		private void SetSFEView(string name, StyleFlags rbm, object value)
		{
			if (value is string)
			{
				if (((string)value).Length == 0)
					value = null;
			}
			_bag[_prefix + name] = value;
			SetupRBM(rbm, (value != null));
		}
	#endregion

	#region Private Serialize Method
		/// <summary>
		/// Builds space-separated prefix-name="value" pairs for flagged properties only; CssClass
		/// "menu" under prefix ItemStyle yields ItemStyle-CssClass="menu" followed by a space.
		/// Colors go through WebColorConverter with the invariant culture.
		/// </summary>
		internal string ToAttributeString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string sFormat = _prefix + "-{0}=\"{1}\" ";
			WebColorConverter conv = new WebColorConverter();
			if (ShowFor(StyleFlags.ForeColorFlag))
				sb.AppendFormat(sFormat, "ForeColor", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ForeColor));
			if (ShowFor(StyleFlags.BackColorFlag))
				sb.AppendFormat(sFormat, "BackColor", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BackColor));
			if (ShowFor(StyleFlags.BorderColorFlag))
				sb.AppendFormat(sFormat, "BorderColor", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BorderColor));
			if (ShowFor(StyleFlags.BorderStyleFlag))
				sb.AppendFormat(sFormat, "BorderStyle", BorderStyle.ToString());
			if (ShowFor(StyleFlags.BorderWidthFlag))
				sb.AppendFormat(sFormat, "BorderWidth", BorderWidth.ToString());
			if (ShowFor(StyleFlags.ImageUrlFlag))
				sb.AppendFormat(sFormat, "ImageUrl", ImageUrl);
			if (ShowFor(StyleFlags.CssClassFlag))
				sb.AppendFormat(sFormat, "CssClass", CssClass);
			return sb.ToString();
		}
		#endregion

		/// <summary>
		/// Design-time URL picker for ImageUrl. It returns null when the edited object is not a
		/// C1MenuItemStyle or when the builder service is not available.
		/// </summary>
		public class C1ImageUrlEditor : System.Web.UI.Design.ImageUrlEditor 
		{
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
			{
				C1MenuItemStyle style = context.Instance as C1MenuItemStyle;
				if (style == null)
				{
					return null;
				}
				// Both services come from the owner's Site. The document service supplies the page
				// URL that the picked path is built against.
				System.Web.UI.Design.IWebFormsDocumentService documentService = 
					(System.Web.UI.Design.IWebFormsDocumentService)style.Owner.Site.GetService(typeof(System.Web.UI.Design.IWebFormsDocumentService));
				System.Web.UI.Design.IWebFormsBuilderUIService builderUIService =
					(System.Web.UI.Design.IWebFormsBuilderUIService)style.Owner.Site.GetService(typeof(System.Web.UI.Design.IWebFormsBuilderUIService));
				if (builderUIService == null)
				{
					return null;
				}
				// Caption, Filter and Options come from the base ImageUrlEditor. The current value
				// is passed in as the starting URL.
				return builderUIService.BuildUrl(null, (string) value, documentService.DocumentUrl, Caption, Filter, this.Options);
			}
		}

		/// <summary>
		/// Each member is a separate bit, so all flags fit in one int mask. No property in this
		/// class uses bit 4.
		/// </summary>
		private enum StyleFlags
		{
			None = 0,
			ForeColorFlag = 1,
			BackColorFlag = 2,
			Reserved = 4,
			BorderColorFlag = 8,
			BorderStyleFlag = 16,
			BorderWidthFlag = 32,
			ImageUrlFlag = 64,
			CssClassFlag = 128
		}

		/// <summary>
		/// Only ItemStyle, SelectedItemStyle and DisabledItemStyle are matched to a parent menu
		/// style when inheriting; SelectedStyle and DisabledStyle never get an inherited part.
		/// </summary>
		public enum Prefix
		{
			ItemStyle = 0,
			SelectedItemStyle = 1,
			DisabledItemStyle = 2,
			SelectedStyle = 3,
			DisabledStyle = 4
		}

        #region Colors

		/// <summary>
		/// Item text color.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), ""),
		Description("Item text color."),
		TypeConverter(typeof(WebColorConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public System.Drawing.Color ForeColor
		{
			get
			{
				object o = GetSFEView("ForeColor", StyleFlags.ForeColorFlag);
				if (o == null)
					return Color.Empty;
				return ((Color)(o));
			}
			set
			{
				// Color.Empty is passed as null, so assigning Empty removes the stored color and
				// clears its flag.
				SetSFEView("ForeColor", StyleFlags.ForeColorFlag, value != System.Drawing.Color.Empty ? (object)value : null);
			}
		} // ForeColor

		/// <summary>
		/// Item background color.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), ""),
		Description("Item background color."),
		TypeConverter(typeof(WebColorConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public System.Drawing.Color BackColor
		{
			get
			{
				object o = GetSFEView("BackColor", StyleFlags.BackColorFlag);
				if (o == null)
					return Color.Empty;
				return ((Color)(o));
			}
			set
			{
				SetSFEView("BackColor", StyleFlags.BackColorFlag, value != System.Drawing.Color.Empty ? (object)value : null);
			}
		} // BackColor

		/// <summary>
		/// Item border color.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), ""),
		Description("Item border color."),
		TypeConverter(typeof(WebColorConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public System.Drawing.Color BorderColor
		{
			get
			{
				object o = GetSFEView("BorderColor", StyleFlags.BorderColorFlag);
				if (o == null)
					return Color.Empty;
				return ((Color)(o));
			}
			set
			{
				SetSFEView("BorderColor", StyleFlags.BorderColorFlag, value != System.Drawing.Color.Empty ? (object)value : null);
			}
		} // BorderColor

		#endregion

        #region Style

		/// <summary>
		/// Item border width.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),
		Description("Item border width."),
		TypeConverter(typeof(System.Web.UI.WebControls.UnitConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public System.Web.UI.WebControls.Unit BorderWidth
		{
			get
			{
				object o = GetSFEView("BorderWidth", StyleFlags.BorderWidthFlag);
				if (o == null)
					return Unit.Empty;
				return ((Unit)(o));
			}
			set
			{
				// Unit.Empty is passed as null, which unflags the width.
				SetSFEView("BorderWidth", StyleFlags.BorderWidthFlag, value != System.Web.UI.WebControls.Unit.Empty ? (object)value : null);
			}
		} // BorderWidth

		/// <summary>
		/// Item image.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(""),
		Description("Item image."),
		Editor(typeof(C1.Web.C1Command.C1MenuItemStyle.C1ImageUrlEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string ImageUrl
		{
			get
			{
				object o = GetSFEView("ImageUrl", StyleFlags.ImageUrlFlag);
				if (o != null)
					return ((string)(o));
				else
					return String.Empty;
			}
			set
			{
				// Null or "" both end up stored as null with the flag cleared, and the getter then
				// returns String.Empty.
				SetSFEView("ImageUrl", StyleFlags.ImageUrlFlag, value);
			}
		} // ImageUrl

		/// <summary>
		/// Item border style.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(System.Web.UI.WebControls.BorderStyle.NotSet),
		Description("Item border style."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public System.Web.UI.WebControls.BorderStyle BorderStyle
		{
			get
			{
				object o = GetSFEView("BorderStyle", StyleFlags.BorderStyleFlag);
				if (o == null)
					return BorderStyle.NotSet;
				return ((BorderStyle)(o));
			}
			set
			{
				// NotSet is passed as null, so the flag is set only for an explicit border style.
				SetSFEView("BorderStyle", StyleFlags.BorderStyleFlag, value != System.Web.UI.WebControls.BorderStyle.NotSet ? (object)value : null);
			}
		} // BorderStyle

		/// <summary>
		/// CSS class name applied to the item.
		/// </summary>
		[
		NotifyParentProperty(true),
		Category("Appearance"),
		DefaultValue(""),
		Description("CSS class name applied to the item."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public string CssClass
		{
			get
			{
				object o = GetSFEView("CssClass", StyleFlags.CssClassFlag);
				if (o != null)
					return ((string)(o));
				else
					return String.Empty;
			}
			set
			{
				SetSFEView("CssClass", StyleFlags.CssClassFlag, value);
			}
		} // CssClass

	#endregion

        #region Non-browsable Style properties

		/// <summary>
		/// Returns CSS class name.
		/// </summary>
		internal string ResolveCssClass()
		{
			// Falls back to the parent only when this class is null or blank. The call recurses,
			// so a chain of inheriting submenus resolves to the nearest ancestor whose matching
			// style has a class.
			string s = CssClass;
			if (WebControlHelper.IsNullOrBlank(s))
			{	// Check if we did not use parent styles for sub menus
				C1SubMenu smu = this.Owner as C1SubMenu;
				if (smu != null)
					if (smu.InheritParentStyle && smu.ParentMenu != null)
					{	// yep, we use parent styles, so let's build style from parent
						if (_prefix == Prefix.ItemStyle.ToString())
							s = smu.ParentMenu.ItemStyle.ResolveCssClass();
						else if (_prefix == Prefix.SelectedItemStyle.ToString())
							s = smu.ParentMenu.SelectedItemStyle.ResolveCssClass();
						else if (_prefix == Prefix.DisabledItemStyle.ToString())
							s = smu.ParentMenu.DisabledItemStyle.ResolveCssClass();
					}
			}
			return s;
		}
		#endregion

	#region Serialize
		/// <summary>
		/// Renders combined properties as CSS style.
		/// </summary>
		/// <returns>Renders combined properties as CSS style.</returns>
		internal string ToCssString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The parent's declarations are appended first and this style's after them. In a CSS
			// declaration list the later duplicate wins, so values set here override inherited
			// ones.
			C1SubMenu smu = this.Owner as C1SubMenu;
			if (smu != null)
				if (smu.InheritParentStyle && smu.ParentMenu != null)
				{
					if (_prefix == Prefix.ItemStyle.ToString())
						sb.Append(smu.ParentMenu.ItemStyle.ToCssString());
					else if (_prefix == Prefix.SelectedItemStyle.ToString())
						sb.Append(smu.ParentMenu.SelectedItemStyle.ToCssString());
					else if (_prefix == Prefix.DisabledItemStyle.ToString())
						sb.Append(smu.ParentMenu.DisabledItemStyle.ToCssString());
				}
			WebColorConverter conv = new WebColorConverter();
			if (ShowFor(StyleFlags.ForeColorFlag))
				sb.AppendFormat("{0}:{1};", "color", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ForeColor));
			if (ShowFor(StyleFlags.BackColorFlag))
				sb.AppendFormat("{0}:{1};", "background-color", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BackColor));
			if (ShowFor(StyleFlags.BorderWidthFlag))
				sb.AppendFormat("{0}:{1};", "border-width", BorderWidth.ToString());
			// Enum names such as "Solid" are lowercased to match CSS keywords.
			if (ShowFor(StyleFlags.BorderStyleFlag))
				sb.AppendFormat("{0}:{1};", "border-style", BorderStyle.ToString().ToLower());
			if (ShowFor(StyleFlags.BorderColorFlag))
				sb.AppendFormat("{0}:{1};", "border-color", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BorderColor));
			return sb.ToString();
		}
		/// <summary>
		/// Renders combined properties as JSON style.
		/// </summary>
		/// <returns>Renders combined properties as JSON style.</returns>
		internal string ToScriptStyleString()
		{
			// Uses the same parent-first order as ToCssString, but with script-style camelCase
			// names, and adds className. ImageUrl is left out, and enum names keep their case.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			C1SubMenu smu = this.Owner as C1SubMenu;
			if (smu != null)
				if (smu.InheritParentStyle && smu.ParentMenu != null)
				{
					if (_prefix == Prefix.ItemStyle.ToString())
						sb.Append(smu.ParentMenu.ItemStyle.ToScriptStyleString());
					else if (_prefix == Prefix.SelectedItemStyle.ToString())
						sb.Append(smu.ParentMenu.SelectedItemStyle.ToScriptStyleString());
					else if (_prefix == Prefix.DisabledItemStyle.ToString())
						sb.Append(smu.ParentMenu.DisabledItemStyle.ToScriptStyleString());
				}
			if (ShowFor(StyleFlags.CssClassFlag))
				sb.AppendFormat("{0}:{1};", "className", CssClass);
			WebColorConverter conv = new WebColorConverter();
			if (ShowFor(StyleFlags.ForeColorFlag))
				sb.AppendFormat("{0}:{1};", "color", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ForeColor));
			if (ShowFor(StyleFlags.BackColorFlag))
				sb.AppendFormat("{0}:{1};", "backgroundColor", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BackColor));
			if (ShowFor(StyleFlags.BorderColorFlag))
				sb.AppendFormat("{0}:{1};", "borderColor", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BorderColor));
			if (ShowFor(StyleFlags.BorderStyleFlag))
				sb.AppendFormat("{0}:{1};", "borderStyle", BorderStyle.ToString());
			if (ShowFor(StyleFlags.BorderWidthFlag))
				sb.AppendFormat("{0}:{1};", "borderWidth", BorderWidth.ToString());
			return sb.ToString();
		}
		/// <summary>
		/// Render XML attributes for state persistence.
		/// </summary>
        internal void WriteXmlAttributes(string prefix, string ns, string state_prefix, XmlTextWriter writer)
		{
			// Writes only flagged properties, each named state_prefix plus the property name in
			// namespace ns; ReadXmlAttributes looks up the same names.
			WebColorConverter conv = new WebColorConverter();
            if (ShowFor(StyleFlags.ForeColorFlag))
				writer.WriteAttributeString(prefix, state_prefix + "ForeColor",
					ns, conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ForeColor));
			if (ShowFor(StyleFlags.BackColorFlag))
				writer.WriteAttributeString(prefix, state_prefix + "BackColor",
					ns, conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BackColor));
			if (ShowFor(StyleFlags.BorderColorFlag))
				writer.WriteAttributeString(prefix, state_prefix + "BorderColor",
					ns, conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, BorderColor));
			if (ShowFor(StyleFlags.BorderStyleFlag))
				writer.WriteAttributeString(prefix, state_prefix + "BorderStyle",
					ns, BorderStyle.ToString());
			if (ShowFor(StyleFlags.BorderWidthFlag))
				writer.WriteAttributeString(prefix, state_prefix + "BorderWidth",
					ns, BorderWidth.ToString());
			if (ShowFor(StyleFlags.ImageUrlFlag))
				writer.WriteAttributeString(prefix, state_prefix + "ImageUrl",
					ns, ImageUrl);
			if (ShowFor(StyleFlags.CssClassFlag))
				writer.WriteAttributeString(prefix, state_prefix + "CssClass",
					ns, CssClass);
		}
        /// <summary>
        /// An absent attribute leaves the current value unchanged rather than clearing it. Values
        /// go through the public setters, so flags are updated, and an empty ImageUrl or CssClass
        /// attribute clears that property.
        /// </summary>
        internal void ReadXmlAttributes(string ns, string state_prefix, XmlTextReader reader)
        {
            WebColorConverter conv = new WebColorConverter();
            string s;
            s = reader[state_prefix + "ForeColor", ns];
            if (s != null)
                ForeColor = (Color)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            s = reader[state_prefix + "BackColor", ns];
            if (s != null)
                BackColor = (Color)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            s = reader[state_prefix + "BorderColor", ns];
            if (s != null)
                BorderColor = (Color)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            s = reader[state_prefix + "BorderStyle", ns];
            if (s != null)
                BorderStyle = (BorderStyle)TypeDescriptor.GetConverter(typeof(BorderStyle)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            s = reader[state_prefix + "BorderWidth", ns];
            // The width string is parsed by the Unit constructor.
            if (s != null)
                BorderWidth = new Unit(s);
            s = reader[state_prefix + "ImageUrl", ns];
			if (s != null)
				ImageUrl = s;
            s = reader[state_prefix + "CssClass", ns];
            if (s != null)
                CssClass = s;
        }
		#endregion
	}
}
