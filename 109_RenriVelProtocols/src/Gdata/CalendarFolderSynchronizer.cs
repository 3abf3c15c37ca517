/*
 * Keeps the account's calendars in step with local event folders through the Google Calendar API.
 * Each remote calendar is split across two resources: the calendar itself carries the title, and
 * the user's calendar-list entry carries color and default popup reminder. Listing reads
 * calendar-list entries page by page and turns each into a Folder whose UniqueId is the calendar
 * id and whose VersionId is the ETag. Upload and Delete call both resources in a fixed order, and
 * the upload or delete context is committed once the first step that fixes the folder's identity
 * has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Requests;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Gdata
{
  internal class CalendarFolderSynchronizer : Common.FolderSynchronizer
  {
    public CalendarFolderSynchronizer(GdataAccount account)
      : base(account, FolderType.Event)
    {
    }

    public CalendarService Service { get; set; }

    public override void GoOnlinePre()
    {
      RunRequest((workerStatus, cancellationToken) =>
        {
          // Runs only while no default calendar is configured. It looks up the "primary" calendar
          // and stores its id as the account's default calendar path. Failures use the
          // DefaultCalendarError message.
          if (((GdataCalendarAccountConfiguration)account.Configuration).DefaultCalendarId == null)
          {
            Calendar calendar = FetchHelper.FetchWithCancellation(Service.Calendars.Get("primary"), cancellationToken);

            ((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultCalendar, calendar.Id);
          }
        }, null, global::RenriVel.Resources.Protocols.Gdata_base.DefaultCalendarError);
      base.GoOnlinePre();
    }

    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
      return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
    }

    private Folder CalendarToFolder(CalendarListEntry calendar)
    {
      Folder folder = new Folder(account, FolderType.Event, calendar.Id);
      // Only the first reminder whose method is "popup" becomes the folder default. Other reminder
      // methods are ignored.
      EventReminder defaultReminder = calendar.DefaultReminders == null ? null : calendar.DefaultReminders.FirstOrDefault(r => r.Method == "popup");

      folder.dataObject.Properties["displayName"] = calendar.Summary;
      int color;
      if (ColorConvert.TryParseColor(calendar.BackgroundColor, out color))
      {
        folder.Color = color;
      }
      // Minutes are stored as ticks; for example, 10 minutes becomes 10 * 600,000,000 =
      // 6,000,000,000. The value -1 means no default reminder, and FolderToCalendarListEntry reads
      // it back the same way.
      folder.dataObject.Properties["defaultReminderAdvance"] = defaultReminder == null || !defaultReminder.Minutes.HasValue ? -1 : defaultReminder.Minutes.Value * TimeSpan.TicksPerMinute;
      // Calendars the user can only read, or see only as free/busy, are flagged so local edits are
      // neither allowed nor uploaded.
      if (calendar.AccessRole == "reader" || calendar.AccessRole == "freeBusyReader")
      {
        folder.dataObject.Flags |= Storage.FolderFlags.ReadOnly | Storage.FolderFlags.PreventUpdate;
      }

      ((ISynchronizableRepositoryItem)folder.dataObject).UniqueId = calendar.Id;
      ((ISynchronizableRepositoryItem)folder.dataObject).VersionId = calendar.ETag;

      return folder;
    }

    private Calendar FolderToCalendar(Folder folder)
    {
      // Only Summary is set, so a patch built from this object changes only the calendar title.
      Calendar calendar = new Calendar();

      calendar.Summary = folder.DisplayName;

      return calendar;
    }

    private static string ColorToHexValue(int color)
    {
      int r = (color >> 16) & 0xFF;
      int g = (color >> 8) & 0xFF;
      int b = color & 0xFF;

      // For example, 0x3366CC gives "#3366CC". Bits above the low 24 are dropped.
      return String.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
    }

    private CalendarListEntry FolderToCalendarListEntry(Folder folder)
    {
      CalendarListEntry calendarListEntry = new CalendarListEntry();

      if (folder.Color != null)
      {
        int color = folder.Color.Value;
        int foreground = GetForegroundColor(color);

        calendarListEntry.BackgroundColor = ColorToHexValue(color);
        calendarListEntry.ForegroundColor = ColorToHexValue(foreground);
      }
      // A -1 tick advance sends an empty reminder list, which clears the defaults. Otherwise the
      // advance is truncated to whole minutes, so 90 seconds becomes 1.
      calendarListEntry.DefaultReminders = folder.DefaultReminderAdvance.Ticks == -1 ? new EventReminder[0] : new[] { new EventReminder() { Method = "popup", Minutes = (long)(int)folder.DefaultReminderAdvance.TotalMinutes } };

      return calendarListEntry;
    }

    private int GetForegroundColor(int baseColor)
    {
      int r = (baseColor >> 16) & 0xFF;
      int g = (baseColor >> 8) & 0xFF;
      int b = baseColor & 0xFF;

      // Chooses white or black text from a weighted brightness. For 0x3366CC: (51*299 + 102*587 +
      // 204*114) / 1000 = 98379 / 1000 = 98. That is below 128, so the text is white.
      return ((r * 299) + (g * 587) + (b * 114)) / 1000 < 128 ? 0xFFFFFF : 0x000000;
    }

    protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
    {
      CalendarListResource.ListRequest request = Service.CalendarList.List();
      List<Folder> folders = new List<Folder>();

      // Follows NextPageToken until the server returns none. A page with null Items adds nothing,
      // but paging still continues.
      while (true)
      {
        CalendarList response = FetchHelper.FetchWithCancellation(request, cancellationToken);

        if (response.Items != null)
        {
          folders.AddRange(response.Items.Select(CalendarToFolder));
        }

        if (response.NextPageToken == null)
        {
          break;
        }

        request.PageToken = response.NextPageToken;
      }

      return folders.ToArray();
    }

    protected Folder GetFolder(Folder folder)
    {
      // Unlike the other calls, this Fetch takes no cancellation token.
      return CalendarToFolder(Service.CalendarList.Get((string)((ISynchronizableRepositoryItem)folder.dataObject).UniqueId).Fetch());
    }

    protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
    {
      bool committed = false;

      try
      {
        // A folder with no UniqueId has never been uploaded, so the calendar must be inserted
        // before its list entry can be patched.
        bool isNew = ((ISynchronizableRepositoryItem)folder.dataObject).UniqueId == null;

        if (isNew)
        {
          Calendar calendar = FetchHelper.FetchWithCancellation(Service.Calendars.Insert(FolderToCalendar(folder)), cancellationToken);

          ((ISynchronizableRepositoryItem)folder.dataObject).UniqueId = calendar.Id;
          ((ISynchronizableRepositoryItem)folder.dataObject).VersionId = calendar.ETag;
          // Committing right after the insert keeps the new id and ETag even if the color and
          // reminder patch below then fails.
          uploadContext.Commit();
          committed = true;
        }

        {
          CalendarListResource.PatchRequest request = Service.CalendarList.Patch(FolderToCalendarListEntry(folder), (string)((ISynchronizableRepositoryItem)folder.dataObject).UniqueId);

          // Asks the API to take the hex BackgroundColor and ForegroundColor as given, rather than
          // mapping them to a palette color id.
          request.ColorRgbFormat = true;
          FetchHelper.FetchWithCancellation(request, cancellationToken);
        }

        if (!isNew)
        {
          // For an existing folder the title patch comes after the list-entry patch. Its returned
          // ETag becomes the stored version.
          Calendar calendar = FetchHelper.FetchWithCancellation(Service.Calendars.Patch(FolderToCalendar(folder), (string)((ISynchronizableRepositoryItem)folder.dataObject).UniqueId), cancellationToken);

          ((ISynchronizableRepositoryItem)folder.dataObject).UniqueId = calendar.Id;
          ((ISynchronizableRepositoryItem)folder.dataObject).VersionId = calendar.ETag;
          uploadContext.Commit();
          committed = true;
        }
      }
      catch (Google.GoogleApiRequestException e)
      {
        // Once committed, any API error is swallowed. Before commit, only a 403 on a folder that
        // already has an id is handled: the local folder is reverted to the server's copy. Every
        // other error is rethrown.
        if (!committed)
        {
          Folder remote;

          if (((ISynchronizableRepositoryItem)folder.dataObject).UniqueId != null && e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
          {
            if ((remote = GetFolder(folder)) != null)
            {
              uploadContext.RevertTo(remote);
            }
            else
            {
              throw;
            }
          }
          else
          {
            throw;
          }
        }
      }
    }

    protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
    {
      bool committed = false;

      try
      {
        // The calendar-list entry is removed first. After that, a 403 from deleting the calendar
        // itself is tolerated.
        FetchHelper.FetchWithCancellation(Service.CalendarList.Delete((string)((ISynchronizableRepositoryItem)folder.dataObject).UniqueId), cancellationToken);
        committed = true;
        FetchHelper.FetchWithCancellation(Service.Calendars.Delete((string)((ISynchronizableRepositoryItem)folder.dataObject).UniqueId), cancellationToken);
      }
      catch (Google.GoogleApiRequestException e)
      {
        if (e.HttpStatusCode != System.Net.HttpStatusCode.Forbidden || !committed)
        {
          // 404 and 410 mean the item is already gone, so they count as a successful delete at
          // either step.
          if (e.HttpStatusCode != System.Net.HttpStatusCode.NotFound && e.HttpStatusCode != System.Net.HttpStatusCode.Gone)
          {
            throw;
          }
        }
      }

      // Reached on success and on every tolerated error, so the local folder is removed whenever
      // nothing was rethrown.
      deleteContext.Commit();
    }
  }
}
