using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web.UI;
using C1.Web.C1Command;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	public class SubMenuTests
	{
		/// <summary>The context a property grid hands a converter or editor: the edited instance and the design container.</summary>
		internal class Context : ITypeDescriptorContext
		{
			public IContainer Container { get; set; }
			public object Instance { get; set; }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		/// <summary>Adds items with whitespace literals between them, as the page parser does.</summary>
		static T Menu<T>(Page page, string id, params C1MenuItem[] items) where T : C1MenuBase, new()
		{
			T menu = new T();
			menu.ID = id;
			page.Controls.Add(menu);
			foreach (C1MenuItem item in items)
			{
				menu.Controls.Add(new LiteralControl("\n\t"));
				menu.Controls.Add(item);
			}
			menu.Controls.Add(new LiteralControl("\n"));
			return menu;
		}

		static C1MenuItem Item(string id, string subMenuId = null)
		{
			C1MenuItem item = new C1MenuItem();
			item.ID = id;
			item.Text = id;
			if (subMenuId != null)
				item.SubMenuID = subMenuId;
			return item;
		}

		static C1SubMenu Sub(Page page, string id, string parentItemId, params C1MenuItem[] items)
		{
			C1SubMenu sub = Menu<C1SubMenu>(page, id, items);
			sub.ParentItemID = parentItemId;
			return sub;
		}

		static string Render(Control c)
		{
			StringWriter sw = new StringWriter();
			c.RenderControl(new HtmlTextWriter(sw));
			return sw.ToString();
		}

		[Fact]
		public void SubMenuPickerOffersSubMenusThatDoNotHoldTheItemsMenu()
		{
			Page page = new Page();
			C1WebMenu menu = Menu<C1WebMenu>(page, "m", Item("a"), Item("b", "s1"));
			C1SubMenu s1 = Sub(page, "s1", "b", Item("c", "s2"), Item("d"));
			C1SubMenu s2 = Sub(page, "s2", "c", Item("e"), Item("f"));
			C1SubMenu s3 = Sub(page, "s3", null, Item("g"), Item("h"));
			Container container = new Container();
			foreach (IComponent c in new IComponent[] { menu, s1, s2, s3 })
				container.Add(c);
			Context context = new Context { Container = container, Instance = s2.Controls[1] };
			SubMenuTypeConverter converter = new SubMenuTypeConverter();

			ICollection values = converter.GetStandardValues(context);
			Assert.Equal(new object[] { null, s3 }, new ArrayList(values).ToArray());

			Assert.Equal("s3", converter.ConvertTo(context, null, s3, typeof(string)));
			Assert.Equal("(none)", converter.ConvertTo(context, null, null, typeof(string)));
			Assert.Same(s3, converter.ConvertFrom(context, null, "s3"));
			Assert.Null(converter.ConvertFrom(context, null, "(none)"));

			s3.Controls.Add(Item("loop", "s3"));
			context.Instance = menu.Controls[1];
			Assert.Throws<Exception>(() => converter.IsValid(context, s3));
		}

		[Fact]
		public void SubMenuInheritsStyleFromItsParentMenuUnlessTurnedOff()
		{
			Page page = new Page();
			C1WebMenu menu = Menu<C1WebMenu>(page, "m", Item("a", "s1"));
			menu.BackColor = Color.Navy;
			menu.ItemStyle.CssClass = "item";
			C1SubMenu s1 = Sub(page, "s1", "a", Item("b", "s2"));
			C1SubMenu s2 = Sub(page, "s2", "b", Item("c"));

			string html = Render(s1);
			Assert.Contains("background-color:Navy;", html);
			Assert.Contains("z-index:1002;", html);
			Assert.Contains("<div ID=\"b\" CLASS=\"item\"", html);
			Assert.Contains("z-index:1003;display:block", Render(s2));

			s1.InheritParentStyle = false;
			html = Render(s1);
			Assert.DoesNotContain("Navy", html);
			Assert.Contains("z-index:1002;", html);
			Assert.DoesNotContain("CLASS=", html);
		}
	}
}
