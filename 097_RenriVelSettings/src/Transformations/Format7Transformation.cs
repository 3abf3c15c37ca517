using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format7Transformation : AbstractFormatTransformation
	{
		internal Format7Transformation()
			: base(7, new Version("8.1.0.0"))
		{
		}

		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			// update format version node
			ChangeVersion(destinationDocument, FormatVersion);

			// settings/general-settings/FolderListsRowHeight 
			XmlNode folderListsRowHeight = destinationDocument.SelectSingleNode("//settings/general-settings/FolderListsRowHeight");
			// Raises the row height to at least 18; for example, 12 becomes 18 while 25 stays.
			// Missing or non-numeric values are left alone.
			if (folderListsRowHeight is not null && int.TryParse(folderListsRowHeight.InnerText, out int currentValue))
			{
				if (currentValue < 18)
				{
					folderListsRowHeight.InnerText = "18";
				}
			}

			return destinationDocument;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			// update format version node
			ChangeVersion(destinationDocument, FormatVersion - 1);

			// settings/general-settings/FolderListsRowHeight 
			XmlNode folderListsRowHeight = destinationDocument.SelectSingleNode("//settings/general-settings/FolderListsRowHeight");
			if (folderListsRowHeight is not null && int.TryParse(folderListsRowHeight.InnerText, out int currentValue))
			{
				// Caps the height at 40 for the older format; for example, 55 becomes 40. The
				// upgrade's minimum of 18 is not undone.
				if (currentValue > 40)
				{
					folderListsRowHeight.InnerText = "40";
				}
			}

			// Each template loses its attachments child, which a later upgrade does not restore.
			var templateNodes = destinationDocument.SelectNodes("//settings/templates/template");
			foreach (XmlNode node in templateNodes)
			{
				RemoveNodeIfExists(node, "attachments");
			}

			return destinationDocument;
		}
	}
}
