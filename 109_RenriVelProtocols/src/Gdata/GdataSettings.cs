/*
 * Defines a Google Settings mail account that holds no folders or items. Every folder, home set,
 * synchronizer and special-folder query returns empty, null or Undefined, and going online, going
 * offline and synchronizing do nothing. Its only real work is reading and writing automatic-reply
 * settings, which it passes straight to a SettingsSynchronizer created in the constructor. The
 * configuration adds a list of mail address aliases and a label colour flag, and creates the
 * account from itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Gdata
{
	[Serializable]
	public sealed class GdataSettingsAccountConfiguration : 
		GdataAccountConfiguration
	{
		#region Methods

		public GdataSettingsAccountConfiguration() { }

		/// <summary>
		/// Starts as an empty array, so readers need no null check on a fresh configuration.
		/// </summary>
		public MailAddress[] Aliases { get; set; } = [];

		public GdataSettingsAccountConfiguration(string accountName, string userName, bool enabled, int priority) :
			base(accountName, userName, enabled, priority)
		{
		}

		public GdataSettingsAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority) :
			base(accountName, credentials, enabled, priority)
		{
		}

		#endregion

		/// <summary>Whether Gmail labels without a colour of their own are shown in a random colour (off unless set).</summary>
		public bool ShowRandomColorForLabelsWithoutColor { get; set; }

		#region Protocol Overrides

		public override AccountType AccountType
		{
			get { return AccountType.Mail; }
		}

		public override string ProtocolName
		{
			get { return "Google Settings"; }
		}

		/// <summary>
		/// Builds a settings account over the local data store, with this object as its
		/// configuration.
		/// </summary>
		public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			return new GdataSettingsAccount(localDataStore, bindingAccount, this, interactionController);
		}

		#endregion

	}

	

	

	public class GdataSettingsAccount :
		GdataAccount
	{
		#region Fields

		private readonly SettingsSynchronizer synchronizer;

		#endregion

		#region Constructors

		public GdataSettingsAccount(DataStore dataStore, IBindingAccount bindingAccount, GdataSettingsAccountConfiguration accountConfiguration, IInteractionController controller) :
			base(dataStore, bindingAccount, accountConfiguration, controller)
		{
			// One synchronizer per account; both automatic-reply commands go through it.
			synchronizer = new SettingsSynchronizer(this);
		}

		#endregion

		#region Methods

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			return null;
		}

		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			// Yields an empty sequence rather than null, so callers can enumerate without checks.
			yield break;
		}

		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
            return null;
		}

		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			return null;
		}

		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
            return SpecialFolderType.Undefined;
		}

		public bool SupportsAttachments(ItemType itemType)
		{
			return false; // Not supported by Gdata
		}

		/// <summary>
		/// Deliberately empty: there is no folder or item content to synchronize for this account
		/// type.
		/// </summary>
		public override void Synchronize(SynchronizationPriority priority)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Connection state changes need no work here, because requests are built per call by the
		/// synchronizer.
		/// </summary>
		protected override
		void GoOfflineInt(OfflineReason reason)
		{
		}

		protected override
		void GoOnlineInt()
		{
		}

		protected internal override void UpdateDefaultPath(SpecialFolderType specialFolderType, string id)
		{
		}

		#endregion


		#region Own Commands

		public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings> completed)
		{
			// Forwarded unchanged; the settings and the completion state reach the caller only
			// through the completed callback.
			synchronizer.GetAutomaticRepliesSettingsAsync(cancellationToken, completed);
		}

		public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
		{
			// Forwarded unchanged; success or failure is reported through the completed callback.
			synchronizer.SetAutomaticRepliesSettingsAsync(settings, cancellationToken, completed);
		}

		#endregion
	}
}
