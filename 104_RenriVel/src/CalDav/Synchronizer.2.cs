/*
 * Implements the CalDAV synchronizer's folder and access-control hooks, and a set of commands that
 * talk to the server through the account connector. The commands patch a calendar's color, list
 * proxy delegates, search principals for addresses, request free/busy data, synchronize the
 * configured default folders, and bootstrap the account's server options. Each command keeps its
 * result in fields that the caller reads after it finishes; FreebusyInfo, for example, queues a
 * command and then waits on it. OnlineLock serializes access to the synchronizer's online state
 * through a monitor. The lookup, delegate and free/busy commands build their URLs from the
 * principal and schedule-outbox URIs in the CalDAV configuration, and bootstrap calls
 * UpdatePrincipalUri when the principal URI is still missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading;
using System.IO;
using System.Xml;
using System.Resources;

using RenriVel.Agents;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.iCalendar;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Zlib;
using RenriVel.Schedule;
using RenriVel.Windows;
using RenriVel.Picture;
using RenriVel.AccessControl;
using RenriVel.Contact;
using RenriVel.Accounts;

using RenriVel.CalDav.ProtocolCommands;
using RenriVel.MicrosoftActiveSync;
using RenriVel.Schedule.Freebusy;
using StorageRelation = RenriVel.Storage.Data.Relation;
using Property = RenriVel.CalDav.ProtocolCommands.Property;
using StandardAttendeeType = RenriVel.Schedule.Attendee.StandardAttendeeType;

using RenriVel.Resources.Protocols.CalDav;
using RenriVel.UI;

using MailExceptions = RenriVel.ExceptionUtils;

using RenriVel.Net.Http;
using RenriVel.Licensing;

namespace RenriVel.CalDav
{
  partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
  {
    /// <summary>
    /// Visibility changes need no server work here, so both hooks do nothing.
    /// </summary>
    void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
    void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

    /// <summary>
    /// Every folder is reported readable, whatever the folder's actual server permissions.
    /// </summary>
    bool global::RenriVel.Storage.Synchronization.IAccessControlSynchronizer.IsFolderReadable(Folder folder) => true;

    private partial class PatchFolderPropertiesCommand : Command
    {
      /// <summary>
      /// Holding the folder's lock keeps the PROPPATCH and the local save together, so two updates
      /// to the same folder cannot interleave.
      /// </summary>
      public override void Execute(WorkerStatus status)
      {
        lock (folderInfo.folderLock)
        {
          var uri = GetFullPath(synchronizer.account, folderInfo.Folder);
          // Sends the folder color as a hex string in the calendar-color property of the namespace
          // given here, with no properties to remove.
          var command = new ProppatchCommand(uri, new[] { new ProppatchItem("calendar-color", "http://apple.com/ns/ical/", ColorToHexValue(folderInfo.Folder.Color)) }, null);
          var response = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, this.CancellationToken) as MultiStatusResponse;
          using (response)
          {
            // Only the syncFlags field is written back to the repository; the response status is
            // not inspected before saving.
            RepositoryFactory.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, new[] { "syncFlags" });
          }
        }
        // Clears the folder's pending-command slot only if it still holds this command, so a newer
        // patch command queued meanwhile is not erased.
        Interlocked.CompareExchange(ref folderInfo.patchFolderCommand, null, this);
      }

      /// <summary>
      /// An aborted command releases the slot the same way, so a later color change can queue a
      /// fresh command.
      /// </summary>
      public override void AbortExecution(bool inProgress)
      {
        Interlocked.CompareExchange(ref folderInfo.patchFolderCommand, null, this);
        base.AbortExecution(inProgress);
      }
    }

    /// <summary>
    /// Reads the principal's calendar-proxy-read-for and calendar-proxy-write-for properties and
    /// splits the principals they list into read and write delegates.
    /// </summary>
    private class ListDelegatesCommand : Command
    {
      private readonly Synchronizer synchronizer;
      private List<Principal> readPrincipals = new List<Principal>();
      private List<Principal> writePrincipals = new List<Principal>();

      public ListDelegatesCommand(Synchronizer synchronizer)
      {
        this.synchronizer = synchronizer;
      }

      public override void Execute(WorkerStatus status)
      {
        try
        {
          var command = new RenriVel.CalDav.ProtocolCommands.ListDelegatesCommand(GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.PrincipalUri));
          using (var response = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, command, CancellationToken))
          {
            // Exactly one response item, the principal itself, is expected; otherwise both lists
            // stay empty.
            if (!response.Success || response.Items.Count != 1)
              return;
            var props = response.Items.Values.First().Properties;

            Property p;
            // Each property value is a raw XML fragment of DAV:response elements, one per
            // principal that granted proxy rights.
            foreach (var collection in new[] { "calendar-proxy-write-for", "calendar-proxy-read-for" })
            {
              if (!props.TryGetValue(collection, out p) || p.PropertyStatus.Status != RenriVel.CalDav.ProtocolCommands.HttpStatusCode.OK)
                continue;
              // Whitespace is ignored so that IsStartElement lands on the next element and not on
              // indentation between responses.
              using (var xmlr = XmlReader.Create(new StringReader(p.Value), new XmlReaderSettings { IgnoreWhitespace = true }))
              {
                xmlr.ReadStartElement();
                // The loop stops at the first node that is not a DAV:response start element, for
                // example the wrapper's end tag.
                while (xmlr.IsStartElement() && xmlr.LocalName == "response" && xmlr.NamespaceURI == "DAV:")
                {
                  ResponseItem item;
                  using (var subreader = xmlr.ReadSubtree())
                    item = new ResponseItem(subreader);
                  // Once the subtree reader is disposed, the outer reader sits on the response's
                  // end tag, and ReadEndElement steps past it to the next sibling.
                  xmlr.ReadEndElement();
                  Property displayname, principaluri;
                  // A principal is kept only when both its display name and its principal URL came
                  // back with an OK status.
                  if (item.Properties.TryGetValue("displayname", out displayname) && displayname.PropertyStatus.Status == HttpStatusCode.OK &&
                      item.Properties.TryGetValue("principal-URL", out principaluri) && principaluri.PropertyStatus.Status == HttpStatusCode.OK)
                  {
                    var prin = new Principal(CalDavXml.GetHrefValue(principaluri.Value), displayname.Value);
                    if (collection == "calendar-proxy-write-for")
                      writePrincipals.Add(prin);
                    else
                      readPrincipals.Add(prin);
                  }
                }
              }
            }
          }
        }
        catch (InvalidOperationException)
        {
          // account is removed while refreshing.
        }
      }

      /// <summary>
      /// Callers get read-only views, so the lists can only be filled by Execute.
      /// </summary>
      public IList<Principal> ReadPrincipals
      {
        get { return readPrincipals.AsReadOnly(); }
      }
      public IList<Principal> WritePrincipals
      {
        get { return writePrincipals.AsReadOnly(); }
      }
    }

    /// <summary>
    /// Runs a principal property search on the server and turns the matches into AddressLookup
    /// entries filtered by the requested AddressType flags.
    /// </summary>
    private class LookupAddressesCommand : Command
    {
      Synchronizer synchronizer;
      AddressType addressType;
      string searchText;
      AddressLookup[] lookups;

      public LookupAddressesCommand(Synchronizer synchronizer, AddressType addressType, string searchText)
      {
        this.synchronizer = synchronizer;
        this.addressType = addressType;
        this.searchText = searchText;
      }

      public override void Execute(WorkerStatus status)
      {
        var principalName = new PropertyDefinition("DAV:", "displayname");
        var firstName = new PropertyDefinition("http://calendarserver.org/ns/", "first-name");
        var lastName = new PropertyDefinition("http://calendarserver.org/ns/", "last-name");
        var email = new PropertyDefinition("http://calendarserver.org/ns/", "email-address-set");
        var address = new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "calendar-user-address-set");
        var cuType = new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "calendar-user-type");
        // The display name and user type are always requested; the email and address sets are
        // requested only when the flags need them, which keeps the reply smaller.
        List<PropertyDefinition> properties = new List<PropertyDefinition> { principalName, cuType };
        if ((addressType & AddressType.EmailAddress) != 0)
          properties.Add(email);
        if ((addressType & (AddressType.CalendarAddress | AddressType.LocationAddress)) != 0)
          properties.Add(address);
        // The search text is matched against display name, first name, last name and email, so a
        // hit on any one of these returns the principal.
        var command = new PrincipalSearchCommand(
          GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.PrincipalUri), true,
          new[]
          {
            new KeyValuePair<PropertyDefinition,string>(principalName, searchText),
            new KeyValuePair<PropertyDefinition,string>(firstName, searchText),
            new KeyValuePair<PropertyDefinition,string>(lastName, searchText),
            new KeyValuePair<PropertyDefinition,string>(email, searchText)
          }, properties.ToArray());
        try
        {
          using (var response = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, command, CancellationToken))
          {
            // A 5xx status, or a plain OK instead of a multi-status reply, marks the account with
            // NoAddressLookup and returns an empty result.
            if (response.StatusCode >= HttpStatusCode.InternalServerError || response.StatusCode == HttpStatusCode.OK)
            {
              // the server might not be able to handle the command at all...
              synchronizer.account.CalDavConfiguration.HackOptions |= HackOptions.NoAddressLookup;
              this.lookups = new AddressLookup[0];
              return;
            }
            // Other failures are shown in the GUI status, but any items the response holds are
            // still processed below.
            if (!response.Success)
            {
              GUIStatus.Instance.AddAction(synchronizer.Account.CalDavConfiguration.AccountName, RenriVel.Resources.Protocols.CalDav.Synchronizer.FailedToGetPrincipals + " (" + response.StatusMessage + ")", true);
            }
            var lookups = new List<AddressLookup>();
            Property label, emails, addresses, type;
            foreach (var item in response.Items.Values)
            {
              StandardAttendeeType cutype = StandardAttendeeType.Unknown;
              if (item.Properties.TryGetValue("calendar-user-type", out type) && type.PropertyStatus.Status == HttpStatusCode.OK)
                cutype = StringToStandardAttendeeType(type.Value);
              // Rooms pass only when LocationAddress is requested; every other user type,
              // including Unknown, needs EmailAddress or CalendarAddress. With only
              // LocationAddress set, an INDIVIDUAL is skipped and a ROOM is kept.
              if (cutype == StandardAttendeeType.Room && (addressType & AddressType.LocationAddress) == 0)
                continue;
              else if (cutype != StandardAttendeeType.Room && (addressType & (AddressType.EmailAddress | AddressType.CalendarAddress)) == 0)
                continue;
              // A principal without an OK display name is dropped entirely, even if it has
              // addresses.
              if (item.Properties.TryGetValue("displayname", out label) && label.PropertyStatus.Status == HttpStatusCode.OK)
              {
                List<Uri> addressUris = new List<Uri>();
                Uri uri;
                // Each email is turned into a mailto URI; a value that doesn't parse as an
                // absolute URI is skipped.
                if (item.Properties.TryGetValue("email-address-set", out emails) && emails.PropertyStatus.Status == HttpStatusCode.OK)
                {
                  foreach (var email2 in CalDavXml.GetEmailAddresses(emails.Value))
                  {
                    if (Uri.TryCreate("mailto:" + email2, UriKind.Absolute, out uri))
                      addressUris.Add(uri);
                  }
                }
                if (item.Properties.TryGetValue("calendar-user-address-set", out addresses) && addresses.PropertyStatus.Status == HttpStatusCode.OK)
                {
                  foreach (var address2 in CalDavXml.GetHrefValues(addresses.Value))
                  {
                    // only accept urn or mailto addresses. the others are HTTP urls to 
                    // the principal resource, and we can quite safely ignore them.
                    if (address2.StartsWith("urn:", StringComparison.OrdinalIgnoreCase) ||
                        address2.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                      addressUris.Add(new Uri(address2));
                  }
                }
                // An entry can have an empty address array when the principal has a name but no
                // usable addresses.
                lookups.Add(new AddressLookup(cutype, label.Value, addressUris.ToArray()));
              }
            }
            this.lookups = lookups.ToArray();
          }
        }
        catch (InvalidOperationException)
        {
          // account is removed while searching.
          this.lookups = new AddressLookup[0];
        }
      }

      /// <summary>
      /// Matching is exact and case-sensitive, so "room" or any unlisted value maps to Unknown.
      /// </summary>
      private StandardAttendeeType StringToStandardAttendeeType(string cuType)
      {
        switch (cuType)
        {
          case "INDIVIDUAL": return StandardAttendeeType.Individual;
          case "GROUP": return StandardAttendeeType.Group;
          case "ROOM": return StandardAttendeeType.Room;
          case "RESOURCE": return StandardAttendeeType.Resource;
          default: return StandardAttendeeType.Unknown;
        }
      }

      public AddressLookup[] Lookups
      {
        get { return lookups; }
      }
    }

    /// <summary>
    /// Asks the schedule outbox for the busy times of a set of attendees, in the window between
    /// startLocal and endLocal, on the organizer's behalf.
    /// </summary>
    private class GetFreebusyCommand : Command
    {
      private readonly Synchronizer synchronizer;
      private readonly Uri organizer;
      private readonly Uri[] attendees;
      private readonly DateTime startLocal;
      private readonly DateTime endLocal;
      private readonly string maskUid;
      private IFreebusy[] freebusy;

      public GetFreebusyCommand(Synchronizer synchronizer, Uri organizer, Uri[] attendees, DateTime startLocal, DateTime endLocal, string maskUid)
      {
        this.synchronizer = synchronizer;
        this.organizer = organizer;
        this.attendees = attendees;
        this.startLocal = startLocal;
        this.endLocal = endLocal;
        this.maskUid = maskUid;
      }

      private RenriVel.iCalendar.Property CreateProperty(string propertyName, Uri address)
      {
        return new RenriVel.iCalendar.Property(propertyName, new CalAddressValue(address));
      }

      /// <summary>
      /// Scans the whole reply for CalDAV calendar-data elements, parses each text body as a
      /// calendar, and keeps one wrapped VFREEBUSY per calendar that has one.
      /// </summary>
      public IFreebusy[] GetFreebusyData(Stream stream)
      {
        XmlReader reader = XmlReader.Create(stream);
        List<IFreebusy> results = new List<IFreebusy>();
        while (reader.ReadToFollowing("calendar-data", "urn:ietf:params:xml:ns:caldav"))
        {
          // The element text is re-encoded as UTF-8 bytes because the Calendar parser takes a
          // stream.
          var mem = new MemoryStream(Encoding.UTF8.GetBytes(reader.ReadElementContentAsString()));
          Calendar cal = new Calendar(mem);
          var freebusy = cal.Components.Find("VFREEBUSY") as RenriVel.iCalendar.Freebusy;
          if (freebusy != null)
            results.Add(new RenriVel.Schedule.Freebusy.Freebusy(freebusy));
        }
        return results.ToArray();
      }

      /// <summary>
      /// Builds a VFREEBUSY request with a fresh UID and the current UTC stamp, posts it to the
      /// outbox, and parses the reply into the freebusy field.
      /// </summary>
      public override void Execute(WorkerStatus status)
      {
        var url = GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.ScheduleOutboxUri);
        Calendar calendar = new Calendar();
        RenriVel.iCalendar.Freebusy freebusy = new RenriVel.iCalendar.Freebusy();
        freebusy.Properties.Add(new RenriVel.iCalendar.Property("UID", new TextValue(Guid.NewGuid().ToString(), false)));
        freebusy.Stamp = DateTime.UtcNow;
        // Start and End are converted from local time to UTC before they go into the request.
        freebusy.Start = startLocal.ToUniversalTime();
        freebusy.End = endLocal.ToUniversalTime();
        freebusy.Properties.Add(CreateProperty("ORGANIZER", this.organizer));
        foreach (var attendee in this.attendees)
          freebusy.Properties.Add(CreateProperty("ATTENDEE", attendee));
        // When a mask UID is given it is sent as X-CALENDARSERVER-MASK-UID, so the server can
        // leave that event's own time out of the busy results.
        if (this.maskUid != null)
          freebusy.Properties.Add(new RenriVel.iCalendar.Property("X-CALENDARSERVER-MASK-UID", new TextValue(this.maskUid, false)));
        calendar.Method = "REQUEST";
        calendar.Components.Add(freebusy);
        var recipients = new List<string>();
        foreach (var attendee in this.attendees)
          recipients.Add(attendee.OriginalString);
        // Recipients are taken from each attendee's OriginalString, the same addresses that appear
        // in the ATTENDEE properties.
        ICommand command = new FreebusyCommand(url, calendar, this.organizer.OriginalString, recipients.ToArray());

        // Errors are swallowed and freebusy stays null; FreebusyInfo reports that null as the
        // server not returning free/busy information.
        try
        {
          GetResponse response = (GetResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, command, CancellationToken);
          using (var stream = response.GetResponseStream())
            this.freebusy = GetFreebusyData(stream);
        }
        catch (ExceptionUtils.Exception)
        { }
        catch (SystemException)
        { }
      }

      public IFreebusy[] Freebusy { get { return freebusy; } }
    }

    /// <summary>
    /// Takes the synchronizer's online monitor for as long as the instance lives and releases it on
    /// Dispose; it must be used in a using block so Enter and Exit pair up.
    /// </summary>
    private class OnlineLock : IDisposable
    {
      Synchronizer synchronizer;
      bool inQueue;

      public OnlineLock(Synchronizer synchronizer)
      {
        this.synchronizer = synchronizer;
        // make sure not to deadlock if we're being run from a queue. 
        var currentQueue = SynchronizationQueue.Current;
        // Code already running on the synchronizer's own queue skips the monitor, so it cannot
        // block on a lock held by a thread that is waiting for that queue.
        if (currentQueue != null && currentQueue == synchronizer.queue)
          inQueue = true;
        if (!inQueue)
          Monitor.Enter(this.synchronizer.onlineLock);
      }

      public void Dispose()
      {
        if (!inQueue)
          Monitor.Exit(synchronizer.onlineLock);
      }

      /// <summary>
      /// Code running on the queue is treated as online without reading the flag.
      /// </summary>
      public bool IsOnline { get { return inQueue || synchronizer.online; } }
    }

    /// <summary>
    /// Synchronizes each default calendar, task and contact folder configured at Background
    /// priority or above, plus the scheduling inbox, creating local folders first where needed.
    /// </summary>
    private class SynchronizeDefaultFoldersCommand : Command
    {
      Synchronizer synchronizer;

      public SynchronizeDefaultFoldersCommand(Synchronizer synchronizer)
      {
        this.synchronizer = synchronizer;
      }

      /// <summary>
      /// Walks the path one segment at a time below the account folder. For account path "acc" and
      /// path "acc/cal/home", it looks up "acc/cal", then "acc/cal/home".
      /// </summary>
      public void SynchronizeFolderByPath(string path)
      {
        Folder folder = null;
        // The path must be the account folder itself or lie below it, because the substring skips
        // the account path and its delimiter.
        if (!path.Equals(synchronizer.Account.AccountFolder.Path, StringComparison.OrdinalIgnoreCase))
        {
          string parentPath = synchronizer.Account.AccountFolder.Path;
          // Splits on '/' regardless of the account folder's Delimiter.
          var subPaths = path.Substring(parentPath.Length + 1).Split('/');
          foreach (var sub in subPaths)
          {
            var newPath = parentPath + "/" + sub;
            folder = Folder.GetFolder(newPath);
            if (folder == null)
            {
              // A missing segment triggers a forced foreground subfolder sync of its parent and
              // one more lookup; if the folder still isn't there the whole call returns.
              synchronizer.SynchronizeSubfolders(Folder.GetFolder(parentPath), SynchronizationPriority.ForegroundForced, null);
              folder = Folder.GetFolder(newPath);
              if (folder == null)
                return;
            }
            parentPath = newPath;
          }
        }
        else
          folder = synchronizer.Account.AccountFolder;
        // A folder can carry more than one type flag, and then each matching synchronizer runs on
        // it at Background priority.
        if (folder != null)
        {
          if ((folder.Type & FolderType.Contact) != 0)
            synchronizer.contactSynchronizer.Synchronize(folder, SynchronizationPriority.Background, null);
          if ((folder.Type & FolderType.Event) != 0)
            synchronizer.eventSynchronizer.Synchronize(folder, SynchronizationPriority.Background, null);
          if ((folder.Type & FolderType.Task) != 0)
            synchronizer.taskSynchronizer.Synchronize(folder, SynchronizationPriority.Background, null);
        }
      }

      /// <summary>
      /// Collects the unique default paths, then synchronizes them one after another.
      /// </summary>
      public override void Execute(WorkerStatus status)
      {
        var account = synchronizer.Account;
        // The ordinal sorted list keeps the paths in ordinal order; the Contains checks stop a
        // folder shared by two defaults from being added twice.
        SortedList<string> paths = new SortedList<string>(StringComparer.Ordinal);
        if (account.CalDavConfiguration.DefaultCalendarPriority >= SynchronizationPriority.Background &&
          account.CalDavConfiguration.DefaultCalendarPath != null)
        {
          paths.Add(account.CalDavConfiguration.DefaultCalendarPath);
        }
        if (account.CalDavConfiguration.DefaultTasksPriority >= SynchronizationPriority.Background &&
          account.CalDavConfiguration.DefaultTasksPath != null &&
          !paths.Contains(account.CalDavConfiguration.DefaultTasksPath))
        {
          paths.Add(account.CalDavConfiguration.DefaultTasksPath);
        }
        if (account.CalDavConfiguration.DefaultContactsPriority >= SynchronizationPriority.Background &&
          account.CalDavConfiguration.DefaultContactsPath != null &&
          !paths.Contains(account.CalDavConfiguration.DefaultContactsPath))
        {
          paths.Add(account.CalDavConfiguration.DefaultContactsPath);
        }
        // The inbox path is added only for SRV bootstrap accounts that have a schedule inbox URI,
        // and is built with the account folder's delimiter.
        if (account.CalDavConfiguration.UseSrvBootstrap &&
          account.CalDavConfiguration.ScheduleInboxUri != null)
        {
          paths.Add(account.AccountFolder.Path + account.AccountFolder.Delimiter + "inbox");
        }
        foreach (var path in paths)
        {
          SynchronizeFolderByPath(path);
        }
      }
    }

    /// <summary>
    /// Free/busy source for one organizer and set of attendees, answering each query by running
    /// GetFreebusyCommand on the synchronizer's queue.
    /// </summary>
    public class FreebusyInfo : IFreebusyInfo
    {
      Synchronizer synchronizer;
      Uri organizer;
      Uri[] attendees;

      public FreebusyInfo(Synchronizer synchronizer, Uri organizer, Uri[] attendees)
      {
        this.synchronizer = synchronizer;
        this.organizer = organizer;
        this.attendees = attendees;
      }

      /// <summary>
      /// Throws when there are no attendees, when offline, or when the command produced no data;
      /// otherwise it returns the parsed free/busy entries.
      /// </summary>
      public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
      {
        if (attendees == null)
          throw new MailExceptions.OperationException("No data source to obtain freebusy information from");
        GetFreebusyCommand command;
        // The online check and the enqueue happen under the lock, so the state can't go offline
        // between them.
        using (OnlineLock onlineLock = new OnlineLock(synchronizer))
        {
          if (!onlineLock.IsOnline)
            throw new MailExceptions.OperationException("Unable to get free/busy information when offline");
          command = new GetFreebusyCommand(synchronizer, this.organizer, this.attendees, startLocal, endLocal, maskUid);
          synchronizer.queue.AddCommand(command);
        }
        // The wait happens after the lock is released, so other callers can still take the online
        // lock while the server answers.
        command.Wait();
        // A null result covers every error the command swallowed, as well as a command that never
        // ran its request.
        if (command.Freebusy == null)
          throw new RenriVel.ExceptionUtils.OperationException(string.Format("Error when retrieving freebusy information: {0}", "The server didn't return any free busy information"));
        return command.Freebusy;
      }
    }

    private partial class BootstrapCommand : Command
    {
      private Synchronizer synchronizer;

      public BootstrapCommand(Synchronizer synchronizer)
      {
        this.synchronizer = synchronizer;
      }

      /// <summary>
      /// Normalizes the host, discovers or refreshes the principal, gathers server capabilities
      /// from OPTIONS, and then updates the default calendar.
      /// </summary>
      public override void Execute(WorkerStatus status)
      {
        var account = synchronizer.account.CalDavConfiguration;
        Uri baseUri;
        var host = synchronizer.account.CalDavConfiguration.Host.Trim();
        if (!host.StartsWith("http://") && !host.StartsWith("https://"))
        {
          synchronizer.account.CalDavConfiguration.Host = "http://" + host;
        }
        // UriFormatException derives from FormatException, so a malformed host ends as a
        // ConnectionException with the invalid host message.
        try
        {
          baseUri = new Uri(synchronizer.account.CalDavConfiguration.Host);
        }
        catch (FormatException)
        {
          throw new MailExceptions.ConnectionException(synchronizer.account, RenriVel.Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
        }

        // Without a principal URI the principal is discovered from the base URI first; with one,
        // the principal's properties are refreshed and told so through the true argument.
        if (account.PrincipalUri == null)
        {
          UpdateOptions(baseUri);
          UpdatePrincipalUri(baseUri);
          UpdatePrincipalProperties(baseUri, false);
        }
        else
        {
          UpdatePrincipalProperties(baseUri, true);
        }
        // With SRV bootstrap and at least one home set, capabilities come from the home sets;
        // otherwise they come from the principal URI. This second UpdateOptions replaces what the
        // first one stored.
        if (account.HomeSet.Length > 0 && account.UseSrvBootstrap)
        {
          UpdateOptions(account.HomeSet.Select((home) => GetAbsolutePath(synchronizer.account, home)).ToArray());
        }
        else
        {
          UpdateOptions(GetAbsolutePath(synchronizer.account, account.PrincipalUri));
        }
        UpdateDefaultCalendar();
      }

      /// <summary>
      /// Issues OPTIONS on each URI and ORs the capabilities and server-specific workarounds from
      /// every reply, then writes the totals to the configuration.
      /// </summary>
      private void UpdateOptions(params Uri[] baseUris)
      {
        var account = synchronizer.account.CalDavConfiguration;
        HackOptions hackOptions = 0;
        DavOptions davOptions = 0;
        AllowOptions allowOptions = 0;
        // The convert options and the local flag sets start from their base values on each call,
        // so nothing from an earlier call carries over.
        synchronizer.scheduleConvertOptions = 0;
        synchronizer.contactConvertOptions = ContactConvertOptions.PreserveOptions;
        foreach (var baseUri in baseUris)
        {
          // The one host named here is never queried with OPTIONS; fixed options are used for it
          // instead.
          if (baseUri.Host != "caldav.secureserver.net")
          {
            var command = new OptionsCommand(baseUri);
            using (var response = (OptionsResponse)synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken))
            {
              // Servers are told apart by prefixes of the Server header, a host suffix and a
              // response header, and each match adds its own workaround flags.
              bool hasCommunigate = response.Server.StartsWith("CommuniGatePro", StringComparison.OrdinalIgnoreCase);
              bool hasGarageSync = response.Server.StartsWith("GSE", StringComparison.OrdinalIgnoreCase);
              bool hasIceWarp = response.Server.StartsWith("IceWarp/", StringComparison.OrdinalIgnoreCase);
              bool hasKerioConnect = response.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase);
              bool hasEgroupware = response.Server.StartsWith("eGroupWare");
              bool isYahoo = baseUri.Host.EndsWith("yahoo.com");
              bool hasSabre = response.Headers.ContainsKey("X-Sabre-Version");
              if (hasIceWarp)
              {
                try
                {
                  // The text after the eight-character prefix is parsed as a version. For "10.2.1"
                  // the types flag is set (minor 2 is at most 2), but the busy-status flag is not
                  // (minor 2 is above 1). Unparsable text skips all five flags in this block.
                  Version iceWarpVersion = new Version(response.Server.Substring(8));
                  if (iceWarpVersion.Major < 10 || (iceWarpVersion.Major == 10 && iceWarpVersion.Minor <= 2))
                    synchronizer.contactConvertOptions |= ContactConvertOptions.IceWarpTypes;
                  if (iceWarpVersion.Major < 10 || (iceWarpVersion.Major == 10 && iceWarpVersion.Minor <= 1))
                    synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.XOutlookBusyStatus;
                  synchronizer.contactConvertOptions |= ContactConvertOptions.IceWarpGroups;
                  synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.AllDayAsDate;
                  synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.AvoidRelativeTaskAlarms;
                }
                catch (FormatException) { }
              }
              if (baseUri.Host.EndsWith(".icloud.com"))
              {
                synchronizer.contactConvertOptions |= ContactConvertOptions.ICloudTypes;
                synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.AvoidAcknowledgedFutureValue | ScheduleConvertOptions.RenameTimezonesToOlson;
                hackOptions |= HackOptions.HomesetAsBaseUri;
              }
              // DAV, DASL and Allow capabilities are taken only from successful replies, while the
              // header-based workaround flags apply either way.
              if (response.Success)
              {
                davOptions |= response.DavOptions;
                foreach (var method in response.Dasl)
                {
                  if (method.Equals("<DAV:basicsearch>", StringComparison.Ordinal))
                    davOptions |= DavOptions.DaslBasicSearch;
                }
                if (hasIceWarp)
                  davOptions |= DavOptions.CalendarSchedule;
                allowOptions |= response.AllowOptions;
              }
              // Some server types are given nested calendars and address books, one skips the
              // supported-report-set property, and others get special ways of converting
              // schedules.
              if (hasIceWarp || hasKerioConnect)
                hackOptions |= HackOptions.NestedCalendars | HackOptions.NestedAddressbooks;
              if (hasEgroupware)
                hackOptions |= HackOptions.AvoidSupportedReportSet;
              if (hasGarageSync || hasCommunigate)
                synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.LastAckInMainComponent;
              if (hasGarageSync)
                synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.AllDayAsDate;
              if (isYahoo)
              {
                hackOptions |= HackOptions.BrokenBaseUris;
                synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.RenameTimezonesToOlson;
              }
              if (hasSabre)
              {
                synchronizer.scheduleConvertOptions |= ScheduleConvertOptions.RenameTimezonesToOlson;
              }
            }
          }
          else
          {
            // Note that GoDaddy requires that you're using authentication, but the account
            // doesn't need to be the one used for CalDAV.
            davOptions = DavOptions.CalendarAccess | DavOptions.CalendarAutoSchedule;
            hackOptions = HackOptions.GoDaddy | HackOptions.BrokenBaseUris;
          }
        }
        // DavOptionsMask limits which of the discovered capabilities the account is allowed to
        // use.
        account.HackOptions = hackOptions;
        account.DavOptions = davOptions & account.DavOptionsMask;
        account.AllowOptions = allowOptions;
      }
    }
  }
}
