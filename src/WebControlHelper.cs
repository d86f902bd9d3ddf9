using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;
using System.Collections;

namespace C1.Web.C1Command
{
	// The internal utility class
	internal class WebControlHelper
	{
		// This method write out the specified attribute name and value in HTML render
		// text to the specified HtmlTextWriter if the value is not null or empty string
		static public void WriteAttributeIfNotEmpty(HtmlTextWriter writer,string name,string value)
		{
			// Whitespace-only values are skipped as well as null and empty ones.
			if(!IsNullOrBlank(value))
				writer.WriteAttribute(name,value);
		}

		// Returns true if the input value is null or null-reference, an empty string,
		// not a control, or a control that is not assigned with ID value.
		static public bool IsEmptyIdentity(object v)
		{
			// check for null value
			if (v == null)
				return true;
			
			// check for Empty string 
			if (v is string)
				return ((string)v).Length == 0;

			// check for Control whether has value assigned to ID or not.
			return !(v is Control) || IsEmptyIdentity(((Control)v).ID);
		}

		/// <summary>
		/// Treats whitespace-only text the same as null or empty.
		/// </summary>
		static public bool IsNullOrBlank(string s)
		{
			return s == null || s.Trim().Length == 0;
		}

		static public bool ContainsControl(object v1,object v2)
		{
			// Each call starts from a fresh visited list, so loop detection covers only this one
			// search.
			return ContainsControlRecursive(v1,v2,new ArrayList());
		}
		/// <summary>
		/// Returns true when target is control itself or is reached through its children or
		/// menu-item submenus.
		/// </summary>
		static bool ContainsControlRecursive(object control,object target,ArrayList visitedIds)
		{
			// referenced control must be non-null reference.
			if (target == null)
				return false;

			if(!(control is Control))
				return false;
			
			Control subMenu = (Control)control;

			// equal control
			if (target == subMenu)
				return true;

			// check for circular loop in control tree; a control without an ID is no loop.
			if (subMenu.ID != null && visitedIds.Contains(subMenu.ID))
				throw new Exception(string.Format("Circular loop in menu tree, ID=\"{0}\".",subMenu.ID));
			
			// here we remember all ID's that have been iterated by this recurssive call, in an array list.
			// next iteration can only stop by the above two checks, and if found matched ID in
			// in this array list.
			visitedIds.Add(subMenu.ID);

			// iterate through current control's child controls to get the actual target/referenced control.
			foreach (Control child in subMenu.Controls)
				if (child == target || ContainsControlRecursive(child,target,visitedIds))
					return true;

			// Secret Note: 
			// the target menu control may also be held by the SubMenu of a
			//  C1MenuItem instead of being its child control.
			//
			if (control is C1MenuItem && ContainsControlRecursive(((C1MenuItem)control).SubMenu,target,visitedIds))
				return true;

			// not found
			return false;
		}

		// This is a static function to dig inside the control tree.
		static public System.Web.UI.Control FindControlById(string name, System.Web.UI.Page page)
		{
            if (name == null || name.Length == 0)
				return null;

			// Searches below the page only; the page's own ID is never compared.
			return FindControlRecursive(name,page);
		}

		static System.Web.UI.Control FindControlRecursive(string name ,System.Web.UI.Control control)
		{
			if (control == null)
				return null;

			// Depth-first search; the first child with a matching ID wins, even if a closer match
			// sits deeper in another branch.
			foreach (System.Web.UI.Control child in control.Controls)
			{
				if (child.ID == name)
					return child;

				System.Web.UI.Control sub = FindControlRecursive(name,child);
				if (sub != null)
					return sub;			// found
			}

			// not found
			return null;
		}

