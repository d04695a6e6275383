/*
 * Wraps one MSHTML document and searches it, together with the frame windows reachable from it,
 * for elements and frame windows. Each search first scans the wrapped document. It then walks its
 * parent window's frames by index, wraps each frame's document in a new wrapper and repeats the
 * same search there, so nested frames are reached by recursion. A frame whose document read throws
 * UnauthorizedAccessException, or whose document is not an HTMLDocument, is skipped rather than
 * failing the search. GetAttributeValue supplies the attribute reads used by the attribute
 * searches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;

using mshtml;

namespace TELTATRO.MshtmlKit
{
	public class HtmlDocumentWrapper
	{
		//----------------------------------------------------------------------
		HTMLDocument mDocument;
		/// <summary>
		/// Later searches read whichever document was set last, because nothing else is cached from
		/// it.
		/// </summary>
		public HTMLDocument Document { get { return mDocument; } set { mDocument = value; } }


		//----------------------------------------------------------------------
		public HtmlDocumentWrapper(HTMLDocument document)
		{
			this.mDocument = document;
		}


		//----------------------------------------------------------------------
		//Document Object Model
		public delegate void MapFunc(IHTMLDOMNode currentNode);
		/// <summary>
		/// Calls preFunc on a node, recurses into its children and then calls postFunc, so preFunc
		/// sees parents before children and postFunc sees children before parents. Direction 1
		/// visits children from first to last and -1 from last to first. The loop's range check
		/// ends the loop once the index leaves 0..length-1; with three children and direction -1,
		/// the indices visited are 2, 1, 0.
		/// </summary>
		static void DepthFirstMap(IHTMLDOMNode node, MapFunc preFunc, MapFunc postFunc, int direction)
		{
			preFunc(node);
			IHTMLDOMChildrenCollection col = (IHTMLDOMChildrenCollection)node.childNodes;
			for (int i = direction>0?0:col.length-1; i < col.length && i>=0; i += direction)
			{
				IHTMLDOMNode ch = (IHTMLDOMNode)col.item(i);
				DepthFirstMap(ch, preFunc, postFunc, direction);
			}
			postFunc(node);
		}

		/// <summary>
		/// Walks the whole document, from its root element, as DepthFirstMap does.
		/// </summary>
		public void MapDOMNodes(MapFunc preFunc, MapFunc postFunc, int direction)
		{
			DepthFirstMap((IHTMLDOMNode)((IHTMLDocument3)mDocument).documentElement, preFunc, postFunc, direction);
		}

		//--------------------------------------------------------------------------------------
		public IEnumerable<IHTMLElement> FindAllElementsByAttributeValue(string attName, Regex attValue)
		{
			IHTMLWindow2 parentWindow = mDocument.parentWindow;

			foreach (IHTMLElement elm in mDocument.all)
			{
				string attributeValue = GetAttributeValue(elm, attName);
				if (attributeValue != null && attValue.IsMatch(attributeValue))
					yield return elm;
			}

			for (int i = 0; i < parentWindow.frames.length; ++i)
			{
				// frames.item takes its index as a ref object, and here that object boxes an
				// IntPtr holding the frame position.
				object frameIndex = new IntPtr(i);
				IHTMLWindow2 frame = (IHTMLWindow2)parentWindow.frames.item(ref frameIndex);
				HTMLDocument document;
				try
				{
					// When reading a frame's document is denied, that frame and any frames nested
					// inside it are left out of the results.
					document = frame.document as HTMLDocument;
				}
				catch (UnauthorizedAccessException)
				{
					continue;
				}
				if (document == null)
					continue;
				foreach (IHTMLElement elm in new HtmlDocumentWrapper(document).FindAllElementsByAttributeValue(attName, attValue))
					yield return elm;
			}
		}
		/// <summary>
		/// Each tag name runs its own getElementsByTagName query, so repeating a name in tagNames
		/// yields the same elements again. Frames are searched only after every name has been tried
		/// in the main document.
		/// </summary>
		public IEnumerable<IHTMLElement> FindAllElementsByTagName(params string[] tagNames)
		{
			IHTMLWindow2 parentWindow = mDocument.parentWindow;

			foreach (string tagName in tagNames)
			{
				IHTMLElementCollection collection = mDocument.getElementsByTagName(tagName);
				foreach (IHTMLElement elem in collection)
					yield return elem;
			}

			for (int i = 0; i < parentWindow.frames.length; ++i)
			{
				object frameIndex = new IntPtr(i);
				IHTMLWindow2 frame = (IHTMLWindow2)parentWindow.frames.item(ref frameIndex);
				HTMLDocument document;
				try
				{
					document = frame.document as HTMLDocument;
				}
				catch (UnauthorizedAccessException)
				{
					continue;
				}
				if (document == null)
					continue;
				foreach (IHTMLElement elm in new HtmlDocumentWrapper(document).FindAllElementsByTagName(tagNames))
					yield return elm;
			}
		}


		//----------------------------------------------------------------------
		public IHTMLElement FindElementByAttributeValue(string attName, Regex attValue)
		{
			IHTMLWindow2 parentWindow = mDocument.parentWindow;

			foreach (IHTMLElement elm in mDocument.all)
			{
				string attributeValue = GetAttributeValue(elm, attName);
				if (attributeValue != null && attValue.IsMatch(attributeValue))
					return elm;
			}

			for (int i = 0; i < parentWindow.frames.length; ++i)
			{
				object frameIndex = new IntPtr(i);
				IHTMLWindow2 frame = (IHTMLWindow2)parentWindow.frames.item(ref frameIndex);
				HTMLDocument document;
				try
				{
					document = frame.document as HTMLDocument;
				}
				catch (UnauthorizedAccessException)
				{
					continue;
				}
				if (document == null)
					continue;
				IHTMLElement elem = new HtmlDocumentWrapper(document).FindElementByAttributeValue(attName, attValue);
				if (elem != null)
					return elem;
			}

			return null;
		}


		//----------------------------------------------------------------------
		public IHTMLWindow2 FindFrameById(string id)
		{
			IHTMLWindow2 parentWindow = mDocument.parentWindow;
			IHTMLWindow4 parentWindow4 = (IHTMLWindow4)parentWindow;
			// The wrapped document's own window matches when it is hosted in a frame element with
			// this id, so a search started inside the target frame returns that frame's own
			// window.
			if (parentWindow4.frameElement != null && ((IHTMLElement)parentWindow4.frameElement).id == id)
				return parentWindow;

			for (int i = 0; i < parentWindow.frames.length; ++i)
			{
				object frameIndex = new IntPtr(i);
				IHTMLWindow2 frame = (IHTMLWindow2)parentWindow.frames.item(ref frameIndex);
				IHTMLWindow2 window;
				// The nested search runs inside the try, so an UnauthorizedAccessException raised
				// at any deeper level also just skips this frame.
				try
				{
					// As in the element searches, a frame without an HTML document is skipped.
					HTMLDocument document = frame.document as HTMLDocument;
					if (document == null)
						continue;
					window = new HtmlDocumentWrapper(document).FindFrameById(id);
				}
				catch (UnauthorizedAccessException)
				{
					continue;
				}
				if (window != null)
					return window;
			}

			return null;
		}


		//----------------------------------------------------------------------
		public IHTMLWindow2 FindFrameByName(string name)
		{
			IHTMLWindow4 parentWindow4 = (IHTMLWindow4)mDocument.parentWindow;
			// Compares the hosting frame element's name rather than the element id, and otherwise
			// follows the same recursion as FindFrameById.
			if (parentWindow4.frameElement != null && parentWindow4.frameElement.name == name)
				return mDocument.parentWindow;

			for (int i = 0; i < mDocument.parentWindow.frames.length; ++i)
			{
				object frameIndex = new IntPtr(i);
				IHTMLWindow2 frame = (IHTMLWindow2)mDocument.parentWindow.frames.item(ref frameIndex);
				IHTMLWindow2 window;
				try
				{
					HTMLDocument document = frame.document as HTMLDocument;
					if (document == null)
						continue;
					window = new HtmlDocumentWrapper(document).FindFrameByName(name);
				}
				catch (UnauthorizedAccessException)
				{
					continue;
				}
				if (window != null)
					return window;
			}

			return null;
		}


		//----------------------------------------------------------------------
		public static string GetAttributeValue(object element, string attName)
		{
			// Returns null when the element is not an IHTMLElement4, has no such attribute node,
			// or the node value is not a string. Callers can therefore treat null as meaning there
			// is no usable value.
			if (!(element is IHTMLElement4))
				return null;
			IHTMLDOMAttribute attNode = ((IHTMLElement4)element).getAttributeNode(attName);

			if (attNode == null)
				return null;

			return attNode.nodeValue as string;
		}


		//----------------------------------------------------------------------
		public static bool IsTag(object element, string tagName)
		{
			if (!(element is IHTMLElement))
				return false;
			// Ignores case under the current culture, so "div" matches a tagName of "DIV". A null
			// tagName argument or a null element tag gives false.
			return (tagName != null) && (((IHTMLElement)element).tagName != null) && ((IHTMLElement)element).tagName.Equals(tagName, StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
