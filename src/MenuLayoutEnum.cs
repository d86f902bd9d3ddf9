namespace C1.Web.C1Command
{
	/// <summary>
	/// Represents an object that specifies the layout of the control 
	/// if it is a ToolBar or a Menu (Vertical).
	/// By default is Auto: Menu is Vertical, the ToolBar is 
	/// horizontal when not FloatingStyle. 
	/// When FloatingStyle is true the layout of any menu is vertical.
	/// </summary>
	public enum MenuLayoutEnum
	{ 
		/// <summary>
		/// Auto leaves the direction to the control: vertical for a menu, horizontal for a toolbar.
		/// </summary>
		Auto, 
		Vertical, 
		Horizontal
	};
}
