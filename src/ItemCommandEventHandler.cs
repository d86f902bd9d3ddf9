namespace C1.Web.C1Command
{
    /// <summary>
    /// Represents a method that will handle the ItemCommandEvents.
    /// </summary>
	public delegate void ItemCommandEventHandler ( object source, 
		ItemCommandEventArgs e); 
}
