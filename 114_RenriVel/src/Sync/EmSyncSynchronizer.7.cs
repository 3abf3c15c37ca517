/*
 * Applies server changes to local settings, accounts, templates, quick texts and signatures. The
 * catch-up methods split incoming items into those safe to apply and those that collide with local
 * edits, and send collisions to conflict handling as records built by CreateCatchUpConflict.
 * Settings payloads are checked by parsing their XML general-settings section before anything is
 * applied. Template, quick text and signature updates go through SelectNewerIncomingItems and then
 * UpdateEntities, which validates and imports every item before changing the repository and
 * reports rejected items at the end.
 */
using RenriVel.Accounts;
using RenriVel.Settings;
using RenriVel.Sync.Client.Generated.Models;
using System;
using Microsoft.Extensions.Logging;
using RenriVel.Storage;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Protocols.DravaNor;

namespace RenriVel.Sync
{

  public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
  {
    /// <summary>
    /// Returns an invalid-settings incident without applying anything if any payload fails to
    /// parse. If the local settings are not flagged as modified on the client, the items go
    /// straight to UpdateSettingsCore. Otherwise nothing is applied locally: the newest server item
    /// becomes a queued conflict, and Applied is still returned.
    /// </summary>
    private EmSyncSettingsUpdateResult ApplySettingsCatchUp(List<DravaNorDecryptedChangedItem> items)
    {
      var settingsUpdateResult = ValidateSettings(items);

      // The "!= true" test sends both false and unset flags down the direct-apply path.
      if (settingsUpdateResult.InvalidSettings != null || Settings.IsModifiedOnClient != true)
      {
        return settingsUpdateResult.InvalidSettings != null
          ? settingsUpdateResult
          : UpdateSettingsCore(items, false);
      }

      // Missing versions sort as 0. For versions 3, null and 5 the order is 5, 3, 0, so the
      // version 5 item is chosen. An empty list yields null and no conflict is queued.
      var serverSettingsItem = items
        .OrderByDescending(item => item.Version ?? 0L)
        .FirstOrDefault();

      // Matches only when Id has a value, so an item without an id queues no conflict.
      if (serverSettingsItem?.Id is Guid)
      {
        if (serverSettingsItem.IsDeleted == true)
        {
          logger.LogDebug("eM Sync Settings conflict comparison for catch-up server deletion {SettingsId}", serverSettingsItem.Id);
        }
        else if (logger.IsEnabled(LogLevel.Debug))
        {
          LogSettingsDifferences(
            $"catch-up server item {serverSettingsItem.Id} v{serverSettingsItem.Version}",
            ParseGeneralSettingsPayload(serverSettingsItem.DecryptedValue, $"eM Sync settings catch-up item {serverSettingsItem.Id}"));
        }

        QueueConflictDecision(EntityType.Settings, CreateCatchUpConflict(serverSettingsItem, Operation.Create), null, null);
      }

      return EmSyncSettingsUpdateResult.Applied;
    }

    private EmSyncSettingsUpdateResult ValidateSettings(List<DravaNorDecryptedChangedItem> items)
    {
      // Deleted items carry no payload to check and are skipped. The loop stops at the first item
      // that fails.
      foreach (DravaNorDecryptedChangedItem item in items.Where(item => item.IsDeleted != true))
      {
        try
        {
          ParseGeneralSettingsPayload(item.DecryptedValue, $"eM Sync settings item {item.Id}");
        }
        catch (InvalidOperationException)
        {
          // Falls back to the configured sync server id, then Guid.Empty, so the incident always
          // carries some id.
          Guid invalidSettingsId = item.Id ?? this.Settings.SyncServerId ?? Guid.Empty;
          return new EmSyncSettingsUpdateResult(
            new EmSyncInvalidSettingsIncident(invalidSettingsId, item.Version.GetValueOrDefault()));
        }
      }

      return EmSyncSettingsUpdateResult.Applied;
    }

    /// <summary>
    /// Accounts that exist locally with client-side edits are held back as queued conflict
    /// decisions, labelled with the account name. All other items, including those with no id, are
    /// applied together in one UpdateAccountsCore call.
    /// </summary>
    private void ApplyAccountCatchUp(List<DravaNorDecryptedChangedItem> items)
    {
      var safeItems = new List<DravaNorDecryptedChangedItem>();

      foreach (DravaNorDecryptedChangedItem item in items)
      {
        var existingAccount = item.Id != null
          ? AccountManager.GetAccountById(((Guid)item.Id).ToString("D"))
          : null;

        if (existingAccount != null && existingAccount.Configuration.IsModifiedOnClient)
        {
          QueueConflictDecision(
            EntityType.Account,
            CreateCatchUpConflict(item, Operation.Create),
            null,
            existingAccount.Configuration.AccountName);
          continue;
        }

        safeItems.Add(item);
      }

      UpdateAccountsCore(safeItems, false);
    }

    /// <summary>
    /// Only a server deletion of a locally modified entity counts as a collision here, and it is
    /// processed at once rather than queued. A server modification of an edited entity passes
    /// through to applyChanges. A null id is looked up as Guid.Empty.
    /// </summary>
    private void ApplyContentCatchUp<TEntity>(
      List<DravaNorDecryptedChangedItem> items,
      Func<Guid, TEntity?> getLocalEntity,
      Action<List<DravaNorDecryptedChangedItem>> applyChanges)
      where TEntity : class, IEmSyncEntity
    {
      var safeItems = new List<DravaNorDecryptedChangedItem>();

      foreach (DravaNorDecryptedChangedItem item in items)
      {
        TEntity? localEntity = getLocalEntity(item.Id ?? Guid.Empty);

        if (item.IsDeleted == true && localEntity != null && localEntity.IsModifiedOnClient)
        {
          ProcessConflict(CreateCatchUpConflict(item, Operation.Create));
          continue;
        }

        safeItems.Add(item);
      }

      applyChanges(safeItems);
    }

    /// <summary>
    /// The reason comes only from the server item's deletion flag. The id and version are copied
    /// from the server item.
    /// </summary>
    private static ConflictRecord CreateCatchUpConflict(ChangedItem item, Operation localOperation) =>
      new()
      {
        Id = item.Id,
        Operation = localOperation,
        Reason = item.IsDeleted == true ? ConflictReason.DeletedOnServer : ConflictReason.ModifiedOnServer,
        ServerItem = item,
        ServerVersion = item.Version,
      };

    private Dictionary<string, dynamic?> ParseGeneralSettingsPayload(string? payload, string description)
    {
      // A null payload is loaded as an empty string. When LoadXml returns null, that becomes the
      // InvalidOperationException that ValidateSettings catches.
      var xmlDoc = LoadXml(payload ?? string.Empty);

      if (xmlDoc == null)
      {
        throw new InvalidOperationException($"{description} contains invalid XML.");
      }

      return ParseGeneralSettingsPayload(xmlDoc, description);
    }

    private Dictionary<string, dynamic?> ParseGeneralSettingsPayload(XmlDocument xmlDoc, string description)
    {
      // Requires a root element named settings with a general-settings child. Any other shape is
      // rejected with the same exception type.
      var xmlNode = xmlDoc.SelectSingleNode("/settings/general-settings");

      if (xmlNode == null)
      {
        throw new InvalidOperationException($"{description} does not contain /settings/general-settings.");
      }

      return this.SettingsImporter.GetGeneralSettingsFromXmlForCurrentPlatform(xmlNode);
    }

    public void UpdateTemplates(List<ChangedItem> items)
    {
      // The summary is logged for all received items, before filtering narrows them.
      LogIncomingChangesSummary(EntityType.Template, items);
      UpdateTemplatesCore(SelectNewerIncomingItems(EntityType.Template, items));
    }

    private void UpdateTemplatesCore(List<DravaNorDecryptedChangedItem> items)
    {
      UpdateEntities(
        EntityType.Template,
        items,
        Templates,
        importFunc: (xml, version) =>
        {
          var templateNode = xml.DocumentElement;
          // A document with no root element, or an import that yields no template, returns null.
          // UpdateEntities then records the item as InvalidStructure.
          return templateNode != null ? SettingsImporter.ImportSingleTemplate(templateNode, version, DataSource.EmSync)?.Template : null;
        },
        updateLocalEntity: (template, templateFromDb, newVersion) =>
        {
          // A locally edited template is left untouched and a conflicted copy holds the server
          // content, so neither the version nor the fields of the stored template change.
          if (templateFromDb.IsModifiedOnClient)
          {
            CreateConflictedCopyOfTemplate(Templates, templateFromDb, template!);
            return;
          }

          // Only an Unknown source is relabelled; any other known source is kept.
          if (templateFromDb.DataSource == DataSource.Unknown)
            templateFromDb.DataSource = DataSource.EmSync;

          // Priority, Version and the remaining fields are all written inside one
          // BeginUpdate/EndUpdate bracket.
          templateFromDb.BeginUpdate();
          templateFromDb.Priority = template!.Priority;
          templateFromDb.Version = newVersion;
          templateFromDb.UpdateFrom(template!, isUpdatedFromSyncServer: true);
          templateFromDb.EndUpdate();
        }
      );
    }

    public void UpdateQuickTexts(List<ChangedItem> items)
    {
      LogIncomingChangesSummary(EntityType.QuickText, items);
      UpdateQuickTextsCore(SelectNewerIncomingItems(EntityType.QuickText, items));
    }

    private void UpdateQuickTextsCore(List<DravaNorDecryptedChangedItem> items)
    {
      // Quick texts and signatures share the Snippets repository and the same UpdateSnippet merge,
      // differing only in how the payload is imported.
      UpdateEntities(
        EntityType.QuickText,
        items,
        Snippets,
        importFunc: ImportQuickText,
        updateLocalEntity: (snippet, snippetFromDb, newVersion) => UpdateSnippet(snippet, snippetFromDb, newVersion)
      );
    }

    public void UpdateSignatures(List<ChangedItem> items)
    {
      LogIncomingChangesSummary(EntityType.Signature, items);
      UpdateSignaturesCore(SelectNewerIncomingItems(EntityType.Signature, items));
    }

    private void UpdateSignaturesCore(List<DravaNorDecryptedChangedItem> items)
    {
      UpdateEntities(
        EntityType.Signature,
        items,
        Snippets,
        importFunc: ImportSignature,
        updateLocalEntity: (snippet, snippetFromDb, newVersion) => UpdateSnippet(snippet, snippetFromDb, newVersion)
      );
    }

    /// <summary>
    /// Reads a quick text payload; a payload without a name yields null, which UpdateEntities
    /// records as invalid.
    /// </summary>
    private Storage.Application.Snippet.Snippet? ImportQuickText(XmlDocument xml, VersionId? version)
    {
      var node = xml.DocumentElement;
      return node?.Attributes["name"] != null ? SettingsImporter.ImportSingleQuickText(node, version, DataSource.EmSync)?.Snippet : null;
    }

    private Storage.Application.Snippet.Snippet? ImportSignature(XmlDocument xml, VersionId? version)
    {
      var node = xml.DocumentElement;
      // Unlike quick texts, no name attribute is required here; any root element is passed to the
      // importer.
      return node != null ? SettingsImporter.ImportSingleSignature(node, version, DataSource.EmSync)?.Snippet : null;
    }

    /// <summary>
    /// Mirrors the template merge: a client-modified snippet gets a conflicted copy instead of an
    /// overwrite, and otherwise the stored snippet takes the server priority, version and content.
    /// </summary>
    private void UpdateSnippet(Storage.Application.Snippet.Snippet? snippet, Storage.Application.Snippet.Snippet snippetFromDb, VersionId? newVersion)
    {
      if (snippetFromDb.IsModifiedOnClient)
      {
        CreateConflictedCopyOfSnippet(Snippets, snippetFromDb, snippet!);
        return;
      }

      if (snippetFromDb.DataSource == DataSource.Unknown)
        snippetFromDb.DataSource = DataSource.EmSync;

      snippetFromDb.BeginUpdate();
      snippetFromDb.Priority = snippet!.Priority;
      snippetFromDb.Version = newVersion;
      snippetFromDb.UpdateFrom(snippet, isUpdatedFromSyncServer: true);
      snippetFromDb.EndUpdate();
    }

    /// <summary>
    /// Works in two passes. The first validates and imports every item without touching the
    /// repository. The second creates, updates or deletes entries by unique id. Rejected items are
    /// reported only after the second pass.
    /// </summary>
    private void UpdateEntities<TEntity, UEntityRepository>(
      EntityType entityType,
      List<DravaNorDecryptedChangedItem> changesFromServer,
      UEntityRepository localRepository,
      Func<XmlDocument, VersionId?, TEntity?> importFunc,
      Action<TEntity?, TEntity, VersionId?> updateLocalEntity)
      where TEntity : class, IEmSyncEntity
      where UEntityRepository : IUniquelyIdentified<TEntity>, ICollection<TEntity>, IEmSyncCollection<TEntity>
    {
      var entitiesToAdd = new List<(DravaNorDecryptedChangedItem Item, TEntity? Value)>();
      var invalidEntityItems = new List<EmSyncInvalidEntityItem>();
      var unsupportedEntityItems = new List<EmSyncUnsupportedEntityItem>();

      foreach (var item in changesFromServer)
      {
        // A rejected item goes to the unsupported list first, else to the invalid list. An item
        // that fills neither is dropped without a report.
        if (!TryValidatePayload(item, entityType, out var xml, out var invalidEntityItem, out var unsupportedEntityItem, true))
        {
          if (unsupportedEntityItem != null)
          {
            unsupportedEntityItems.Add(unsupportedEntityItem);
          }
          else if (invalidEntityItem != null)
          {
            invalidEntityItems.Add(invalidEntityItem);
          }

          continue;
        }

        if (item.IsDeleted == true)
        {
          // Deletions skip the import step and carry a null entity into the second pass.
          ClearRecoveredEntityState(entityType, item.Id, item.Version.GetValueOrDefault());
          entitiesToAdd.Add((item, null));
        }
        else
        {
          try
          {
            // Validation succeeded, so the parsed document is present here.
            var entity = importFunc(xml!, item.Version);

            if (entity == null)
            {
              invalidEntityItems.Add(new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure));
              continue;
            }

            // The payload format version is stored on the imported entity and later copied onto
            // the existing entity when one is updated.
            entity.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(entityType, xml);
            ClearRecoveredEntityState(entityType, item.Id, item.Version.GetValueOrDefault());
            entitiesToAdd.Add((item, entity));
          }
          catch (Exception ex) when (ex is InvalidOperationException or FormatException or XmlException)
          {
            // Only these three exception types are turned into invalid items. Any other exception
            // leaves this method before the second pass, so no repository change from the batch is
            // made.
            logger.LogWarning("eM Sync: Rejected invalid eM Sync {EntityType} item {EntityId} v{Version} Error={Error}",
              entityType,
              item.Id,
              item.Version,
              EmSyncLog.FormatException(ex));
            invalidEntityItems.Add(new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure));
          }
        }
      }

