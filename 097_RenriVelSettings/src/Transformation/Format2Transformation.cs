/*
 * Switches general-setting edit permission between an explicit form and an implied one: in format
 * 1 every setting carries allow-edit, while in format 2 a missing attribute means editable. Each
 * method works on a deep clone, so the input stays untouched, and each expects
 * /settings/format-version to exist.
 */
namespace RenriVel.Settings.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    internal class Format2Transformation : AbstractFormatTransformation
    {
        private IEnumerable<string> alwaysEditableSettings;
        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var newDocument = (XmlDocument)inputDocument.CloneNode(true);
            foreach (XmlElement generalSettingElement in newDocument.SelectNodes("/settings/general-settings/*"))
            {
                // The match is exact, so allow-edit="false" or "True" is kept. For example, <a
                // allow-edit="true"> becomes <a>, and downgrading turns it back.
                if (this.alwaysEditableSettings.Contains(generalSettingElement.Name) || string.Equals(generalSettingElement.Attributes.GetNamedItem("allow-edit")?.Value, "true"))
                {
                    generalSettingElement.RemoveAttribute("allow-edit");
                }
            }
            newDocument.SelectSingleNode("/settings/format-version").InnerText = this.FormatVersion.ToString();
            return newDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var newDocument = (XmlDocument)inputDocument.CloneNode(true);
            foreach (XmlElement generalSettingElement in newDocument.SelectNodes("/settings/general-settings/*"))
            {
                // A missing attribute and an empty one both count as editable and receive "true".
                if (string.IsNullOrEmpty(generalSettingElement.GetAttribute("allow-edit")))
                {
                    generalSettingElement.SetAttribute("allow-edit", "true");
                }
            }
            newDocument.SelectSingleNode("/settings/format-version").InnerText = (this.FormatVersion - 1).ToString();
            return newDocument;
        }

        internal Format2Transformation(IEnumerable<string> alwaysEditableSettings) : base(2, new Version("7.0.25240.0"))
        {
            this.alwaysEditableSettings = alwaysEditableSettings;
        }
    }
}
