/*
 * Implements an IMAP mail account on top of the synchronizable account base. It owns one
 * Synchronizer for its whole lifetime, and a ConnectionPool that exists only between going online
 * and going offline. Special folders (Sent, Drafts, Trash, Spam, Archive, Outbox) map to paths
 * under the account folder. A stored relative path is used when the configuration has one;
 * otherwise a fixed or localized fallback name is used, and creating such a folder writes its path
 * back into the configuration. GetSpecialFolderType reverses that mapping, while
 * ChangeSpecialFolder and UseImapOutbox update the configuration and raise the path-change
 * notification. The tester region copies settings to and from a standalone test configuration,
 * resolving credentials shared with the binding account.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime;

using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.Accounts.Test;
using RenriVel.Imap;
using RenriVel.Sasl;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Connectivity;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Conversion;
using RenriVel.Storage.Query;
using RenriVel.Imap.Base;
using RenriVel.Imap.Base.Folders;
using RenriVel.Imap.Base.NamespaceNotification;
using RenriVel.Imap.Db;

using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Sasl;
using RenriVel.Protocols.Common;

namespace RenriVel.Imap {
	class ImapAccount: SynchronizableAccount, IReceiveAccount<MailItem>, IBindableAccount, ITestableAccount {
    private IImapAccountConfiguration config;
    /// <summary>
    /// Created once in the constructor and reused across every online/offline cycle; GoOnlineInt
    /// and GoOfflineInt switch its state.
    /// </summary>
    internal Synchronizer synchronizer;
    /// <summary>
    /// Non-null only between GoOnlineInt and the end of GoOfflineInt, so ConnectionPool returns
    /// null while the account is offline.
    /// </summary>
    private ConnectionPool connectionPool;
    internal RenriVel.Imap.Base.NamespaceNotification.Namespace personalNamespace;
    internal ImapCapabilities cachedCapabilities;

    /// <summary>
    /// Fallback names for special folders when CreateLocalizedSpecialFolders is set; refreshed on
    /// load and on every culture change.
    /// </summary>
    string localizedSentName;
    string localizedDraftsName;
    string localizedTrashName;
    string localizedSpamName;
    string localizedArchiveName;

    internal ImapAccount(IImapAccountConfiguration config) {
      this.config = config;
      this.synchronizer = new Synchronizer(this);
    }
    public override IAccountConfiguration Configuration {
      get {
        return config;
      }
    }
    /// <summary>
    /// Redeclared with new to expose the base account folder internally; it is the root under which
    /// every special-folder path is built.
    /// </summary>
    internal new Folder AccountFolder {
      get {
        return base.AccountFolder;
      }
    }
    /// <summary>
    /// True only while GoOfflineInt runs, so code reached during shutdown can tell that the
    /// connections are being torn down.
    /// </summary>
    bool goingOffline;
    internal bool GoingOffline {
      get {
        return goingOffline;
      }
    }
    protected override void LoadInt() {
      // Passing true creates the Inbox folder if it is missing, so it exists before the account
      // first goes online.
      GetSpecialFolder(SpecialFolderType.Inbox, true);
      CultureChanger.Instance.CultureChanged += new EventHandler(Instance_CultureChanged);
      LoadLocalizedSpecialFolderNames();
    }
    void Instance_CultureChanged(object sender, EventArgs e) {
      LoadLocalizedSpecialFolderNames();
    }
    protected override void UnloadInt() {
      // Removing a fresh delegate works because delegate equality compares target and method, so
      // this undoes the subscription made in LoadInt.
      CultureChanger.Instance.CultureChanged -= new EventHandler(Instance_CultureChanged);
    }
    protected override void GoOnlineInt() {
      // Clears the cached personal namespace; ChangeSpecialFolder reads its Prefix, so it must be
      // set again before that method is called with withPrefix true.
      personalNamespace = null;
      connectionPool = new ConnectionPool(this);
      synchronizer.GoOnline();
      // The Inbox is activated and synchronized right away; GoOfflineInt deactivates it again.
      GetSpecialFolder(SpecialFolderType.Inbox, true).MailItems.Activate();
      GetSpecialFolder(SpecialFolderType.Inbox, true).MailItems.Synchronize();
    }
    protected override void GoOfflineInt(OfflineReason reason) {
      goingOffline = true;
      // Connections are closed before the synchronizer goes offline, and the pool is disposed and
      // cleared only after the Inbox is deactivated.
      connectionPool.CloseConnections();
      synchronizer.GoOffline();
      GetSpecialFolder(SpecialFolderType.Inbox, true).MailItems.Deactivate();
      connectionPool.Dispose();
      connectionPool = null;
      goingOffline = false;
    }
    public override string ProtocolName {
      get {
        return "IMAP";
      }
    }
    public override AccountType AccountType {
      get {
        return AccountType.Mail;
      }
    }
    public override OptionsControl CreateOptionsControl() {
      return new ImapOptionsControl(this);
    }
    public override IEnumerable<Folder> GetHomeSet(RenriVel.Storage.Application.FolderType folderType) {
      // FolderType is tested as a bit mask, so any request that includes the Mail bit yields the
      // account folder as the only home folder.
      if((folderType & FolderType.Mail) != 0) {
        yield return AccountFolder;
      }

    }
    void LoadLocalizedSpecialFolderNames() {
      localizedDraftsName = Resources.Storage.Application.Mail.DraftsName;
      localizedSentName = Resources.Storage.Application.Mail.SentName;
      localizedTrashName = Resources.Storage.Application.Mail.TrashName;
      // Unlike the other names, the spam fallback is a fixed literal and does not change with the
      // culture.
      localizedSpamName = "Spam";
      localizedArchiveName = Resources.Storage.Application.Mail.ArchiveName;
    }
    /// <summary>
    /// Returns the special folder's path relative to the account folder. A configured path wins and
    /// leaves isFallback false; otherwise a localized or fixed default name is returned with
    /// isFallback true. Archive has no default, so an unset Archive, or an Outbox while
    /// UseImapOutbox is off, falls through to null with isFallback true.
    /// </summary>
    internal string GetSpecialFolderImapPath(SpecialFolderType type, out bool isFallback) {
      isFallback = false;
      switch(type) {
        case SpecialFolderType.Inbox: return "Inbox";
        case SpecialFolderType.Sent:
          if (IMAPConfiguration.SentPath != null)
            return IMAPConfiguration.SentPath;
          else {
            isFallback = true;
            if (IMAPConfiguration.CreateLocalizedSpecialFolders)
              return localizedSentName;
            else
              return "Sent";
          }
        case SpecialFolderType.Draft:
          if (IMAPConfiguration.DraftsPath != null)
            return IMAPConfiguration.DraftsPath;
          else {
            isFallback = true; 
            if (IMAPConfiguration.CreateLocalizedSpecialFolders)
              return localizedDraftsName;
            else
              return "Drafts";
          }
        case SpecialFolderType.Trash:
          if (IMAPConfiguration.TrashPath != null)
            return IMAPConfiguration.TrashPath;
          else {
            isFallback = true;
            if (IMAPConfiguration.CreateLocalizedSpecialFolders)
              return localizedTrashName;
            else
              return "Trash";
          }
        case SpecialFolderType.Spam:
          if (IMAPConfiguration.SpamPath != null)
            return IMAPConfiguration.SpamPath;
          else {
            isFallback = true; 
            if (IMAPConfiguration.CreateLocalizedSpecialFolders)
              return localizedSpamName;
            else
              return "Junk E-mail";
          }
        case SpecialFolderType.Archive:
          if (IMAPConfiguration.ArchivePath != null)
            return IMAPConfiguration.ArchivePath;
          break;
        case SpecialFolderType.Outbox:
          if (IMAPConfiguration.UseImapOutbox) {
            // If Sent is itself configured or defaulted as Outbox (ignoring case), the IMAP outbox
            // is named Outbox2 so the two folders do not collide. The recursive call overwrites
            // isFallback, which is then reset to false.
            if (string.Equals(GetSpecialFolderImapPath(SpecialFolderType.Sent, out isFallback), "Outbox", StringComparison.OrdinalIgnoreCase)) {
              isFallback = false;
              return "Outbox2";
            } else {
              isFallback = false;
              return "Outbox";
            }
          }
          break;
      }
      isFallback = true;
      return null;
    }
    public override string GetSpecialFolderPath(SpecialFolderType type) {
      if(((AccountConfiguration)Configuration).Deleted || AccountFolder == null) {
        return null;
      }
      // Example: account path /Acc with delimiter / and no stored Sent path, without localized
      // names, gives /Acc/Sent.
      string prefix = AccountFolder.Path +  AccountFolder.Delimiter;
      bool isFallback;
      string subPath = GetSpecialFolderImapPath(type, out isFallback);
      if (subPath == null)
        return null;
      return prefix + subPath;
    }
    public override Folder GetSpecialFolder(SpecialFolderType type, bool create) {
      string path = GetSpecialFolderPath(type);
      if(path == null) {
        return null;
      }
      Folder folder = Folder.GetFolder(path);
      // An existing folder counts only if its type includes the Mail bit; otherwise it is treated
      // as missing.
      if(folder != null && (folder.Type & FolderType.Mail) != 0) {
        return folder;
      }
      if(create) {
        // Relative part after the account path and one delimiter character; for /Acc/Sent this is
        // Sent.
        string subPath = path.Substring(AccountFolder.Path.Length + 1);
        switch(type) {
          case SpecialFolderType.Inbox:
          case SpecialFolderType.Outbox:
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
          case SpecialFolderType.Sent:
            // Storing the relative path turns a fallback name into an explicit configured path, so
            // later lookups no longer report isFallback.
            IMAPConfiguration.SentPath = subPath;
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
          case SpecialFolderType.Draft:
            IMAPConfiguration.DraftsPath = subPath;
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
          case SpecialFolderType.Trash:
            IMAPConfiguration.TrashPath = subPath;
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
          case SpecialFolderType.Spam:
            IMAPConfiguration.SpamPath = subPath;
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
          case SpecialFolderType.Archive:
            IMAPConfiguration.ArchivePath = subPath;
            return AccountUtils.CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
        }
      }
      // Reached when create is false, or for a type with no creation case.
      return null;
    }
    public override SpecialFolderType GetSpecialFolderType(Folder folder) {
      if(((AccountConfiguration)Configuration).Deleted || AccountFolder == null) {
        return SpecialFolderType.Undefined;
      }
      string path = folder.Path;
      string prefix = AccountFolder.Path +  AccountFolder.Delimiter;
      // Folders outside this account's folder tree are never special.
      if(!path.StartsWith(prefix)) {
        return SpecialFolderType.Undefined;
      }
      path = path.Substring(prefix.Length);
      // Inbox and Outbox are matched by literal name, ignoring case. The other types are matched
      // against the current configured or fallback names; an unset Archive yields null, which no
      // path equals.
      if(path.Equals("Inbox", StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Inbox;
      }
      if(IMAPConfiguration.UseImapOutbox && path.Equals("Outbox", StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Outbox;
      }
      bool ignore;
      string checkPath = GetSpecialFolderImapPath(SpecialFolderType.Sent, out ignore);
      if(path.Equals(checkPath, StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Sent;
      }
      checkPath = GetSpecialFolderImapPath(SpecialFolderType.Draft, out ignore);
      if(path.Equals(checkPath, StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Draft;
      }
      checkPath = GetSpecialFolderImapPath(SpecialFolderType.Trash, out ignore);
      if(path.Equals(checkPath, StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Trash;
      }
      checkPath = GetSpecialFolderImapPath(SpecialFolderType.Spam, out ignore);
      if(path.Equals(checkPath, StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Spam;
      }
      checkPath = GetSpecialFolderImapPath(SpecialFolderType.Archive, out ignore);
      if(path.Equals(checkPath, StringComparison.OrdinalIgnoreCase)) {
        return SpecialFolderType.Archive;
      }

      // A NoSelect folder carrying a sharingflags property is reported as the root of a shared
      // account.
      if (folder.dataObject.Properties.ContainsKey("sharingflags") && (folder.dataObject.Flags & FolderFlags.NoSelect) != 0)
        return SpecialFolderType.SharedAccountRoot;

      // Inside a shared root, only a child named exactly INBOX, with case-sensitive comparison, is
      // treated as that account's inbox.
      if (folder.ParentFolder.dataObject.Properties.ContainsKey("sharingflags") && folder.Name == "INBOX")
        return SpecialFolderType.Inbox;

      return SpecialFolderType.Undefined;
    }

    internal void ChangeSpecialFolder(SpecialFolderType type, string newPath, bool withPrefix) {
      bool ignore;
      string origPath = GetSpecialFolderImapPath(type, out ignore);

      // When the new path is given with the namespace prefix, it is stored without it; for prefix
      // INBOX. the path INBOX.Sent becomes Sent. This needs personalNamespace to be set.
      if (withPrefix && newPath.StartsWith(personalNamespace.Prefix, StringComparison.OrdinalIgnoreCase))
        newPath = newPath.Substring(personalNamespace.Prefix.Length);
      // Returns early only when the name is unchanged and already explicitly configured. A
      // fallback name is still written so it becomes a stored path.
      if (string.Equals(newPath, origPath) && !ignore)
        return;

      switch (type) {
        case SpecialFolderType.Sent:
          IMAPConfiguration.SentPath = newPath;
          break;
        case SpecialFolderType.Draft:
          IMAPConfiguration.DraftsPath = newPath;
          break;
        case SpecialFolderType.Trash:
          IMAPConfiguration.TrashPath = newPath;
          break;
        case SpecialFolderType.Spam:
          IMAPConfiguration.SpamPath = newPath;
          break;
        case SpecialFolderType.Archive:
          IMAPConfiguration.ArchivePath = newPath;
          break;
      }
      string prefix = AccountFolder.Path +  AccountFolder.Delimiter;
      // The change is announced with full paths under the account folder; a null relative path
      // stays null.
      OnSpecialFolderPathChanged(type, origPath == null ? null : prefix + origPath, newPath == null ? null : prefix + newPath);
      
      
    }

    object useImapOutboxLock = new object();
    internal void UseImapOutbox() {
      // The lock and the flag check make the migration run at most once, even if called
      // concurrently.
      lock (useImapOutboxLock) {
        if (!IMAPConfiguration.UseImapOutbox) {
          // The flag must be set before the next call, because GetSpecialFolderImapPath returns no
          // Outbox path while UseImapOutbox is off.
          IMAPConfiguration.UseImapOutbox = true;
          Folder oldOutbox = Folder.GetFolder("/Local Folders/Outbox");
          Folder newOutbox = GetSpecialFolder(SpecialFolderType.Outbox, true);
          // Selects the local outbox items whose account field matches this account's or its
          // binding account's configuration UID.
          MailItemCollection mailItems = oldOutbox.CreateFilteredFolder(new QueryDefinition(new BooleanQuery(false,
                                                                                           new FieldQuery("account", Configuration.ConfigurationUID),
                                                                                           new FieldQuery("account", BindingAccount.Configuration.ConfigurationUID)))).MailItems;
          // The items are copied into a list, which gives MoveRange a fixed set and supplies the
          // count check.
          List<MailItem> mailItemList = new List<MailItem>(mailItems);
          if (mailItemList.Count > 0)
            mailItems.MoveRange(mailItemList, newOutbox);
          OnSpecialFolderPathChanged(SpecialFolderType.Outbox, oldOutbox.Path, newOutbox.Path);
        }
      }
    }
    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) {
      // One synchronizer serves all folders of the account.
      return synchronizer;
    }
    public override Storage.Synchronization.IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType) {
      if(resourceType == FolderType.Mail) {
        // The as cast yields null when the synchronizer does not implement the requested item
        // type; non-mail resource types always get null.
        return synchronizer as Storage.Synchronization.IItemSynchronizer<T>;
      }
      return null;
    }
    internal ConnectionPool ConnectionPool {
      get {
        return connectionPool;
      }
    }
    public IImapAccountConfiguration IMAPConfiguration {
      get {
        return config;
      }
    }
    public override string ToString() {
      return Configuration.AccountName;
    }
    public void Receive(EventHandler<RenriVel.Storage.ItemEventArgs<RenriVel.Storage.Application.Mail.MailItem>> receivedItem) {
      ReceiveAsync(receivedItem);
    }
    public void ReceiveAsync(EventHandler<RenriVel.Storage.ItemEventArgs<RenriVel.Storage.Application.Mail.MailItem>> receivedItem) {
      // Resynchronizes in order: folder lists first, then the active folders, then the folders
      // kept for offline use.
      RunIfOnline(delegate() {
        synchronizer.ResynchronizeFolderLists();
        synchronizer.ResynchronizeActiveFolders();
        synchronizer.ResynchronizeOfflineFolders();
      }, null);
    }

    #region Account Tester

    public IConfigurationTester GetConfigurationTester() {
      return new ImapConfigurationTester((BindingAccount.Configuration as IMailAccountConfiguration).EmailAddress);
    }
    public IAccountConfiguration GetTestConfiguration() {
      // Copies the settings into a standalone configuration. Credentials taken from the binding
      // account are resolved into explicit values, and any model other than Anonymous becomes
      // UseAccountDefaults, so the test copy never depends on the binding account.
      IMailAccountConfiguration bindingConfiguration = BindingAccount.Configuration as IMailAccountConfiguration;
      return new ImapAccountConfiguration(IMAPConfiguration.AccountName,
          IMAPConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration.Username : IMAPConfiguration.Username,
          IMAPConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration.Password : IMAPConfiguration.Password,
          IMAPConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration.PasswordIsSet : IMAPConfiguration.PasswordIsSet,
          IMAPConfiguration.Enabled,
          IMAPConfiguration.Priority,
          IMAPConfiguration.Host,
          IMAPConfiguration.Port,
          IMAPConfiguration.SSL,
          IMAPConfiguration.AccountCredentialsModel == CredentialsModelTypes.Anonymous ? CredentialsModelTypes.Anonymous : CredentialsModelTypes.UseAccountDefaults,
          IMAPConfiguration.NotificationSettings
        );
    }
    public void ApplyTestConfiguration(IAccountConfiguration configuration) {
      IImapAccountConfiguration imapConfiguration = (IImapAccountConfiguration)configuration;
      IMailAccountConfiguration bindingConfiguration = BindingAccount.Configuration as IMailAccountConfiguration;

      IMAPConfiguration.AccountName = imapConfiguration.AccountName;
      // An anonymous test configuration changes only the credentials model, and the stored
      // username and password are left as they were.
      if (imapConfiguration.AccountCredentialsModel == CredentialsModelTypes.Anonymous)
        IMAPConfiguration.AccountCredentialsModel = CredentialsModelTypes.Anonymous;
      else
      {
        IMAPConfiguration.Username = imapConfiguration.Username;
        IMAPConfiguration.Password = imapConfiguration.Password;
        IMAPConfiguration.PasswordIsSet = imapConfiguration.PasswordIsSet;
        // Credentials identical to the binding account's (username, password and PasswordIsSet)
        // are recorded as shared with it; any difference makes them account-specific.
        if (bindingConfiguration.Username == imapConfiguration.Username && bindingConfiguration.Password == imapConfiguration.Password && bindingConfiguration.PasswordIsSet == imapConfiguration.PasswordIsSet)
          IMAPConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
        else
          IMAPConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
      }

      IMAPConfiguration.Enabled = imapConfiguration.Enabled;
      IMAPConfiguration.Priority = imapConfiguration.Priority;
      IMAPConfiguration.Host = imapConfiguration.Host;
      IMAPConfiguration.Port = imapConfiguration.Port;
      IMAPConfiguration.SSL = imapConfiguration.SSL;
      IMAPConfiguration.NotificationSettings.ApplyFrom(imapConfiguration.NotificationSettings);

      // Runs after all fields are copied, so the binding account sees the final credentials model.
      AccountUtils.UnifyCredentialsModel(BindingAccount);
    }
    #endregion
  }
}
