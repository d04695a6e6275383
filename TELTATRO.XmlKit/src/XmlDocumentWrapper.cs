using System.IO;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit
{
	public static class XmlDocumentWrapper
	{
		/// <summary>
		/// Loads the XML text into the document, with the source as its base URI and in the error
		/// text. Throws XmlException on bad XML.
		/// </summary>
		public static void Load(XmlDocument doc, IUrl source, string xml)
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings(), source.ToString()))
			{
				doc.Load(reader);
			}
		}
	}
}
