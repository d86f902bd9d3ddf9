using System.IO;
using System.Web.UI;
using System.Xml;
using C1.Web.C1Command;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	public class MenuTreeTests
	{
		const string Tree =
			"<c1menu CssClass=\"menu\" ItemStyle-CssClass=\"it\">" +
			"<c1menuitem Text=\"File\" CommandName=\"file\" CommandArgument=\"1\" Checked=\"true\" ClientScripts=\"onclick:f();\">" +
			"<c1menu><c1menuitem Text=\"Open\" CommandName=\"open\" LinkUrl=\"open.aspx\" /></c1menu>" +
			"</c1menuitem>" +
			"<c1menuitem Text=\"-\" Delimiter=\"true\" />" +
			"</c1menu>";

		static C1WebMenu LoadMenu(Page page)
		{
			C1WebMenu menu = new C1WebMenu();
			menu.ID = "m";
			page.Controls.Add(menu);
			menu.LoadTree(new XmlTextReader(new StringReader(Tree)));
			return menu;
		}

		static string Save(C1WebMenu menu, bool styles)
		{
			StringWriter sw = new StringWriter();
			menu.SaveTree(new XmlTextWriter(sw), styles);
			return sw.ToString();
		}

		[Fact]
		public void LoadTreeThenSaveTreeKeepsItemsSubmenuAndStyles()
		{
			Page page = new Page();
			C1WebMenu menu = LoadMenu(page);

			C1MenuItem file = (C1MenuItem)menu.Controls[0];
			Assert.Equal(2, menu.Controls.Count);
			Assert.Equal("file", file.CommandName);
			Assert.Equal("1", file.CommandArgument);
			Assert.True(file.Checked);
			Assert.Equal("f()", file.ClientScripts["onclick"]);
			Assert.True(((C1MenuItem)menu.Controls[1]).Delimiter);
			Assert.Equal("menu", menu.CssClass);
			Assert.Equal("it", menu.ItemStyle.CssClass);

			C1SubMenu sub = file.SubMenu;
			Assert.NotNull(sub);
			Assert.Same(page, sub.Parent);
			Assert.Equal("m", sub.RootMenuID);
			Assert.Same(file, sub.ParentMenuItem);
			Assert.Equal("open.aspx", ((C1MenuItem)sub.Controls[0]).LinkUrl);

			string xml = Save(menu, true);
			Assert.Contains("CssClass=\"menu\"", xml);
			Assert.Contains("ItemStyle-CssClass=\"it\"", xml);
			Assert.Contains("<c1menuitem Text=\"File\"", xml);
			Assert.Contains("CommandArgument=\"1\" Checked=\"true\" ClientScripts=\"onclick:f();\"", xml);
			Assert.Contains("><c1menu Width=\"\" IconBarWidth=\"10%\"><c1menuitem Text=\"Open\" CommandName=\"open\" LinkUrl=\"open.aspx\"", xml);
			Assert.Contains("Delimiter=\"true\"", xml);

			string plain = Save(menu, false);
			Assert.DoesNotContain("CssClass", plain);
			Assert.Contains("LinkUrl=\"open.aspx\"", plain);
		}
	}
}
