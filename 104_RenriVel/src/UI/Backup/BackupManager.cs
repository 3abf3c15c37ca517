/*
 * Stores the backup settings in the registry, runs the backup tool to back up or restore the open
 * database, and keeps a Windows scheduled task that runs the same backup for the current user.
 * Other code changes the settings through the properties and then calls ScheduleBackup, which
 * registers the task or deletes it and then removes older task names. The task definition is
 * rebuilt on each call from the frequency, the tool path and the profile arguments, so it always
 * matches the stored settings. ExecuteBackup and ExecuteRestore start the tool with the same
 * argument set, differing only in the mode switch.
 */
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using RenriVel.Logging;
using RenriVel.ErrorReporter;
using RenriVel.Resources.UI;
using Microsoft.Win32.TaskScheduler;
using Task = Microsoft.Win32.TaskScheduler.Task;
using Log = RenriVel.Logging.Log;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Common.UI;

#pragma warning disable CA1416

namespace RenriVel.UI.Backup
{
    public class BackupManager
    {
        private static readonly Version DbBackupIntegratedVersion = new Version("8.0.0.0");
        /// <summary>
        /// On a packaged install the tool is started through the registered app alias, otherwise
        /// through the executable name. Either name is joined with the directory of the running
        /// executable.
        /// </summary>
        private readonly string DbBackupRelativePath = MicrosoftStoreAPI.IsPackagedApp()
            ? MicrosoftStoreAPI.RegisteredAppAlias
            : "RenriVel.exe";

        /// <summary>
        /// Used in the task description and in the default backup folder.
        /// </summary>
        private readonly string brandName;
        private readonly string applicationExecutablePath;
        private readonly string taskName;
        /// <summary>
        /// Old task name with no SID in it. It is only deleted, never registered.
        /// </summary>
        private readonly string legacyTaskName;
        /// <summary>
        /// Name built from the short brand plus the SID. It stays null when no valid current task
        /// name could be built.
        /// </summary>
        private readonly string legacySidTaskName;
        private readonly string currentUserSid;
        private const string BackupTaskSetupVersionRegistryKey = "BackupTaskSetupVersion";

        public BackupManager(string brandName, string applicationExecutablePath, IErrorReporterFactory errorReporterFactory)
        {
            this.brandName = brandName;
            this.applicationExecutablePath = applicationExecutablePath;
            this.currentUserSid = Utils.Utils.GetCurentUserSID();
            this.legacyTaskName = BrandingUtils.ShortBrandName + " Database Backup";
            // The legacy SID name is only attempted when the SID gave a valid current name.
            // Otherwise both names stay null.
            if (TryCreateBackupTaskName(brandName, this.currentUserSid, out this.taskName))
            {
                TryCreateBackupTaskName(BrandingUtils.ShortBrandName, this.currentUserSid, out this.legacySidTaskName);
            }

            // Runs the scheduling once for installs whose task was set up before 8.0.0.0.
            // ScheduleCurrentUserBackupTask then stores the current version, so later
            // constructions skip this step.
            if (ShouldSchedulePreVersion8BackupUpgrade(
                BackupEnabled,
                RuntimeInformation.IsOSPlatform(OSPlatform.OSX),
                MicrosoftStoreAPI.IsPackagedApp(),
                BackupTaskSetupVersion))
            {
                ScheduleBackup();
            }
        }

        internal static bool ShouldSchedulePreVersion8BackupUpgrade(
            bool backupEnabled,
            bool isMacOS,
            bool isPackagedApp,
            Version backupTaskSetupVersion)
        {
            return backupEnabled
                && !isMacOS
                && !isPackagedApp
                && backupTaskSetupVersion < DbBackupIntegratedVersion;
        }

