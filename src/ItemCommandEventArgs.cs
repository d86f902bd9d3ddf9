/*
 * Extends the command event arguments with the object that raised the item command, stored at
 * construction and exposed read-only through CommandSource.
 */
using System.Web;
using System.Web.UI;

using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Summary description for ItemCommandEventArgs.
	/// </summary>
	public class ItemCommandEventArgs : System.Web.UI.WebControls.CommandEventArgs
	{
		#region Public Properties
		public object					CommandSource				{ get { return _commandSource; } }
		#endregion
		#region Private Properties
		/// <summary>
		/// Stays null when the constructor is given a null source.
		/// </summary>
		private object					_commandSource				= null;
		#endregion
		public ItemCommandEventArgs(string commandName, object commandArgument, object commandSource): base(commandName, commandArgument)
		{
			_commandSource				= commandSource;
		}
	}
}
