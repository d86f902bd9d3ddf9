using System;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	[Collection("ExampleSite")]
	public class MenuScriptTests
	{
		readonly ExampleSite _site;

		public MenuScriptTests(ExampleSite site)
		{
			_site = site;
		}

		[Fact]
		public void HoverOpensSubmenusBesideTheirItemsAndAClickElsewhereClosesThem()
		{
			using (Chrome c = new Chrome(_site))
			{
				c.Hover("FileItem");
				Assert.True(c["FileMenu"].Displayed);
				Assert.Equal(c["FileItem"].Location.X, c["FileMenu"].Location.X);
				Assert.Equal(c["FileItem"].Location.Y + c["FileItem"].Size.Height, c["FileMenu"].Location.Y, 1.0);

				c.Hover("ExportItem");
				Assert.True(c["ExportMenu"].Displayed);
				Assert.Equal(c["ExportItem"].Location.X + c["ExportItem"].Size.Width, c["ExportMenu"].Location.X, 1.0);
				Assert.Equal(c["ExportItem"].Location.Y, c["ExportMenu"].Location.Y, 1.0);

				c.Script("c1c_doc_onmousedown({target: document.getElementById('Result')});");
				Assert.False(c["FileMenu"].Displayed);
				Assert.False(c["ExportMenu"].Displayed);
			}
		}

		[Fact]
		public void HoverSelectsAnItemAndLeavingRestoresIt()
		{
			using (Chrome c = new Chrome(_site))
			{
				string before = c["EditItem"].GetCssValue("background-color");
				c.Hover("EditItem");
				Assert.Equal("rgba(0, 0, 0, 1)", c["EditItem"].GetCssValue("background-color"));
				c.Hover("Result");
				Assert.Equal(before, c["EditItem"].GetCssValue("background-color"));
			}
		}

		[Fact]
		public void ClickingACommandItemPostsBackItsItemCommand()
		{
			using (Chrome c = new Chrome(_site))
			{
				c.ClickAndWait("EditItem");
				Assert.Equal("ItemCommand Edit edit", c["Result"].Text);
			}
		}
	}
}
