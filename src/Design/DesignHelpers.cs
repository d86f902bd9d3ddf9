using System;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using mshtml;
namespace C1.Web.C1Command.Design
{
	// helpers for positioning and naming at design time
	internal class DesignHelpers
	{
		// absolute left offset of a designer behavior or html element
		public static int GetOffsetLeft(object element)
		{
			if (element is IHtmlControlDesignerBehavior)
			{
				IHtmlControlDesignerBehavior behavior = (IHtmlControlDesignerBehavior)element;
				return (int)behavior.GetAttribute("offsetLeft", true) + GetOffsetLeft(behavior.GetAttribute("offsetParent", true));
			}
			if (element is IHTMLElement)
			{
				IHTMLElement el = (IHTMLElement)element;
				return el.offsetLeft + GetOffsetLeft(el.offsetParent);
			}
			return 0;
		}

		// absolute top offset of a designer behavior or html element
		public static int GetOffsetTop(object element)
		{
			if (element is IHtmlControlDesignerBehavior)
			{
				IHtmlControlDesignerBehavior behavior = (IHtmlControlDesignerBehavior)element;
				return (int)behavior.GetAttribute("offsetTop", true) + GetOffsetTop(behavior.GetAttribute("offsetParent", true));
			}
			if (element is IHTMLElement)
			{
				IHTMLElement el = (IHTMLElement)element;
				return el.offsetTop + GetOffsetTop(el.offsetParent);
			}
			return 0;
		}

		// builds an id from the prefix and the next free number
		public static string GenerateUniqueId(string prefix, IDesignerHost host)
		{
			int max = 0;
			foreach (object component in host.Container.Components)
			{
				Control control = component as Control;
				if (control != null && control.ID != null && control.ID.ToLower().StartsWith(prefix.ToLower()))
				{
					try
					{
						max = Math.Max(max, int.Parse(control.ID.Substring(prefix.Length)));
					}
					catch
					{
					}
				}
			}
			return prefix + (max + 1).ToString();
		}
	}
}
