using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;

namespace C1.Web.C1Command
{
	/// <summary>
	/// Provides a list of all child C1SubMenu controls of the C1MenuItem that is being edited.
	/// </summary>
	public class SubMenuTypeConverter : TypeConverter
	{
		#region Type Conversion

		/// <summary>
		/// Indicates whether this converter can convert an object from a specific type.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <param name="type">A type.</param>
		/// <returns>Whether this converter can convert an object from a 
		/// specific type.</returns>
		public override bool CanConvertFrom(
			ITypeDescriptorContext context, Type type)
		{ 
			if (type == typeof(string))
			{
				return true; 
			}
			return base.CanConvertFrom(context, type); 
		}

		/// <summary>
		/// Indicates whether this converter can convert an object to a 
		/// specific type.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <param name="type">A type.</param>
		/// <returns>Whether this converter can convert an object to a 
		/// specific type.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type type)
		{
			return type == typeof(string) || base.CanConvertTo(context, type); 
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the 
		/// specified context and culture information.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <param name="culture">A CultureInfo.</param>
		/// <param name="o">The object to convert.</param>
		/// <returns>The converted object.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, 
			CultureInfo culture, object o)
		{
			// A null value throws here, because GetType is called before any check.
			if (o.GetType() == typeof(string))
			{
				string stringValue = (string)o;

				// "(none)" is the display text ConvertTo produces for null, so it must map back to
				// null here; the two strings must stay identical.
				if(stringValue == "(none)")
				{
					return null;
				}

				// find the matching component by name; without a context there is none to find
				IContainer container = context == null ? null : context.Container;
				if (container == null)
					return null;
				// go through our components
				foreach (IComponent component in container.Components)
				{ 
					// Matching is by control ID against every component in the design container;
					// the first sub-menu with that ID wins, and an unknown ID yields null rather
					// than an error.
					C1SubMenu sm=component as C1SubMenu;
					if (sm != null && sm.ID == stringValue)
					{
						return sm;
					}
				}
				return null; 
			}
			return base.ConvertFrom(context, culture, o); 
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the 
		/// specified context and culture information.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <param name="culture">A CultureInfo.</param>
		/// <param name="o">The object to convert.</param>
		/// <param name="type">A type.</param>
		/// <returns>The converted object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object o, Type type)
		{
			if (type == typeof(string))
			{
				// Null and any non-sub-menu value both render as "(none)", so the list entry added
				// for null shows with that label.
				if (o == null)
				{
					return "(none)";
				}
				if (o is C1SubMenu)
				{
					return ((C1SubMenu)o).ID;
				}
				else
				{
					return "(none)";
				}
			}
			
			return base.ConvertTo(context, culture, o, type); 
		}

		#endregion
		
		#region Standard Values

		/// <summary>
		/// Gets whether this object supports a standard set of values 
		/// that can be picked from a list.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <returns>Whether this object supports a standard set of values 
		/// that can be picked from a list.</returns>
		public override bool GetStandardValuesSupported(
			ITypeDescriptorContext context)
		{
			return true; 
		}

		/// <summary>
		/// Gets whether the list of standard values returned from GetStandardVal
		/// ues is an exclusive list.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <returns>Whether the list of standard values returned from 
		/// GetStandardValues is an exclusive list.</returns>
		public override bool GetStandardValuesExclusive(
			ITypeDescriptorContext context)
		{
			// Exclusive, so the designer offers only the listed sub-menus and does not accept
			// typed-in names.
			return true; 
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this 
		/// validator is designed for.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <returns>A collection of standard values for the data type 
		/// this validator is designed for.</returns>
		public override StandardValuesCollection GetStandardValues(
			ITypeDescriptorContext context)
		{
			ArrayList standardValues= new ArrayList();
			// Null always comes first, so "(none)" stays selectable even when there is no context
			// or container.
			standardValues.Add(null);
			if (context == null)
			{
				return new StandardValuesCollection(standardValues);
			}
			IContainer container = context.Container;
			if (container == null)
			{
				return new StandardValuesCollection(standardValues);
			}
			foreach (IComponent component in container.Components)
			{ 
				if (IsValid(context, component))
				{ 
					standardValues.Add(component); 
				}
			}
			return new StandardValuesCollection(standardValues);
		}

		#endregion
		#region Validation

		/// <summary>
		/// Determines if a specific value is valid in the current context.
		/// </summary>
		/// <param name="context">A context.</param>
		/// <param name="o">The object to validate.</param>
		/// <returns>True if the value is valid; False otherwise.</returns>
		public override bool IsValid(ITypeDescriptorContext context, object o)
		{
			C1SubMenu sm = o as C1SubMenu;
			if(sm == null)
			{
				return false;
			}
			// Without a menu item being edited there is nothing to exclude, so any sub-menu counts
			// as valid.
			C1MenuItem mi = (context.Instance as C1MenuItem);
			if(mi == null)
			{
				return true;
			}
			// An item whose parent is not a menu gets no filtering, so every sub-menu is offered.
			if(!(mi.Parent is C1MenuBase)) 
			{
				return true;
			}
			C1MenuBase menu = (C1MenuBase)(mi.Parent);

			// A sub-menu that already holds the item's own menu is rejected, because choosing it
			// would nest the menu inside itself.
			if(WebControlHelper.ContainsControl(sm, menu))
			{
				return false;
			}
			return true; 
		}

		#endregion
	}
}