		/// <summary>
		/// Extracts the style value from the first tag of a markup line, matching only the lower,
		/// upper and capitalised spellings of "style=".
		/// </summary>
		static public string GetStyleAttributeValue(string ss)
		{
			// the Attribute for Cascading Style Sheet be represont as "STYLE"
			int start = ss.IndexOf("style=");
			// A match at index 0 is treated as not found, so a string that starts with "style="
			// yields an empty result.
			if (start <= 0)
				start = ss.IndexOf("STYLE=");
			if (start <= 0)
				start = ss.IndexOf("Style=");
			if (start <= 0)
				return string.Empty;	// not found

			// and we could not found the Attribute of Cascading Style Sheet after this line.
			// or, it means the Attribute of Cascading Style Sheet does not exist in this line
			// example: A line has not been Schema validated. It might miss necessary attributes like "FontName".
			//			<C1Menu2 UniqueID="Menu11" HidePanel="false" IsFixed="false" IsNested="true" style="FONt-size:15px; font-family:geneva; z-index:2100; left:20px; top:337px; position:absolute">
			//				<C1Menu2Item UniqueID="Menu11_Item0" Text="Item 1">
			//					<C1Menu2Item UniqueID="Menu11_Item00" Text="Item 1">
			//						<C1Menu2Item UniqueID="Menu11_Item000" Text="Item 1" ItemImagePosition="TopLeft"/>
			//						<C1Menu2Item UniqueID="Menu11_Item001" Text="Item 2" ItemImagePosition="TopLeft"/>
			//					</C1Menu2Item>
			//					<C1Menu2Item UniqueID="Menu11_Item01" Text="Item 2" ItemImagePosition="TopLeft"/>
			//				</C1Menu2Item>
			//				<C1Menu2Item UniqueID="Menu11_Item1" Text="Item 2" ItemImagePosition="TopLeft"/>
			//			</C1Menu2>
			int tagEnd = ss.IndexOf('>');		// end of the first line
			// Only a style attribute inside the first tag counts; one that appears after the first
			// '>' is ignored.
			if (start > tagEnd)
				return string.Empty;

			// Skips the seven characters of "style=" plus its opening quote, e.g. an attribute
			// found at 40 puts the value start at 47.
			start += 7;		// move string pointer behind the opening quote of "style="

			// get next closing quote char ' or ", which ends the value.
			//
			// Problem:
			//		we have to assume these two atttibs have the same setting
			//		 but user might use different setting when write schema
			//		 for these attributes.
			//
			int quote = ss.IndexOfAny(new char[]{
											'"',
											'\''
										} ,start);
			if (quote < 0)
				return string.Empty;	// no closing quote
			// Takes the text up to the next quote of either kind, so a value opened with one quote
			// kind and holding the other ends early.
			return ss.Substring(start,quote-start);
		}

        // appends a CSS attribute when the collection holds a value for it
        static void AppendCssAttribute(StringBuilder sb, CssStyleCollection styles, string name)
        {
            string s = styles[name];
            if (s != null && s.Length > 0)
                sb.AppendFormat("{0}:{1};", name, s);
        }

		/// <summary>
		/// Builds script-style property names such as backgroundColor rather than CSS names; any
		/// exception yields an empty string instead of partial text.
		/// </summary>
		static public string ToInlineCssStyle(System.Web.UI.WebControls.Style style,bool flagForWidth,bool flagForHeight)
		{
			try
			{
				StringBuilder buf = new StringBuilder();

				// Writes the class under the script property name className, not as a CSS rule.
				if (style.CssClass != null && style.CssClass.Length > 0)
					buf.AppendFormat("{0}:{1};","className",style.CssClass);

				// get type converter for Converting title color from Color string representing
				// name of color or "{ red,green,blue,alpha}" to String like this "#RRGGBB"
				WebColorConverter conv = new WebColorConverter();

				// title color
				if (!style.ForeColor.IsEmpty)
					buf.AppendFormat("{0}:{1};","color",
						conv.ConvertToString(null,CultureInfo.InvariantCulture,style.ForeColor));

				// title color
				if (!style.BackColor.IsEmpty)
					buf.AppendFormat("{0}:{1};","backgroundColor",
						conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BackColor));

				// title font style
				if (style.Font.Italic)
					buf.AppendFormat("{0}:{1};","fontStyle","italic");

				// title font style
				if (style.Font.Bold)
					buf.AppendFormat("{0}:{1};","fontWeight","bold");

				if (!style.Font.Size.IsEmpty)
				{
					FontUnitConverter conv2 = new FontUnitConverter();
					buf.AppendFormat("{0}:{1};","fontSize",
						conv2.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Size));
				}

