/*
 * Imports iCalendar events and to-dos into a storage folder on a BackgroundWorker, either from an
 * already parsed Calendar or from a list of local paths and http/https URLs. ImportDataWorker
 * drives the job: for file input it loops over the paths, ImportFile opens and parses each one and
 * turns failures into dialogs whose answer decides retry, skip or stop, and ImportFromCalendar
 * runs the two-pass import shared by both inputs. Items without a recurrence id go in first, then
 * overriding instances are attached to the masters queued in the first pass. Progress fields are
 * shared state: steps set a per-file fraction that updateProgress folds into an overall percent,
 * reported to the worker at most every 250 ms unless forced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Importers;
using RenriVel.Protocols;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Streams;
using RenriVel.UI;
using Microsoft.Experimental.IO;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Properties;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Importers.Ics
{
    /// <summary>
    /// Represents ICS (iCalendar) format importer backend.
    /// </summary>
    internal class IcsImport : IImporterJob
    {
        /// <summary>
        /// Set by ImportDataWorker; reportProgress calls it, so the progress methods must not run
        /// before ImportDataWorker has stored it.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Parent window for every dialog shown during the import, also stored by ImportDataWorker.
        /// </summary>
        private IWin32Window owner;

        /// <summary>
        /// Computed once in each constructor from the destination folder and exposed through
        /// ImportedToLocalFolders.
        /// </summary>
        private bool importedToLocalFolders;
        /// <summary>
        /// Set once a calendar holds events (or, for skipTasks, to-dos) that the destination folder
        /// cannot take; they stay set for the rest of the job, so the warning appears once and
        /// later files drop those items, and ImportDataWorker clears them at the start.
        /// </summary>
        private bool skipEvents;
        private bool skipTasks;

        /// <summary>
        /// Minimum gap between unforced progress reports in setProgressAction.
        /// </summary>
        private readonly int reportProgressMs = 250;

        /// <summary>
        /// filesDone is the zero-based index of the current file and filesTodo the file count;
        /// filesTodo stays 0 when importing from a Calendar instance, which makes updateProgress
        /// use the per-file fraction alone.
        /// </summary>
        private int filesDone = 0;
        private int filesTodo = 0;

        /// <summary>
        /// Fraction, 0 to 1, of the current file done: 0 when it starts, 0.25 once opened, 0.5 to
        /// 0.75 in the first import pass and 0.75 to 1 in the second.
        /// </summary>
        private float progressDone = 0f;

        private string progressAction;
        private string progressFile;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first unforced setProgressAction always reports.
        /// </summary>
        private DateTime nextProgressUpdate;

        /// <summary>
        /// Last computed percent and message plus dirty flags; reportProgress sends only what
        /// changed and then clears the flags.
        /// </summary>
        private int actualPercent = 0;
        private string actualMessage;
        private bool changedPercent = false;
        private bool changedMessage = false;

        private Storage.Application.Folder destinationFolder;
        private string[] files;

        /// <summary>
        /// True only from the Calendar constructor, in which case files stays null and
        /// ImportDataWorker takes the branch that never reads it.
        /// </summary>
        private bool importFromCalendar = false;
        private Calendar importCalendar = null;

        #region Properties

        /// <summary>
        /// Gets importer name.
        /// </summary>
        public string Name
        {
            get { return Resources.Importers.Ics.Importing; }
        }

        /// <summary>
        /// Gets flags indicating whether import was targeted at local folders only.
        /// </summary>
        public bool ImportedToLocalFolders
        {
            get { return importedToLocalFolders; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of IcsImport from Calendar instance
        /// </summary>
        /// <param name="calendar">Calendar instance</param>
        /// <param name="destinationFolder">Folder to destinate to</param>
        public IcsImport(Calendar calendar, Storage.Application.Folder destinationFolder)
        {
            importFromCalendar = true;
            importCalendar = calendar;
            this.destinationFolder = destinationFolder;
            importedToLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }

        /// <summary>
        /// Create new instance of IcsImport from Calendar file path
        /// </summary>
        /// <param name="path">Calendar file path</param>
        /// <param name="destinationFolder">Folder to destinate to</param>
        public IcsImport(string path, Storage.Application.Folder destinationFolder)
        {
            // Splits a semicolon-separated path list and drops empty entries, so "a.ics;;b.ics;"
            // yields two files.
            this.files = path.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            this.destinationFolder = destinationFolder;
            this.importedToLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }

        /// <summary>
        /// Create new instance of IcsImport from Calendar file paths
        /// </summary>
        /// <param name="files">Calendar file paths</param>
        /// <param name="destinationFolder">Folder to destinate to</param>
        public IcsImport(IEnumerable<string> files, Storage.Application.Folder destinationFolder)
        {
            // Copies the sequence into a new array, so later changes to the caller's collection do
            // not affect the job.
            this.files = new List<string>(files).ToArray();
            this.destinationFolder = destinationFolder;
            this.importedToLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }

        #endregion

        #region Methods

        #region Progress Reporting

        /// <summary>
        /// Initializes global progress for multiple files
        /// </summary>
        protected void initProgress(int items)
        {
            // Must run before the per-file progress calls; it also resets the done count to zero.
            filesTodo = items;
            filesDone = 0;
        }

        /// <summary>
        /// Sets progress for individual file
        /// </summary>
        /// <param name="file">current file name</param>
        /// <param name="action">current file action text</param>
        /// <param name="itemIndex">current file index</param>
        protected void setProgressFile(string file, string action, int itemIndex)
        {
            // itemIndex counts finished files, so file i starts at i / filesTodo of the total;
            // e.g. the third of four files (index 2) starts at 50%.
            filesDone = itemIndex;

            progressAction = action;
            progressFile = shortenPath(file);
            progressDone = 0f;

            // Reports without the throttle check, because a new file always changes the message.
            updateProgress();
            updateProgressMessage();
            reportProgress();
        }

        private string shortenPath(string file)
        {
            // Paths over 42 characters keep their first and last 20 characters around an ellipsis,
            // giving 41 characters; a 60-character path has its middle 20 characters replaced by
            // the ellipsis.
            if (file.Length > 42)
            {
                return string.Format("{0}…{1}", file.Substring(0, 20), file.Substring(file.Length - 20));
            }
            else
            {
                return file;
            }
        }

        /// <summary>
        /// Sets progress state (message and value)
        /// </summary>
        /// <param name="action">progress message</param>
        /// <param name="progress">progress value</param>
        /// <param name="force">force global update</param>
        protected void setProgressAction(string action, float progress, bool force)
        {
            progressAction = action;
            progressDone = progress;

            // Unforced calls within 250 ms of the last report only store the action and fraction,
            // which the next report picks up; forced calls mark phase changes and always report.
            if (force || DateTime.UtcNow >= nextProgressUpdate) {
                updateProgress();
                updateProgressMessage();
                reportProgress();

                // The throttle window restarts only after an actual report.
                nextProgressUpdate = DateTime.UtcNow.AddMilliseconds(reportProgressMs);
            }
        }

        /// <summary>
        /// Sets progress value
        /// </summary>
        /// <param name="progress">progress value</param>
        protected void setProgress(float progress)
        {
            // Unlike setProgressAction this neither rebuilds the message nor checks the throttle.
            progressDone = progress;
            updateProgress();
            reportProgress();
        }

        /// <summary>
        /// Updates local progress value
        /// </summary>
        protected void updateProgress()
        {
            // With files the value is (filesDone + progressDone) / filesTodo; e.g. file index 1 of
            // 4 at fraction 0.5 gives 1.5 / 4 = 0.375, so 37 after truncation. Without files the
            // fraction alone is scaled to a percent.
            int newPercent = (int) ((filesTodo > 0 ? (filesDone + progressDone) / filesTodo : progressDone) * 100);

            // Clamped to 0..100 before comparing with the last reported value.
            if (newPercent < 0) {
                newPercent = 0;
            }
            else if (newPercent > 100) {
                newPercent = 100;
            }

            // Only a real change marks the percent dirty, so an unchanged percent is not reported
            // again.
            if (newPercent != actualPercent) {
                actualPercent = newPercent;
                changedPercent = true;
            }
        }

        /// <summary>
        /// Updates local progress message
        /// </summary>
        protected void updateProgressMessage()
        {
            if (importFromCalendar) {
                // using Calendar class so no display of file name and files count here
                actualMessage = progressAction;
            }
            else {
                // Adds the shortened file name and a one-based file counter, filesDone + 1, to the
                // action text.
                actualMessage = string.Format(Resources.Importers.Ics.ActionMessage, progressFile, progressAction, filesDone + 1, filesTodo);
            }
            // Always marked changed, so every call leads to a message report.
            changedMessage = true;
        }

        /// <summary>
        /// Updates progress in BackgroundWorker
        /// </summary>
        protected void reportProgress()
        {
            // A message report carries the percent too, so it clears both flags; otherwise only a
            // changed percent is sent.
            if (changedMessage) {
                worker.ReportProgress(actualPercent, actualMessage);
                changedPercent = false;
                changedMessage = false;
            }
            else if (changedPercent) {
                worker.ReportProgress(actualPercent);
                changedPercent = false;
            }
        }

        #endregion

        /// <summary>
        /// Calendar objects import handler
        /// </summary>
        /// <param name="worker">worker</param>
        /// <param name="e">job parameters</param>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Stored for the progress helpers and the dialogs in ImportFile and
            // ImportFromCalendar.
            this.worker = worker;
            this.owner = owner;
            // Reset per job so warnings about item kinds the folder cannot take are shown again.
            this.skipEvents = this.skipTasks = false;

            if (importFromCalendar) {
                // importing from Calendar
                ImportFromCalendar(worker, importCalendar, destinationFolder, string.Empty);
            }
            else {
                // no iCalendar file content? enumerate files in path and import each of file

                initProgress(this.files.Length);

                // The index advances only for answers that move on: Retry repeats the same file,
                // and stopping answers call CancelAsync so the CancellationPending check ends the
                // loop.
                DialogResult userDecision = DialogResult.None;
                int i = 0;
                while (i < this.files.Length) {
                    string file = this.files[i];

                    if (worker.CancellationPending) {
                        break;
                    }

                    // show starting file import progress
                    setProgressFile(file, Resources.Importers.Ics.ActionGet, i);

                    // ImportFile returns None after an import without dialogs, which falls into
                    // default and moves to the next file; Abort also comes back when the import
                    // saw a cancellation.
                    userDecision = this.ImportFile(worker, file, destinationFolder);
                    switch (userDecision) {
                        case DialogResult.Abort:
                        case DialogResult.Cancel:
                        case DialogResult.No:
                            // The break only leaves the switch; the while loop ends at the next
                            // CancellationPending check.
                            worker.CancelAsync();
                            break;
                        case DialogResult.Retry:
                            // retry current file
                            break;
                        case DialogResult.OK:
                        case DialogResult.Yes:
                        case DialogResult.Ignore:
                        default:
                            // proceed with next file
                            i++;
                            break;
                    }
                }
            }

            // Sent also after cancellation, so the worker always ends with 100% and the completed
            // message.
            worker.ReportProgress(100, Resources.UI.Forms.Completed);
        }

        /// <summary>
        /// Returns the answer of the error dialog shown for a failure, Abort on cancellation, or
        /// None when no dialog was needed; ImportDataWorker maps the answer to retry, next file or
        /// stop.
        /// </summary>
        private DialogResult ImportFile(BackgroundWorker worker, string file, Storage.Application.Folder folder)
        {
            long fileSize = 1;
            var dlgResult = DialogResult.None;

            try {
                // read full file into stream
                Stream fStream;
                try {
                    // Only ArgumentException from opening is caught here, with an OK/Cancel
                    // dialog; other exceptions from opening, parsing or importing reach the outer
                    // catch blocks.
                    fStream = this.getStream(file, out fileSize);
                }
                catch (ArgumentException ex) {
                    // The dialog runs through the main invoke control and writes its answer into
                    // the captured dlgResult, which is read after SafeInvoke returns.
                    Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                            // cannot get stream, perhaps url is incorrect
                            dlgResult = MessageBox.Show(
                                owner,
                                string.Format(Resources.Importers.Ics.ErrorOpen, file, ex.Message),
                                string.Empty,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Error);
                        }));
                    return dlgResult;
                }

                // The stream is disposed when the import finishes, returns early or throws.
                using (fStream) {
                    if (worker.CancellationPending) {
                        return DialogResult.Abort;
                    }

                    // Forced so the 0.25 fraction is shown even inside the throttle window.
                    setProgressAction(Resources.Importers.Ics.ActionRead, 0.25f, true);

                    // import from stream with VObject library
                    if (!this.ImportFromCalendar(worker, new Calendar(new StreamReader(fStream)), folder, file)) {
                        // ImportFromCalendar returns false only when it saw a pending
                        // cancellation.
                        return DialogResult.Abort;
                    }
                }
            }
            catch (NotSupportedException ex) {
                // Not-supported and format errors offer only OK, so the loop goes on to the next
                // file; the web, missing-file, I/O and access errors below offer Abort, Retry and
                // Ignore.
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorNotSupported, file, ex.Message),
                            string.Empty,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }));
            }
            catch (WebException ex) {
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorWebFile, file, ex.Message),
                            string.Empty,
                            MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error);
                    }));
            }
            catch (FileNotFoundException) {
                // FileNotFoundException derives from IOException, so this catch must stay before
                // the IOException one to show the missing-file message.
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorFileNotFound, file),
                            string.Empty,
                            MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error);
                    }));
            }
            catch (IOException ex) {
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorIO, file, ex.Message),
                            string.Empty,
                            MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error);
                    }));
            }
            catch (UnauthorizedAccessException) {
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorUnauthorized, file),
                            string.Empty,
                            MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error);
                    }));
            }
            catch (FormatException ex) {
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        dlgResult = MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Ics.ErrorImportingFile, file, ex.Message),
                            string.Empty,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }));
            }

            return dlgResult;
        }

        /// <summary>
        /// Import data from Calendar class
        /// </summary>
        /// <param name="worker">BackgroundWorker used for communication with parent thread</param>
        /// <param name="calendar">Calendar instance to import data from</param>
        /// <param name="folder">folder to store data in</param>
        /// <param name="file">imported file path</param>
        /// <returns>true if not canceled by user</returns>
        private bool ImportFromCalendar(BackgroundWorker worker, Calendar calendar, Storage.Application.Folder folder, string file)
        {
            // Map each original UID of a recurring master queued in the first pass to its item, so
            // the second pass can attach overrides even when the master got a fresh UID.
            Dictionary<string, EventItem> recurrentEvent = new Dictionary<string, EventItem>();
            Dictionary<string, TaskItem> recurrentTask = new Dictionary<string, TaskItem>();

            // verify whether there is something to import into folder of right kind
            bool hasEvents = false, hasTasks = false;
            // Pre-scan that decides whether to warn about item kinds the folder cannot hold; it
            // stops as soon as both kinds are found.
            foreach (ScheduleComponent component in calendar.Components.FindAll<ScheduleComponent>()) {
                if (component is Event) {
                    hasEvents = true;
                }
                else if (component is Todo) {
                    hasTasks = true;
                }

                if (hasEvents && hasTasks) {
                    break;
                }

                if (worker.CancellationPending) {
                    return false;
                }
            }

            // Folder type is a flag set, so a folder can accept events, tasks or both.
            bool isEventsFolder = (folder.Type & Enums.FolderType.Events) != 0;
            bool isTasksFolder = (folder.Type & Enums.FolderType.Tasks) != 0;

            if (hasEvents && !isEventsFolder && !skipEvents) {
                // Taskbar progress is paused while the modal warning is up and resumed after it
                // closes.
                if (Win7TaskbarUtils.IsSupported) {
                    Win7TaskbarUtils.PauseProgress();
                }
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        // show error message for import object types issue
                        if (importFromCalendar && string.IsNullOrEmpty(file)) {
                            MessageBox.Show(
                                owner,
                                string.Format(Resources.Importers.Ics.CannotImportItemEvent, folder.DisplayName),
                                Resources.UI.Forms.ErrorTitle,
                                MessageBoxButtons.OK);
                        }
                        else {
                            MessageBox.Show(
                                owner,
                                string.Format(
                                    Resources.Importers.Ics.CannotImportFileEvent, Path.GetFileName(file), folder.DisplayName),
                                Resources.UI.Forms.ErrorTitle,
                                MessageBoxButtons.OK);
                        }
                    }));
                // From here the events of this and all later files in the job are skipped without
                // another warning.
                skipEvents = true;
                if (Win7TaskbarUtils.IsSupported) {
                    Win7TaskbarUtils.ResumeProgress();
                }
            }

            if (hasTasks && !isTasksFolder && !skipTasks) {
                if (Win7TaskbarUtils.IsSupported) {
                    Win7TaskbarUtils.PauseProgress();
                }
                Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), (MethodInvoker)(() => {
                        if (importFromCalendar && string.IsNullOrEmpty(file)) {
                            MessageBox.Show(
                                owner,
                                string.Format(Resources.Importers.Ics.CannotImportItemTask, folder.DisplayName),
                                Resources.UI.Forms.ErrorTitle,
                                MessageBoxButtons.OK);
                        }
                        else {
                            MessageBox.Show(
                                owner,
                                string.Format(
                                    Resources.Importers.Ics.CannotImportFileTask, Path.GetFileName(file), folder.DisplayName),
                                Resources.UI.Forms.ErrorTitle,
                                MessageBoxButtons.OK);
                        }
                    }));
                skipTasks = true;
                if (Win7TaskbarUtils.IsSupported) {
                    Win7TaskbarUtils.ResumeProgress();
                }
            }

            // Counts all components and serves as the denominator of the progress fraction in both
            // passes.
            int calendarComponentCount = calendar.Components.Count;
            setProgressAction(
                string.Format(Resources.Importers.Ics.ActionImportSimple, 0, calendarComponentCount),
                0.5f,
                true);

            // firstly import non-overriden events and tasks
            using (ImportQueueUidCache queue = new ImportQueueUidCache(folder, 1000, 1000000, 1000)) {
                // calendar property not used in import
                calendar.Method = null;

                int i = 0;
                foreach (ScheduleComponent schitem in calendar.Components.FindAll<ScheduleComponent>()) {
                    if (worker.CancellationPending) {
                        return false;
                    }

                    // The first pass takes only components without a recurrence id, that is
                    // standalone items and recurrence masters; overrides wait for the second pass.
                    if (schitem.RecurrenceId == null) {
                        string uid = null;
                        if (isEventsFolder && schitem is Event && !skipEvents) {
                            // event
                            Event calendarEvent = schitem as Event;

                            // Original UID kept before any replacement so overrides in the file
                            // that refer to it still find this master.
                            uid = calendarEvent.Uid;
                            // Draws GUIDs until the UID is non-empty, not already in the folder
                            // and not among UIDs queued in this pass; e.g. a file item whose UID
                            // already exists is added as a separate item under a new GUID rather
                            // than matched.
                            while (string.IsNullOrEmpty(calendarEvent.Uid)
                                || folder.EventItems.FindScheduleObject(calendarEvent.Uid) != null
                                || queue.ContainsCachedUid(calendarEvent.Uid)) {
                                // generate new UID for event which does not have one or for existing one
                                calendarEvent.Uid = new Uid(Guid.NewGuid().ToString());
                            }

                            EventItem event_ = new EventItem(new Schedule.Event.EventComposer(calendar, calendarEvent, null));
                            queue.Add(event_, calendarEvent.GetApproximateSize());

                            // Only recurring masters with an original UID are registered; a later
                            // master with the same original UID replaces the earlier entry.
                            if (calendarEvent.RecurrenceRule != null && uid != null) {
                                recurrentEvent[uid] = event_;
                            }
                        }
                        else if (isTasksFolder && schitem is Todo && !skipTasks) {
                            // task
                            Todo calendarTask = schitem as Todo;

                            uid = calendarTask.Uid;
                            while (string.IsNullOrEmpty(calendarTask.Uid)
                                || folder.TaskItems.FindScheduleObject(calendarTask.Uid) != null
                                || queue.ContainsCachedUid(calendarTask.Uid)) {
                                // generate new UID for task which does not have one or for existing one
                                calendarTask.Uid = new Uid(Guid.NewGuid().ToString());
                            }

                            TaskItem task = new TaskItem(new Schedule.Task.TaskComposer(calendar, calendarTask, null));
                            queue.Add(task, calendarTask.GetApproximateSize());

                            if (calendarTask.RecurrenceRule != null && uid != null) {
                                recurrentTask[uid] = task;
                            }
                        }
                    }

                    // Called for every component, including skipped ones and overrides.
                    queue.ConditionalFlush();

                    i++;
                    // The first pass covers fractions 0.5 to 0.75; e.g. component 10 of 40 gives
                    // 0.5 + 0.25 * 10 / 40 = 0.5625. Unforced, so reports are throttled.
                    setProgressAction(
                        string.Format(Resources.Importers.Ics.ActionImportSimple, i, calendarComponentCount),
                        0.5f + 0.25f * i / calendarComponentCount,
                        false);
                }
            }

            // process all overriden events and tasks afterwards
            Dictionary<OidRecurrenceIdPair, object> overriden = new Dictionary<OidRecurrenceIdPair, object>();
            // The second pass starts after the first queue has been disposed, so every master is
            // queued and its queue closed before overrides that reference it are built.
            using (ImportQueue queue = new ImportQueue(folder, 1000, 1000000, int.MaxValue)) {
                int i = 0;
                setProgressAction(
                    string.Format(Resources.Importers.Ics.ActionImportOverriden, i, calendarComponentCount),
                    0.75f + 0.25f * i / calendarComponentCount,
                    true);

                foreach (ScheduleComponent schitem in calendar.Components.FindAll<ScheduleComponent>()) {
                    if (worker.CancellationPending) {
                        return false;
                    }

                    // for is an overriden event
                    if (schitem.RecurrenceId != null) {
                        // can add or ignore events
                        if (isEventsFolder && schitem is Event && !skipEvents) {
                            Event calendarEvent = schitem as Event;
                            EventItem recurrenceMaster = null;

                            Schedule.Event.EventComposer compositionFromDb;
                            // Override of a master from the first pass: it takes the master's
                            // current UID and is composed against it; e.g. master "A" renamed to a
                            // GUID because "A" already existed still receives its overrides.
                            if (calendarEvent.Uid != null && recurrentEvent.TryGetValue(calendarEvent.Uid, out recurrenceMaster)) {
                                // this UID exists in db, add only if whole base of this event is imported
                                calendarEvent.Uid = new Uid(recurrenceMaster.ComponentUid);
                                compositionFromDb = new Schedule.Event.EventComposer(calendar, calendarEvent, recurrenceMaster);

                                // validate there is not another same overriden event
                                OidRecurrenceIdPair pair = new OidRecurrenceIdPair(recurrenceMaster.DataObject.Oid, compositionFromDb.RecurrenceIdUtc);
                                // The pairs of master Oid and UTC recurrence id seen so far act as
                                // a set; a repeat of the same instance in the file is dropped and
                                // the first one kept.
                                if (overriden.ContainsKey(pair)) {
                                    // do not import twice same overriden event when it is twice there
                                    compositionFromDb = null;
                                }
                                else {
                                    overriden.Add(pair, null);
                                }
                            }
                            else {
                                // generate new UID for event which does not have one or for existing one
                                if (string.IsNullOrEmpty(calendarEvent.Uid)
                                    || folder.EventItems.FindScheduleObject(calendarEvent.Uid) != null) {
                                    // An override whose master was not queued in the first pass is
                                    // imported as a standalone item: it gets a fresh UID when
                                    // empty or already in the folder, and its recurrence id is
                                    // cleared below.
                                    calendarEvent.Uid = new Uid(Guid.NewGuid().ToString());
                                }

                                // set import as one-off event
                                calendarEvent.RecurrenceId = null;
                                compositionFromDb = new Schedule.Event.EventComposer(calendar, calendarEvent, null);
                            }

                            if (compositionFromDb != null) {
                                queue.Add(new EventItem(compositionFromDb), calendarEvent.GetApproximateSize());
                            }
                        }
                        else if (isTasksFolder && schitem is Todo && !skipTasks) {
                            Todo calendarTask = schitem as Todo;
                            TaskItem recurrenceMaster = null;

                            Schedule.Task.TaskComposer compositionFromDb;
                            // Same handling as for events, against the task masters and the shared
                            // pair set.
                            if (calendarTask.Uid != null && recurrentTask.TryGetValue(calendarTask.Uid, out recurrenceMaster)) {
                                // this UID exists in db, add only if whole base of this task is imported
                                calendarTask.Uid = new Uid(recurrenceMaster.ComponentUid);
                                compositionFromDb = new Schedule.Task.TaskComposer(calendar, calendarTask, recurrenceMaster);

                                // validate there is not another same overriden task
                                OidRecurrenceIdPair pair = new OidRecurrenceIdPair(recurrenceMaster.DataObject.Oid, compositionFromDb.RecurrenceIdUtc);
                                if (overriden.ContainsKey(pair)) {
                                    // do not import twice same overriden task when it is twice there
                                    compositionFromDb = null;
                                }
                                else {
                                    overriden.Add(pair, null);
                                }
                            }
                            else {
                                // generate new UID for task which does not have one or for existing one
                                if (string.IsNullOrEmpty(calendarTask.Uid)
                                    || folder.TaskItems.FindScheduleObject(calendarTask.Uid) != null) {
                                    calendarTask.Uid = new Uid(Guid.NewGuid().ToString());
                                }

                                // set import as one-off task
                                calendarTask.RecurrenceId = null;
                                compositionFromDb = new Schedule.Task.TaskComposer(calendar, calendarTask, null);
                            }

                            if (compositionFromDb != null) {
                                queue.Add(new TaskItem(compositionFromDb), calendarTask.GetApproximateSize());
                            }
                        }
                    }

                    queue.ConditionalFlush();

                    i++;
                    // The second pass covers fractions 0.75 to 1; the report is forced when the
                    // counter reaches the component count.
                    setProgressAction(
                        string.Format(Resources.Importers.Ics.ActionImportOverriden, i, calendarComponentCount),
                        0.75f + 0.25f * i / calendarComponentCount,
                        i == calendarComponentCount);
                }
            }

            // True only means no cancellation was seen; kinds the folder cannot take and duplicate
            // overrides may still have been skipped.
            return true;
        }

        private Stream getStream(string file, out long fileSize)
        {
            Stream stream;

            // read from URL or file
            if (file.StartsWith("http://") || file.StartsWith("https://")) {
                byte[] data;
                using (WebClient client = new WebClient()) {
                    // Download failures surface as WebException, which ImportFile turns into an
                    // Abort/Retry/Ignore dialog.
                    data = client.DownloadData(file);
                }
                fileSize = data.Length;
                stream = new ScatteredMemoryStream(data);
            }
            else {
                stream = LongPathFile.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                fileSize = file.Length;
            }

            return stream;
        }

        #endregion
    }
}
