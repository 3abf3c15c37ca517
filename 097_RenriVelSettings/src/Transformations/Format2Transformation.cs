/*
 * Moves a settings document between format versions 1 and 2 by editing a deep clone, so the
 * caller's input document is left untouched. Upgrading drops two settings and strips allow-edit
 * from each general setting that is either listed as always editable or marked "true", so in
 * version 2 a missing attribute means editable. Downgrading restores that meaning by writing
 * allow-edit="true" wherever the attribute is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format2Transformation : AbstractFormatTransformation
	{
		/// <summary>
		/// Element names whose allow-edit attribute is removed on upgrade whatever its value; for
		/// example, a listed name carrying allow-edit="false" loses the restriction.
		/// </summary>
		private IEnumerable<string> alwaysEditableSettings;

		internal Format2Transformation(IEnumerable<string> alwaysEditableSettings)
			: base(2, new Version("7.0.26687.0"))
		{
			this.alwaysEditableSettings = alwaysEditableSettings;
		}
		
		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/EmailSortOrder");
			RemoveNodeIfExists(destinationDocument, "/settings/restrictions/TranslationServiceRestriction");

			foreach (XmlElement node in destinationDocument.SelectNodes("/settings/general-settings/*"))
			{
				if (alwaysEditableSettings.Contains(node.Name) ||
					string.Equals(node.GetAttribute("allow-edit"), "true"))
				{
					node.RemoveAttribute("allow-edit");
				}
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = FormatVersion.ToString();

			return destinationDocument;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			foreach (XmlElement node in destinationDocument.SelectNodes("/settings/general-settings/*"))
			{
				if (string.IsNullOrEmpty(node.GetAttribute("allow-edit")))
				{
					node.SetAttribute("allow-edit", "true");
				}
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = (FormatVersion - 1).ToString();

			return destinationDocument;
		}
	}
}