				// title font style
				if (style.Font.Name != null && style.Font.Name.Length > 0)
					buf.AppendFormat("{0}:{1};","fontFamily", style.Font.Name);

				StringBuilder buf2 = new StringBuilder();
				// Decorations share one property, e.g. underline plus line-through gives
				// "underline line-through ".
				if (style.Font.Underline)	// title font style
					buf2.Append("underline ");

				if (style.Font.Overline)
					buf2.Append("overline ");

				if (style.Font.Strikeout)
					buf2.Append("line-through ");

				if (buf2.Length > 0)
					buf.AppendFormat("{0}:{1};","textDecoration",buf2.ToString());

				// title border color
				if (!style.BorderColor.IsEmpty)
					buf.AppendFormat("{0}:{1};","borderColor",
						conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BorderColor));

				if (style.BorderStyle != BorderStyle.NotSet)
				{
					buf.AppendFormat("{0}:{1};","borderStyle",style.BorderStyle.ToString());
				}

				if (!style.BorderWidth.IsEmpty)
					buf.AppendFormat("{0}:{1};","borderWidth",
						style.BorderWidth.ToString());

				// Width and height are written only when the caller asks for them.
				if(flagForWidth)
				{
					if(!style.Width.IsEmpty)
						buf.AppendFormat("{0}:{1};","width",
							style.Width.ToString());
				}
				if(flagForHeight)
				{
					if(!style.Height.IsEmpty)
						buf.AppendFormat("{0}:{1};","height",
							style.Height.ToString());
				}

				return buf.ToString();
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Writes server-control attribute markup, each as Name="value" followed by a space.
		/// </summary>
		static public string ToHtmlStyleAttributes(System.Web.UI.WebControls.Style style)
		{
			StringBuilder buf = new StringBuilder();

			// get type converter for Converting title color from Color string representing
			// name of color or "{ red,green,blue,alpha}" to String like this "#RRGGBB"
			WebColorConverter conv = new WebColorConverter();

			// title color
			if (!style.ForeColor.IsEmpty)
				buf.AppendFormat("{0}=\"{1}\" ","ForeColor",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.ForeColor));

