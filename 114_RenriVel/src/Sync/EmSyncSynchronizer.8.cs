/*
 * Incoming decrypted sync items are checked here before they are applied, and outgoing create,
 * update and delete operations are built for snippets, mail accounts, settings and templates.
 * TryValidatePayload runs its checks in a fixed order and stops at the first failure. Structural
 * problems are reported through an invalid-item record, while a declared payload format that is
 * not supported is quarantined instead through HandleUnsupportedEntityItems. The quarantine list
 * lives on SyncAccountConfiguration and is rewritten through UpdateUnsupportedEntityItems, both
 * when entries are added and when a later valid item clears them. Each Prepare method picks a
 * payload format version through EmSyncPayloadFormatPolicy and serializes the entity to XML with
 * the settings exporter; the create variants also store that version back on the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Authentication;
using RenriVel.HtmlConversion;
using RenriVel.Settings;
using RenriVel.Protocols.DravaNor;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Snippet.Data;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using BC = Org.BouncyCastle;

namespace RenriVel.Sync
{
    public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
    {
        /// <summary>
        /// On a false result exactly one of invalidItem or unsupportedItem is set. On a true result
        /// both stay null, and document holds the parsed XML, except for deletions, where it stays
        /// null. When clearUnsupportedOnSuccess is false, a success leaves any existing quarantine
        /// entry for this item in place.
        /// </summary>
        private bool TryValidatePayload(
            DravaNorDecryptedChangedItem item,
            EntityType entityType,
            out XmlDocument? document,
            out EmSyncInvalidEntityItem? invalidItem,
            out EmSyncUnsupportedEntityItem? unsupportedItem,
            bool clearUnsupportedOnSuccess = true)
        {
            // The outputs are reset first so that every early return leaves the outputs it did not
            // set as null.
            document = null;
            invalidItem = null;
            unsupportedItem = null;

            // Every later step reads item.Id.Value or item.Version.Value, so a missing ID or
            // version is rejected here as a structural error before anything else runs. The logged
            // scope is "item" for non-settings entities with an ID and "section" otherwise.
            if (item.Id == null || item.Version == null)
            {
                logger.LogWarning(
                    "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason={Reason}",
                    entityType,
                    item.Id,
                    item.Version,
                    entityType != EntityType.Settings && item.Id != null ? "item" : "section",
                    item.Id == null ? "missing entity ID" : "missing server version");

                // The invalid record can carry a null Id or Version, because one of them is known
                // to be missing at this point.
                invalidItem = new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure);
                return false;
            }

            // Deletions have no payload to parse, so they pass without any XML checks. They clear
            // a quarantine entry for the same entity ID just as a valid payload does.
            if (item.IsDeleted == true)
            {
                if (clearUnsupportedOnSuccess)
                {
                    RemoveUnsupportedEntityItem(entityType, item.Id.Value);
                }

                return true;
            }

            // A null decrypted value is parsed as an empty string. The null and missing-root cases
            // both lead to the MalformedXml reason.
            document = LoadXml(item.DecryptedValue ?? string.Empty);
            if (document?.DocumentElement == null)
            {
                logger.LogWarning(
                    "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason=malformed XML or missing document root",
                    entityType,
                    item.Id,
                    item.Version,
                    entityType != EntityType.Settings && item.Id != null ? "item" : "section");

                invalidItem = new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.MalformedXml);
                return false;
            }

            // ReadDeclaredVersion throws InvalidOperationException for a declaration it cannot
            // read. It reports through hasPayloadFormatDeclaration whether a declaration exists at
            // all.
            int payloadFormatVersion;
            bool hasPayloadFormatDeclaration;
            try
            {
                payloadFormatVersion = EmSyncPayloadFormatPolicy.ReadDeclaredVersion(
                    entityType,
                    document,
                    out hasPayloadFormatDeclaration);
            }
            catch (InvalidOperationException)
            {
                logger.LogWarning(
                    "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason=invalid payload format declaration",
                    entityType,
                    item.Id,
                    item.Version,
                    entityType != EntityType.Settings && item.Id != null ? "item" : "section");

                invalidItem = new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure);
                return false;
            }

            // The support check runs only when a version is declared, so a payload without a
            // declaration goes on to the structural checks. An unsupported format is quarantined
            // rather than reported as invalid, and this happens before the root check, so the root
            // of such a payload is never inspected.
            if (hasPayloadFormatDeclaration && !EmSyncPayloadFormatPolicy.IsSupported(entityType, payloadFormatVersion))
            {
                logger.LogWarning(
                    "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason=unsupported payload format FormatVersion={FormatVersion}",
                    entityType,
                    item.Id,
                    item.Version,
                    entityType != EntityType.Settings && item.Id != null ? "item" : "section",
                    payloadFormatVersion);

                // The last argument is the server version minus one, floored at zero. For example,
                // server version 5 gives 4, and server version 0 gives 0.
                unsupportedItem = new EmSyncUnsupportedEntityItem(
                    entityType,
                    item.Id.Value,
                    item.Version.Value,
                    payloadFormatVersion,
                    Math.Max(0, item.Version.Value - 1));
                return false;
            }

            // Mail accounts share the "settings" root with the settings section. Entity types not
            // listed throw ArgumentOutOfRangeException instead of producing a false result.
            var expectedRoot = entityType switch
            {
                EntityType.Settings or EntityType.MailAccount => "settings",
                EntityType.QuickText => "quicktext",
                EntityType.Signature => "signature",
                EntityType.Template => "template",
                _ => throw new ArgumentOutOfRangeException(nameof(entityType))
            };

            // Settings must also contain a general-settings element directly under the root. When
            // both conditions fail, the logged reason names the wrong root, because that is
            // checked first.
            if (document.DocumentElement.Name != expectedRoot ||
                (entityType == EntityType.Settings && document.SelectSingleNode("/settings/general-settings") == null))
            {
                logger.LogWarning(
                    "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason={Reason}",
                    entityType,
                    item.Id,
                    item.Version,
                    entityType != EntityType.Settings && item.Id != null ? "item" : "section",
                    document.DocumentElement.Name != expectedRoot ? "wrong document root" : "missing general-settings section");

                invalidItem = new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure);
                return false;
            }

            // XmlElement.GetAttribute returns an empty string when the uid attribute is absent.
            // Guid.TryParse then fails, so a missing uid and a malformed uid are treated the same
            // way.
            if (entityType is EntityType.Signature or EntityType.QuickText or EntityType.Template)
            {
                var hasValidUid = Guid.TryParse(document.DocumentElement.GetAttribute("uid"), out var payloadUid);

                if (!hasValidUid ||
                    !document.DocumentElement.HasAttribute("name") ||
                    !document.DocumentElement.HasAttribute("allow-edit"))
                {
                    logger.LogWarning(
                        "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason={Reason}",
                        entityType,
                        item.Id,
                        item.Version,
                        "item",
                        !hasValidUid ? "invalid payload UID" :
                            !document.DocumentElement.HasAttribute("name") ? "missing name attribute" :
                            "missing allow-edit attribute");

                    invalidItem = new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure);
                    return false;
                }

                // The payload's own uid must equal the ID the server stored the item under. A
                // mismatch gets a separate reason from the other structural failures.
                if (payloadUid != item.Id)
                {
                    logger.LogWarning(
                        "eM Sync: Quarantine validation failed. Entity={Entity} Id={Id} Version={Version} Scope={Scope} Reason=payload ID does not match server item ID",
                        entityType,
                        item.Id,
                        item.Version,
                        entityType != EntityType.Settings && item.Id != null ? "item" : "section");

                    invalidItem = new EmSyncInvalidEntityItem(
                        item.Id,
                        item.Version,
                        EmSyncInvalidEntityReason.PayloadIdMismatch);

                    return false;
                }
            }

            // This point is reached only after every check above has passed for a non-deleted
            // item.
            if (clearUnsupportedOnSuccess)
            {
                RemoveUnsupportedEntityItem(entityType, item.Id.Value);
            }

            return true;
        }

        /// <summary>
        /// A null document, as in a deletion, yields the current format version for the entity
        /// type. Otherwise the declared version is read, and the flag telling whether a declaration
        /// existed is ignored. Unlike in TryValidatePayload, an InvalidOperationException from
        /// ReadDeclaredVersion is not caught here.
        /// </summary>
        private static int GetPayloadFormatVersion(
            EntityType entityType,
            XmlDocument? document)
        {
            return document == null
                ? EmSyncPayloadFormatPolicy.GetCurrentVersion(entityType)
                : EmSyncPayloadFormatPolicy.ReadDeclaredVersion(
                    entityType,
                    document,
                    out _);
        }

        /// <summary>
        /// The incident's version is the smallest of each item's server version minus one, floored
        /// at zero, with a null version counted as 0. For example, versions 7, 3 and null give 6, 2
        /// and 0, so the result is 0. Min throws InvalidOperationException on an empty list, so
        /// items must not be empty.
        /// </summary>
        private static EmSyncInvalidEntityIncident CreateInvalidEntityIncident(
            EntityType entityType,
            IReadOnlyList<EmSyncInvalidEntityItem> items)
        {
            return new EmSyncInvalidEntityIncident(
                entityType,
                items.Min(item => Math.Max(0, item.ServerVersion.GetValueOrDefault() - 1)),
                items);
        }

        /// <summary>
        /// Without a sync account configuration nothing is stored and no events are raised. Each
        /// item gets its own list update, followed by one UnsupportedEntityQueued event.
        /// </summary>
        private void HandleUnsupportedEntityItems(IEnumerable<EmSyncUnsupportedEntityItem> items)
        {
            if (SyncAccountConfiguration == null)
            {
                return;
            }

            foreach (var item in items)
            {
                SyncAccountConfiguration.UpdateUnsupportedEntityItems(current =>
                {
                    // Any existing entry with the same entity type and ID is dropped before the
                    // new item is appended. Repeated quarantines of one entity therefore leave a
                    // single entry holding the newest data.
                    var updated = new List<EmSyncUnsupportedEntityItem>();
                    updated.AddRange(current.Where(existing =>
                        existing.EntityType != item.EntityType ||
                        existing.EntityId != item.EntityId));
                    updated.Add(item);
                    return updated;
                });

                UnsupportedEntityQueued?.Invoke(this, new EmSyncUnsupportedEntityItemEventArgs(item));
            }
        }

        private void RemoveUnsupportedEntityItem(EntityType entityType, Guid entityId)
        {
            // The callback returns null when no entry matches, and a filtered list otherwise. A
            // missing configuration makes the whole expression null, which the ?? operator turns
            // into false, so nothing is logged in that case.
            var removed = SyncAccountConfiguration?.UpdateUnsupportedEntityItems(current =>
            {
                if (!current.Any(item => item.EntityType == entityType && item.EntityId == entityId))
                {
                    return null;
                }

                return current.Where(item =>
                    item.EntityType != entityType ||
                    item.EntityId != entityId).ToList();
            }) ?? false;

            // Only a true result from the update call counts as a removal worth logging.
            if (removed)
            {
                logger.LogInformation(
                    "eM Sync: Unsupported payload quarantine cleared. Entity={Entity} Id={Id}",
                    entityType,
                    entityId);
            }
        }

        private void LogIncomingChangesSummary(EntityType entityType, List<ChangedItem> items)
        {
            if (items.Count == 0)
            {
                logger.LogDebug("eM Sync: Incoming changes: {Entity} none", entityType);
                return;
            }

            // Every item not explicitly flagged as deleted counts as updated, including items
            // whose IsDeleted is null. For example, 5 items with 2 deletions log updated=3 and
            // deleted=2.
            var deletedCount = items.Count(x => x.IsDeleted == true);
            var updatedCount = items.Count - deletedCount;

            logger.LogDebug(
                "eM Sync: Incoming changes: {Entity} total={TotalCount}, updated={UpdatedCount}, deleted={DeletedCount}",
                entityType,
                items.Count,
                updatedCount,
                deletedCount);
        }

        #region PrepareSyncOperationCreate / PrepareSyncOperationUpdate / PrepareSyncOperationDelete

        /// <summary>
        /// Prepares the create operation for the specified <see cref="Snippet"/>.
        /// </summary>
        /// <param name="snippet">The <see cref="Snippet"/> to prepare a sync create operation for.</param>
        /// <returns>A create <see cref="SyncOperation"/> for the specified <see cref="Snippet"/> representing the signature or quick text.</returns>
        public SyncOperation PrepareSyncOperationCreate(Snippet snippet)
        {
            // Every snippet type other than QuickText is treated as a signature when the format
            // version is chosen.
            var entityType = snippet.Type == SnippetType.QuickText
                ? EntityType.QuickText
                : EntityType.Signature;
            // The third argument tells GetCreateVersion whether the server already holds a version
            // of this snippet. The chosen version is stored on the snippet, and
            // PrepareSyncOperationUpdate later passes that stored value to GetWritableVersion.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetCreateVersion(
                entityType,
                snippet.EmSyncPayloadFormatVersion,
                snippet.SyncServerVersion > 0);

            snippet.EmSyncPayloadFormatVersion = payloadFormatVersion;

            if (snippet.Type == SnippetType.Signature)
            {
                // The signature XML embeds the signature's account assignment, which is computed
                // from all mail accounts currently known to AccountManager.
                var accounts = AccountManager.Accounts.OfType<MailAccount>().ToList();
                var assignedAccounts = SettingsExporter.GetSignatureAssignment(accounts);

                var xml = SettingsExporter.GetSignatureXml(snippet, assignedAccounts, true, payloadFormatVersion);

                // Creates send the local Version, with null sent as 0, while updates send
                // SyncServerVersion.
                SyncOperation syncOperation = new(
                    snippet.UniqueId,
                    xml,
                    snippet.Version ?? 0,
                    Client.Generated.Models.Operation.Create,
                    EntityType.Signature);

                return syncOperation;
            }

            if (snippet.Type == SnippetType.QuickText)
            {
                var xml = SettingsExporter.GetQuickTextXml(snippet, payloadFormatVersion);

                SyncOperation syncOperation = new(
                    snippet.UniqueId,
                    xml,
                    snippet.Version ?? 0,
                    Client.Generated.Models.Operation.Create,
                    EntityType.QuickText);

                return syncOperation;
            }

            // A snippet of neither type yields a Delete operation with an empty ID, an empty value
            // and version 0, typed as Signature. The format version has already been written back
            // to the snippet by this point.
            return new(Guid.Empty, string.Empty, 0, Client.Generated.Models.Operation.Delete, EntityType.Signature);
        }

        /// <summary>
        /// Prepares the update operation for the specified <see cref="Snippet"/>.
        /// </summary>
        /// <param name="snippet">The <see cref="Snippet"/> to prepare a sync update operation for.</param>
        /// <returns>A update <see cref="SyncOperation"/> for the specified <see cref="Snippet"/> representing the signature or quick text.</returns>
        public SyncOperation PrepareSyncOperationUpdate(Snippet snippet)
        {
            var entityType = snippet.Type == SnippetType.QuickText
                ? EntityType.QuickText
                : EntityType.Signature;
            // Unlike the create path, the update path does not store the chosen version back on
            // the snippet.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetWritableVersion(
                entityType,
                snippet.EmSyncPayloadFormatVersion,
                false);

            string xml;

            if (entityType == EntityType.Signature)
            {
                var accounts = AccountManager.Accounts.OfType<MailAccount>().ToList();
                var assignedAccounts = SettingsExporter.GetSignatureAssignment(accounts);
                xml = SettingsExporter.GetSignatureXml(snippet, assignedAccounts, true, payloadFormatVersion);
            }
            else
            {
                xml = SettingsExporter.GetQuickTextXml(snippet, payloadFormatVersion);
            }

            SyncOperation syncOperation = new(
                snippet.UniqueId,
                xml,
                snippet.SyncServerVersion,
                Client.Generated.Models.Operation.Update,
                entityType);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the delete operation for the specified <see cref="Snippet"/>.
        /// </summary>
        /// <param name="snippet">The <see cref="Snippet"/> to prepare a sync delete operation for.</param>
        /// <returns>A delete <see cref="SyncOperation"/> for the specified <see cref="Snippet"/>.</returns>
        public SyncOperation PrepareSyncOperationDelete(Snippet snippet)
        {
            // Unknown snippet types fall back to Signature, matching the mapping used by the
            // create and update methods.
            EntityType entityType = snippet.Type switch
            {
                SnippetType.Signature => EntityType.Signature,
                SnippetType.QuickText => EntityType.QuickText,
                _ => EntityType.Signature
            };

            // Deletes send the local Version, with null sent as 0, as creates do.
            SyncOperation syncOperation = new(
                snippet.UniqueId,
                string.Empty,
                snippet.Version ?? 0,
                Client.Generated.Models.Operation.Delete,
                entityType);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the create operation for the specified account <see cref="IAccountConfiguration"/>.
        /// </summary>
        /// <param name="account">The account <see cref="IAccountConfiguration"/> to prepare a sync create operation for.</param>
        /// <returns>A create <see cref="SyncOperation"/> for the specified account <see cref="IAccountConfiguration"/>.</returns>
        public SyncOperation PrepareSyncOperationCreate(IAccountConfiguration account)
        {
            // An account that already has a server version greater than 0 is reported to
            // GetCreateVersion as existing on the server.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetCreateVersion(
                EntityType.MailAccount,
                account.EmSyncPayloadFormatVersion,
                account.SyncServerVersion > 0);

            account.EmSyncPayloadFormatVersion = payloadFormatVersion;
            string xml = GetSettingsExporter().GetSingleAccountXml(account, payloadFormatVersion);

            // Guid.Parse throws FormatException when the stored server ID is not a valid GUID.
            // Without a stored ID, a new version-7 GUID is created on each call, and it is not
            // saved on the account here.
            SyncOperation syncOperation = new(
                account.SyncServerId != null ? Guid.Parse(account.SyncServerId) : Guid.CreateVersion7(),
                xml,
                account.SyncServerVersion,
                Client.Generated.Models.Operation.Create,
                EntityType.MailAccount);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the update operation for the specified account <see cref="IAccountConfiguration"/>.
        /// </summary>
        /// <param name="account">The account <see cref="IAccountConfiguration"/> to prepare a sync update operation for.</param>
        /// <returns>A update <see cref="SyncOperation"/> for the specified account <see cref="IAccountConfiguration"/>.</returns>
        public SyncOperation PrepareSyncOperationUpdate(IAccountConfiguration account)
        {
            // For an account already on the server with no stored format version, the current
            // version is written back to the account before the writable version is chosen.
            if (account.SyncServerVersion > 0)
            {
                account.EmSyncPayloadFormatVersion ??=
                    EmSyncPayloadFormatPolicy.GetCurrentVersion(EntityType.MailAccount);
            }

            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetWritableVersion(
                EntityType.MailAccount,
                account.EmSyncPayloadFormatVersion,
                false);
            string xml = GetSettingsExporter().GetSingleAccountXml(account, payloadFormatVersion);

            SyncOperation syncOperation = new(
                account.SyncServerId != null ? Guid.Parse(account.SyncServerId) : Guid.CreateVersion7(),
                xml,
                account.SyncServerVersion,
                Client.Generated.Models.Operation.Update,
                EntityType.MailAccount);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the delete operation for the specified account <see cref="IAccountConfiguration"/>.
        /// </summary>
        /// <param name="account">The account <see cref="IAccountConfiguration"/> to prepare a sync delete operation for.</param>
        /// <returns>A delete <see cref="SyncOperation"/> for the specified account <see cref="IAccountConfiguration"/>.</returns>
        public SyncOperation PrepareSyncOperationDelete(IAccountConfiguration account)
        {
            // The ID follows the same rule as create and update: a stored server ID is parsed, and
            // a fresh GUID is created otherwise.
            SyncOperation syncOperation = new(
                account.SyncServerId != null ? Guid.Parse(account.SyncServerId) : Guid.CreateVersion7(),
                string.Empty,
                account.SyncServerVersion,
                Client.Generated.Models.Operation.Delete,
                EntityType.MailAccount);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the create operation for the specified <see cref="Settings.Settings"/>.
        /// </summary>
        /// <param name="settings">The <see cref="Settings.Settings"/> to prepare a sync create operation for.</param>
        /// <returns>A create <see cref="SyncOperation"/> for the specified <see cref="Settings.Settings"/>.</returns>
        public SyncOperation PrepareSyncOperationCreate(Settings.Settings settings)
        {
            // A null SyncServerVersion counts as 0, so the settings are treated as not yet on the
            // server.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetCreateVersion(
                EntityType.Settings,
                settings.EmSyncPayloadFormatVersion,
                settings.SyncServerVersion.GetValueOrDefault() > 0);

            settings.EmSyncPayloadFormatVersion = payloadFormatVersion;
            string xml = GetSettingsExporter().GetSettingsXml(payloadFormatVersion);

            // Ensure the settings have a sync-stable ID and reset version for a fresh start
            if (settings.SyncServerId == null)
            {
                // The ID and the version reset are assigned after the XML has been built, and
                // ForceSave persists them immediately.
                settings.SyncServerId = Guid.CreateVersion7();
                settings.SyncServerVersion = 0;
                settings.ForceSave();
            }

            // A null SyncServerVersion is sent as version 0.
            SyncOperation syncOperation = new(
                settings.SyncServerId ?? Guid.CreateVersion7(),
                xml,
                settings.SyncServerVersion.GetValueOrDefault(),
                Client.Generated.Models.Operation.Create,
                EntityType.Settings);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the update operation for the specified <see cref="Settings.Settings"/>.
        /// </summary>
        /// <param name="settings">The <see cref="Settings.Settings"/> to prepare a sync update operation for.</param>
        /// <returns>A update <see cref="SyncOperation"/> for the specified <see cref="Settings.Settings"/>.</returns>
        public SyncOperation PrepareSyncOperationUpdate(Settings.Settings settings)
        {
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetWritableVersion(
                EntityType.Settings,
                settings.EmSyncPayloadFormatVersion,
                false);
            string xml = GetSettingsExporter().GetSettingsXml(payloadFormatVersion);

            // The result of TryParse is ignored. If ApplicationGUID does not parse, appGuid is
            // Guid.Empty, and that value is used only when SyncServerId is null.
            Guid.TryParse(settings.ApplicationGUID, out var appGuid);

            SyncOperation syncOperation = new(
                settings.SyncServerId.GetValueOrDefault(appGuid),
                xml,
                settings.SyncServerVersion.GetValueOrDefault(),
                Client.Generated.Models.Operation.Update,
                EntityType.Settings);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the delete operation for the specified <see cref="Settings.Settings"/>.
        /// </summary>
        /// <param name="settings">The <see cref="Settings.Settings"/> to prepare a sync delete operation for.</param>
        /// <returns>A delete <see cref="SyncOperation"/> for the specified <see cref="Settings.Settings"/>.</returns>
        public SyncOperation PrepareSyncOperationDelete(Settings.Settings settings)
        {
            // A delete is a record copy of the full update operation with its operation changed
            // and its value cleared. It therefore shares the update's ID and version rules, and
            // the settings XML is still generated even though it is discarded.
            return PrepareSyncOperationUpdate(settings) with { Operation = Client.Generated.Models.Operation.Delete, Value = string.Empty };
        }

        /// <summary>
        /// Prepares the create operation for the specified <see cref="Template"/>.
        /// </summary>
        /// <param name="template">The <see cref="Template"/> to prepare a sync create operation for.</param>
        /// <returns>A create <see cref="SyncOperation"/> for the specified <see cref="Template"/>.</returns>
        public SyncOperation PrepareSyncOperationCreate(Template template)
        {
            // The server-version check is the same as for snippets and accounts, and the chosen
            // version is likewise stored on the template.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetCreateVersion(
                EntityType.Template,
                template.EmSyncPayloadFormatVersion,
                template.SyncServerVersion > 0);

            template.EmSyncPayloadFormatVersion = payloadFormatVersion;
            string xml = SettingsExporter.GetTemplateXml(
                template,
                new(),
                true,
                payloadFormatVersion);

            // Template creates send the local Version, with null sent as 0.
            SyncOperation syncOperation = new(
                template.UniqueId,
               xml,
                template.Version ?? 0,
                Client.Generated.Models.Operation.Create,
                EntityType.Template);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the update operation for the specified <see cref="Template"/>.
        /// </summary>
        /// <param name="template">The <see cref="Template"/> to prepare a sync update operation for.</param>
        /// <returns>A update <see cref="SyncOperation"/> for the specified <see cref="Template"/>.</returns>
        public SyncOperation PrepareSyncOperationUpdate(Template template)
        {
            // No version is written back to the template here, in line with the other update
            // methods.
            var payloadFormatVersion = EmSyncPayloadFormatPolicy.GetWritableVersion(
                EntityType.Template,
                template.EmSyncPayloadFormatVersion,
                false);
            string xml = SettingsExporter.GetTemplateXml(
                template,
                new(),
                true,
                payloadFormatVersion);

            // Template updates send SyncServerVersion, not the local Version.
            SyncOperation syncOperation = new(
               template.UniqueId,
                xml,
                template.SyncServerVersion,
                Client.Generated.Models.Operation.Update,
                EntityType.Template);

            return syncOperation;
        }

        /// <summary>
        /// Prepares the delete operation for the specified <see cref="Template"/>.
        /// </summary>
        /// <param name="template">The <see cref="Template"/> to prepare a sync delete operation for.</param>
        /// <returns>A delete <see cref="SyncOperation"/> for the specified <see cref="Template"/>.</returns>
        public SyncOperation PrepareSyncOperationDelete(Template template)
        {
            // Template deletes send the local Version, with null sent as 0, and an empty value.
            SyncOperation syncOperation = new(
               template.UniqueId,
                string.Empty,
                template.Version ?? 0,
                Client.Generated.Models.Operation.Delete,
                EntityType.Template);

            return syncOperation;
        }

        /// <summary>
        /// Section re-enable collects every item of the entity type, not only those changed locally,
        /// so the server gets what it missed while the section was off.
        /// </summary>
        public IReadOnlyList<SyncOperation> CollectOperationsForSectionReenable(EntityType entityType)
        {
            return CollectOperations(entityType, true);
        }

        #endregion
    }
}
