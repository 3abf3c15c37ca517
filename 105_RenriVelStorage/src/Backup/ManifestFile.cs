/*
 * Holds the metadata stored as Manifest.xml in a backup archive. One constructor parses it from an
 * XML document, the other describes the current run, and WriteToXml serializes it. Reading and
 * writing share the element names under BackupInfo and one date format, so a written manifest can
 * be read back.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace RenriVel.Storage.Backup
{
    public class ManifestFile
	{
        /// <summary>
        /// The format has minute precision only, so seconds are lost in a round trip.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm";

        public DateTime Date { get; }
        public string AppName { get; }
        public string AppVersion { get; }
        public string Tool { get; }
        public string ToolVersion { get; }
        public string DbVersion { get; }

        public ManifestFile(XmlDocument xmlDoc)
		{
			if (xmlDoc == null)
                throw new ArgumentNullException(nameof(xmlDoc));

            // If the Date element is missing, ParseExact fails on the empty string, while the
            // other fields fall back to empty strings.
            Date = DateTime.ParseExact(xmlDoc.SelectSingleNode("//BackupInfo/Date")?.InnerText ?? "", DateFormat, CultureInfo.CurrentCulture);
            AppName = xmlDoc.SelectSingleNode("//BackupInfo/AppName")?.InnerText ?? "";
            AppVersion = xmlDoc.SelectSingleNode("//BackupInfo/AppVersion")?.InnerText ?? "";
            Tool = xmlDoc.SelectSingleNode("//BackupInfo/Tool")?.InnerText ?? "";
            ToolVersion = xmlDoc.SelectSingleNode("//BackupInfo/ToolVersion")?.InnerText ?? "";
            DbVersion = xmlDoc.SelectSingleNode("//BackupInfo/DbVersion")?.InnerText ?? "";
        }

        public ManifestFile(string productName, string appVersion, string toolVersion)
		{
            Date = DateTime.Now;
            AppName = productName;
            AppVersion = appVersion;
            ToolVersion = toolVersion;
            DbVersion = "777";

            // Tool is the executable's file name when the process path is known, and the process
            // name otherwise.
            if (Environment.ProcessPath is string processPath)
                Tool = Path.GetFileName(processPath);
            else
                Tool = Process.GetCurrentProcess().ProcessName;
        }

        public void WriteToXml(Stream stream)
		{
			var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8)
			{
				Formatting = Formatting.Indented,
				IndentChar = '\t',
				Indentation = 1
			};

			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("BackupInfo");
			// Written with the current culture and the same format that the reading constructor
			// parses with.
			xmlWriter.WriteElementString("Date", Date.ToString(DateFormat));
			xmlWriter.WriteElementString("AppName", AppName);
			xmlWriter.WriteElementString("AppVersion", AppVersion);
			xmlWriter.WriteElementString("Tool", Tool);
			xmlWriter.WriteElementString("ToolVersion", ToolVersion);
            xmlWriter.WriteElementString("DbVersion", DbVersion);
			xmlWriter.WriteEndElement();
			xmlWriter.Flush();
			xmlWriter.Close();
		}
	}
}
