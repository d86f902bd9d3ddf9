/*
 * Saves an element's inline overflow, position, left, top, width and height, then collapses it to
 * a hidden zero-size box at the top left. RestoreStyles writes the saved values back. It should
 * receive the same behavior that was given to the constructor.
 */
using System.Web.UI.Design;
namespace C1.Web.C1Command.Design
{
	// saves position related styles, hides the element and restores them later
	internal class StyleStateSaver
	{
		private object overflow = null;
		private object position = null;
		private object left = null;
		private object top = null;
		private object width = null;
		private object height = null;

		public StyleStateSaver(IHtmlControlDesignerBehavior behavior)
		{
			// With a null behavior nothing is saved, and all six fields stay null.
			if (behavior == null)
				return;
			overflow = behavior.GetStyleAttribute("overflow", false, true);
			position = behavior.GetStyleAttribute("position", false, true);
			left = behavior.GetStyleAttribute("left", false, true);
			top = behavior.GetStyleAttribute("top", false, true);
			width = behavior.GetStyleAttribute("width", false, true);
			height = behavior.GetStyleAttribute("height", false, true);
			// All six values are read before any is overwritten, so the saved values are the
			// originals.
			behavior.SetStyleAttribute("overflow", true, "hidden", true);
			behavior.SetStyleAttribute("position", true, "absolute", true);
			behavior.SetStyleAttribute("left", true, "0px", true);
			behavior.SetStyleAttribute("top", true, "0px", true);
			behavior.SetStyleAttribute("width", true, "0px", true);
			behavior.SetStyleAttribute("height", true, "0px", true);
		}

		public void RestoreStyles(IHtmlControlDesignerBehavior behavior)
		{
			if (behavior == null)
				return;
			RestoreStyle(behavior, "overflow", overflow);
			RestoreStyle(behavior, "position", position);
			RestoreStyle(behavior, "left", left);
			RestoreStyle(behavior, "top", top);
			RestoreStyle(behavior, "width", width);
			RestoreStyle(behavior, "height", height);
		}

		private static void RestoreStyle(IHtmlControlDesignerBehavior behavior, string name, object value)
		{
			// A null saved value is restored by removing the attribute, which undoes the value set
			// in the constructor instead of leaving it in place.
			if (value == null)
				behavior.RemoveStyleAttribute(name, true, true);
			else
				behavior.SetStyleAttribute(name, true, value, true);
		}
	}
}
