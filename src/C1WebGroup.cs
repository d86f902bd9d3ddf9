/*
 * Models a bar of collapsible groups, where each group holds its button as its first child control
 * and its items container as its second. While IsSingleExpanded is true, the bar keeps at most one
 * group expanded. Turning that mode on, or reporting an expansion through OnGroupExpanded, makes
 * the bar walk its groups and collapse every expanded one except the one it keeps. On render, the
 * bar emits the mode and a semicolon-separated list of its group button IDs as HTML attributes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{

#region C1WebGroup

	[Designer(typeof(C1WebGroupDesigner))]
	public class C1WebGroup : C1WebGroupBarContainerBase
	{
		public C1WebGroup()
		{
		}

		/// <summary>
		/// Found by position, not by type: null when there are no children or the first child is
		/// not a C1WebGroupBarButton.
		/// </summary>
		public C1WebGroupBarButton GroupButton
		{
			get
			{
				Control groupButton = null;
				if(Controls.Count > 0)
				{
					groupButton = Controls[0];
				}
				return groupButton  as C1WebGroupBarButton;
			}
		}

		public C1WebGroupBarItemsContainer ItemsContainer
		{
			get
			{
				Control itemsContainer = null;
				if(Controls.Count > 1)
				{
					itemsContainer = Controls[1];
				}

				return itemsContainer as C1WebGroupBarItemsContainer;
			}
		}


		/// <summary>
		/// A group that has no items container counts as collapsed.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				C1WebGroupBarItemsContainer itemsContainer = ItemsContainer;
				if(itemsContainer == null)
				{
					return false;
				}
				return itemsContainer.IsExpanded;				
			}
		}
	}
#endregion


#region C1WebGroupBar

	[Designer(typeof(C1WebGroupBarDesigner))]
	public class C1WebGroupBar : C1WebGroupBarContainerBase
	{
		[
		Category("Behavior"),
		DefaultValue(true),
		PersistenceMode(System.Web.UI.PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool IsSingleExpanded
		{
			get
			{
				object oValue = ViewState["IsSingleExpanded"];
				// A missing view state entry means the default, true.
				return (oValue == null) || (bool) oValue;
			}
			set
			{
				// Only a real change is stored, and switching the mode on collapses all expanded
				// groups after the first.
				if(IsSingleExpanded != value)
				{
					ViewState["IsSingleExpanded"] = value;
					if(value)
					{
						AdjustToSingleExpandedMode(null);
					}
				}
			}
		}

		private void AdjustToSingleExpandedMode(C1WebGroupBarItemsContainer justExpanded)
		{
			bool isDesignTime = (Site != null) && Site.DesignMode;
			bool foundFirst = false;
			for(int i = 0; i<Controls.Count; i++)
			{
				C1WebGroup group = Controls[i] as C1WebGroup;
				if(group != null && group.IsExpanded)
				{
					C1WebGroupBarItemsContainer itemsContainer = group.ItemsContainer;
					// With no justExpanded, the first expanded group is kept; otherwise only
					// justExpanded is kept. Example: A and C expanded with C just expanded
					// collapses A, and C sets foundFirst.
					if(foundFirst || (justExpanded != null && itemsContainer != justExpanded) )
					{
						if(isDesignTime)
						{
							DesignHelpers.SetPropertyValue(itemsContainer, "IsExpanded",false);
						}
						else
						{
							itemsContainer.IsExpanded = false;
						}
					}
					else
					{
						foundFirst = true;
					}
				}
			}
		}

		internal void OnGroupExpanded(C1WebGroupBarItemsContainer group)
		{
			if(IsSingleExpanded 
				&& group != null 
				&& group.IsExpanded)
			{
				AdjustToSingleExpandedMode(group);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			Attributes.Add("isSingleExpanded", IsSingleExpanded? "true" : "false");
			string groupButtons = "";
			for(int i = 0; i<Controls.Count; i++)
			{
				C1WebGroup group = Controls[i] as C1WebGroup;
				if(group != null)
				{
					C1WebGroupBarButton groupButton = group.GroupButton;
					if(groupButton != null)
					{
						if(groupButtons != "")
						{
							groupButtons += ";";
						}
						groupButtons += groupButton.ID;//not ClientID
					}
				}
			}
			if(groupButtons != "")
			{
				Attributes.Add("groupButtonListID", groupButtons); 
			}
			base.Render(writer);
		}
	}
#endregion

}
