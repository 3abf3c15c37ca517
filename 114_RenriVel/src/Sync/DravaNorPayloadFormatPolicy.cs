/*
 * Decides which payload format version the sync client reads and writes for each entity type.
 * Settings and snippets share one versioned format, with a minimum of 0 and a current value taken
 * from the settings transformation. Entity types ordered before Settings use one standalone
 * version, and any other value throws. Updates get their version from GetWritableVersion and
 * creates from GetCreateVersion, both bounded by IsSupported, while ReadDeclaredVersion parses the
 * version an XML payload declares.
 */
using System;
using System.Globalization;
using System.Xml;

using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

internal static class EmSyncPayloadFormatPolicy
{
    public const int StandaloneCurrentVersion = 1;

    public static int GetCurrentVersion(EntityType entityType)
    {
        return entityType switch
        {
            EntityType.Settings or EntityType.Snippet => Settings.Transformation.CurrentFormatVersion,
            >= default(EntityType) and < EntityType.Settings => StandaloneCurrentVersion,
            _ => throw new ArgumentOutOfRangeException(nameof(entityType))
        };
    }

    public static int GetMinimumVersion(EntityType entityType)
    {
        return entityType switch
        {
            EntityType.Settings or EntityType.Snippet => 0,
            >= default(EntityType) and < EntityType.Settings => StandaloneCurrentVersion,
            _ => throw new ArgumentOutOfRangeException(nameof(entityType))
        };
    }

    public static int GetWritableVersion(EntityType entityType, int? persistedVersion, bool isNew)
    {
        // For an update, a null persisted version throws instead of falling back to current, so
        // callers must discover the stored format first.
        int version = isNew
            ? GetCurrentVersion(entityType)
            : persistedVersion ?? throw new NotSupportedException(
                $"The {entityType} payload format is unknown and must be discovered before updating the entity.");

        if (!IsSupported(entityType, version))
        {
            throw new NotSupportedException(
                $"The {entityType} payload format {version} cannot be written by this client.");
        }

        return version;
    }

    public static int GetCreateVersion(
        EntityType entityType,
        int? persistedVersion,
        bool isKnownToServer)
    {
        // A server-known entity keeps its persisted version when supported, for example Settings
        // stored at 0; otherwise, or for a new entity, the current version is used.
        return isKnownToServer
            && persistedVersion is int version
            && IsSupported(entityType, version)
                ? version
                : GetCurrentVersion(entityType);
    }

    public static int ReadDeclaredVersion(
        EntityType entityType,
        XmlDocument document,
        out bool explicitlyDeclared)
    {
        ArgumentNullException.ThrowIfNull(document);

        string? versionText;
        if (entityType is EntityType.Settings or EntityType.Snippet)
        {
            var root = document.SelectSingleNode("/settings");
            versionText = root?.SelectSingleNode("format-version")?.InnerText;
            explicitlyDeclared = !string.IsNullOrWhiteSpace(versionText);
            if (!explicitlyDeclared)
            {
                return 0;
            }
        }
        else
        {
            versionText = document.DocumentElement?.GetAttribute("format-version");
            explicitlyDeclared = !string.IsNullOrWhiteSpace(versionText);
            if (!explicitlyDeclared)
            {
                return StandaloneCurrentVersion;
            }
        }

        // NumberStyles.None rejects signs and whitespace, so "-1" or " 2" fail, and a parsed value
        // below the minimum throws too; values above current pass here.
        if (!int.TryParse(
                versionText,
                NumberStyles.None,
                CultureInfo.InvariantCulture,
                out var version)
            || version < GetMinimumVersion(entityType))
        {
            throw new InvalidOperationException(
                $"The {entityType} payload contains an invalid format version.");
        }

        return version;
    }

    public static bool IsSupported(EntityType entityType, int version)
    {
        // Both bounds are inclusive, and for standalone types they are equal, so only
        // StandaloneCurrentVersion is accepted.
        return version >= GetMinimumVersion(entityType) && version <= GetCurrentVersion(entityType);
    }
}
