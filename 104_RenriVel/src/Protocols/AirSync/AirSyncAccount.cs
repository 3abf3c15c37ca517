/*
 * Presents one AirSync server connection as a mail, contact and calendar account, and maps special
 * folder roles to paths stored relative to the account folder in the configuration. One folder
 * synchronizer is built in the constructor and serves every folder. The contact, mail and calendar
 * item synchronizers exist only after LoadInt, so that must run before GetItemSynchronizer or
 * going online. GoOnlineInt runs the item synchronizers between the folder synchronizer's pre and
 * post steps, then starts a receive pass that refreshes the folder tree and forces synchronization
 * of mail folders and the default calendar and contacts.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Itip;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.Protocols.AirSync
{
  internal class AirSyncAccount : SynchronizableAccount, ISendAccount<MailItem>, IReceiveAccount<MailItem>,
                                 ISchedulingAccount, IAccountWithFolder
  {
    readonly AirSyncAccountConfiguration configuration;
    readonly AirSyncFolderSynchronizer folderSynchronizer;
    /// <summary>
    /// These three stay null until LoadInt assigns them, and UnloadInt does not clear them.
    /// </summary>
    AirSyncContactSynchronizer contactSynchronizer;
    AirSyncMailSynchronizer mailSynchronizer;
    AirSyncCalendarSynchronizer calendarSynchronizer;

    /// <summary>
    /// Copied from the configuration each time the account goes online, so later configuration
    /// edits are not seen until the next GoOnlineInt.
    /// </summary>
    internal string server;

    public AirSyncAccount(AirSyncAccountConfiguration configuration)
    {
      this.configuration = configuration;

      this.folderSynchronizer = new AirSyncFolderSynchronizer(this);
    }

    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
    {
      return this.folderSynchronizer;
    }

    /// <summary>
    /// The casts go through object because T is open. The as operator yields null when T does not
    /// match the chosen synchronizer's item type. Any other folder type also yields null, as does
    /// every type before LoadInt has run.
    /// </summary>
    public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
    {
      if (resourceType == FolderType.Contact)
        return (object)contactSynchronizer as IItemSynchronizer<T>;
      else if (resourceType == FolderType.Mail)
        return (object)mailSynchronizer as IItemSynchronizer<T>;
      else if (resourceType == FolderType.Event)
        return (object)calendarSynchronizer as IItemSynchronizer<T>;
      else
        return null;
    }

    /// <summary>
    /// Every folder type gets the same single home folder, the account folder itself.
    /// </summary>
    public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
    {
      yield return this.AccountFolder;
    }

    /// <summary>
    /// Returns the configured path relative to the account folder, or null for roles this protocol
    /// does not map.
    /// </summary>
    private string GetSpecialFolderAccountPath(SpecialFolderType type)
    {
      switch (type)
      {
        case SpecialFolderType.Inbox:
          return AirSyncConfiguration.InboxPath;
        case SpecialFolderType.Sent:
          return AirSyncConfiguration.SentPath;
        case SpecialFolderType.Draft:
          return AirSyncConfiguration.DraftsPath;
        case SpecialFolderType.Trash:
          return AirSyncConfiguration.TrashPath;
        case SpecialFolderType.Spam:
          return AirSyncConfiguration.SpamPath;
        case SpecialFolderType.DefaultContacts:
          return AirSyncConfiguration.ContactsPath;
        case SpecialFolderType.DefaultCalendar:
          return AirSyncConfiguration.CalendarPath;
        default:
          return null;
      }
    }

    /// <summary>
    /// Deleted accounts and accounts without a folder have no special folders. For example,
    /// AccountFolder.Path "Accounts/Work" with Delimiter "/" and InboxPath "Inbox" gives
    /// "Accounts/Work/Inbox".
    /// </summary>
    public override string GetSpecialFolderPath(SpecialFolderType type)
    {
      if (((AccountConfiguration)this.Configuration).Deleted ||
          this.AccountFolder == null)
      {
        return null;
      }

      string accountFolder = this.AccountFolder.Path + this.AccountFolder.Delimiter;
      string accountPath = GetSpecialFolderAccountPath(type);

      if (accountPath == null)
        return null;

      return accountFolder + accountPath;
    }

    public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
    {
      string path = GetSpecialFolderPath(type);

      if (path == null)
        return null;

      // Null when nothing exists yet at the configured path.
      Folder folder = Folder.GetFolder(path);

      switch (type)
      {
        case SpecialFolderType.Inbox:
        case SpecialFolderType.Sent:
        case SpecialFolderType.Trash:
        case SpecialFolderType.Draft:
        case SpecialFolderType.Spam:
          {
            // Type is a flag set, so an existing folder counts only if it carries the Mail flag. A
            // folder at the path without that flag is treated as missing and is recreated when
            // create is true.
            if (folder != null &&
                (folder.Type & FolderType.Mail) != 0)
            {
              return folder;
            }
            else if (create)
            {
              return AccountUtils.CreateSpecialFolder(path, this.AccountFolder.Delimiter, FolderType.Mail);
            }
            else
            {
              return null;
            }
          }
        case SpecialFolderType.DefaultContacts:
          {
            if (folder != null &&
                (folder.Type & FolderType.Contact) != 0)
            {
              return folder;
            }
            else if (create)
            {
              return AccountUtils.CreateSpecialFolder(path, this.AccountFolder.Delimiter, FolderType.Contact);
            }
            else
            {
              return null;
            }
          }
        case SpecialFolderType.DefaultCalendar:
          {
            if (folder != null &&
                (folder.Type & FolderType.Event) != 0)
            {
              return folder;
            }
            else if (create)
            {
              return AccountUtils.CreateSpecialFolder(path, this.AccountFolder.Delimiter, FolderType.Event);
            }
            else
            {
              return null;
            }
          }
      }

      // Reached only for roles missing from the switch, and GetSpecialFolderPath already returns
      // null for those.
      return null;
    }

    public override SpecialFolderType GetSpecialFolderType(Folder folder)
    {
      if (((AccountConfiguration)this.Configuration).Deleted ||
          this.AccountFolder == null)
      {
        return SpecialFolderType.Undefined;
      }

      string folderPath = folder.Path;
      string accountFolder = this.AccountFolder.Path + this.AccountFolder.Delimiter;

      // A folder outside this account's folder has no role here. The prefix test is
      // case-sensitive, while the role comparison below ignores case.
      if (!folderPath.StartsWith(accountFolder))
        return SpecialFolderType.Undefined;

      // For example, "Accounts/Work/inbox" becomes "inbox", which matches an InboxPath of "Inbox".
      folderPath = folderPath.Substring(accountFolder.Length);

      // Order decides ties. If two roles are configured with the same path, the earlier one in
      // this list is reported.
      SpecialFolderType[] folderTypes = new SpecialFolderType[] {
                SpecialFolderType.Inbox, SpecialFolderType.Sent, SpecialFolderType.Draft, SpecialFolderType.Trash,
                SpecialFolderType.Spam, SpecialFolderType.DefaultContacts, SpecialFolderType.DefaultCalendar};

      foreach (SpecialFolderType type in folderTypes)
      {
        string accountPath = GetSpecialFolderAccountPath(type);

        if (folderPath.Equals(accountPath, StringComparison.OrdinalIgnoreCase))
          return type;
      }

      return SpecialFolderType.Undefined;
    }

    /// <summary>
    /// Stores the new relative path in the configuration and raises OnSpecialFolderPathChanged with
    /// full paths. newPath must be non-null and AccountFolder must be set. The unchanged check is
    /// ordinal, so a change in case alone still proceeds.
    /// </summary>
    internal void ChangeSpecialFolder(SpecialFolderType type, string newPath)
    {
      string oldPath = GetSpecialFolderAccountPath(type);

      if (newPath.Equals(oldPath))
        return;

      switch (type)
      {
        case SpecialFolderType.Inbox:
          AirSyncConfiguration.InboxPath = newPath;
          break;
        case SpecialFolderType.Sent:
          AirSyncConfiguration.SentPath = newPath;
          break;
        case SpecialFolderType.Draft:
          AirSyncConfiguration.DraftsPath = newPath;
          break;
        case SpecialFolderType.Trash:
          AirSyncConfiguration.TrashPath = newPath;
          break;
        case SpecialFolderType.Spam:
          AirSyncConfiguration.SpamPath = newPath;
          break;
        case SpecialFolderType.DefaultContacts:
          AirSyncConfiguration.ContactsPath = newPath;
          break;
        case SpecialFolderType.DefaultCalendar:
          AirSyncConfiguration.CalendarPath = newPath;
          break;
      }

      string accountFolderPath = this.AccountFolder.Path + this.AccountFolder.Delimiter;

      // Both arguments are full paths, built by prefixing the account folder and its delimiter to
      // the old and new relative paths.
      OnSpecialFolderPathChanged(type, accountFolderPath + oldPath, accountFolderPath + newPath);
    }

    public override IAccountConfiguration Configuration
    {
      get { return this.configuration; }
    }

    public AirSyncAccountConfiguration AirSyncConfiguration
    {
      get { return this.configuration; }
    }

    protected override void LoadInt()
    {
      this.contactSynchronizer = new AirSyncContactSynchronizer(this);
      this.calendarSynchronizer = new AirSyncCalendarSynchronizer(this);

      // An exact, case-sensitive match on this server name selects the Hm mail synchronizer. Every
      // other server gets the As variant.
      if (this.configuration.Server == "m.hotmail.com")
        this.mailSynchronizer = new AirSyncHmMailSynchronizer(this);
      else
        this.mailSynchronizer = new AirSyncAsMailSynchronizer(this);
    }

    protected override void UnloadInt()
    {
    }

    protected override void GoOnlineInt()
    {
      this.server = this.AirSyncConfiguration.Server;

      // The folder synchronizer's pre step runs before the item synchronizers go online, and its
      // post step runs after all of them.
      this.folderSynchronizer.GoOnlinePre();

      this.contactSynchronizer.GoOnline();
      this.mailSynchronizer.GoOnline();
      this.calendarSynchronizer.GoOnline();

      this.folderSynchronizer.GoOnlinePost();

      // A null handler starts the initial folder refresh without a per-item callback.
      this.ReceiveAsync(null);
    }

    protected override void GoOfflineInt(OfflineReason reason)
    {
      // Takes the synchronizers offline in reverse order, leaving the folder synchronizer last.
      this.calendarSynchronizer.GoOffline();
      this.mailSynchronizer.GoOffline();
      this.contactSynchronizer.GoOffline();
      this.folderSynchronizer.GoOffline();
    }

    public override string ProtocolName
    {
      get { return "AirSync"; }
    }

    public override AccountType AccountType
    {
      get { return AccountType.Mail | AccountType.Contact | AccountType.Calendar; }
    }

    public override OptionsControl CreateOptionsControl()
    {
      return new AirSyncOptionsControl(this);
    }

    /// <summary>
    /// Blocks the caller until the completion callback sets the event, whatever the completion
    /// status. There is no timeout.
    /// </summary>
    public void Send(IEnumerable<MailItem> items, EventHandler<ItemEventArgs<MailItem>> sentItem)
    {
      AutoResetEvent waitEvent = new AutoResetEvent(false);

      this.mailSynchronizer.SendAsync(items, sentItem, delegate(CompletionEventArgs c)
      {
        waitEvent.Set();
      });

      waitEvent.WaitOne();
    }

    /// <summary>
    /// Passes no completion callback, so the caller learns of progress only through sentItem.
    /// </summary>
    public void SendAsync(IEnumerable<MailItem> items, EventHandler<ItemEventArgs<MailItem>> sentItem)
    {
      this.mailSynchronizer.SendAsync(items, sentItem, null);
    }

    /// <summary>
    /// Unlike Send, this returns without waiting. receivedItem is passed to ReceiveAsync, which
    /// does not use it.
    /// </summary>
    public void Receive(EventHandler<ItemEventArgs<MailItem>> receivedItem)
    {
      this.ReceiveAsync(receivedItem);
    }

    /// <summary>
    /// Yields every descendant but not topFolder itself. Direct children come first, then each
    /// child's subtree in turn.
    /// </summary>
    private IEnumerable<Folder> AllFolders(Folder topFolder)
    {
      foreach (Folder f in topFolder.Subfolders)
      {
        yield return f;
      }

      foreach (Folder f in topFolder.Subfolders)
      {
        foreach (Folder ff in AllFolders(f))
        {
          yield return ff;
        }
      }
    }

    public void ReceiveAsync(EventHandler<ItemEventArgs<MailItem>> receivedItem)
    {
      // The whole pass is handed to RunIfOnline. The folder tree is refreshed first, so the folder
      // walk in the callback sees folders the server just reported.
      this.RunIfOnline(delegate
      {
        ((IFolderSynchronizer)this.folderSynchronizer).SynchronizeSubfolders(this.AccountFolder, 
                                                      SynchronizationPriority.BackgroundForced,
                                                      delegate(CompletionEventArgs e)
        {
          // Nothing below runs unless the subfolder refresh succeeds. Each folder carrying the
          // Mail flag is then forced to synchronize.
          if (e.CompletionStatus == CompletionStatus.Success)
          {
            foreach (Folder folder in AllFolders(this.AccountFolder))
            {
              if ((folder.Type & FolderType.Mail) != 0)
              {
                folder.Synchronize(SynchronizationPriority.BackgroundForced);
              }
            }

            // create is false, so a missing role folder is skipped rather than created. Inbox is
            // requested explicitly here even though it may already have been queued as a mail
            // folder.
            Folder inbox = this.GetSpecialFolder(SpecialFolderType.Inbox, false);

            if (inbox != null)
              inbox.Synchronize(SynchronizationPriority.BackgroundForced);

            Folder cal = this.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);

            if (cal != null)
              cal.Synchronize(SynchronizationPriority.BackgroundForced);

            Folder contacts = this.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);

            if (contacts != null)
              contacts.Synchronize(SynchronizationPriority.BackgroundForced);
          }
        });
      }, null);
    }

    /// <summary>
    /// Forwards provisioning straight to the folder synchronizer, together with the caller's status
    /// reporter and cancellation token.
    /// </summary>
    internal void Provision(WorkerStatus status, CancellationToken cancellationToken)
    {
      this.folderSynchronizer.Provision(status, cancellationToken);
    }

    #region ISchedulingAccount Members

    public string UserDisplayName
    {
      // Taken from the binding account, which must implement ISchedulingAccount.
      get { return ((ISchedulingAccount)this.BindingAccount).UserDisplayName; }
    }

    public Uri[] UserAddresses
    {
      // A single mailto URI built from the bound mail account's address. BindingAccount must be a
      // MailAccount, or the cast throws.
      get { return new Uri[] { new Uri("mailto:" + ((MailAccount)this.BindingAccount).MailConfiguration.EmailAddress.Address) }; }
    }

    public Uri SentByAddress
    {
      // No separate sent-by address is offered.
      get { return null; }
    }

    public bool SupportsInvites
    {
      get { return true; }
    }

    public bool SupportsCounterProposal
    {
      get { return false; }
    }

    /// <summary>
    /// Attachments are refused for every item type.
    /// </summary>
    public bool SupportsAttachments(FolderType itemType)
    {
      return false;
    }

    public bool SupportsTaskDelegation
    {
      get { return true; }
    }

    /// <summary>
    /// Free/busy lookup is not available over this account and always throws.
    /// </summary>
    public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returns false for every object and action. PerformScheduling below does nothing.
    /// </summary>
    public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
    {
      return false;
    }

    public void PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, bool showUI)
    {
    }

    /// <summary>
    /// UserAddresses always holds exactly one URI, so this returns that address rather than null.
    /// </summary>
    public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
    {
      return this.UserAddresses.FirstOrDefault();
    }

    public Uri GetPrimaryUserAddress(Folder folder)
    {
      return this.UserAddresses.FirstOrDefault();
    }
    #endregion
  }
}
