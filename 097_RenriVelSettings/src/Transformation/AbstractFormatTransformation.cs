/*
 * Base for one step in a chain of settings-document format changes: each subclass pairs a format
 * number with a product version and converts an XmlDocument up into that format or back down to
 * the previous one.
 */
namespace RenriVel.Settings.Transformation
{
    using System;
    using System.Xml;

    internal abstract class AbstractFormatTransformation
    {
        /// <summary>
        /// Namespace of the Protocol elements inside account entries, which the format 1 and format
        /// 3 steps query.
        /// </summary>
        protected const string protocolElementNamespaceUri = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

        /// <summary>
        /// Namespace that the format 3 step moves each protocol's Enabled element into.
        /// </summary>
        protected const string accountElementNamespaceUri = "http://licensing.zaltavik.com/XSD/accounts";

        internal int FormatVersion { get; }

        internal Version ZaltaVikVersion { get; }

        protected AbstractFormatTransformation(int formatVersion, Version zaltaVikVersion)
        {
            this.FormatVersion = formatVersion;
            this.ZaltaVikVersion = zaltaVikVersion;
        }

        internal abstract XmlDocument UpgradeToVersion(XmlDocument document);

        internal abstract XmlDocument DowngradeFromVersion(XmlDocument document);
    }
}