        internal static bool TryCreateBackupTaskName(string brandName, string currentUserSid, out string taskName)
        {
            // SecurityIdentifier rejects a malformed SID with ArgumentException, which yields
            // false instead of a bad task name. Example: brand B and SID S give "B Database Backup
            // (S)".
            taskName = null;
            if (string.IsNullOrWhiteSpace(brandName) || string.IsNullOrWhiteSpace(currentUserSid))
            {
                return false;
            }

            try
            {
                SecurityIdentifier currentUser = new SecurityIdentifier(currentUserSid);
                taskName = brandName + " Database Backup (" + currentUser.Value + ")";
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public string BackupLastDate
        {
            // NeverBackedUp is passed as the default for installs that have no stored date.
            get { return RegistrySettings.GetValue<string>("BackupLastDate", RenriVel.Resources.UI.Forms.NeverBackedUp); }
            set { RegistrySettings.SetValue("BackupLastDate", value); }
        }

        public string BackupTargetDirectory
        {
            // The default is a folder named after the brand inside My Documents.
            get { return RegistrySettings.GetValue<string>("BackupTargetDirectory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), this.brandName)); }
            set { RegistrySettings.SetValue("BackupTargetDirectory", value); }
        }

        public int BackupFrequency
        {
            // Holds an index from 0 to 7 that RegisterBackupTask maps to an interval. The default
            // passed here is 3, which is every two weeks.
            get { return RegistrySettings.GetValue("BackupFreq", 3); }
            set { RegistrySettings.SetValue("BackupFreq", value); }
        }

        public int BackupPreserveCount
        {
            // Holds how many backups to keep, with a default of 1. The value is stored here only
            // and is not passed to the tool in this class.
            get { return RegistrySettings.GetValue("BackupPreserveNumber", 1); }
            set { RegistrySettings.SetValue("BackupPreserveNumber", value); }
        }

        public bool BackupEnabled
        {
            // Stored as 1 or 0; any positive stored number reads as enabled.
            get { return RegistrySettings.GetValue<int>("BackupIsEnabled", 0) > 0; }
            set { RegistrySettings.SetValue("BackupIsEnabled", value == true ? 1 : 0); }
        }

        public Version BackupTaskSetupVersion
        {
            get
            {
                return Version.TryParse(
                    RegistrySettings.GetValue<string>(BackupTaskSetupVersionRegistryKey, string.Empty),
                    out Version version)
                    ? version
                    : new Version("0.0.0.0");
            }
            set { RegistrySettings.SetValue(BackupTaskSetupVersionRegistryKey, value.ToString()); }
        }

        /// <summary>
        /// Executes a restore operation by starting the backup tool with the restore arguments.
        /// </summary>
        public void ExecuteRestore()
        {
            try
            {
                Log.WriteLine("Executing restore");
                // Restore is not silent and passes -executeClient to the tool. Any failure,
                // including a failed process start, is shown through the error reporter form and
                // not thrown.
                string execPath = Path.Combine(this.BackupToolDirectory ?? string.Empty, this.DbBackupRelativePath);
                string[] args = this.GetRestoreArguments(silent: false, executeRenriVel: true);
                DoExecuteRestore(execPath, args);
            }
            catch (Exception exc)
            {
                Program.ErrorReporterFactory.Create().ReportException(exc, ReporterMode.ShowForm);
            }
        }

        /// <summary>
        /// Runs the backup tool silently and waits until it ends; cancelling the token stops the tool.
        /// </summary>
        public void ExecuteBackup(System.Threading.CancellationToken token)
        {
            Log.WriteLine("Executing backup");
            string execPath = Path.Combine(this.BackupToolDirectory ?? string.Empty, this.DbBackupRelativePath);
            // The registration kills the tool when the token is cancelled.
            // InvalidOperationException is swallowed because the process may already have exited.
            using (Process process = Process.Start(this.GetProcessStartInfo(execPath, string.Join(" ", this.GetBackupArguments(silent: true)))))
            using (token.Register(() => { try { process.Kill(); } catch (InvalidOperationException) { } }))
            {
                // Stdout is redirected, so it is drained before waiting. Otherwise a full pipe
                // could stop the tool from finishing.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        private string BackupToolDirectory
        {
            get { return Path.GetDirectoryName(this.applicationExecutablePath); }
        }

        public void DoExecuteRestore(string path, string[] arguments)
        {
            // The Process object is disposed at once without waiting, so the restore tool keeps
            // running on its own after this returns.
            using (Process.Start(this.GetProcessStartInfo(path, string.Join(" ", arguments))))
            {

            }
        }

        private ProcessStartInfo GetProcessStartInfo(string path, string arguments)
        {
            // No shell and no window, so the tool runs hidden with its output captured.
            return new ProcessStartInfo(path, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
        }

        private void ShowBackupFailedToScheduleError(Exception ex)
        {
            MessageBox.Show(
                string.Format(RenriVel.Resources.Utils.BackupTaskCreationFailedDescription, ex.Message),
                RenriVel.Resources.Utils.BackupTaskCreationFailedCaption);
        }

        public void ScheduleBackup()
        {
            // Any exception from either step, including a missing SID, shows a message box instead
            // of propagating. The legacy cleanup is skipped when applying the settings throws.
            try
            {
                this.ApplyCurrentUserBackupTaskSettings();
                this.DeleteLegacyBackupTasks();
            }
            catch (Exception exc)
            {
                ShowBackupFailedToScheduleError(exc);
            }
        }

        private void ScheduleCurrentUserBackupTask(string currentTaskName)
        {
            using (TaskService taskService = new TaskService())
            using (Task task = taskService.GetTask(currentTaskName))
            {
                // An existing task keeps its definition, which is cleared and rebuilt. A missing
                // task gets a new definition.
                using (Task updatedTask = task == null
                    ? this.RegisterNewDefinition(taskService, currentTaskName)
                    : this.RegisterExistingDefinition(taskService, currentTaskName, task))
                {
                    updatedTask.Enabled = this.BackupEnabled;
                    // The version is recorded only after registration succeeds, so the
                    // constructor's upgrade check stops firing.
                    this.BackupTaskSetupVersion = new Version(BrandingUtils.ShortVersion);
                }
            }
        }

        private Task RegisterExistingDefinition(TaskService service, string currentTaskName, Task existingTask)
        {
            try
            {
                using (TaskDefinition definition = existingTask.Definition)
                {
                    // Clearing first keeps a re-registration from adding triggers and actions on
                    // top of the old ones.
                    definition.Triggers.Clear();
                    definition.Actions.Clear();
                    this.ResetPrincipalToCurrentUser(definition.Principal);
                    return this.RegisterBackupTask(service, currentTaskName, definition);
                }
            }
            catch (Exception ex) when (ex is ArgumentException ||
                ex is System.Runtime.InteropServices.COMException ||
                ex is UnauthorizedAccessException)
            {
                // Failing to edit the old definition falls back to registering a fresh one under
                // the same name.
                return this.RegisterNewDefinition(service, currentTaskName);
            }
        }

        private Task RegisterNewDefinition(TaskService service, string currentTaskName)
        {
            using (TaskDefinition definition = service.NewTask())
            {
                return this.RegisterBackupTask(service, currentTaskName, definition);
            }
        }

        private void ResetPrincipalToCurrentUser(TaskPrincipal principal)
        {
            // The task runs as the current user's SID, with an interactive token at limited
            // (non-elevated) rights.
            principal.UserId = this.currentUserSid;
            principal.LogonType = TaskLogonType.InteractiveToken;
            principal.RunLevel = TaskRunLevel.LUA;
        }

        private Task RegisterBackupTask(TaskService service, string currentTaskName, TaskDefinition definition)
        {
            Frequency activeBackupFrequency = Frequency.Day1;
            // Values outside 0 to 7 keep the Day1 default set above. Example: 9 schedules a daily
            // backup.
            switch (this.BackupFrequency)
            {
                case 0: activeBackupFrequency = Frequency.Day1; break;
                case 1: activeBackupFrequency = Frequency.Day3; break;
                case 2: activeBackupFrequency = Frequency.Week1; break;
                case 3: activeBackupFrequency = Frequency.Week2; break;
                case 4: activeBackupFrequency = Frequency.Month1; break;
                case 5: activeBackupFrequency = Frequency.Month2; break;
                case 6: activeBackupFrequency = Frequency.Month3; break;
                case 7: activeBackupFrequency = Frequency.Month6; break;
            }

            definition.RegistrationInfo.Description = string.Format(RenriVel.Resources.UI.Forms.BackupTaskDescription, this.brandName);
            definition.Settings.IdleSettings.IdleDuration = new TimeSpan(0, 15, 0);
            definition.Settings.IdleSettings.WaitTimeout = new TimeSpan(12, 0, 0);
            definition.Settings.IdleSettings.StopOnIdleEnd = false;

            // StartWhenAvailable is only set on Windows major version 6 and later.
            if (Environment.OSVersion.Version.Major >= 6)
                definition.Settings.StartWhenAvailable = true;
            Trigger trigger = null;


            // Example: frequency 3 maps to Week2, which gives a weekly trigger every 2 weeks on
            // today's weekday.
            if (activeBackupFrequency == Frequency.Day1 || activeBackupFrequency == Frequency.Day3)
            {
                trigger = new DailyTrigger((short)(activeBackupFrequency == Frequency.Day1 ? 1 : 3));
            }
            else if (activeBackupFrequency == Frequency.Week1 || activeBackupFrequency == Frequency.Week2)
            {
                trigger = new WeeklyTrigger(this.GetDayOfWeek(), (short)(activeBackupFrequency == Frequency.Week1 ? 1 : 2));
            }
            else if (activeBackupFrequency == Frequency.Month1)
            {
                // GetDayOfMonth returns 1, so monthly backups run on the first of each month.
                trigger = new MonthlyTrigger(this.GetDayOfMonth());
            }
            else if (activeBackupFrequency == Frequency.Month2)
            {
                // The two-, three- and six-month choices are daily triggers with an interval of
                // 60, 90 and 180 days.
                trigger = new DailyTrigger(60);
            }
            else if (activeBackupFrequency == Frequency.Month3)
            {
                trigger = new DailyTrigger(90);
            }
            else if (activeBackupFrequency == Frequency.Month6)
            {
                trigger = new DailyTrigger(180);
            }

            using (trigger)
            {
                definition.Triggers.Add(trigger);
            }

            // The task runs the same silent backup command line as ExecuteBackup.
            string execPath = Path.Combine(this.BackupToolDirectory ?? string.Empty, this.DbBackupRelativePath);
            string arguments = string.Join(" ", this.GetBackupArguments(silent: true));
            var action = new ExecAction(execPath, arguments);
            try
            {
                definition.Actions.Add(action);
                using (var rootFolder = service.RootFolder)
                {
                    return rootFolder.RegisterTaskDefinition(currentTaskName, definition);
                }
            }
            finally
            {
                // The action is disposed even if registration throws.
                action.Dispose();
            }
        }

        internal void ApplyCurrentUserBackupTaskSettings()
        {
            string currentTaskName = this.GetCurrentTaskName();
            // A disabled setting removes the current user's task instead of registering it
            // disabled.
            if (this.BackupEnabled)
            {
                this.ScheduleCurrentUserBackupTask(currentTaskName);
            }
            else
            {
                TryDeleteBackupTask(currentTaskName);
            }
        }

        internal void DeleteLegacyBackupTasks()
        {
            TryDeleteBackupTask(this.legacyTaskName);

            // The SID-based legacy name equals the current name when the brand is the short brand.
            // Skipping it then keeps the task that was just registered.
            if (this.legacySidTaskName != null &&
                !string.Equals(this.legacySidTaskName, this.taskName, StringComparison.OrdinalIgnoreCase))
            {
                TryDeleteBackupTask(this.legacySidTaskName);
            }
        }

        private string GetCurrentTaskName()
        {
            // A null name means the SID was invalid or missing, so scheduling for this user stops
            // here.
            return this.taskName ?? throw new InvalidOperationException(
                "The current Windows user SID is not available.");
        }

        private static void TryDeleteBackupTask(string name)
        {
            try
            {
                using (TaskService taskService = new TaskService())
                using (TaskFolder root = taskService.RootFolder)
                {
                    // A missing task is ignored, and an access refusal is swallowed, so cleanup
                    // never stops scheduling.
                    root.DeleteTask(name, exceptionOnNotExists: false);
                }
            }
            catch (UnauthorizedAccessException)
            {

            }
        }

        private string[] GetBackupArguments(bool silent, bool executeRenriVel = false)
        {
            // Example with silent set: /dbbackup -backup -silence followed by the profile
            // arguments.
            string[] arguments = new List<string>()
                                .AddIf(true, "/dbbackup")
                                .AddIf(true, "-backup")
                                .AddIf(silent, "-silence")
                                .AddIf(executeRenriVel, "-executeClient")
                                .Concat(this.GetProfileArguments())
                                .ToArray();

            return arguments;
        }

        private string[] GetRestoreArguments(bool silent, bool executeRenriVel = false)
        {
            string[] arguments = new List<string>()
                                .AddIf(true, "/dbbackup")
                                .AddIf(true, "-restore")
                                .AddIf(silent, "-silence")
                                .AddIf(executeRenriVel, "-executeClient")
                                .Concat(this.GetProfileArguments())
                                .ToArray();

            return arguments;
        }

        /// <summary>
        /// The running profile, the backup folder and the instance the tool checks for: the tool
        /// works on the profile this program has open, not on the default one.
        /// </summary>
        private List<string> GetProfileArguments()
        {
            // Paths are quoted because the arguments are joined with spaces. Trailing separators
            // are trimmed so a final backslash cannot escape the closing quote, e.g. "C:\Data\"
            // becomes "C:\Data". The instance string is added unquoted and only when set.
            return new List<string>()
                .AddIf(true, "-databasedir")
                .AddIf(true, "\"" + Path.GetFullPath(Program.DbLocation).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + "\"")
                .AddIf(true, "-backupdir")
                .AddIf(true, "\"" + this.BackupTargetDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + "\"")
                .AddIf(Program.InstanceString != null, "-instanceString")
                .AddIf(Program.InstanceString != null, Program.InstanceString)
                .AddIf(Program.Startup?.LocalMutex == true, "-localMutex");
        }

        private DaysOfTheWeek GetDayOfWeek()
        {
            // Every weekday is mapped, so AllDays is only the starting value.
            DaysOfTheWeek dayOfWeek = DaysOfTheWeek.AllDays;
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Friday: dayOfWeek = DaysOfTheWeek.Friday; break;
                case DayOfWeek.Monday: dayOfWeek = DaysOfTheWeek.Monday; break;
                case DayOfWeek.Saturday: dayOfWeek = DaysOfTheWeek.Saturday; break;
                case DayOfWeek.Sunday: dayOfWeek = DaysOfTheWeek.Sunday; break;
                case DayOfWeek.Thursday: dayOfWeek = DaysOfTheWeek.Thursday; break;
                case DayOfWeek.Tuesday: dayOfWeek = DaysOfTheWeek.Tuesday; break;
                case DayOfWeek.Wednesday: dayOfWeek = DaysOfTheWeek.Wednesday; break;
            }

            return dayOfWeek;
        }

        private int GetDayOfMonth()
        {
            return 1;
        }
    }

    internal static class ListHelper
    {
        /// <summary>
        /// Returns the same list, so calls can be chained.
        /// </summary>
        public static List<T> AddIf<T>(this List<T> list, bool condition, T value)
        {
            if (condition)
                list.Add(value);
            return list;
        }
    }
}
