/*
 * Configures an IMAP subaccount that lives in a namespace of a binding IMAP account. The full
 * constructor copies connection, folder, sync, notification and avatar settings from the binding
 * configuration, but it always uses the account's default credentials. Delegated-account and
 * public-folder detection are fixed at null, and their setters discard any value. CreateAccount
 * accepts only an ImapAccount binding. On initial setup it copies the binding account's offline
 * sync scope and mode once, then clears that flag. Namespace has to be assigned before it is read.
 * Cloning copies the namespace field directly.
 */
using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;

namespace RenriVel.Protocols.Imap;

public abstract class ImapSubaccountConfiguration: ImapAccountConfiguration
{
    /// <summary>
    /// Stays null until assigned; the Namespace getter throws while it is null.
    /// </summary>
    private Namespace? @namespace;


    public Namespace Namespace {
        get => @namespace ??
               throw new InvalidOperationException("Namespace must be specified for IMAP subaccounts");
        [param: DisallowNull]
        set {
            // Assigning an equal namespace again raises no property-changed notification.
            if (value == @namespace) {
                return;
            }

            @namespace = value;
            OnPropertyChanged();
        }
    }

    public override bool? AutodetectDelegatedAccounts
    {
        // These four properties always read null and ignore writes, so a subaccount cannot turn on
        // delegated-account or public-folder detection of its own.
        get => null;
        set { }
    }

    public override bool? AutodetectPublicFolders
    {
        get => null;
        set {  }
    }

    public override PathMatch[]? DelegatedAccountPaths
    {
        get => null;
        set {  }
    }

    public override PathMatch[]? PublicFolderPaths
    {
        get => null;
        set {  }
    }

    protected abstract override ImapAccountConfiguration CreateInstance();

    /// <summary>
    /// Gives a random GUID as the account name and enables the subaccount; Namespace stays unset,
    /// so reading it throws until it is assigned.
    /// </summary>
    public ImapSubaccountConfiguration() : this(Guid.NewGuid().ToString(), true) { }

    /// <summary>
    /// The account name defaults to the namespace prefix.
    /// </summary>
    public ImapSubaccountConfiguration(ImapAccount bindingAccount, Namespace @namespace) : this(
        @namespace.Prefix, bindingAccount, @namespace) { }

    public ImapSubaccountConfiguration(string accountName, ImapAccount bindingAccount,
        Namespace @namespace) : this(accountName,
        bindingAccount.IMAPConfiguration, @namespace) { }

    public ImapSubaccountConfiguration(string accountName, ImapAccountConfiguration bindingConfig, Namespace @namespace)
        : this(accountName, bindingConfig.Enabled)
    {
        // Credentials are not copied; the subaccount uses the account defaults, and only the
        // binding's ConfigurationUID links it back.
        AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
        BindingConfigurationUID = bindingConfig.ConfigurationUID;

        this.Namespace = @namespace;
        ProviderName = bindingConfig.ProviderName;
        LimitedSyncEnabled = bindingConfig.LimitedSyncEnabled;
        LimitedSyncWindow = bindingConfig.LimitedSyncWindow;
        Capabilities = bindingConfig.Capabilities;
        AutodetectFolderNames = bindingConfig.AutodetectFolderNames;
        ArchivePath = bindingConfig.ArchivePath;
        DraftsPath = bindingConfig.DraftsPath;
        SentPath = bindingConfig.SentPath;
        TrashPath = bindingConfig.TrashPath;
        SpamPath = bindingConfig.SpamPath;
        ServerSupportsTags = bindingConfig.ServerSupportsTags;
        ServerType = bindingConfig.ServerType;
        NotificationSettings.ApplyFrom(bindingConfig.NotificationSettings);
        // ToList builds a new list, so later edits to this subaccount's custom actions do not
        // change the binding configuration's list.
        CustomNotificationActions = bindingConfig.CustomNotificationActions?.ToList();
        NotificationsClassificationBlacklist = bindingConfig.NotificationsClassificationBlacklist?.ToImmutableHashSet();
        ShowLocalTagsOnly = bindingConfig.ShowLocalTagsOnly;

        AvatarType = bindingConfig.AvatarType;
        Avatar = bindingConfig.Avatar;
        Host = bindingConfig.Host;
        Port = bindingConfig.Port;
        SSL = bindingConfig.SSL;
    }

    public ImapSubaccountConfiguration(string accountName, bool enabled)
    {
        AccountName = accountName;
        Enabled = enabled;
    }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount,
        IInteractionController? interactionController) {
        if (bindingAccount is not ImapAccount imapAccount) {
            throw new InvalidOperationException("ImapSubaccountConfiguration must be bound to ImapAccount");
        }

        // The base creates the account, and the cast relies on it returning an ImapAccount.
        ImapAccount account = (ImapAccount) base.CreateAccount(localDataStore, roamingDataStore, bindingAccount,
            interactionController);

        // The one-time InitialSetup flag is removed after the copy, so later CreateAccount calls
        // keep the subaccount's own offline settings.
        if (TransientData.TryGetValue("InitialSetup", out bool value) && value) {
            account.AccountFolder.OfflineSynchronizationScope = imapAccount.AccountFolder.OfflineSynchronizationScope;
            account.AccountFolder.OfflineSynchronizationMode = imapAccount.AccountFolder.OfflineSynchronizationMode;
            TransientData.Remove("InitialSetup");
        }

        return account;
    }

    protected override void ConfigureClonedConfiguration(ImapAccountConfiguration configuration) {
        base.ConfigureClonedConfiguration(configuration);
        
        ((ImapSubaccountConfiguration)configuration).@namespace = @namespace;
    }
}
