using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.SmarterMail;

/// <summary>
/// Account that reaches the SmarterMail server's own APIs (https://ServerRoot/) with the
/// credentials of the account it is bound to. It holds no folders.
/// </summary>
public class SmarterMailSettingsAccount : SynchronizableAccount
{
	internal HttpClient? HttpClient { get; private set; }

	private SmarterMailSettingsAccountConfiguration SmarterMailSettingsAccountConfiguration => (SmarterMailSettingsAccountConfiguration)Configuration;

	public SmarterMailSettingsAccount(DataStore? localDataStore, DataStore? roamingDataStore, IBindingAccount? bindingAccount, SmarterMailSettingsAccountConfiguration configuration, IInteractionController? interactionController) : base(localDataStore, roamingDataStore, bindingAccount, configuration, interactionController)
	{
	}

	protected override void GoOfflineInt(OfflineReason reason)
	{
		HttpClient?.Dispose();
		HttpClient = null;
	}

	protected override void GoOnlineInt()
	{
		CreateHttpClient();
	}

	/// <summary>
	/// (Re)creates the client with the current credentials; called again after the user entered
	/// new credentials.
	/// </summary>
	internal void CreateHttpClient()
	{
		HttpClient?.Dispose();
		var credentials = (NetworkCredential)Credentials!.GetClientCredential();
		HttpClient = Controller.CreateHttpClient(credentials, LoggingWriter, false);
		HttpClient.BaseAddress = new Uri($"https://{SmarterMailSettingsAccountConfiguration.ServerRoot}/");
	}

	public override void Dispose()
	{
		HttpClient?.Dispose();
		base.Dispose();
	}

	public override IFolderSynchronizer? GetFolderSynchronizer(Folder folder) => null;

	public override IEnumerable<Folder> GetHomeSet(FolderType folderType) { yield break; }

	public override Folder? GetSpecialFolder(SpecialFolderType type, bool create) => null;

	public override string? GetSpecialFolderPath(SpecialFolderType type) => null;

	public override SpecialFolderType GetSpecialFolderType(Folder folder) => SpecialFolderType.Undefined;

	public override void Synchronize(SynchronizationPriority priority) { }

	public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default) => Task.CompletedTask;

	public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
	{
		synchronizer = null;
		return false;
	}
}