      var created = 0;
      var updated = 0;
      var deleted = 0;
      var skipped = 0;

      foreach (var (item, entity) in entitiesToAdd)
      {
        var isDeleted = item.IsDeleted == true;
        // An item without an id is looked up as Guid.Empty.
        var existingEntity = localRepository.GetByUniqueId(item.Id ?? Guid.Empty);

        // its not existing in our database and its been deleted (we don't want it)
        if (existingEntity == null && isDeleted)
        {
          skipped++;
          continue;
        }

        // its not existing in the database and its not been deleted
        if (existingEntity == null && !isDeleted)
        {
          // Non-deleted items reach this pass only with a non-null imported entity, so the added
          // value is never null.
          localRepository.Add(entity!);
          created++;
          continue;
        }

        // its existing but has been deleted
        if (existingEntity != null && isDeleted)
        {
          // Local edits win over a server deletion: the entity stays, a conflict is processed, and
          // it counts as updated.
          if (existingEntity.IsModifiedOnClient)
          {
            ProcessConflict(CreateCatchUpConflict(item, Operation.Create));
            updated++;
          }
          else
          {
            existingEntity.IsModifiedOnClient = false;
            localRepository.Remove(existingEntity, isDeletedFromSyncServer: false);
            deleted++;
          }

          continue;
        }

        // its existing and should be updated
        updateLocalEntity(entity, existingEntity!, item.Version);
        // Copied after updateLocalEntity returns, including when that call made a conflicted copy
        // instead of changing the entity.
        existingEntity!.EmSyncPayloadFormatVersion = entity?.EmSyncPayloadFormatVersion;
        updated++;
      }

      // Unsupported items are always passed on, even when the list is empty. An invalid-entity
      // incident is raised, with notification, only when at least one item was rejected.
      HandleUnsupportedEntityItems(unsupportedEntityItems);

      if (invalidEntityItems.Count > 0)
      {
        HandleInvalidEntityIncident(CreateInvalidEntityIncident(entityType, invalidEntityItems), notify: true);
      }

      // Example: one new item, one deletion of an unknown id and one deletion of a locally edited
      // entity give created=1, skipped=1, updated=1, deleted=0.
      logger.LogDebug("eM Sync: Incoming changes applied: created={CreatedCount}, updated={UpdatedCount}, deleted={DeletedCount}, skipped={SkippedCount}",
        created,
        updated,
        deleted,
        skipped);
    }
  }
}
