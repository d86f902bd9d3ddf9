using System.Drawing;
using System.Web.UI.WebControls;
using C1.Web.C1Command;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	public class ToolBarTests
	{
		[Fact]
		public void NestedBarsResolveLayoutAndHeightThroughTheirParents()
		{
			C1WebToolBar root = new C1WebToolBar();
			C1WebToolBar auto = new C1WebToolBar();
			C1WebToolBar vertical = new C1WebToolBar();
			vertical.Layout = MenuLayoutEnum.Vertical;
			C1WebToolBar inVertical = new C1WebToolBar();
			root.Controls.Add(auto);
			root.Controls.Add(vertical);
			vertical.Controls.Add(inVertical);

			Assert.Equal(MenuLayoutEnum.Horizontal, root.LayoutActual);
			Assert.Equal(MenuLayoutEnum.Horizontal, auto.LayoutActual);
			Assert.Equal(MenuLayoutEnum.Vertical, inVertical.LayoutActual);

			root.Height = new Unit("40px");
			Assert.Equal(new Unit("40px"), auto.GetEffectiveHeight());
			Assert.Equal(Unit.Empty, inVertical.GetEffectiveHeight());
			auto.Height = new Unit("30px");
			Assert.Equal(new Unit("30px"), auto.GetEffectiveHeight());
		}

		[Fact]
		public void SeparatorGapFollowsItsParentsLayout()
		{
			C1WebToolBar bar = new C1WebToolBar();
			C1WebToolBarSeparator separator = new C1WebToolBarSeparator();
			bar.Controls.Add(separator);
			separator.GapWidth = new Unit("9px");
			Assert.Equal(new Unit("9px"), separator.Width);
			Assert.Equal(Unit.Empty, separator.Height);

			bar.Layout = MenuLayoutEnum.Vertical;
			Assert.Equal(new Unit("9px"), separator.Height);
			Assert.Equal(Unit.Empty, separator.Width);
			Assert.Equal(new Unit("9px"), separator.GapWidth);
		}

		[Fact]
		public void ItemStylesSetBeforeControlStyleIsMadeAreKept()
		{
			C1WebToolBarToggleGroup group = new C1WebToolBarToggleGroup();
			group.HoverItemStyle.BackColor = Color.Yellow;
			group.ItemStyle.ForeColor = Color.Navy;
			Assert.NotNull(group.ControlStyle);
			Assert.Equal(Color.Yellow, group.HoverItemStyle.BackColor);
			Assert.Equal(Color.Navy, group.ItemStyle.ForeColor);
			Assert.Equal(Color.Silver, group.ItemStyle.BackColor);
		}

		[Fact]
		public void PushingAnItemOfAToggleGroupBarContainerUnpushesTheOther()
		{
			C1WebGroupBarItemsContainer items = new C1WebGroupBarItemsContainer();
			items.IsToggleGroup = true;
			C1WebGroupBarItem first = new C1WebGroupBarItem();
			C1WebGroupBarItem second = new C1WebGroupBarItem();
			items.Controls.Add(first);
			items.Controls.Add(second);
			first.IsPushed = true;
			second.IsPushed = true;
			Assert.False(first.IsPushed);
			Assert.True(second.IsPushed);
		}
	}
}
