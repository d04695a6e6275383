using System;
using System.Globalization;
using System.Xml;

namespace TELTATRO.XmlKit
{
	/// <summary>
	/// Attribute and child helpers for XmlNode; each can be called as an extension method or in
	/// the static form. Getters return the default when the attribute is missing or unreadable.
	/// </summary>
	public static class XmlNodeWrapper
	{
		public static string GetAttributeString(this XmlNode node, string name, string def)
		{
			XmlAttribute a = node.Attributes[name];
			return a == null ? def : a.Value;
		}

		public static int GetAttributeInt(this XmlNode node, string name, int def)
		{
			int i;
			string s = GetAttributeString(node, name, null);
			return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : def;
		}

		/// <summary>
		/// Reads the round-trip form SetAttribute writes, and other forms of the invariant culture.
		/// </summary>
		public static DateTime GetAttributeDateTime(this XmlNode node, string name, DateTime def)
		{
			DateTime d;
			string s = GetAttributeString(node, name, null);
			return s != null && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? d : def;
		}

		public static void SetAttribute(this XmlNode node, string name, int value)
		{
			SetAttributeString(node, name, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetAttribute(this XmlNode node, string name, DateTime value)
		{
			SetAttributeString(node, name, value.ToString("o", CultureInfo.InvariantCulture));
		}

		public static void SetAttributeString(this XmlNode node, string name, string value)
		{
			XmlAttribute a = node.Attributes[name];
			if (a == null)
			{
				a = node.OwnerDocument.CreateAttribute(name);
				node.Attributes.Append(a);
			}
			a.Value = value;
		}

		/// <summary>
		/// The first child element of that name, created when there is none.
		/// </summary>
		public static XmlNode AcquireChild(this XmlNode parent, string name)
		{
			return parent[name] ?? AddChild(parent, name);
		}

		/// <summary>
		/// Appends a new child element and returns it.
		/// </summary>
		public static XmlNode AddChild(this XmlNode parent, string name)
		{
			return parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		/// <summary>
		/// The first child element of that name whose attribute has that value, or null.
		/// </summary>
		public static XmlNode LookupChildWithAttribute(this XmlNode parent, string childName, string attrName, string attrValue)
		{
			foreach (XmlNode child in parent.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == childName && GetAttributeString(child, attrName, null) == attrValue)
					return child;
			}
			return null;
		}

		/// <summary>
		/// Replaces the children with the given XML and keeps the attributes; "" removes them.
		/// </summary>
		public static void SetChildren(this XmlNode node, string innerXml)
		{
			node.InnerXml = innerXml;
		}
	}
}
