using System;
using System.Resources;

namespace C1.Util.Localization
{
	/// <summary>
	/// Looks design-time strings up in the assembly's own string resources; null when there is no entry.
	/// </summary>
	internal class LocalizationHelper
	{
		private static readonly ResourceManager _resources = new ResourceManager("C1.Web.C1Command.Strings", typeof(LocalizationHelper).Assembly);

		public static string GetString(string key)
		{
			try
			{
				return _resources.GetString(key);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}

		public static string GetCategoryName(string name)
		{
			return GetString(name);
		}
	}
}
