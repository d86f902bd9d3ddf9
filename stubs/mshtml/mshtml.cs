// Stand-in for the browser engine's interop assembly (Microsoft.mshtml), which no registry
// serves here. It holds only the members the designers call; nothing implements them outside
// Visual Studio's HTML design surface, which hands these objects to the designers.
using System.Collections;

namespace mshtml
{
	public interface IHTMLElement
	{
		object document { get; }
		object onkeypress { get; set; }
		string innerHTML { get; set; }
		void insertAdjacentHTML(string where, string html);
		object children { get; }
		string tagName { get; }
		object getAttribute(string strAttributeName, int lFlags);
		int offsetLeft { get; }
		int offsetTop { get; }
		IHTMLElement offsetParent { get; }
	}

	public interface IHTMLElement2
	{
		IHTMLStyle runtimeStyle { get; }
		object onresize { get; set; }
		object ondrop { get; set; }
		object ondragover { get; set; }
		object ondragenter { get; set; }
	}

	public interface IHTMLElement3
	{
		object onresizestart { get; set; }
		object onresizeend { get; set; }
	}

	public interface IHTMLDocument2
	{
		object parentWindow { get; }
		IHTMLElement body { get; }
	}

	public interface HTMLWindow2
	{
		IHTMLEventObj @event { get; }
	}

	public interface IHTMLEventObj
	{
		string type { get; }
		object returnValue { get; set; }
		bool cancelBubble { get; set; }
	}

	public interface IHTMLStyle
	{
		string display { get; set; }
		object height { get; set; }
		bool removeAttribute(string strAttributeName, int lFlags);
	}

	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; }
	}
}
