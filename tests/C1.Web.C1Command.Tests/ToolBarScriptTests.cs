using Xunit;

namespace C1.Web.C1Command.Tests
{
	[Collection("ExampleSite")]
	public class ToolBarScriptTests
	{
		readonly ExampleSite _site;

		public ToolBarScriptTests(ExampleSite site)
		{
			_site = site;
		}

		[Fact]
		public void ClickingAButtonWithClickPostsBack()
		{
			using (Chrome c = new Chrome(_site))
			{
				c.ClickAndWait("SaveButton");
				Assert.Equal("Click SaveButton", c["Result"].Text);
			}
		}

		[Fact]
		public void PushingAToggleButtonUnpushesTheOtherAndSurvivesAPostBack()
		{
			using (Chrome c = new Chrome(_site))
			{
				c["CenterButton"].Click();
				Assert.Equal("IsPushed=true", c["__CenterButton_State"].GetAttribute("value"));
				Assert.Equal("IsPushed=false", c["__LeftButton_State"].GetAttribute("value"));
				Assert.Equal("inset", c["CenterButton"].GetCssValue("border-top-style"));
				Assert.Equal("solid", c["LeftButton"].GetCssValue("border-top-style"));

				c.ClickAndWait("SaveButton");
				Assert.Equal("inset", c["CenterButton"].GetCssValue("border-top-style"));
				Assert.Equal("solid", c["LeftButton"].GetCssValue("border-top-style"));
			}
		}

		[Fact]
		public void HoverShowsTheHoverStyleAndLeavingRestoresIt()
		{
			using (Chrome c = new Chrome(_site))
			{
				c.Hover("SaveButton");
				Assert.Equal("rgba(255, 255, 0, 1)", c["SaveButton"].GetCssValue("background-color"));
				Assert.Equal("outset", c["SaveButton"].GetCssValue("border-top-style"));
				c.Hover("Result");
				Assert.Equal("rgba(192, 192, 192, 1)", c["SaveButton"].GetCssValue("background-color"));
				Assert.Equal("solid", c["SaveButton"].GetCssValue("border-top-style"));
			}
		}

		[Fact]
		public void GroupButtonExpandsItsGroupCollapsesTheOtherAndSurvivesAPostBack()
		{
			using (Chrome c = new Chrome(_site))
			{
				c["NotesButton"].Click();
				Assert.True(c["TodayItem"].Displayed);
				Assert.False(c["InboxItem"].Displayed);

				c.ClickAndWait("SaveButton");
				Assert.True(c["TodayItem"].Displayed);
				Assert.False(c["InboxItem"].Displayed);
			}
		}
	}
}
