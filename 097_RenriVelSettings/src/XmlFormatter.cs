/*
 * Serializes a document to indented text whose declared encoding matches the document's own XML
 * declaration, falling back to UTF-8.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace RenriVel.Settings
{
    public static class XmlFormatter
    {
        public static string FormatXML(XmlDocument settingsXml)
        {
            Encoding encoding;
            try
            {
                // With no declaration the name is null and GetEncoding throws
                // ArgumentNullException, which the ArgumentException catch also handles; unknown
                // encoding names end up there too.
                encoding = Encoding.GetEncoding(settingsXml.ChildNodes?.OfType<XmlDeclaration>()?.FirstOrDefault()?.Encoding) ?? Encoding.UTF8;
            }
            catch (System.ArgumentException)
            {
                encoding = Encoding.UTF8;
            }

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() { Indent = true, Encoding = encoding };
            StringWriterWithEncoding stringWriter = new StringWriterWithEncoding(encoding);

            using (XmlWriter xmlTextWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                settingsXml.Save(xmlTextWriter);
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// XmlWriter takes the encoding it writes into the declaration from the TextWriter; a plain
        /// StringWriter reports UTF-16, so this override makes the output declare the chosen
        /// encoding.
        /// </summary>
        private sealed class StringWriterWithEncoding : StringWriter
        {
            private readonly Encoding encoding;

            public StringWriterWithEncoding(Encoding encoding)
            {
                this.encoding = encoding;
            }

            public override Encoding Encoding
            {
                get { return encoding; }
            }
        }
    }
}