			// title color
			if (!style.BackColor.IsEmpty)
				buf.AppendFormat("{0}=\"{1}\" ","BackColor",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BackColor));

			if (!style.Font.Size.IsEmpty)
			{
				FontUnitConverter conv2 = new FontUnitConverter();
				buf.AppendFormat("{0}=\"{1}\" ","Font-Size",
					conv2.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Size));
			}

			if (style.Font.Names != null && style.Font.Names.Length > 0)
			{
				FontNamesConverter conv3 = new FontNamesConverter();
				buf.AppendFormat("{0}=\"{1}\" ","Font-Names",
					conv3.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Names));
			}

			// title font style
			if (style.Font.Bold)
				buf.AppendFormat("{0}=\"{1}\" ","Font-Bold","True");

			// title font style
			if (style.Font.Italic)
				buf.AppendFormat("{0}=\"{1}\" ","Font-Italic","True");

			// title font style
			if (style.Font.Overline)
				buf.AppendFormat("{0}=\"{1}\" ","Font-Overline","True");

			// title font style
			if (style.Font.Strikeout)
				buf.AppendFormat("{0}=\"{1}\" ","Font-Strikeout","True");

			// title font style
			if (style.Font.Underline)
				buf.AppendFormat("{0}=\"{1}\" ","Font-Underline","True");

			// title border color
			if (!style.BorderColor.IsEmpty)
				buf.AppendFormat("{0}=\"{1}\" ","BorderColor",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BorderColor));

			if(style.BorderStyle != BorderStyle.NotSet)
				buf.AppendFormat("{0}=\"{1}\" ","BorderStyle",style.BorderStyle.ToString());

			if (!style.BorderWidth.IsEmpty)
				buf.AppendFormat("{0}=\"{1}\" ","BorderWidth",style.BorderWidth.ToString());

			return buf.ToString();
		}
		/// <summary>
		/// Same values as ToInlineCssStyle but with hyphenated CSS names, the border style
		/// lower-cased and no class name.
		/// </summary>
		static public string ToCssStyleText(System.Web.UI.WebControls.Style style,bool flagForWidth,bool flagForHeight)
		{
			StringBuilder buf = new StringBuilder();

			// get type converter for Converting title color from Color string representing
			// name of color or "{ red,green,blue,alpha}" to String like this "#RRGGBB"
			WebColorConverter conv = new WebColorConverter();

			// title color
			if (!style.ForeColor.IsEmpty)
				buf.AppendFormat("{0}:{1};","color",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.ForeColor));

			// title color
			if (!style.BackColor.IsEmpty)
				buf.AppendFormat("{0}:{1};","background-color",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BackColor));

			// title font style
			if (style.Font.Italic)
				buf.AppendFormat("{0}:{1};","font-style","italic");

			// title font style
			if (style.Font.Bold)
				buf.AppendFormat("{0}:{1};","font-weight","bold");

			if (!style.Font.Size.IsEmpty)
			{
				FontUnitConverter conv2 = new FontUnitConverter();
				buf.AppendFormat("{0}:{1};","font-size",
					conv2.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Size));
			}

			// title font style
			if (style.Font.Name != null && style.Font.Name.Length > 0)
				buf.AppendFormat("{0}:{1};","font-family", style.Font.Name);

			StringBuilder buf2 = new StringBuilder();
			if (style.Font.Underline)		// title font style
				buf2.Append("underline ");

			if (style.Font.Overline)
				buf2.Append("overline ");

			if (style.Font.Strikeout)
				buf2.Append("line-through ");

			if (buf2.Length > 0)
				buf.AppendFormat("{0}:{1};","text-decoration",buf2.ToString());

			// title border
			if (!style.BorderWidth.IsEmpty)
				buf.AppendFormat("{0}:{1};","border-width",style.BorderWidth.ToString());

			if (style.BorderStyle != BorderStyle.NotSet)
				buf.AppendFormat("{0}:{1};","border-style",style.BorderStyle.ToString().ToLower());

			if (!style.BorderColor.IsEmpty)
				buf.AppendFormat("{0}:{1};","border-color",
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BorderColor));

			if(flagForWidth)
			{
				if(!style.Width.IsEmpty)
					buf.AppendFormat("{0}:{1};","width",
						style.Width.ToString());
			}
			if(flagForHeight)
			{
				if(!style.Height.IsEmpty)
					buf.AppendFormat("{0}:{1};","height",
						style.Height.ToString());
			}

			return buf.ToString();
		}

		/// <summary>
		/// Writes only values that are set; ReadStyleAttributes reads the same prefixed names back.
		/// </summary>
		static public void WriteStyleAttributes(System.Web.UI.WebControls.Style style,string prefix,string ns,string state_prefix,XmlTextWriter writer)
		{
			// get type converter for Converting title color from Color string representing
			// name of color or "{ red,green,blue,alpha}" to String like this "#RRGGBB"
			WebColorConverter conv = new WebColorConverter();

			// title color
			if (!style.ForeColor.IsEmpty)
				writer.WriteAttributeString(prefix,state_prefix+"ForeColor",ns,
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.ForeColor));

			// title color
			if (!style.BackColor.IsEmpty)
				writer.WriteAttributeString(prefix,state_prefix+"BackColor",ns,
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BackColor));

			if (!style.Font.Size.IsEmpty)
			{
				FontUnitConverter conv2 = new FontUnitConverter();
				writer.WriteAttributeString(prefix,state_prefix+"Font-Size",ns,
					conv2.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Size));
			}
			if (style.Font.Names != null && style.Font.Names.Length > 0)
			{
				FontNamesConverter conv3 = new FontNamesConverter();
				writer.WriteAttributeString(prefix,state_prefix+"Font-Names",ns,
					conv3.ConvertToString(null,CultureInfo.InvariantCulture,style.Font.Names));
			}
			// title font style
			if (style.Font.Bold)
				writer.WriteAttributeString(prefix,state_prefix+"Font-Bold",ns,"true");

			// title font style
			if (style.Font.Italic)
				writer.WriteAttributeString(prefix,state_prefix+"Font-Italic",ns,"true");

			// title font style
			if (style.Font.Overline)
				writer.WriteAttributeString(prefix,state_prefix+"Font-Overline",ns,"true");

			// title font style
			if (style.Font.Strikeout)
				writer.WriteAttributeString(prefix,state_prefix+"Font-Strikeout",ns,"true");

			// title font style
			if (style.Font.Underline)
				writer.WriteAttributeString(prefix,state_prefix+"Font-Underline",ns,"true");

			// title border color
			if (!style.BorderColor.IsEmpty)
				writer.WriteAttributeString(prefix,state_prefix+"BorderColor",ns,
					conv.ConvertToString(null,CultureInfo.InvariantCulture,style.BorderColor));

			// title border style
			if (style.BorderStyle != BorderStyle.NotSet)
				writer.WriteAttributeString(prefix,state_prefix+"BorderStyle",ns,
					style.BorderStyle.ToString());
			
			// title border width
			if (!style.BorderWidth.IsEmpty)
				writer.WriteAttributeString(prefix,state_prefix+"BorderWidth",ns,
					style.BorderWidth.ToString());

		}

		/// <summary>
		/// Absent attributes leave the style as it was, so this merges onto the existing values.
		/// </summary>
		static public void ReadStyleAttributes(System.Web.UI.WebControls.Style style,string ns,string state_prefix,XmlTextReader reader)
		{
			string att;

			// get type converter for Converting title color from Color string representing
			// name of color or "{ red,green,blue,alpha}" to String like this "#RRGGBB"
			WebColorConverter conv = new WebColorConverter();

			// title color
			if ((att = reader[state_prefix + "ForeColor", ns]) != null)
				style.ForeColor = (Color)conv.ConvertFromString(null,CultureInfo.InvariantCulture,att);

			// title color
			if ((att = reader[state_prefix + "BackColor", ns]) != null)
				style.BackColor = (Color)conv.ConvertFromString(null,CultureInfo.InvariantCulture,att);

			// title font size
			if ((att = reader[state_prefix + "Font-Size", ns]) != null)
			{
				FontUnitConverter conv2 = new FontUnitConverter();
				style.Font.Size = (FontUnit)conv2.ConvertFromString(null,CultureInfo.InvariantCulture,att);
			}

			if ((att = reader[state_prefix + "Font-Names", ns]) != null)
			{
				FontNamesConverter conv3 = new FontNamesConverter();
				style.Font.Names = (string[])conv3.ConvertFromString(null,CultureInfo.InvariantCulture,att);
			}

			// title font style
			if ((att = reader[state_prefix + "Font-Bold", ns]) != null && att == "true")
				style.Font.Bold = true;

			// title font style
			if ((att = reader[state_prefix + "Font-Italic", ns]) != null && att == "true")
				style.Font.Italic = true;

			// title font style
			if ((att = reader[state_prefix + "Font-Overline", ns]) != null && att == "true")
				style.Font.Overline = true;

			// title font style
			if ((att = reader[state_prefix + "Font-Strikeout", ns]) != null && att == "true")
				style.Font.Strikeout = true;

			// title font style
			if ((att = reader[state_prefix + "Font-Underline", ns]) != null && att == "true")
				style.Font.Underline = true;

			// title border color
			if ((att = reader[state_prefix + "BorderColor", ns]) != null)
				style.BorderColor = (Color)conv.ConvertFromString(null,CultureInfo.InvariantCulture,att);

			// title border style
			if ((att = reader[state_prefix + "BorderStyle", ns]) != null) 
				style.BorderStyle = (BorderStyle)TypeDescriptor.GetConverter(typeof(BorderStyle)).ConvertFromString(null,CultureInfo.InvariantCulture,att);

			// title border width
			if ((att = reader[state_prefix + "BorderWidth", ns]) != null)
				style.BorderWidth = new Unit(att);

		}
    }
}
