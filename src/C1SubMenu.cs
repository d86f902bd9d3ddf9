/*
 * A nested menu with a fixed vertical layout that finds its parent by looking up ParentItemID on
 * the page and taking that item's container as a C1MenuBase. When InheritParentStyle is on (the
 * default) and a parent is found, the style strings get the parent's output in front. Each Inh
 * property then falls back to the parent's value when its own is empty, blank or false. The
 * z-index is one more than the parent menu's. GetMenuPath climbs to the root C1WebMenu and pairs
 * each menu with the item that opens the next submenu.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
		/// <summary>
		/// C1SubMenu - represets nested menus
		/// </summary>
		[
		ToolboxItem(false),
		Designer(typeof(C1SubMenuDesigner)),
		ParseChildren(false),
		PersistChildren(true)
		]
		public class C1SubMenu : C1MenuBase
		{

		#region Constructor

			public C1SubMenu()
			{}

		#endregion

			/// <summary>
			/// Gets root menu ID.
			/// This property is hidden in menu designer.
			/// </summary>
			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
			]
			public override string RootID
			{
				get
				{
					return RootMenuID;
				}
			}

			/// <summary>
			/// Always reports Vertical, and the setter discards the value, so an assigned or
			/// persisted layout has no effect.
			/// </summary>
			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			]
			public override MenuLayoutEnum MenuLayout
			{		get {
								return MenuLayoutEnum.Vertical;
						}
						set {
							}	}
			
			/// <summary>
			/// MenuLayout here is never Auto, so in practice this always returns Vertical.
			/// </summary>
			public override MenuLayoutEnum GetMenuLayout()
			{	if (MenuLayout != MenuLayoutEnum.Auto) return MenuLayout;
				if (this.ParentMenu != null) return this.ParentMenu.GetMenuLayout();
				return MenuLayoutEnum.Vertical;
			}



			/// <summary>
			/// Indicates whether to inherit style from the parent menu. 
			/// </summary>
			[
			NotifyParentProperty(true),
			Category("Appearance"),
			Description("Indicates whether to inherit style from the parent menu."),
			PersistenceMode(PersistenceMode.Attribute),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		  DefaultValue(true)
			]
			public bool InheritParentStyle
			{
			  get
				{
					// A missing entry means the property was never set, which reads as true to
					// match DefaultValue(true).
					object b = ViewState["InheritParentStyle"];
					return  ((b == null) || (bool)b);
			  }
				set
				{
					ViewState["InheritParentStyle"] =  value;
			  }
				}

			#region Hidden and Read-Only Properties

			/// <summary>
			/// ParentItemID - if menu is a sub menu - deines its parent menu Item.
			/// </summary>
			[
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			PersistenceMode(PersistenceMode.Attribute),
			Browsable(false)
			]
			public string ParentItemID
			{
			  get
				{
					// The as cast yields null when no ID was stored.
					return ViewState["ParentItemID"] as string;
			  }
			  set
				{
					ViewState["ParentItemID"] = value;
			  }
			}

			/// <summary>
			/// RootMenuID - ID of the root menu.
			/// </summary>
			[
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			PersistenceMode(PersistenceMode.Attribute),
			Browsable(false)
			]
			public string RootMenuID
			{
			  get
				{
					return ViewState["RootMenuID"] as string;
			  }
			  set
				{
					ViewState["RootMenuID"] = value;
			  }
			}

			/// <summary>
			/// ParentMenuItem - returns an instance of a parent menu item. 
			/// </summary>
			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
			]
			public C1MenuItem ParentMenuItem
			{
				get
				{
					// Looked up on the page on every call; the result is null when the found
					// control is not a C1MenuItem.
					return WebControlHelper.FindControlById(ParentItemID, this.Page) as C1MenuItem;
				}
			}

			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
			]
			public C1MenuBase ParentMenu
			{
				get
				{
					C1MenuItem mi =  ParentMenuItem;
					// The parent menu is the control that contains the item; the result is null
					// when there is no item or its Parent is not a C1MenuBase.
					return mi == null? null: mi.Parent as C1MenuBase;
				}
			}
			#endregion
			#region CSS Methods

			/// <summary>
			/// The parent's styles, built with nested true, go before this menu's so that later
			/// entries can override them. Each inheriting ancestor adds its own parent in the same
			/// way. zIndex is always appended last.
			/// </summary>
			protected internal override string MakeStyles(bool nested)
			{
				string res = base.MakeStyles(nested);
				if(this.InheritParentStyle)
				{
					C1MenuBase mb = this.ParentMenu;
					if (mb != null)
					{
						res = mb.MakeStyles(true) + res;
					}
				}
				return res + string.Format("zIndex:{0};", this.ZIndex);
			}

			/// <summary>
			/// Same ordering as MakeStyles, producing CSS syntax with z-index at the end.
			/// </summary>
			protected internal override string MakeCssStyle(bool nested)
			{
				string res = base.MakeCssStyle(nested);
				if(this.InheritParentStyle)
				{
					C1MenuBase mb = this.ParentMenu;
					if (mb != null)
					{
						res = mb.MakeCssStyle(true) + res;
					}
				}
				return res + string.Format("z-index:{0};", this.ZIndex);
			}

			// set ZIndex based on level
			protected internal override int ZIndex
			{
				// Grows by one per level: if the root menu reports Z, its submenu gives Z+1 and a
				// submenu under that gives Z+2. Without a parent menu the value is 1002.
				get
				{
					C1MenuBase mb = this.ParentMenu;
					if (mb != null)
					{
						return mb.ZIndex + 1;
					}
					else
					{
						return 1002;
					}
				}
			}


			/// <summary>
			/// Returns a path (array of pairs: menu/button) to this sub-menu from the root menu.
			/// </summary>
			[
			Description("Returns a path (array of pairs: menu/button) to this sub-menu from the root menu."),
			]
			internal Pair[] GetMenuPath()
			{
				// Collects this menu, its parent and so on until a C1WebMenu is reached or no
				// parent is found. Every new menu is checked against the list, and a repeat
				// throws.
				ArrayList menuList = new ArrayList();
				C1MenuBase cmWalk = this;
				while(cmWalk != null)
				{
					for (int i = 0; i < menuList.Count; i++)
					{
						if (cmWalk == menuList[i])
						{
							throw new Exception("Loop in the menu hierarchy.");
						}
					}
					menuList.Add(cmWalk);
					if (cmWalk is C1WebMenu)
					{	// That's the last menu we're interested in
						break;
					}
					C1SubMenu csm = cmWalk as C1SubMenu;
					cmWalk = csm.ParentMenu;
				}

				// There is one pair per parent link: the list [this, P, Root] gives 2 pairs,
				// (Root, item in Root opening P) then (P, item in P opening this).
				Pair[] res = new Pair[menuList.Count - 1];

				// Create a list of pairs m - kn, km - k{n - 1}... k1 - m0
				int idx = menuList.Count - 1;
				for(int i = 0;idx > 0 ; idx--, i++)
				{
					// Create a pair
					res[i] = new Pair();

					// First item is menu
					res[i].First = menuList[idx];

					// Second item is button - the parent item of the menu
										
					// First, get a menu
					C1MenuBase theMenu = menuList[idx] as C1MenuBase;

					// Then, create look for every parent item, compare
					// The last menu with a next menu in the list
					C1SubMenu theNextMenu = menuList[idx - 1] as C1SubMenu;

					foreach(C1MenuItem item in theMenu.Controls) // C1MenuItems only
					{
						if (item.SubMenu == theNextMenu)
						{
							// Second stays null when no item of the menu opens the next menu.
							res[i].Second = item;
							break;
						}
					}
				}
				return res;
			}

			#endregion

	#region Non-browsable overridable Style properties
	
			/// <summary>
			/// True only when inheritance is on and a parent menu is found; each Inh property below
			/// depends on it.
			/// </summary>
			private bool ShowParentStyle
			{
				get{	return InheritParentStyle && this.ParentMenu != null;
					}
			}

			protected internal override string InhCssClass
			{
				// A non-blank class of this menu wins; otherwise the class comes from the parent's
				// InhCssClass, which may itself look further up.
				get {	if (!WebControlHelper.IsNullOrBlank(this.CssClass) || !ShowParentStyle)
									return this.CssClass;
							return this.ParentMenu.InhCssClass;
						}
			}
			protected internal override System.Drawing.Color InhForeColor
			{
				// Empty means unset: an empty own color asks the parent, and the parent may ask
				// its own parent.
				get {	if (!this.ForeColor.IsEmpty || !ShowParentStyle)
									return this.ForeColor;
							return ParentMenu.InhForeColor;
						}
			}
			protected internal override System.Drawing.Color InhBackColor
			{
				get {	if (!this.BackColor.IsEmpty || !ShowParentStyle )
									return this.BackColor;
							return ParentMenu.InhBackColor;
						}
			}
			protected internal override System.Web.UI.WebControls.FontUnit InhFontSize
			{
				get { if (!Font.Size.IsEmpty || !ShowParentStyle )
									return Font.Size;
							return this.ParentMenu.InhFontSize;
						}
			}
			protected internal override System.String InhFontName
			{
				get {	if (!WebControlHelper.IsNullOrBlank(Font.Name) || !ShowParentStyle)
									return Font.Name;
							return this.ParentMenu.InhFontName;
						}
			}
			protected internal override System.Boolean InhFontBold
			{
				// A false flag is treated as unset, so the result is true whenever this menu or
				// any inheriting ancestor sets bold; the same holds for the other font flags
				// below.
				get {	if (Font.Bold || !ShowParentStyle)
									return Font.Bold;
							return this.ParentMenu.InhFontBold;
						}
			}
			protected internal override System.Boolean InhFontItalic
			{
				get {	if (Font.Italic || !ShowParentStyle)
									return Font.Italic;
							return this.ParentMenu.InhFontItalic;
						}
			}
			protected internal override System.Boolean InhFontOverline
			{
				get {	if (Font.Overline || !ShowParentStyle)
									return Font.Overline;
							return this.ParentMenu.InhFontOverline;
						}
			}
			protected internal override System.Boolean InhFontStrikeout
			{
				get {	if (Font.Strikeout || !ShowParentStyle)
									return Font.Strikeout;
							return this.ParentMenu.InhFontStrikeout;
						}
			}
			protected internal override System.Boolean InhFontUnderline
			{
				get {	if (Font.Underline || !ShowParentStyle)
									return Font.Underline;
							return this.ParentMenu.InhFontUnderline;
						}
			}
			protected internal override System.Drawing.Color InhBorderColor
			{
				get {	if (!BorderColor.IsEmpty || !ShowParentStyle)
									return BorderColor;
							return this.ParentMenu.InhBorderColor;
						}
			}
			protected internal override System.Web.UI.WebControls.Unit InhBorderWidth
			{
				// An empty width defers to the parent; any explicit width, even zero pixels, is
				// kept.
				get {	if (!BorderWidth.IsEmpty || !ShowParentStyle)
									return BorderWidth;
							return this.ParentMenu.InhBorderWidth;
						}
			}
			protected internal override System.Web.UI.WebControls.BorderStyle InhBorderStyle
			{
				// NotSet is the only value that defers to the parent.
				get {	if (this.BorderStyle != System.Web.UI.WebControls.BorderStyle.NotSet || !ShowParentStyle)
									return BorderStyle;
							return this.ParentMenu.InhBorderStyle;
						}
			}
	#endregion
		}
}
