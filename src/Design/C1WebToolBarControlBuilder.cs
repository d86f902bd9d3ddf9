/*
 * Control builder for toolbar child tags. Init and OnAppendToParentBuilder only pass through to
 * ControlBuilder, so parsing follows the base class. Unlike C1WebToolBarBuilder, it keeps
 * whitespace literals.
 */
using System;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Collections;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace C1.Web.C1Command.Design
{
	// base tool bar control controls builder
	public class C1WebToolBarControlBuilder : ControlBuilder
	{
		public C1WebToolBarControlBuilder()
		{
		}

		public override void Init(	TemplateParser parser, ControlBuilder parentBuilder, 
									Type type, string tagName, string id, 
									System.Collections.IDictionary attribs)
		{
			base.Init (parser, parentBuilder, type, tagName, id, attribs);
		}

		public override void OnAppendToParentBuilder(ControlBuilder parentBuilder) 
		{
			base.OnAppendToParentBuilder (parentBuilder);
		}
	}
}
