/*
 * Writes a sync-collection REPORT body that asks for changes since a sync token, at sync level 1,
 * returning the requested properties for each changed member.
 */
using System;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class SyncCollectionCommand : ReportCommand
    {
        public SyncCollectionCommand(Uri path, string syncToken, params PropertyDefinition[] requestedProperties) : base(path, "1")
        {
            requestWriter.WriteStartElement("D", "sync-collection", "DAV:");
                // A null token is sent as an empty sync-token element, which under WebDAV sync
                // means a full initial listing rather than changes.
                requestWriter.WriteElementString("D", "sync-token", "DAV:", syncToken ?? string.Empty);
                requestWriter.WriteElementString("D", "sync-level", "DAV:", "1");
                requestWriter.WriteStartElement("D", "prop", "DAV:");
                    foreach (var property in requestedProperties)
                    {
                        requestWriter.WriteElementString(null, property.LocalName, property.NamespaceUri, "");
                    }
                requestWriter.WriteEndElement();
            requestWriter.WriteEndElement();
        }
    }
}
