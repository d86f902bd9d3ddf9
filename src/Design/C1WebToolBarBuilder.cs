/*
 * Control builder for toolbar and menu container tags. It parses like ControlBuilder except for
 * whitespace handling.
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
	// base menu/toobar controls builder
	public class C1WebToolBarBuilder : ControlBuilder
	{
		public C1WebToolBarBuilder()
		{
		}

		public override void Init(	TemplateParser parser, ControlBuilder parentBuilder, 
									Type type, string tagName, string id, 
									System.Collections.IDictionary attribs)
		{
			base.Init (parser, parentBuilder, type, tagName, id, attribs);
		}

		public override bool AllowWhitespaceLiterals() 
		{
			// Returning false drops whitespace-only text between child tags, so that text does not
			// become literal controls among the container's children.
			return false;
		}		
	}
}
