using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format5Transformation : AbstractFormatTransformation
	{
		internal Format5Transformation()
			: base(5, new Version("7.2.34880.0"))
		{
		}

		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = FormatVersion.ToString();

			return destinationDocument;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			// This is the only content change in either direction; everything else passes through
			// as cloned.
			RemoveNodeIfExists(destinationDocument, "/settings/internet-calendars");

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = (FormatVersion - 1).ToString();

			return destinationDocument;
		}
	}
}
