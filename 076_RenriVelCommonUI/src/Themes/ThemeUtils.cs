/*
 * Reads a theme XML file only as far as its metadata: the root element's name and author
 * attributes and, optionally, an embedded base64 screenshot. Both readers start from empty strings
 * and a null image, and if any exception stops the reading they return whatever was read up to
 * that point. Each one closes the reader in a finally block, including when XmlReader.Create
 * itself fails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
namespace RenriVel.Common.UI.Themes
{
    public static class ThemeUtils
    {
        /// <summary>
        /// Reads until the first screenshot element at any depth under the root, so a file without
        /// one is read to the end.
        /// </summary>
        public static void ReadAuthorNameAndImage(string file, out string name, out string author, out Image image)
        {
            name = string.Empty;
            author = string.Empty;
            image = null;
            XmlReader xmlReader = null;
            try
            {
                xmlReader = XmlReader.Create(file);
                while (xmlReader.Read())
                {
                    if (!xmlReader.IsStartElement())
                        continue;

                    // Depth 0 is the root element, where name and author are read; a missing
                    // attribute gives an empty string.
                    if (xmlReader.Depth == 0)
                    {
                        name = xmlReader.GetAttribute("name") ?? string.Empty;
                        author = xmlReader.GetAttribute("author") ?? string.Empty;
                    }
                    else if (xmlReader.Name.Equals("screenshot",
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A screenshot whose content can't be decoded gives a null image without
                        // throwing, and reading stops either way.
                        image = getImageFromBase64(xmlReader.ReadElementContentAsString());
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // skip
            }
            finally
            {
                // The reader is null here only when XmlReader.Create threw, for example on a
                // missing file.
                xmlReader?.Close();
            }
        }

        /// <summary>
        /// Stops right after the root element's attributes, so the rest of the file is never
        /// parsed.
        /// </summary>
        public static void ReadAuthorName(string file, out string name, out string author)
        {
            name = string.Empty;
            author = string.Empty;
            XmlReader xmlReader = null;
            try
            {
                xmlReader = XmlReader.Create(file);
                while (xmlReader.Read())
                {
                    if (xmlReader.IsStartElement() && xmlReader.Depth == 0)
                    {
                        name = xmlReader.GetAttribute("name") ?? string.Empty;
                        author = xmlReader.GetAttribute("author") ?? string.Empty;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // skip
            }
            finally
            {
                xmlReader?.Close();
            }
        }

        /// <summary>
        /// Empty content, bad base64 or bytes that can't be read as an image all give null.
        /// </summary>
        private static Image getImageFromBase64(string content)
        {
            if (string.IsNullOrEmpty(content))
                return null;

            try
            {
                using (var memStream = new MemoryStream(Convert.FromBase64String(content), false))
                    return Image.FromStream(memStream, true);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
