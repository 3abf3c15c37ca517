using RenriVel.Common.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace RenriVel.UI
{
    /// <summary>
    /// Utility class that provides actions with the taskbar (and the jump list) in Windows 7 and above.
    /// </summary>
    public static partial class Win7TaskbarUtils
    {
        /// <summary>
        /// Command line parameter that creates a new mail message.
        /// </summary>
        public static readonly string NewMailParameter = "/newmail";

        /// <summary>
        /// Command line parameter that creates a new contact.
        /// </summary>
        public static readonly string NewContactParameter = "/newcontact";

        /// <summary>
        /// Command line parameter that creates a new event.
        /// </summary>
        public static readonly string NewEventParameter = "/newevent";

        /// <summary>
        /// Command line parameter that creates a new task.
        /// </summary>
        public static readonly string NewTaskParameter = "/newtask";

        /// <summary>
        /// Command line parameter that creates a new note.
        /// </summary>
        public static readonly string NewNoteParameter = "/newnote";

        /// <summary>
        /// Command line parameter that creates a new chat message.
        /// </summary>
        public static readonly string NewChatMessageParameter = "/newchatmessage";

        /// <summary>
        /// Command line parameter that sets the mail as the initial main form.
        /// </summary>
        public static readonly string NewMainFormMailParameter = "/newmainform_mail";

        /// <summary>
        /// Command line parameter that sets the calendar as the initial main form.
        /// </summary>
        public static readonly string NewMainFormCalendarParameter = "/newmainform_calendar";

        /// <summary>
        /// Command line parameter that sets the contacts as the initial main form.
        /// </summary>
        public static readonly string NewMainFormContactParameter = "/newmainform_contact";

        /// <summary>
        /// Command line parameter that sets the tasks as the initial main form.
        /// </summary>
        public static readonly string NewMainFormTaskParameter = "/newmainform_task";

        /// <summary>
        /// Command line parameter that sets the attachments as the initial main form.
        /// </summary>
        public static readonly string NewMainFormAttachmentParameter = "/newmainform_attachment";

        /// <summary>
        /// Command line parameter that sets the notes as the initial main form.
        /// </summary>
        public static readonly string NewMainFormNoteParameter = "/newmainform_note";

        /// <summary>
        /// Command line parameter that sets the chat as the initial main form.
        /// </summary>
        public static readonly string NewMainFormChatParameter = "/newmainform_chat";

        /// <summary>
        /// Indicates whether the code is signed up for culture changed events.
        /// </summary>
        private static bool signedUpForCultureChangedEvents = false;

        /// <summary>
        /// Signs up for culture changed events.
        /// </summary>
        private static void SignupForCultureChangedEvents()
        {
            if (signedUpForCultureChangedEvents is false)
            {
                // The handler rebuilds the whole jump list so titles follow the new UI culture.
                // The flag ensures it is attached once, however many times CreateJumpList runs.
                CultureChanger.Instance.CultureChanged += (sender, e) => CreateJumpList();

                signedUpForCultureChangedEvents = true;
            }
        }

        /// <summary>
        /// Represents a descriptor for a jump list item.
        /// </summary>
        /// <param name="Title">The title of the jump list item.</param>
        /// <param name="Arguments">The arguments for the jump list item.</param>
        /// <param name="IconIndex">The icon index for the jump list item.</param>
        private sealed record JumpListItemDescriptor(
            string Title,
            string Arguments,
            int IconIndex);

        /// <summary>
        /// Creates a new jump list and adds it to the application.
        /// </summary>
        public static void CreateJumpList()
        {
            try
            {
                SignupForCultureChangedEvents();

                // Every shortcut starts a fresh process, so a custom database location must be
                // passed on each one or the new instance would open the default database.
                string cliParameters = string.Empty;
                string? modifiedDbPath = Program.CliDbLocation;

                if (modifiedDbPath is not null)
                {
                    // The path is quoted to survive spaces, and the trailing space separates it
                    // from the item parameter. For example, a location of C:\My Db gives
                    // /dblocation "C:\My Db" /newmail.
                    cliParameters += $"/dblocation \"{modifiedDbPath}\" ";
                }

                bool hasChatFeature = BrandingUtils.Features.HasFlag(ApplicationFeatures.Chat);

                // The order of this list matters. The icon indexes below are matched to items by
                // position.
                List<JumpListItemDescriptor> userTasks =
                [
                    new(Resources.UI_base.NewMail, cliParameters + NewMailParameter, -1),
                    new(Resources.UI_base.NewEvent, cliParameters + NewEventParameter, -1),
                    new(Resources.UI_base.NewContact, cliParameters + NewContactParameter, -1),
                    new(Resources.UI_base.NewTask, cliParameters + NewTaskParameter, -1),
                    new(Resources.UI_base.NewNote, cliParameters + NewNoteParameter, -1)
                ];

                if (hasChatFeature)
                {
                    // Chat is appended last, so it takes the sixth icon slot (24) of the user task
                    // icon table.
                    userTasks.Add(new(Resources.UI_base.NewChatMessage, cliParameters + NewChatMessageParameter, -1));
                }

                // Attachments sits after Notes here, and the icon table below is ordered to match.
                List<JumpListItemDescriptor> newWindowItems =
                [
                    new(Resources.UI.Forms.Mail, cliParameters + NewMainFormMailParameter, -1),
                    new(Resources.UI.Forms.Calendar, cliParameters + NewMainFormCalendarParameter, -1),
                    new(Resources.UI.Forms.Contacts, cliParameters + NewMainFormContactParameter, -1),
                    new(Resources.UI.Forms.Tasks, cliParameters + NewMainFormTaskParameter, -1),
                    new(Resources.UI.Forms.Notes, cliParameters + NewMainFormNoteParameter, -1),
                    new(Resources.UI_base.Attachments, cliParameters + NewMainFormAttachmentParameter, -1),
                ];

                if (hasChatFeature)
                {
                    newWindowItems.Add(new(Resources.UI.Forms.Chat, cliParameters + NewMainFormChatParameter, -1));
                }

                // Without the icons library, every item keeps IconIndex -1, and CreateShellLinks
                // then sets no icon, so the shell falls back to the executable's icon.
                string iconsLibraryPath = Path.Combine(Application.StartupPath, "IconsLibrary.dll");

                if (File.Exists(iconsLibraryPath))
                {
                    // Select the ICO theme based on the text color of the jump list.

                    int iconsLibraryIndex;

                    // Try to retrieve the proper text color
                    Color textColor = CommonPaintUtils.GetWindowsJumpListTextColor();
                    // An empty color, meaning the lookup failed, is treated the same as a light
                    // text color and selects offset 1.
                    if (textColor.IsEmpty is false && textColor.IsDarkColor())
                    {
                        // Each icon comes in a pair of adjacent entries. The even index is used
                        // for dark jump list text and the following odd index for light text, so
                        // base 10 gives 10 or 11.
                        iconsLibraryIndex = 0;
                    }
                    else
                    {
                        iconsLibraryIndex = 1;
                    }

                    // Set the icons for the jump list items

                    int[] selectedIconIndex = [10, 12, 18, 16, 14, 24];
                    // Both bounds are checked, so a shorter item list (without chat) simply leaves
                    // the extra table entries unused.
                    for (int i = 0; i < selectedIconIndex.Length && i < userTasks.Count; i++)
                    {
                        userTasks[i] = userTasks[i] with { IconIndex = selectedIconIndex[i] + iconsLibraryIndex };
                    }

                    // This table has six entries for at most six non-chat windows. The chat window
                    // at position 6 is handled separately below.
                    selectedIconIndex = [0, 2, 6, 4, 20, 8];
                    for (int i = 0; i < selectedIconIndex.Length && i < newWindowItems.Count; i++)
                    {
                        newWindowItems[i] = newWindowItems[i] with { IconIndex = selectedIconIndex[i] + iconsLibraryIndex };
                    }

                    if (hasChatFeature && newWindowItems.Count > 6)
                    {
                        // With offset 1, chat gets icon 23.
                        newWindowItems[6] = newWindowItems[6] with { IconIndex = 22 + iconsLibraryIndex };
                    }
                }

                // The whole build runs inside a catch-all, so any COM or resource failure leaves
                // the previous jump list in place without reporting an error.
                ApplyJumpList(userTasks, Resources.UI_base.NewWindow, newWindowItems);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Frees the memory used by the current jump list.
        /// </summary>
        public static void DisposeJumpList()
        {
        }

        /// <summary>
        /// Gets a value indicating whether actions with the Taskbar and the Jump List are supported in this platform.
        /// </summary>
        public static bool IsSupported
        {
            get
            {
                // Version 6.0 includes Vista, below the Windows 7 minimum that the taskbar
                // interfaces here require. Callers that rely on this check may still see calls
                // fail, and those failures are swallowed by the try blocks.
                return OperatingSystem.IsWindowsVersionAtLeast(6, 0) ||
                    OperatingSystem.IsMacOS();
            }
        }

        #region Task progress operations

        /// <summary>
        /// Manually set the progress state of the taskbar button.
        /// </summary>
        internal enum TaskbarProgressState
        {
            /// <summary>
            /// No progress is shown.
            /// </summary>
            NoProgress = 0,

            /// <summary>
            /// Progress of unknown duration is shown.
            /// </summary>
            Indeterminate = 1,

            /// <summary>
            /// Normal progress is shown.
            /// </summary>
            Normal = 2,

            /// <summary>
            /// Progress that stopped because of an error is shown.
            /// </summary>
            Error = 3,

            /// <summary>
            /// Paused progress is shown.
            /// </summary>
            Paused = 4
        }

        /// <summary>
        /// Shows task progress on the taskbar.
        /// </summary>
        /// <param name="progressReporter">Object that will be reporting the progress.</param>
        public static void ShowProgress(IProgressReporter progressReporter)
        {
            // Each call adds another pair of handlers without removing earlier ones. A reporter
            // passed twice therefore updates the taskbar twice per event.
            progressReporter.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            progressReporter.Completed += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // This is reset so that a -1 progress from the new work reads as an error, not as a
            // normal finish.
            workerIsCompleted = false;
        }

        /// <summary>
        /// Sets to infinite the value of the current progress of the taskbar button.
        /// </summary>
        public static void ShowInfiniteProgress()
        {
            try
            {
                currentProgressState = TaskbarProgressState.Indeterminate;
                ApplyProgressState(currentProgressState);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Stops the progress of the taskbar button.
        /// </summary>
        public static void StopProgress()
        {
            try
            {
                currentProgressState = TaskbarProgressState.NoProgress;
                ApplyProgressState(currentProgressState);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets the state of the current progress of the taskbar button to 'paused'.
        /// </summary>
        public static void PauseProgress()
        {
            // With no progress showing there is nothing to pause. Pausing here would also
            // overwrite oldProgressState with NoProgress.
            if (currentProgressState != TaskbarProgressState.NoProgress)
            {
                try
                {
                    // This saves the state that ResumeProgress restores. A second pause is
                    // harmless, because Paused is only saved when the state is not already Paused.
                    oldProgressState = currentProgressState;
                    currentProgressState = TaskbarProgressState.Paused;
                    ApplyProgressState(currentProgressState);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Sets the state of the current progress of the taskbar button to the one prior to the last call to <see cref="PauseProgress"/>.
        /// </summary>
        public static void ResumeProgress()
        {
            // Resume only acts after a pause, so an unpaused state is never replaced by a stale
            // oldProgressState.
            if (currentProgressState == TaskbarProgressState.Paused)
            {
                try
                {
                    currentProgressState = oldProgressState;
                    ApplyProgressState(currentProgressState);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Shows an overlay icon on the taskbar button.
        /// </summary>
        /// <param name="icon">The icon to show.</param>
        /// <param name="accessibilityText">A text description of the overlay icon for accessibility.</param>
        public static void ShowOverlayIcon(Icon icon, string accessibilityText)
        {
            try
            {
                ApplyOverlayIcon(icon, accessibilityText);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Removes the overlay icon from the taskbar button.
        /// </summary>
        public static void HideOverlayIcon()
        {
            try
            {
                // Passing null clears both the cached overlay and the shown overlay, so a later
                // window change does not replay an old icon.
                ApplyOverlayIcon(null, null);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Occurs when the application updates the state of the current progress of the task on the taskbar button.
        /// </summary>
        /// <param name="sender">Object that generates the event.</param>
        /// <param name="e">Event data.</param>
        static void worker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The completed flag is set before any late -1 progress is processed, so that
                // event clears the bar instead of showing an error.
                workerIsCompleted = true;
                currentProgressState = TaskbarProgressState.NoProgress;
                ApplyProgressState(currentProgressState);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Occurs when the application updates the progress of the current task on the taskbar button.
        /// </summary>
        /// <param name="sender">Object that generates the event.</param>
        /// <param name="e">Event data.</param>
        static void worker_ProgressChanged(object? sender, ProgressChangedEventArgs e)
        {
            try
            {
                // A percentage of -1 is treated as a signal, not a value. It means the error state
                // while the work is running, and no progress after completion.
                if (e.ProgressPercentage == -1)
                {
                    if (workerIsCompleted)
                        currentProgressState = TaskbarProgressState.NoProgress;
                    else
                        currentProgressState = TaskbarProgressState.Error;

                    ApplyProgressState(currentProgressState);
                }
                else
                {
                    // The percentage is reported against a maximum of 100. For example, 45 gives
                    // 45 out of 100.
                    SetProgressValue(e.ProgressPercentage, 100);
                    // The value is set before the state, so the bar never shows Normal with an old
                    // value.
                    currentProgressState = TaskbarProgressState.Normal;
                    ApplyProgressState(currentProgressState);
                }
            }
            catch (Exception)
            { }
        }

        #endregion

        #region Win32 API calls

        /// <summary>
        /// Applies a jump list with the specified categories, tasks, and recent items.
        /// </summary>
        /// <param name="userTasks">The list of user tasks.</param>
        /// <param name="newWindowCategoryTitle">The title of the new window category.</param>
        /// <param name="newWindowItems">The items in the new window category.</param>
        private static void ApplyJumpList(
            List<JumpListItemDescriptor> userTasks,
            string newWindowCategoryTitle,
            List<JumpListItemDescriptor> newWindowItems)
        {
            // This check is repeated here, so the icon location is only set when the library file
            // exists at apply time.
            string iconsLibraryPath = Path.Combine(Application.StartupPath, "IconsLibrary.dll");
            bool useIconsLibrary = File.Exists(iconsLibraryPath);

            Windows.Win32.UI.Shell.ICustomDestinationList destList =
                Windows.Win32.UI.Shell.DestinationList.CreateInstance<Windows.Win32.UI.Shell.ICustomDestinationList>();

            // BeginList must come before adding categories or tasks. Its slot count and
            // removed-items outputs are discarded.
            destList.BeginList(out uint _, out Windows.Win32.UI.Shell.Common.IObjectArray _);

            Windows.Win32.UI.Shell.Common.IObjectCollection tasksCollection = CreateShellLinks(userTasks, useIconsLibrary ? iconsLibraryPath : null);
            Windows.Win32.UI.Shell.Common.IObjectCollection newWindowCollection = CreateShellLinks(newWindowItems, useIconsLibrary ? iconsLibraryPath : null);

            // Tasks and the category are only staged until CommitList. An exception before the
            // commit leaves the existing jump list unchanged.
            destList.AddUserTasks(tasksCollection);
            destList.AppendCategory(newWindowCategoryTitle, newWindowCollection);

            destList.CommitList();
        }

        /// <summary>
        /// Creates shell links based on the provided descriptors and icons library path.
        /// </summary>
        /// <param name="items">The descriptors for the shell links.</param>
        /// <param name="iconsPath">The path to the icons library.</param>
        /// <returns>An object collection containing the shell links.</returns>
        private static Windows.Win32.UI.Shell.Common.IObjectCollection CreateShellLinks(List<JumpListItemDescriptor> items, string? iconsPath)
        {
            Windows.Win32.UI.Shell.Common.IObjectCollection collection =
                Windows.Win32.UI.Shell.EnumerableObjectCollection.CreateInstance<Windows.Win32.UI.Shell.Common.IObjectCollection>();

            foreach (JumpListItemDescriptor desc in items)
            {
                Windows.Win32.UI.Shell.IShellLinkW link =
                    Windows.Win32.UI.Shell.ShellLink.CreateInstance<Windows.Win32.UI.Shell.IShellLinkW>();

                link.SetPath(Program.ExecutablePath);
                link.SetArguments(desc.Arguments);

                // A negative index marks an item without a library icon, and no icon location is
                // set for it.
                if (iconsPath is not null && desc.IconIndex >= 0)
                {
                    link.SetIconLocation(iconsPath, desc.IconIndex);
                }

                SetTitle(link, desc.Title);
                collection.AddObject(link);
            }

            return collection;
        }

        /// <summary>
        /// Sets the title the jump list shows for a shell link (its System.Title property).
        /// </summary>
        /// <param name="link">The shell link.</param>
        /// <param name="title">The title to show.</param>
        private static unsafe void SetTitle(Windows.Win32.UI.Shell.IShellLinkW link, string title)
        {
            var propertyStore = (Windows.Win32.UI.Shell.PropertiesSystem.IPropertyStore)link;
            Windows.Win32.System.Com.StructuredStorage.PROPVARIANT value = default;
            value.vt = Windows.Win32.System.Variant.VARENUM.VT_LPWSTR;
            value.pwszVal = (char*)Marshal.StringToCoTaskMemUni(title);
            try
            {
                propertyStore.SetValue(PInvoke.PKEY_Title, value);
                propertyStore.Commit();
            }
            finally
            {
                PInvoke.PropVariantClear(ref value);
            }
        }

        /// <summary>
        /// Applies the specified taskbar progress state to the main application window.
        /// </summary>
        /// <param name="state">The taskbar progress state to apply.</param>
        private static void ApplyProgressState(TaskbarProgressState state)
        {
            // The Progress flag stops a window-change replay from also applying the cached
            // progress state, because this call applies the new state straight away.
            ApplyProgressState(GetOwnerWindowHandle(TaskbarState.Progress), state);
        }

        /// <summary>
        /// Applies the specified taskbar progress state to the specified window.
        /// </summary>
        /// <param name="window">The window handle to apply the progress state to.</param>
        /// <param name="state">The taskbar progress state to apply.</param>
        private static void ApplyProgressState(HWND window, TaskbarProgressState state)
        {
            Windows.Win32.UI.Shell.TBPFLAG flags = state switch
            {
                TaskbarProgressState.NoProgress => Windows.Win32.UI.Shell.TBPFLAG.TBPF_NOPROGRESS,
                TaskbarProgressState.Indeterminate => Windows.Win32.UI.Shell.TBPFLAG.TBPF_INDETERMINATE,
                TaskbarProgressState.Normal => Windows.Win32.UI.Shell.TBPFLAG.TBPF_NORMAL,
                TaskbarProgressState.Error => Windows.Win32.UI.Shell.TBPFLAG.TBPF_ERROR,
                TaskbarProgressState.Paused => Windows.Win32.UI.Shell.TBPFLAG.TBPF_PAUSED,
                _ => Windows.Win32.UI.Shell.TBPFLAG.TBPF_NOPROGRESS
            };

            GetTaskbarList().SetProgressState(window, flags);
        }

        /// <summary>
        /// Sets the current and maximum progress values of the taskbar button.
        /// </summary>
        /// <param name="currentValue">The current progress value.</param>
        /// <param name="maximumValue">The maximum progress value.</param>
        private static void SetProgressValue(int currentValue, int maximumValue)
        {
            // The values are cached before the native call, so they can be replayed onto a new
            // main window even if this call throws.
            progressCurrentValue = currentValue;
            progressMaximumValue = maximumValue;

            GetTaskbarList().SetProgressValue(
                GetOwnerWindowHandle(TaskbarState.None),
                (ulong)Math.Max(currentValue, 0),
                (ulong)Math.Max(maximumValue, 1));
        }

        /// <summary>
        /// Applies an overlay icon to the taskbar button.
        /// </summary>
        /// <param name="icon">The icon to set as the overlay icon. If <c>null</c>, the overlay icon is cleared.</param>
        /// <param name="accessibilityText">A text description of the overlay icon for accessibility.</param>
        private static void ApplyOverlayIcon(Icon? icon, string? accessibilityText)
        {
            // The cache is updated before the native call, so a window change replays the latest
            // requested overlay.
            overlayIcon = icon;
            overlayAccessibilityText = accessibilityText;

            SetOverlayIcon(
                GetOwnerWindowHandle(TaskbarState.Overlay),
                icon,
                accessibilityText);
        }

        /// <summary>
        /// Sets the overlay icon for the specified window.
        /// </summary>
        /// <param name="window">The window handle to apply the overlay icon to.</param>
        /// <param name="icon">The icon to set as the overlay icon. If <c>null</c>, the overlay icon is cleared.</param>
        /// <param name="accessibilityText">The accessibility text for the overlay icon. If <c>null</c>, no accessibility text is set.</param>
        private static void SetOverlayIcon(HWND window, Icon? icon, string? accessibilityText)
        {
            // A zero handle is passed to clear the overlay.
            nint iconHandle = icon is null || icon.Handle == IntPtr.Zero ? IntPtr.Zero : icon.Handle;
            using IconSafeHandle iconSafeHandle = new(iconHandle);

            GetTaskbarList().SetOverlayIcon(
                window,
                iconSafeHandle,
                accessibilityText);
        }

        /// <summary>
        /// Gets the taskbar list instance. Will initialize the instance if it is null.
        /// </summary>
        /// <returns>The taskbar list instance.</returns>
        private static Windows.Win32.UI.Shell.ITaskbarList3 GetTaskbarList()
        {
            if (taskbarList is null)
            {
                Windows.Win32.UI.Shell.ITaskbarList3 newTaskbarList =
                    Windows.Win32.UI.Shell.TaskbarList.CreateInstance<Windows.Win32.UI.Shell.ITaskbarList3>();

                // HrInit must succeed before the instance is cached. If it throws, the next call
                // tries again with a new instance.
                newTaskbarList.HrInit();

                taskbarList = newTaskbarList;
            }

            return taskbarList;
        }

        /// <summary>
        /// Retrieves the owner window handle for the main application window.
        /// </summary>
        /// <param name="handledByCaller">Flags indicating which operations the caller will handle internally.</param>
        /// <returns>The handle of the owner window.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the owner window is not available.</exception>
        private static HWND GetOwnerWindowHandle(TaskbarState handledByCaller = TaskbarState.None)
        {
            formMain? mainForm = UIUtils.FindMainForm();

            if (mainForm is null || mainForm.IsHandleCreated is false)
            {
                // Every public taskbar call catches this exception, so updates made before the
                // main window exists are dropped from the native side. The cached values set
                // earlier in those calls are still kept.
                throw new InvalidOperationException("The main window has not been created yet.");
            }

            HWND currentHandle = new(mainForm.Handle);

            // A different handle means the main window was recreated or replaced, and the new
            // taskbar button has none of the earlier state.
            if (currentHandle != lastOwnerWindow)
            {
                lastOwnerWindow = currentHandle;
                // The cached state is replayed only once per handle change, skipping whatever the
                // caller is about to set itself.
                ReplayState(currentHandle, handledByCaller);
            }

            return currentHandle;
        }

        /// <summary>
        /// Replays the stored taskbar state (progress and overlay icon) to the specified window.
        /// </summary>
        /// <param name="window">The window handle to apply the state to.</param>
        /// <param name="handledByCaller">Flags indicating which operations the caller will handle internally.</param>
        private static void ReplayState(HWND window, TaskbarState handledByCaller)
        {
            try
            {
                if (!handledByCaller.HasFlag(TaskbarState.Overlay) && overlayIcon is not null)
                {
                    SetOverlayIcon(window, overlayIcon, overlayAccessibilityText);
                }

                if (!handledByCaller.HasFlag(TaskbarState.Progress) && currentProgressState != TaskbarProgressState.NoProgress)
                {
                    // An indeterminate bar takes no value, and a maximum of 0 means no value has
                    // been recorded yet.
                    if (currentProgressState != TaskbarProgressState.Indeterminate &&
                        progressMaximumValue > 0)
                    {
                        GetTaskbarList().SetProgressValue(
                            window,
                            (ulong)Math.Max(progressCurrentValue, 0),
                            (ulong)progressMaximumValue);
                    }

                    // The state is applied after the value, matching the order used for live
                    // updates.
                    ApplyProgressState(window, currentProgressState);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Holds a value indicating which operations the UI will handle itself when the OS state is replayed.
        /// </summary>
        [Flags]
        private enum TaskbarState
        {
            /// <summary>
            /// No operations are handled by the caller.
            /// </summary>
            None = 0x0,

            /// <summary>
            /// The caller will handle overlay icon operations.
            /// </summary>
            Overlay = 0x1,

            /// <summary>
            /// The caller will handle progress operations.
            /// </summary>
            Progress = 0x2
        }

        /// <summary>
        /// Represents a safe handle for an icon resource.
        /// </summary>
        private sealed class IconSafeHandle : SafeHandle
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="IconSafeHandle"/> class.
            /// </summary>
            /// <param name="handle">The native icon handle.</param>
            public IconSafeHandle(nint handle)
                : base(handle, false)
            {
            }

            /// <summary>
            /// Gets a value indicating whether the handle is invalid.
            /// </summary>
            public override bool IsInvalid
            {
                // Zero is the empty handle, used to clear the overlay.
                get => handle == IntPtr.Zero;
            }

            /// <summary>
            /// Performs the actual release of the handle resource.
            /// </summary>
            /// <returns>True if the handle was successfully released; otherwise, false.</returns>
            protected override bool ReleaseHandle()
            {
                return true;
            }
        }

        /// <summary>
        /// The current taskbar progress state.
        /// </summary>
        private static TaskbarProgressState currentProgressState;

        /// <summary>
        /// The previous progress state before pausing.
        /// </summary>
        private static TaskbarProgressState oldProgressState;

        /// <summary>
        /// Indicates whether the background worker has completed.
        /// </summary>
        static bool workerIsCompleted;

        /// <summary>
        /// The Win32 API <c>TaskbarList</c> instance. Lazily initialized and then cached.
        /// </summary>
        private static Windows.Win32.UI.Shell.ITaskbarList3? taskbarList;

        /// <summary>
        /// Cached owner window handle.
        /// </summary>
        private static Windows.Win32.Foundation.HWND lastOwnerWindow;

        /// <summary>
        /// Cached overlay icon to replay when the OS reinitializes the Taskbar list.
        /// </summary>
        private static Icon? overlayIcon;

        /// <summary>
        /// Cached overlay icon accessibility text to replay together with <see cref="overlayIcon"/>.
        /// </summary>
        private static string? overlayAccessibilityText;

        /// <summary>
        /// Cached progress current value to replay when the OS reinitializes the Taskbar list.
        /// </summary>
        private static int progressCurrentValue;

        /// <summary>
        /// Cached progress maximum value to replay with <see cref="progressCurrentValue"/>.
        /// </summary>
        private static int progressMaximumValue;

        #endregion
}
}
