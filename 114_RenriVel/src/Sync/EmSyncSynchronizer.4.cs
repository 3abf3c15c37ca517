/*
 * Resolves eM Sync conflicts that the server reports for settings, accounts, templates and
 * snippets. Settings and account conflicts arrive as EmSyncConflictRecord. The Apply methods
 * either adopt the server state or keep the local state, and in the local case they rewrite the
 * stored server id and version, then queue a create, update, restore or delete. Template and
 * snippet conflicts arrive as ConflictRecord and are sent by reason to handlers. These keep a
 * "(Server Copy)" duplicate, re-upload, take over server content or restore a local item, and
 * answer Resolved or Retain. All paths share Settings, AccountManager and the queue fed by
 * QueueSyncOperation.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Protocols.DravaNor;
using RenriVel.Settings;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Data;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Xml;

namespace RenriVel.Sync;

public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// Prefers the format version already stored on the account and only then reads one from the
    /// conflict payloads. If neither yields a version, the answer falls back to whether the server
    /// holds the account at all (ServerVersion above 0).
    /// </summary>
    private bool CanUseAccountConflictPayloadFormat(IAccountConfiguration account, EmSyncConflictRecord conflict)
    {
        int? version = account.EmSyncPayloadFormatVersion ?? GetConflictPayloadFormatVersion(EntityType.Account, conflict);
        return version.HasValue
            ? CanWritePayload(EntityType.Account, version)
            : conflict.Info.ServerVersion > 0;
    }

    /// <summary>
    /// Same lookup order as the account variant, but with no fallback: a null version is passed
    /// straight to CanWritePayload.
    /// </summary>
    private bool CanUseConflictPayloadFormat(EntityType entityType, int? persistedVersion, EmSyncConflictRecord conflict)
    {
        int? version = persistedVersion ?? GetConflictPayloadFormatVersion(entityType, conflict);
        return CanWritePayload(entityType, version);
    }

    /// <summary>
    /// Server-wins resolution is handled here only for Settings and Account; any other entity type
    /// throws ArgumentOutOfRangeException. Templates and snippets are resolved through
    /// ProcessTemplateConflict and ProcessSnippetConflict instead.
    /// </summary>
    private void ApplyServerConflictResolution(EmSyncConflictRecord conflict)
    {
        switch (conflict.Info.EntityType)
        {
            case EntityType.Settings:
                ApplyServerSettingsConflict(conflict);
                break;
            case EntityType.Account:
                ApplyServerAccountConflict(conflict);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Local-wins resolution: the local state is kept and an operation is queued to push it against
    /// the server's current version.
    /// </summary>
    private void ApplyLocalConflictResolution(EmSyncConflictRecord conflict)
    {
        switch (conflict.Info.EntityType)
        {
            case EntityType.Settings:
            {
                // A local delete wins. If the server already deleted the item, only the local
                // server identity is cleared. Otherwise the same delete is re-queued with the
                // server's version as its base, so the server accepts it.
                if (conflict.LocalOperation?.Operation == Operation.Delete)
                {
                    if (conflict.IsServerDeleted)
                    {
                        ClearSettingsServerIdentity(true);
                        break;
                    }
                    QueueSyncOperation(conflict.LocalOperation with
                    {
                        Version = conflict.Info.ServerVersion
                    });
                    break;
                }

                // NotFound means the server has no record, so the base version drops to 0. ??=
                // keeps a format version that is already persisted and only fills a missing one
                // from the conflict.
                Settings.SyncServerId = conflict.Info.EntityId;
                Settings.SyncServerVersion = conflict.Info.Reason == ConflictReason.NotFound ? 0 : conflict.Info.ServerVersion;
                Settings.EmSyncPayloadFormatVersion ??= GetConflictPayloadFormatVersion(EntityType.Settings, conflict);
                // The changes are saved before the operation is prepared from Settings, so the
                // operation is built from the updated values.
                Settings.IsModifiedOnClient = true;
                Settings.ForceSave();

                // Server deleted (other than NotFound) gives a Restore at the server version;
                // NotFound gives a Create; anything else gives an Update. For example,
                // IsServerDeleted true with reason NotFound fails the first test and yields a
                // Create.
                SyncOperation operation = conflict.IsServerDeleted && conflict.Info.Reason != ConflictReason.NotFound
                    ? PrepareSyncOperationUpdate(Settings) with { Version = conflict.Info.ServerVersion, Operation = Operation.Restore }
                    : conflict.Info.Reason == ConflictReason.NotFound
                        ? PrepareSyncOperationCreate(Settings)
                        : PrepareSyncOperationUpdate(Settings);

                QueueSyncOperation(operation);
                break;
            }
            case EntityType.Account:
                ApplyLocalAccountConflict(conflict);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Server-wins for settings: a server deletion only clears the local server identity. Otherwise
    /// the server payload is imported, removing mobile-only settings and skipping settings owned by
    /// the master password. The settings then take the server's id, version and format version, and
    /// are flagged as not modified so nothing is pushed back.
    /// </summary>
    private void ApplyServerSettingsConflict(EmSyncConflictRecord conflict)
    {
        if (conflict.IsServerDeleted)
        {
            ClearSettingsServerIdentity(true);
            return;
        }

        Dictionary<string, object> generalSettingsPayload = ParseGeneralSettingsPayload(conflict.ServerPayloadXml, $"eM Sync settings conflict {conflict.Info.RequestId}");
        generalSettingsImportService.Import(Settings, generalSettingsPayload, null, new GeneralSettingsImportOptions
        {
            RemoveUnsupportedMobileOnlySettings = true,
            ResetAllowEditFlags = false,
            ApplyAllowEditRestrictions = false,
            SkipMasterPasswordOwnedSettings = true
        }, GeneralSettingsImportHooks.NoOp);
        Settings.SyncServerId = conflict.Info.EntityId;
        Settings.SyncServerVersion = conflict.Info.ServerVersion;
        Settings.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(EntityType.Settings, LoadXml(conflict.ServerPayloadXml ?? string.Empty));
        Settings.IsModifiedOnClient = false;
        Settings.ForceSave();
    }

    /// <summary>
    /// Server-wins for accounts: when the server deleted the account, pending decisions for it are
    /// superseded, and any local copy is removed and dropped from the sync list.
    /// </summary>
    private void ApplyServerAccountConflict(EmSyncConflictRecord conflict)
    {
        if (conflict.IsServerDeleted)
        {
            TrySupersedeAccountDecision(conflict.Info.EntityId.ToString("D"));
            IAccount? localAccount = AccountManager.GetAccountById(conflict.Info.EntityId.ToString("D"));
            if (localAccount is not null)
            {
                AccountManager.Remove(localAccount.Configuration, true);
                RemoveAccountFromSyncList(localAccount.Configuration);
            }
            return;
        }

        // The checks run before any local change, so a rejected payload leaves the local account
        // untouched. Rejected cases are a blank payload, an unparsable configuration, a DravaNor
        // account configuration, or a missing format version.
        if (string.IsNullOrWhiteSpace(conflict.ServerPayloadXml))
        {
            throw new InvalidOperationException($"eM Sync account conflict {conflict.Info.RequestId} does not contain server payload.");
        }

        IAccountConfiguration? serverConfiguration = LoadAccountConfiguration(conflict.ServerPayloadXml);
        if (serverConfiguration is null)
        {
            throw new InvalidOperationException($"eM Sync account conflict {conflict.Info.RequestId} contains an invalid account payload.");
        }

        if (serverConfiguration is DravaNorAccountConfiguration)
        {
            throw new InvalidOperationException($"eM Sync account conflict {conflict.Info.RequestId} tries to import an eM Sync account.");
        }

        if (serverConfiguration.EmSyncPayloadFormatVersion is null)
        {
            throw new InvalidOperationException($"eM Sync account conflict {conflict.Info.RequestId} contains an invalid payload format version.");
        }

        // The imported configuration takes the server version and is marked unmodified. It is then
        // added as a new account or merged into the existing one, and in both cases it is put on
        // the sync list.
        PrepareAccountConfigurationForImport(serverConfiguration);
        serverConfiguration.SyncServerVersion = conflict.Info.ServerVersion;
        serverConfiguration.IsModifiedOnClient = false;

        IAccount? existingAccount = AccountManager.GetAccountById(conflict.Info.EntityId.ToString("D"));
        if (existingAccount == null)
        {
            AccountManager.Add(serverConfiguration, "eM Sync");
            AddAccountToSyncList(serverConfiguration);
            return;
        }

        UpdateAccountConfiguration(existingAccount, serverConfiguration, conflict.Info.ServerVersion, true);
        AddAccountToSyncList(existingAccount.Configuration);
    }

    /// <summary>
    /// Local-wins for accounts, mirroring the settings branch of ApplyLocalConflictResolution.
    /// </summary>
    private void ApplyLocalAccountConflict(EmSyncConflictRecord conflict)
    {
        IAccount? account = AccountManager.GetAccountById(conflict.Info.EntityId.ToString("D"));
        if (account == null)
        {
            // A missing local account is acceptable only when the local change was a delete. The
            // delete is re-queued at the server version unless the server reports NotFound or
            // AlreadyDeleted, because then nothing is left to delete. Any other missing-account
            // case throws.
            if (conflict.LocalOperation?.Operation == Operation.Delete)
            {
                if (conflict.Info.Reason != ConflictReason.NotFound && conflict.Info.Reason != ConflictReason.AlreadyDeleted)
                {
                    QueueSyncOperation(conflict.LocalOperation with
                    {
                        Version = conflict.Info.ServerVersion,
                        Operation = Operation.Delete
                    });
                }
                return;
            }
            throw new InvalidOperationException($"eM Sync account conflict {conflict.Info.RequestId} local account is no longer available.");
        }

        // Same version rules as settings: 0 for NotFound, otherwise the server version, and a
        // persisted format version is never overwritten.
        account.Configuration.SyncServerVersion = conflict.Info.Reason == ConflictReason.NotFound ? 0 : conflict.Info.ServerVersion;
        account.Configuration.EmSyncPayloadFormatVersion ??= GetConflictPayloadFormatVersion(EntityType.Account, conflict);
        account.Configuration.IsModifiedOnClient = true;
        SyncOperation operation;
        // The restore and create paths put the account back on the sync list before queueing; a
        // plain update leaves the list as it is.
        if (conflict.IsServerDeleted && conflict.Info.Reason != ConflictReason.NotFound)
        {
            AddAccountToSyncList(account.Configuration);
            operation = PrepareSyncOperationUpdate(account.Configuration) with
            {
                Version = conflict.Info.ServerVersion,
                Operation = Operation.Restore
            };
        }
        else if (conflict.Info.Reason == ConflictReason.NotFound)
        {
            AddAccountToSyncList(account.Configuration);
            operation = PrepareSyncOperationCreate(account.Configuration);
        }
        else
        {
            operation = PrepareSyncOperationUpdate(account.Configuration);
        }
        QueueSyncOperation(operation);
    }

    /// <summary>
    /// Tries the server payload first and then the local operation's value; the first one that
    /// parses to a document with a root element decides the version. For example, with a blank
    /// server payload and XML in the local operation, the version comes from the local XML. Parse
    /// failures move on to the next candidate, and null is returned when neither candidate works.
    /// </summary>
    private int? GetConflictPayloadFormatVersion(EntityType entityType, EmSyncConflictRecord conflict)
    {
        foreach (string? value in new[] { conflict.ServerPayloadXml, conflict.LocalOperation?.Value })
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                continue;
            }

            try
            {
                XmlDocument? document = LoadXml(value);
                if (document?.DocumentElement is not null)
                {
                    return GetPayloadFormatVersion(entityType, document);
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException or XmlException)
            {
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the local account's name when one exists with a non-blank name. Otherwise it reads
    /// AccountName from the server payload, and returns null when the conflict has no id and no
    /// payload.
    /// </summary>
    private string? GetAccountConflictDisplayName(ConflictRecord conflict)
    {
        string? accountId = conflict.Id?.ToString("D");
        IAccount? account = string.IsNullOrWhiteSpace(accountId) ? null : AccountManager.GetAccountById(accountId);
        if (!string.IsNullOrWhiteSpace(account?.Configuration.AccountName))
        {
            return account.Configuration.AccountName;
        }

        string? payloadXml = GetServerPayloadXml(conflict.ServerItem);
        if (string.IsNullOrWhiteSpace(payloadXml))
        {
            return null;
        }

        return LoadAccountConfiguration(payloadXml)?.AccountName;
    }

    /// <summary>
    /// Only Create and Delete keep their value; every other operation, Restore included, is treated
    /// as Update.
    /// </summary>
    private static Operation GetConflictOperation(ConflictRecord conflict)
    {
        return conflict.Operation switch
        {
            Operation.Create => Operation.Create,
            Operation.Delete => Operation.Delete,
            _ => Operation.Update
        };
    }

    /// <summary>
    /// Any reason other than the three named ones is treated as BaseVersionMismatch.
    /// </summary>
    private static ConflictReason GetConflictReason(ConflictRecord conflict)
    {
        return conflict.Reason switch
        {
            ConflictReason.AlreadyExists => ConflictReason.AlreadyExists,
            ConflictReason.AlreadyDeleted => ConflictReason.AlreadyDeleted,
            ConflictReason.NotFound => ConflictReason.NotFound,
            _ => ConflictReason.BaseVersionMismatch
        };
    }

    /// <summary>
    /// Prefers the decrypted value when it is non-blank and otherwise falls back to the raw
    /// PayloadBase64 field. Null is returned when there is no server item.
    /// </summary>
    private static string? GetServerPayloadXml(ChangedItem? serverItem)
    {
        return serverItem is DravaNorDecryptedChangedItem decryptedChangedItem && !string.IsNullOrWhiteSpace(decryptedChangedItem.DecryptedValue)
            ? decryptedChangedItem.DecryptedValue
            : serverItem?.PayloadBase64;
    }

    /// <summary>
    /// Null-propagating accessors: each returns null when the server item or the nested field is
    /// missing.
    /// </summary>
    private static DateTime? GetServerModifiedAtUtc(ChangedItem? serverItem)
    {
        return serverItem?.ModifiedAt?.UtcDateTime;
    }

    private static string? GetServerDeviceName(ChangedItem? serverItem)
    {
        return serverItem?.ModifiedBy?.DeviceName;
    }

    private static string? GetServerDeviceOs(ChangedItem? serverItem)
    {
        return serverItem?.ModifiedBy?.DeviceOs;
    }

    /// <summary>
    /// A server-side deletion takes precedence over the reported reason. A conflict without an id
    /// looks up Guid.Empty. A handler returning false gives Retain, so the conflict is kept rather
    /// than dropped.
    /// </summary>
    private EmSyncConflictProcessingResult ProcessTemplateConflict(TemplateList collection, ConflictRecord conflict, SyncOperation? localOperation)
    {
        Storage.Application.Template.Template? entityFromDb = collection.GetByUniqueId(conflict.Id ?? Guid.Empty);

        bool handled = conflict.ServerItem?.IsDeleted == true
            ? ProcessAlreadyDeleted(conflict, entityFromDb)
            : conflict.Reason switch
            {
                ConflictReason.BaseVersionMismatch => localOperation?.Operation == Operation.Delete
                    ? ProcessDeleteVersionMismatch(collection, conflict, localOperation)
                    : ProcessBaseVersionMismatch(collection, conflict, entityFromDb),
                ConflictReason.NotFound => ProcessNotFound(conflict, entityFromDb),
                ConflictReason.AlreadyExists => ProcessAlreadyExists(collection, conflict, entityFromDb),
                ConflictReason.AlreadyDeleted => ProcessAlreadyDeleted(conflict, entityFromDb),
                _ => false
            };

        return handled ? EmSyncConflictProcessingResult.Resolved : EmSyncConflictProcessingResult.Retain;
    }

    /// <summary>
    /// Needs both a local template and a server payload that deserializes; otherwise it returns
    /// false and the conflict is retained.
    /// </summary>
    private bool ProcessBaseVersionMismatch(TemplateList collection, ConflictRecord conflict, Storage.Application.Template.Template? entityFromDb)
    {
        if (entityFromDb == null) return false;

        string? serverPayloadXml = GetServerPayloadXml(conflict.ServerItem);
        if (!string.IsNullOrWhiteSpace(serverPayloadXml))
        {
            Storage.Application.Template.Template? serverTemplate = DeserializeTemplateFromConflict(conflict);
            if (serverTemplate != null)
            {
                CreateConflictedCopyOfTemplate(collection, entityFromDb, serverTemplate);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The server version survives as a new item. The local template is rebased onto the server
    /// version and marked modified, so its update is sent against the version the server now holds.
    /// </summary>
    private void CreateConflictedCopyOfTemplate(TemplateList collection, Storage.Application.Template.Template dbTemplate, Storage.Application.Template.Template serverTemplate)
    {
        AddServerCopyOfTemplate(collection, serverTemplate);

        dbTemplate.BeginUpdate();
        dbTemplate.IsModifiedOnClient = true;
        dbTemplate.SyncServerVersion = serverTemplate.SyncServerVersion;
        dbTemplate.EndUpdate();

        UpdateOnServer(dbTemplate);
    }

    private void AddServerCopyOfTemplate(TemplateList collection, Storage.Application.Template.Template serverTemplate)
    {
        // A fresh version-7 GUID keeps the copy from colliding with the original id. The copy
        // starts at version 0 with source EmSync and is queued as a create.
        var serverCopy = new Storage.Application.Template.Template(
            Guid.CreateVersion7(),
            $"{serverTemplate.Name} (Server Copy)",
            serverTemplate.Priority,
            serverTemplate.AllowEdit,
            serverTemplate.Body,
            serverTemplate.Styles,
            serverTemplate.To,
            serverTemplate.Cc,
            serverTemplate.Bcc,
            serverTemplate.Subject,
            serverTemplate.FontFamily,
            serverTemplate.FontSize,
            serverTemplate.FontIsBold,
            serverTemplate.FontIsItalic,
            serverTemplate.TextColor,
            serverTemplate.BackgroundColor,
            serverTemplate.BackgroundImage,
            0,
            serverTemplate.AllAttachments,
            DataSource.EmSync
        );

        collection.Add(serverCopy);
        logger.LogInformation(
            "eM Sync: Conflict server copy created. OriginalId={OriginalId} CopyId={CopyId} Version={Version}",
            serverTemplate.UniqueId,
            serverCopy.UniqueId,
            serverTemplate.SyncServerVersion);

        QueueSyncOperation(PrepareSyncOperationCreate(serverCopy));
    }

    /// <summary>
    /// Fails (Retain) when the server template cannot be deserialized. The delete's base version
    /// comes from conflict.ServerVersion, then the server item version, then 0.
    /// </summary>
    private bool ProcessDeleteVersionMismatch(TemplateList collection, ConflictRecord conflict, SyncOperation localOperation)
    {
        Storage.Application.Template.Template? serverTemplate = DeserializeTemplateFromConflict(conflict);
        if (serverTemplate == null)
        {
            return false;
        }

        AddServerCopyOfTemplate(collection, serverTemplate);
        QueueSyncOperation(localOperation with
        {
            Version = conflict.ServerVersion ?? conflict.ServerItem?.Version ?? 0,
            Operation = Operation.Delete
        });
        return true;
    }

    /// <summary>
    /// NotFound is treated as resolved when the local change was a delete or the template no longer
    /// exists. Otherwise the template is reset to version 0 and queued for re-creation on the
    /// server.
    /// </summary>
    private bool ProcessNotFound(ConflictRecord conflict, Storage.Application.Template.Template? entityFromDb)
    {
        if (conflict.Operation == Operation.Delete || entityFromDb == null) return true;

        entityFromDb.BeginUpdate();
        entityFromDb.SyncServerVersion = 0;
        entityFromDb.IsModifiedOnClient = true;
        entityFromDb.EndUpdate();

        QueueSyncOperation(PrepareSyncOperationCreate(entityFromDb));
        return true;
    }

    /// <summary>
    /// The server already holds this id, so the local template takes over the server content and
    /// version instead of creating a duplicate. A Local data source is switched to EmSync so the
    /// item counts as synced.
    /// </summary>
    private bool ProcessAlreadyExists(TemplateList collection, ConflictRecord conflict, Storage.Application.Template.Template? entityFromDb)
    {
        if (entityFromDb == null) return false;

        Storage.Application.Template.Template? serverTemplate = DeserializeTemplateFromConflict(conflict);
        if (serverTemplate != null)
        {
            if (entityFromDb.DataSource == DataSource.Local)
            {
                entityFromDb.DataSource = DataSource.EmSync;
            }

            entityFromDb.BeginUpdate();
            entityFromDb.Version = conflict.ServerItem?.Version;
            entityFromDb.UpdateFrom(serverTemplate, true);
            entityFromDb.EmSyncPayloadFormatVersion = serverTemplate.EmSyncPayloadFormatVersion;
            entityFromDb.EndUpdate();
            return true;
        }

        return false;
    }

    /// <summary>
    /// If the local change was a delete, or the item is gone locally, there is nothing to do.
    /// Otherwise the local item is kept, renamed with a deleted-on-server suffix, rebased on the
    /// server version and queued as a Restore.
    /// </summary>
    private bool ProcessAlreadyDeleted(ConflictRecord conflict, Storage.Application.Template.Template? entityFromDb)
    {
        if (conflict.Operation == Operation.Delete || entityFromDb == null) return true;

        entityFromDb.BeginUpdate();
        entityFromDb.Name = AddDeletedOnServerSuffix(entityFromDb.Name);
        entityFromDb.SyncServerVersion = conflict.ServerVersion ?? conflict.ServerItem?.Version ?? 0;
        entityFromDb.IsModifiedOnClient = true;
        entityFromDb.EndUpdate();

        QueueSyncOperation(PrepareSyncOperationUpdate(entityFromDb) with { Operation = Operation.Restore });
        logger.LogInformation("eM Sync: Conflict resolved by restoring local item. Id={Id} ServerVersion={ServerVersion}", conflict.Id, conflict.ServerVersion ?? conflict.ServerItem?.Version);
        return true;
    }

    /// <summary>
    /// Returns null when the payload or server item is missing, when there is no root element, or
    /// when any exception is thrown, so callers treat a bad payload as unresolved. The server
    /// item's version is passed to the importer, and the format version is read from the same
    /// document.
    /// </summary>
    private Storage.Application.Template.Template? DeserializeTemplateFromConflict(ConflictRecord conflict)
    {
        ChangedItem? serverItem = conflict.ServerItem;
        string? payloadXml = GetServerPayloadXml(serverItem);
        if (string.IsNullOrWhiteSpace(payloadXml) || serverItem == null) return null;

        try
        {
            var doc = LoadXml(payloadXml);
            XmlElement? element = doc?.DocumentElement;
            if (element == null) return null;

            Storage.Application.Template.Template? template = SettingsImporter.ImportSingleTemplate(element, serverItem.Version, DataSource.EmSync)?.Template;
            if (template != null)
            {
                template.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(EntityType.Template, doc!);
            }

            return template;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Snippet counterpart of ProcessTemplateConflict, with the same precedence of server deletion
    /// over reason and the same Resolved/Retain mapping.
    /// </summary>
    private EmSyncConflictProcessingResult ProcessSnippetConflict(BaseSnippetList collection, ConflictRecord conflict, SyncOperation? localOperation)
    {
        Snippet? entityFromDb = collection.GetByUniqueId(conflict.Id ?? Guid.Empty);

        bool handled = conflict.ServerItem?.IsDeleted == true
            ? ProcessAlreadyDeleted(conflict, entityFromDb)
            : conflict.Reason switch
            {
                ConflictReason.BaseVersionMismatch => localOperation?.Operation == Operation.Delete
                    ? ProcessDeleteVersionMismatch(collection, conflict, localOperation)
                    : ProcessBaseVersionMismatch(collection, conflict, entityFromDb),
                ConflictReason.NotFound => ProcessNotFound(conflict, entityFromDb),
                ConflictReason.AlreadyExists => ProcessAlreadyExists(collection, conflict, entityFromDb),
                ConflictReason.AlreadyDeleted => ProcessAlreadyDeleted(conflict, entityFromDb),
                _ => false
            };

        return handled ? EmSyncConflictProcessingResult.Resolved : EmSyncConflictProcessingResult.Retain;
    }

    /// <summary>
    /// Needs both a local snippet and a deserializable server snippet; otherwise the conflict is
    /// retained.
    /// </summary>
    private bool ProcessBaseVersionMismatch(BaseSnippetList collection, ConflictRecord conflict, Snippet? entityFromDb)
    {
        if (entityFromDb == null) return false;

        string? serverPayloadXml = GetServerPayloadXml(conflict.ServerItem);
        if (!string.IsNullOrWhiteSpace(serverPayloadXml))
        {
            Snippet? serverSnippet = DeserializeSnippetFromConflict(conflict);
            if (serverSnippet != null)
            {
                CreateConflictedCopyOfSnippet(collection, entityFromDb, serverSnippet);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Keeps the server snippet as a new item, then rebases the local snippet on the server version
    /// and marks it modified so its update is pushed again.
    /// </summary>
    private void CreateConflictedCopyOfSnippet(BaseSnippetList collection, Snippet dbSnippet, Snippet serverSnippet)
    {
        AddServerCopyOfSnippet(collection, serverSnippet);

        dbSnippet.BeginUpdate();
        dbSnippet.IsModifiedOnClient = true;
        dbSnippet.SyncServerVersion = serverSnippet.SyncServerVersion;
        dbSnippet.EndUpdate();

        UpdateOnServer(dbSnippet);
    }

    private void AddServerCopyOfSnippet(BaseSnippetList collection, Snippet serverSnippet)
    {
        // The copy gets a new version-7 id, a "(Server Copy)" name, version 0 and source EmSync,
        // and is queued as a create.
        var serverCopy = new Snippet(
            Guid.CreateVersion7(),
            serverSnippet.Type,
            $"{serverSnippet.Name} (Server Copy)",
            serverSnippet.Priority,
            serverSnippet.AllowEdit,
            serverSnippet.Body,
            serverSnippet.Styles,
            serverSnippet.Account,
            serverSnippet.Alias,
            serverSnippet.ServerName,
            serverSnippet.ServerId,
            0,
            DataSource.EmSync
        );

        collection.Add(serverCopy);
        logger.LogInformation(
            "eM Sync: Conflict server copy created. OriginalId={OriginalId} CopyId={CopyId} Version={Version}",
            serverSnippet.UniqueId,
            serverCopy.UniqueId,
            serverSnippet.SyncServerVersion);

        QueueSyncOperation(PrepareSyncOperationCreate(serverCopy));
    }

    /// <summary>
    /// Keeps the server's edit as a copy, then re-queues the local delete. Its base version comes
    /// from conflict.ServerVersion, then the server item version, then 0.
    /// </summary>
    private bool ProcessDeleteVersionMismatch(BaseSnippetList collection, ConflictRecord conflict, SyncOperation localOperation)
    {
        Snippet? serverSnippet = DeserializeSnippetFromConflict(conflict);
        if (serverSnippet == null)
        {
            return false;
        }

        AddServerCopyOfSnippet(collection, serverSnippet);
        QueueSyncOperation(localOperation with
        {
            Version = conflict.ServerVersion ?? conflict.ServerItem?.Version ?? 0,
            Operation = Operation.Delete
        });
        return true;
    }

    /// <summary>
    /// Resolved without action for a local delete or a missing snippet; otherwise the snippet is
    /// reset to version 0 and queued for re-creation.
    /// </summary>
    private bool ProcessNotFound(ConflictRecord conflict, Snippet? entityFromDb)
    {
        if (conflict.Operation == Operation.Delete || entityFromDb == null) return true;

        entityFromDb.BeginUpdate();
        entityFromDb.SyncServerVersion = 0;
        entityFromDb.IsModifiedOnClient = true;
        entityFromDb.EndUpdate();

        QueueSyncOperation(PrepareSyncOperationCreate(entityFromDb));
        return true;
    }
}
