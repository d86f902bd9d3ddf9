/*
 * When a group's design-time element is attached with no child elements, the designer fills it
 * with a default button captioned "Group". It also adds an items container holding one item
 * captioned "Item", so a newly dropped group never renders empty.
 */
using C1.Util.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using sw = System.Windows;
using swf = System.Windows.Forms;
using swfd = System.Windows.Forms.Design;
using System.Windows.Forms;
using mshtml;
using Microsoft.Win32;
namespace C1.Web.C1Command.Design
{
	public class C1WebGroupDesigner : C1WebToolBarContainerBaseDesigner
	{
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);
		}

		protected override void OnBehaviorAttached() 
		{
			base.OnBehaviorAttached();
			// add at least one button and one related item
			// get tag contents
			IHTMLElementCollection ch = ((IHTMLElement)base.Behavior.DesignTimeElement).children as IHTMLElementCollection;
			// The check uses the element's HTML children, not the Controls collection, so a group
			// whose markup already has content is left untouched.
			if (ch == null || ch.length == 0)
				AddDefaultChildren();
		}

		/// <summary>
		/// The button is appended before the container, so its markup comes first. Each AddControl
		/// call runs in its own transaction.
		/// </summary>
		internal void AddDefaultChildren()
		{
			C1WebGroupBarButton b = new C1WebGroupBarButton();
			b.Text = "Group";
			AddControl(b);

			C1WebGroupBarItemsContainer c = new C1WebGroupBarItemsContainer();
			C1WebGroupBarItem i = new C1WebGroupBarItem();
			i.Text = "Item";
			c.Controls.Add(i);
			AddControl(c);
		}
	}
}
