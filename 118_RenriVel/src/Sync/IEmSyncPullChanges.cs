/*
 * Declares how downloaded ChangedItem lists are applied locally, one method per entity kind. Only
 * two methods report an outcome. Settings return an update result and take a flag for restoring
 * during initial setup. Accounts report whether the changes were applied or are awaiting conflict
 * resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Utils;
using RenriVel.Storage.Application.IM;
using RenriVel.Utils.Text;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Settings;
using System.Security.Cryptography;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync
{
	/// <summary>
	/// Describes the implementation of the feature that pulls various changes from the server
	/// </summary>
	public interface IEmSyncPullChanges
    {
        EmSyncSettingsUpdateResult UpdateSettings(List<ChangedItem> items, Boolean restoreSettingsDuringInitialSetup = false);
        void UpdateTemplates(List<ChangedItem> items);
        void UpdateQuickTexts(List<ChangedItem> items);
        void UpdateSignatures(List<ChangedItem> items);
        EmSyncIncomingChangeDisposition UpdateAccounts(List<ChangedItem> items);
    }
}
