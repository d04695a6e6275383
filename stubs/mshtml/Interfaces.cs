// Stand-in for Internet Explorer's MSHTML interop (assembly Microsoft.mshtml): the interfaces and members
// that this program calls, with the names and shapes of Microsoft's interop assembly. The classes in
// Model.cs implement them over an HTML file.
using System.Collections;

namespace mshtml
{
	/// <summary>
	/// Only display and backgroundColor are declared here, while the interop's IHTMLStyle has a
	/// property for each style property it supports.
	/// </summary>
	public interface IHTMLStyle
	{
		string display { get; set; }
		object backgroundColor { get; set; }
	}

	public interface IHTMLFramesCollection2
	{
		object item(ref object pvarIndex);
		int length { get; }
	}

	public interface FramesCollection : IHTMLFramesCollection2
	{
	}

	/// <summary>
	/// Only length and enumeration are declared here, while the interop's IHTMLElementCollection
	/// also has item and tags.
	/// </summary>
	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; }
	}

	public interface IHTMLDOMChildrenCollection : IEnumerable
	{
		int length { get; }
		object item(int index);
	}

	public interface IHTMLDOMAttribute
	{
		object nodeValue { get; set; }
	}

	public interface IHTMLDOMNode
	{
		IHTMLDOMNode parentNode { get; }
		object childNodes { get; }
		IHTMLDOMNode firstChild { get; }
		IHTMLDOMNode previousSibling { get; }
		IHTMLDOMNode nextSibling { get; }
		IHTMLDOMNode replaceNode(IHTMLDOMNode replacement);
	}

	public interface IHTMLDOMNode2
	{
		object ownerDocument { get; }
	}

	public interface IHTMLElement
	{
		void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1);
		object getAttribute(string strAttributeName, int lFlags = 0);
		string id { get; set; }
		string tagName { get; }
		IHTMLElement parentElement { get; }
		IHTMLStyle style { get; }
		void click();
		object document { get; }
		object children { get; }
	}

	public interface IHTMLElement2
	{
		IHTMLElementCollection getElementsByTagName(string v);
	}

	public interface IHTMLElement4
	{
		IHTMLDOMAttribute getAttributeNode(string bstrName);
	}

	public interface IHTMLFrameBase
	{
		string name { get; set; }
	}

	public interface IHTMLDocument2
	{
		string url { get; set; }
		IHTMLElement body { get; }
		IHTMLWindow2 parentWindow { get; }
		FramesCollection frames { get; }
		IHTMLElementCollection all { get; }
	}

	public interface IHTMLDocument3
	{
		IHTMLElement documentElement { get; }
		IHTMLElement getElementById(string v);
		IHTMLElementCollection getElementsByTagName(string v);
	}

	public interface DispHTMLDocument
	{
		string url { get; set; }
		IHTMLElement body { get; }
		IHTMLWindow2 parentWindow { get; }
		FramesCollection frames { get; }
		IHTMLElementCollection all { get; }
		IHTMLElement getElementById(string v);
		IHTMLElementCollection getElementsByTagName(string v);
	}

	public interface HTMLDocument : DispHTMLDocument
	{
	}

	public interface IHTMLWindow2 : IHTMLFramesCollection2
	{
		IHTMLDocument2 document { get; }
		FramesCollection frames { get; }
		object execScript(string code, string language = "JScript");
		void navigate(string url);
	}

	public interface IHTMLWindow4
	{
		IHTMLFrameBase frameElement { get; }
	}

	/// <summary>
	/// The members every element coclass interface flattens in: element and node.
	/// </summary>
	public interface DispHTMLElement : IHTMLElement, IHTMLElement2, IHTMLDOMNode
	{
	}

	public interface HTMLAnchorElement : DispHTMLElement
	{
		string href { get; set; }
	}

	public interface HTMLDivElement : DispHTMLElement
	{
	}

	public interface HTMLSpanElement : DispHTMLElement
	{
	}

	public interface HTMLFontElement : DispHTMLElement
	{
	}

	public interface HTMLImg : DispHTMLElement
	{
	}

	public interface HTMLInputElement : DispHTMLElement
	{
		string type { get; set; }
		string name { get; set; }
		string value { get; set; }
		bool @checked { get; set; }
	}

	public interface HTMLSelectElement : DispHTMLElement
	{
		string name { get; set; }
		int selectedIndex { get; set; }
	}
}
