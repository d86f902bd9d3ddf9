/*
 * Provides design-time description and category attributes whose text is looked up through
 * LocalizationHelper by key. The lookup runs on first read, and the result is cached in the
 * attribute so later reads skip it.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	#region **	localization managment for Design-time attributes
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private string descriptionID = null;

		public LocalizedDescriptionAttribute(string key)
		{
			descriptionID = key;
			// This placeholder stays as the description if the resource lookup later returns null.
			base.DescriptionValue = "[to be supplied]";
		}

		public LocalizedDescriptionAttribute(string key, string description) 
		{
			descriptionID = key;
			base.DescriptionValue = description;
		}

		public override string Description {
			get
			{
				if (descriptionID != null) 
				{
					string descriptionFromResource = LocalizationHelper.GetString(descriptionID);
					if (descriptionFromResource != null)
					{
						base.DescriptionValue = descriptionFromResource;
					}
					// Clearing the key makes the lookup run only once. If no resource was found,
					// the constructor's text or the placeholder is kept for good.
					descriptionID = null;
				}

				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute 
	{
		private string categoryAlreadyResolved = null;
	
		public LocalizedCategoryAttribute(string name) : base(name) {}

		protected override string GetLocalizedString(string value) 
		{
			if (categoryAlreadyResolved != null) 
			{
				return categoryAlreadyResolved;
			}

			// When the helper returns null, the category name itself is cached, so after the first
			// call this field is never null and the helper is not asked again.
			categoryAlreadyResolved = LocalizationHelper.GetCategoryName(value);
			if (categoryAlreadyResolved == null)
			{
				categoryAlreadyResolved = value;
			}
			return categoryAlreadyResolved;
		}
	}

	#endregion
}
