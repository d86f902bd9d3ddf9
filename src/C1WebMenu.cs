/*
 * Provides the top-level web menu control. The constructor validates a license and records whether
 * the parsed key enables normal behaviour. Render consults that flag to decide whether an extra
 * About item is added before the base class renders. Style building extends the base output with
 * positioning values from the control's Style collection, but only for the outermost menu, since
 * nested menus inherit them. The calling assembly is captured at construction and handed out
 * through the ICallingAssemblyProvider interface.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace C1.Web.C1Command
{
	#region C1WebMenu
	/// <summary>
	/// C1WebMenu Control Container.
	/// </summary>
	[LicenseProvider(typeof(C1.Win.ProviderInfo))]
	[Designer(typeof(C1.Web.C1Command.Design.C1WebMenuDesigner))]
	[ToolboxBitmap(typeof(C1WebMenu))]
	[ParseChildren(false)]		// Every child is a MenuItem
	[PersistChildren(true)]	// Child items become actual controls
	public class C1WebMenu : C1MenuBase, C1.Win.ICallingAssemblyProvider
	{
		private System.ComponentModel.License _license;
		/// <summary>
		/// Evaluated once during construction; GetCallingAssembly returns this stored value rather
		/// than querying again.
		/// </summary>
		private System.Reflection.Assembly _callingAssembly = System.Reflection.Assembly.GetCallingAssembly ();
		private bool _isLicensed = false;
		private MenuLayoutEnum _menuLayout = MenuLayoutEnum.Vertical;

		public C1WebMenu()
		{
			// LicenseManager.Validate throws a LicenseException when no license can be granted, so
			// construction fails; when one is granted, _isLicensed follows only the eg flag of the
			// parsed key.
			_license = System.ComponentModel.LicenseManager.Validate(typeof(C1WebMenu), this); 
			if(C1.Win.ProviderInfo.ParseLicenseKey(_license.LicenseKey).eg) { _isLicensed = true; }		// Enable normal behavior
			else													  { _isLicensed = false; }		// Disable normal behavior
			this.ForeColor = System.Drawing.Color.Black;
			this.BackColor = System.Drawing.Color.Gray;
		}

		public override void Dispose()
		{
			if(_license!=null)
			{
				_license.Dispose();
				_license = null;
			}
			base.Dispose();
		}
		
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Reflection.Assembly GetCallingAssembly()
		{
			return _callingAssembly;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string RootID 
		{ 
			get { return this.ID; } 
		}

		#region Layout

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override MenuLayoutEnum MenuLayout
		{
			get	{ return _menuLayout; }
			set { _menuLayout = value; }
		}

		public override MenuLayoutEnum GetMenuLayout()
		{
			// A zero enum value is treated as unset and mapped to Vertical, so callers of
			// GetMenuLayout never receive 0.
			return (MenuLayout == 0) ? MenuLayoutEnum.Vertical : MenuLayout;
		}
		#endregion

		#region Style Attributes
		protected internal override string MakeStyles(bool nested)
		{
			// Positioning is appended only for the top-level menu. MakeStyles writes the z-order
			// key as zIndex, whereas MakeCssStyle writes z-index. A missing Style entry formats as
			// an empty string, e.g. no TOP gives 'top:;'.
			StringBuilder sb = new StringBuilder(base.MakeStyles(nested));
			// Styles - Position - These are inherited, no need to add these styless on cascaded menus
			if(!nested)
				sb.AppendFormat("display:{0};position:{1};zIndex:{2};left:{3};top:{4};",
				Style["DISPLAY"],							// Display
				Style["POSITION"],							// Positioning
				Style["Z-INDEX"],							// Z-Order
				Style["LEFT"],								// Left
				Style["TOP"]);								// Top
			return sb.ToString();
		}

		protected internal override string MakeCssStyle(bool nested)
		{
			StringBuilder sb = new StringBuilder(base.MakeCssStyle(nested));
			// Styles - Position - These are inherited, no need to add these styless on cascaded menus
			if(!nested)
				sb.AppendFormat("display:{0};position:{1};z-index:{2};left:{3};top:{4};",
                Style["DISPLAY"],							// Display
				Style["POSITION"],							// Positioning
				Style["Z-INDEX"],							// Z-Order
				Style["LEFT"],								// Left
				Style["TOP"]);								// Top
			return sb.ToString();
		}

		protected internal override int ZIndex
		{
			get
			{
				try
				{
					// A missing Z-INDEX and any value int.Parse rejects both fall back to 1001;
					// e.g. '50' yields 50 and 'auto' yields 1001.
					string z = Style["Z-INDEX"];
					if(z!=null)
						return int.Parse(Style["Z-INDEX"]);
					else
						return 1001;
				}
				catch { return 1001; }
			}
		}
		#endregion

		#region Before rendering

		protected override void Render(HtmlTextWriter output)
		{
			// Runs before base.Render so that any item it adds already exists when the base class
			// renders.
			CheckLicense(output);			// Trial check
			base.Render(output);
		}

		private void CheckLicense(HtmlTextWriter output)
		{
			AddAboutItem(output);
		}
		
		private void AddAboutItem(HtmlTextWriter output)
		{
			if(_isLicensed) { return; }
			System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            string t = ((System.Reflection.AssemblyTitleAttribute)(Attribute.GetCustomAttribute(a, typeof(System.Reflection.AssemblyTitleAttribute)))).Title;
            string c = ((System.Reflection.AssemblyCompanyAttribute)(Attribute.GetCustomAttribute(a, typeof(System.Reflection.AssemblyCompanyAttribute)))).Company;
            string p = ((System.Reflection.AssemblyProductAttribute)(Attribute.GetCustomAttribute(a, typeof(System.Reflection.AssemblyProductAttribute)))).Product;
            string y = ((System.Reflection.AssemblyCopyrightAttribute)(Attribute.GetCustomAttribute(a, typeof(System.Reflection.AssemblyCopyrightAttribute)))).Copyright;
			C1MenuItem item = AddItem(string.Format("About <b>{0}</b>...",t));
			// The doubled backslashes put a literal \n into the script string, which the
			// JavaScript alert shows as a line break.
			string text = string.Format("{0} - {1}.\\n{2}\\n{3}{4}.",c,
				p,
				y,
				"This menu item will not appear in menus\\ngenerated with a licensed version of ", t);
			item.ClientScripts["onmousedown"] = string.Format("alert('{0}')", text);

			return;
		}
		
		#endregion
	}
	#endregion
}
