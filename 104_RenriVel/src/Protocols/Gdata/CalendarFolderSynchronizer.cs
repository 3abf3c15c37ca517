/*
 * Keeps Google Calendar calendars in step with local event folders. Listing reads the user's
 * calendar list page by page and turns each entry into a Folder. Upload creates or patches the
 * calendar and then patches its calendar list entry for colour and reminders. Delete unsubscribes
 * and then deletes the calendar. GoOnlinePre stores the primary calendar id as the default when
 * none is set, then hands over to the base flow. Each request runs through a GenericGapiCommand
 * built in CreateRequestCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Requests;

using RenriVel.Commands;
using RenriVel.Protocols.Google;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Gdata
{
    internal class CalendarFolderSynchronizer: FolderSynchronizer
    {
        /// <summary>
        /// Must be assigned before GoOnlinePre, listing, upload or delete run, because each of them
        /// calls through it.
        /// </summary>
        public CalendarService Service{ get; set; }

        public CalendarFolderSynchronizer(GdataAccount account)
            : base(account, FolderType.Event)
        {
        }

        public override void GoOnlinePre()
        {
            RunRequest((workerStatus, cancellationToken) =>
            {
                // The lookup runs only while no default is stored, so once it is saved the primary
                // calendar is not fetched again.
                if(((GdataAccount)account).GdataConfiguration.DefaultCalendarId == null)
                {
                    Google.Apis.Calendar.v3.Data.Calendar calendar = Service.Calendars.Get("primary").FetchWithCancellation(cancellationToken);
                    ((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultCalendar, calendar.Id);
                }
            }, (Action<CompletionEventArgs>)null, Resources.Protocols.Gdata_base.DefaultCalendarError);

            base.GoOnlinePre();
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        private Folder CalendarToFolder(CalendarListEntry calendar)
        {
            Folder outFolder = new Folder(FolderType.Event, calendar.Id);

            // Only a popup reminder counts as the folder default. Other methods are ignored, and a
            // null reminder list gives null.
            EventReminder defaultReminder = calendar.DefaultReminders == null ? null : calendar.DefaultReminders.FirstOrDefault(r => r.Method == "popup");

            outFolder.dataObject.Properties["displayName"] = calendar.Summary;
            outFolder.Color = System.Drawing.ColorTranslator.FromHtml(calendar.BackgroundColor);
            // Stored in ticks, with -1 meaning no default. For example, 10 minutes becomes 10 *
            // 600,000,000 = 6,000,000,000 ticks.
            outFolder.dataObject.Properties["defaultReminderAdvance"] = (defaultReminder == null || !defaultReminder.Minutes.HasValue) ? -1 : defaultReminder.Minutes.Value * TimeSpan.TicksPerMinute;

            // The calendar id is also the folder's unique id, and the ETag becomes its version id.
            outFolder.dataObject.UniqueId = calendar.Id;
            outFolder.dataObject.VersionId = calendar.ETag;

            return outFolder;
        }

        private Google.Apis.Calendar.v3.Data.Calendar FolderToCalendar(Folder folder)
        {
            // Only the summary goes on the calendar itself. Colour and reminders live on the
            // calendar list entry, which Upload patches separately.
            var calendar = new Google.Apis.Calendar.v3.Data.Calendar();
            calendar.Summary = folder.DisplayName;

            return calendar;
        }

        private CalendarListEntry FolderToCalendarListEntry(Folder folder)
        {
            RenriVel.UI.ColorPreset colors = new UI.ColorPreset(folder.Color);

            var entry = new CalendarListEntry()
            {
                BackgroundColor = string.Format("#{0:X2}{1:X2}{2:X2}", colors.BaseColor.R, colors.BaseColor.G, colors.BaseColor.B),
                ForegroundColor = string.Format("#{0:X2}{1:X2}{2:X2}", colors.HeaderText.R, colors.HeaderText.G, colors.HeaderText.B),
                DefaultReminders = folder.DefaultReminderAdvance.Ticks == -1 ? new EventReminder[0] : new[] { new EventReminder() { Method = "popup", Minutes = (int)folder.DefaultReminderAdvance.TotalMinutes } }
            };

            return entry;
        }

        protected override Folder[] GetFolderList(Folder homeFolder, System.Threading.CancellationToken cancellationToken)
        {
            var request = Service.CalendarList.List();

            List<Folder> outFolders = new List<Folder>();
            // Follows NextPageToken until the server returns none, collecting the calendars from
            // every page.
            while(true)
            {
                var calendars = request.FetchWithCancellation(cancellationToken);

                // A page may come back with null Items, in which case nothing is added for it.
                if(calendars.Items != null)
                    outFolders.AddRange(calendars.Items.Select(CalendarToFolder));

                if(calendars.NextPageToken == null)
                    break;

                request.PageToken = calendars.NextPageToken;
            }

            return outFolders.ToArray();
        }

        protected Folder GetFolder(Folder folder)
        {
            // This fetch takes no cancellation token. It looks up the entry by the folder's unique
            // id.
            var request = Service.CalendarList.Get((string)folder.dataObject.UniqueId).Fetch();

            return CalendarToFolder(request);
        }

        protected override void Upload(FolderUploadContext uploadContext, Folder folder, System.Threading.CancellationToken cancellationToken)
        {
            // Set once the calendar itself is saved and committed. After that point, a
            // GoogleApiRequestException from the list-entry patch is swallowed rather than
            // rethrown.
            bool folderUpdated = false;
            try
            {
                ServiceRequest<Google.Apis.Calendar.v3.Data.Calendar> request;

                // A null unique id means the folder has never been uploaded, so the calendar is
                // inserted; otherwise the existing one is patched.
                if(folder.dataObject.UniqueId == null)
                    request = Service.Calendars.Insert(FolderToCalendar(folder));
                else
                    request = Service.Calendars.Patch(FolderToCalendar(folder), (string)folder.dataObject.UniqueId);

                var newFolder =  request.FetchWithCancellation(cancellationToken);

                // The server's id and ETag are copied back before Commit, so the committed folder
                // matches the server.
                folder.dataObject.UniqueId = newFolder.Id;
                folder.dataObject.VersionId = newFolder.ETag;

                // Commit comes before the colour and reminder patch, so a failure in that patch
                // does not undo the saved calendar.
                uploadContext.Commit();
                folderUpdated = true;

                var newEntry = Service.CalendarList.Patch(FolderToCalendarListEntry(folder), (string)folder.dataObject.UniqueId);
                // Asks the server to take the hex BackgroundColor and ForegroundColor as given.
                newEntry.ColorRgbFormat = true;
                newEntry.FetchWithCancellation(cancellationToken);
            }
            catch(Google.GoogleApiRequestException e)
            {
                if(!folderUpdated)
                {
                    // A 403 on an existing calendar reverts the local folder to the server's copy
                    // instead of failing.
                    if(folder.dataObject.UniqueId != null && e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        Folder serverFolder = GetFolder(folder);
                        if(serverFolder != null)
                        {
                            uploadContext.RevertTo(serverFolder);
                            return;
                        }
                    }

                    // Any other API error raised before the commit propagates to the caller.
                    throw;
                }
            }
        }

        protected override void Delete(FolderDeleteContext deleteContext, Folder folder, System.Threading.CancellationToken cancellationToken)
        {
            // Records that the list entry was removed, so a 403 when deleting the calendar itself
            // is still treated as done.
            bool unsubscribed = false;
            try
            {
                Service.CalendarList.Delete((string)folder.dataObject.UniqueId).FetchWithCancellation(cancellationToken);
                unsubscribed = true;
                Service.Calendars.Delete((string)folder.dataObject.UniqueId).FetchWithCancellation(cancellationToken);
            }
            catch(Google.GoogleApiRequestException e)
            {
                // A 403 after unsubscribing is ignored. Any other error is ignored only when it is
                // 404 or 410, meaning the item is already gone.
                if(e.HttpStatusCode != System.Net.HttpStatusCode.Forbidden || !unsubscribed)
                {
                    if(e.HttpStatusCode != System.Net.HttpStatusCode.NotFound && e.HttpStatusCode != System.Net.HttpStatusCode.Gone)
                        throw;
                }
            }

            // Reached on success or after an ignored error, so the local deletion is committed.
            deleteContext.Commit();
        }
    }
}
