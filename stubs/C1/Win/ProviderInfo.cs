// Licence stand-in for the maker's licence provider, which can't be had here. It never grants a
// licence: every component gets an unlicensed license with no key, and no key parses as valid.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win
{
	internal class ProviderInfo : LicenseProvider
	{
		/// <summary>
		/// The parsed form of a licence key; eg tells whether the key enables normal behavior.
		/// </summary>
		internal struct KeyInfo
		{
			public bool eg;
		}

		private class UnlicensedLicense : License
		{
			public override string LicenseKey { get { return null; } }
			public override void Dispose() { }
		}

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return new UnlicensedLicense();
		}

		internal static KeyInfo ParseLicenseKey(string key)
		{
			return new KeyInfo();
		}

		internal static void ShowAboutBox(object component)
		{
			Assembly a = component.GetType().Assembly;
			AssemblyProductAttribute p = (AssemblyProductAttribute)Attribute.GetCustomAttribute(a, typeof(AssemblyProductAttribute));
			MessageBox.Show(string.Format("{0}\nVersion {1}\nUnlicensed copy.", p == null ? a.GetName().Name : p.Product, a.GetName().Version), "About");
		}
	}
}
