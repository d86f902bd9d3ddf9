/*
 * Defines the toolbar style type and its designer converter. The style adds BackImageUrl and
 * ImageUrl to the standard web Style and keeps both in view state, so CopyFrom and MergeWith can
 * tell set values from unset ones. GetInheritedStyle layers a style over a base style, and
 * GetCssString turns the result into inline CSS text. The converter turns a style into that CSS
 * text for property grids, while converting back from text yields an empty style.
 * RenderCssAttributes writes a plain Style's set properties into a CSS collection.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;


namespace C1.Web.C1Command
{
	#region C1WebToolBarStyleConverter
	/// <summary>
	/// Summary description for C1WebToolBarStyleConverter.
	/// </summary>
	public class C1WebToolBarStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) { return true; }
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string)) { return true; }
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				C1WebToolBarStyle style		= (C1WebToolBarStyle)value;
				return style.GetCssString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// The string content is not parsed: any text produces a new style with nothing set.
			if (value is string) { return new C1WebToolBarStyle();}
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion

	#region C1WebToolBarStyle
	/// <summary>
	/// Summary description for C1WebToolBarStyle.
	/// </summary>
	public class C1WebToolBarStyle : Style
	{
		#region Constructors
		public C1WebToolBarStyle() {}
		public C1WebToolBarStyle(StateBag bag) : base(bag) {}
		#endregion

		#region Public functions
		public virtual string GetCssString()
		{
			string css						= WebControlHelper.ToCssStyleText(this,true,true);
			// Add missing elements
			if(ViewState["BackImageUrl"]!=null) { css += "background-image: url(" + (string)ViewState["BackImageUrl"] + ");"; }
			return css;
		}

		public C1WebToolBarStyle GetInheritedStyle(C1WebToolBarStyle baseStyle)
		{
			C1WebToolBarStyle st				= new C1WebToolBarStyle();
			// Copying this style first and then merging means values set here win and the base
			// only fills gaps. E.g. an own BackColor of red with a base BackColor of blue and
			// ForeColor of white gives a red background and white text. With no base the result is
			// a plain copy.
			if(baseStyle!=null) 
			{
				st.CopyFrom(this);
				st.MergeWith(baseStyle);
			}
			else { st.CopyFrom(this); }
			return st;
		}

		public string GetInheritedCssString(C1WebToolBarStyle baseStyle)
		{
			return GetInheritedStyle(baseStyle).GetCssString();
		}
		#endregion

		#region Style-specific properties

		[Editor(typeof(ImageUrlEditor),typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
		[PersistenceMode(PersistenceMode.Attribute)]
		[Category("Appearance"), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string BackImageUrl
		{
			get { object o = base.ViewState["BackImageUrl"]; return((o == null) ? "" : (string)o); }
			set { base.ViewState["BackImageUrl"] = value; }
		}

		[Editor(typeof(ImageUrlEditor),typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
		[PersistenceMode(PersistenceMode.Attribute)]
		[Category("Appearance"), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ImageUrl
		{
			get { object o = base.ViewState["ImageUrl"]; return((o == null) ? "" : (string)o); }
			// An empty string is stored as null, so ImageUrl counts as unset for CopyFrom and
			// MergeWith. BackImageUrl has no such mapping and keeps an empty value as set.
			set { if(value == "") { value = null; } base.ViewState["ImageUrl"] = value; }
		}
		#endregion

		#region Attributes
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Unit Width
		{
			get { return base.Width; }
			set { base.Width=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
		public new Unit Height
		{
			get { return base.Height; }
			set { base.Height=value; }
		}
		#endregion

		#region Copy/merge functions
		public override void CopyFrom(Style s)
		{
			base.CopyFrom(s);
			C1WebToolBarStyle Style					= s as C1WebToolBarStyle;
			if(Style!=null)
			{
				// Only URLs actually set on the source overwrite this style; unset ones leave the
				// current values in place.
				if(Style.ViewState["BackImageUrl"] != null) { BackImageUrl = (string) Style.ViewState["BackImageUrl"]; }
				if(Style.ViewState["ImageUrl"] != null) { ImageUrl = (string) Style.ViewState["ImageUrl"]; }
			}
		}


		public override void MergeWith(Style s)
		{
			base.MergeWith (s);
			C1WebToolBarStyle Style				= s as C1WebToolBarStyle;

			if(Style!=null)
			{
				// A URL is taken from the other style only when this style has none of its own,
				// matching the base MergeWith rule.
				if(ViewState["BackImageUrl"] == null && Style.ViewState["BackImageUrl"] != null) { BackImageUrl = (string) Style.ViewState["BackImageUrl"]; }
				if(ViewState["ImageUrl"] == null && Style.ViewState["ImageUrl"] != null) { ImageUrl = (string) Style.ViewState["ImageUrl"]; }
			}
		}
		#endregion

		#region Sub style functions
		internal static void RenderCssAttributes(Style style, CssStyleCollection collection)
		{
			// Each property is added only when set; border style names are lowercased, e.g. Outset
			// becomes 'outset', and colors go through WebColorConverter.
			if(style==null || collection==null) { return; }
			WebColorConverter colorConverter	= new WebColorConverter();
			if(!style.ForeColor.IsEmpty)		{ collection.Add("color", colorConverter.ConvertToString(style.ForeColor)); }
			if(!style.BackColor.IsEmpty)		{ collection.Add("background-color", colorConverter.ConvertToString(style.BackColor)); }
			if(!style.BorderWidth.IsEmpty)		{ collection.Add("border-width", style.BorderWidth.ToString()); }
			if(style.BorderStyle!=BorderStyle.NotSet) { collection.Add("border-style", style.BorderStyle.ToString().ToLower()); }
			if(!style.BorderColor.IsEmpty)		{ collection.Add("border-color", colorConverter.ConvertToString(style.BorderColor)); }
			if(!style.Width.IsEmpty)			{ collection.Add("width", style.Width.ToString()); }
			if(!style.Height.IsEmpty)			{ collection.Add("height", style.Height.ToString()); }
		}
		#endregion
	}
	#endregion
}
