/*
 * Serializes an XmlDocument to an indented string by saving it through an XmlWriter over a
 * StringBuilder.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace RenriVel.Utils
{
	public static class XmlUtils
	{
		public static string FormatXML(XmlDocument settingsXml)
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				settingsXml.Save(writer);
			}
			return sb.ToString();
		}
	}
}
