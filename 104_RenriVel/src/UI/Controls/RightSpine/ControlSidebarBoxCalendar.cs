/*
 * Hosts a single-day calendar in the sidebar, with previous/next day buttons, a date picker button
 * and an "add event" link. setFolders is the one place the calendar's data is built: it merges the
 * all-items folder of every mail-type account, filtered to drop trash and, by setting, declined
 * events. It also chooses the folder that new events go to. Account changes, default account
 * changes and folder flag changes all lead back to setFolders on the UI thread. The updateViews
 * and choosingFolders flags keep those callbacks from rebuilding at the wrong time.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Themes;
using RenriVel.Interop;
using RenriVel.Logging;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls.RightSpine
{
	public class ControlSidebarBoxCalendar : ControlSidebarBox
	{
		/// <summary>
		/// Drop-down button whose popup is a month calendar; choosing a date raises DateSelected
		/// and then closes the popup.
		/// </summary>
		public class ControlToolStripButtonDateSelector : ControlToolStripButtonDropDownBase
		{
			public event DateRangeEventHandler DateSelected;

			public ControlToolStripButtonDateSelector()
			{
				popupHelper.ShouldSetFocus = true;
			}

			protected override Control CreateDropDownControl()
			{
				ThemedMonthCalendar themedMonthCalendar = new ThemedMonthCalendar(showGoToToday: true);
				themedMonthCalendar.DateSelected += Cal_DateSelected;
				return themedMonthCalendar;
			}

			private void Cal_DateSelected(object sender, DateRangeEventArgs e)
			{
				// Listeners are notified before the popup closes, so they get the date while the
				// drop-down is still open.
				this.DateSelected?.Invoke(this, e);
				((ToolStripDropDown)popupHelper).Close();
			}
		}

		/// <summary>
		/// Created in OnLoad and disposed in Dispose; it reports accounts added or removed to
		/// Accounts_CollectionChanged.
		/// </summary>
		private AccountRepositoryHelper accountHelper;

		/// <summary>
		/// True while the folder chooser rewrites ExcludeFromSidebarCalendar on many folders, so
		/// Folder_AnyFolderPropertyChanged does not queue one rebuild per folder; the chooser calls
		/// setFolders once itself.
		/// </summary>
		private bool choosingFolders;

		/// <summary>
		/// True from the end of OnLoad until Dispose; while false, account events queue no rebuild.
		/// </summary>
		private bool updateViews;

		private IContainer components;

		private controlCalendar controlCalendar;

		private ControlToolStripButton addNewEvent;

		private ControlToolStripButton buttonNext;

		private ControlToolStripButton buttonPrevious;

		private TableLayoutPanelEx tableLayoutPanel_Upper;

		private ContextMenuStripEx contextMenuOptions;

		private ToolStripMenuItemEx menuItem_Options_ChooseFolders;

		private ControlToolStripButtonDateSelector toolStripButton_Date;

		private ToolStripMenuItemEx menuItem_Options_ChooseFolderForNewEvents;

		public override bool ReadOnly
		{
			get
			{
				return base.ReadOnly;
			}
			set
			{
				base.ReadOnly = value;
				// A read-only box also loses the calendar's context menu.
				controlCalendar.AllowContextMenu = !value;
				controlCalendar.ReadOnly = value;
			}
		}

		public ControlSidebarBoxCalendar()
		{
			InitializeComponent();
			if (!UIUtils.DesignMode)
			{
				buttonPrevious.ImageList = MultiResImageResources.PreviousBlack;
				buttonNext.ImageList = MultiResImageResources.NextBlack;
				addNewEvent.ImageList = MultiResImageResources.New;
				controlCalendar.SelectedDate = DateTime.Now;
				setDateText();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs before the design-mode check, so the calendar gets its folders even in the
			// designer.
			setFolders();
			if (!UIUtils.DesignMode)
			{
				Folder.AnyFolderPropertyChanged += new PropertyChangedEventHandler(Folder_AnyFolderPropertyChanged);
				// Added and removed accounts both end in the same rebuild, so the action kind in
				// the event args is never read.
				accountHelper = new AccountRepositoryHelper(Program.AccountManager, delegate(IAccountWithFolder a, Folder f)
				{
					Accounts_CollectionChanged(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Add, a));
				}, delegate(IAccountWithFolder a, Folder f)
				{
					Accounts_CollectionChanged(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Remove, a));
				});
				Program.AccountManager.DefaultAccountChanged += AccountManager_DefaultAccountChanged;
				updateViews = true;
				SetFont();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!UIUtils.DesignMode)
				{
					// Cleared first, so account events arriving during teardown queue no more
					// rebuilds.
					updateViews = false;
					Program.AccountManager.DefaultAccountChanged -= AccountManager_DefaultAccountChanged;
					accountHelper?.Dispose();
					Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;
				}
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void ReloadSettings()
		{
			base.ReloadSettings();
			controlCalendar.ApplySettings();
			controlCalendar.ApplyWeatherSettings();
			addNewEvent.Text = Resources.UI.Controls_base.AddNewEventLink;
		}

		protected override void OnThemeChanged()
		{
			base.OnThemeChanged();
			SetThemeForAddNewEventLink();
		}

		public override void ReloadData()
		{
			base.ReloadData();
			setFolders();
		}

		private void SetThemeForAddNewEventLink()
		{
			addNewEvent.ForeColor = ThemeManager.Instance.GetActiveTheme(this).SidebarCalendarUpperPanelAddNewEventForeColor;
			addNewEvent.BackColor = Color.Transparent;
			addNewEvent.CheckedForeColor = addNewEvent.ForeColor;
			addNewEvent.PressedForeColor = addNewEvent.ForeColor;
			addNewEvent.HoverForeColor = addNewEvent.ForeColor;
			addNewEvent.ImageInvertBehavior = ImageInvertBehavior.InvertIfDisabled | ImageInvertBehavior.InvertOnMouseOver | ImageInvertBehavior.InvertIfPressed;
		}

		private void SetFont()
		{
			toolStripButton_Date.Font = FontCache.TryCreateSemiboldFont(this.Font);
		}

		private void addNewEvent_Click(object sender, EventArgs e)
		{
			if (!ReadOnly)
			{
				// Keeps the selected day but takes the current time of day; with the 3rd selected
				// and the clock at 14:05:30, the new event starts on the 3rd at 14:05:30.
				DateTime fakeSelectedDate = new DateTime(controlCalendar.SelectedDate.Year, controlCalendar.SelectedDate.Month, controlCalendar.SelectedDate.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
				// Without a folder for new events, the click does nothing.
				if (controlCalendar.FolderNew != null)
				{
					formEvent.ShowEventForm(base.ParentForm, controlCalendar.FolderNew, fakeSelectedDate, allday: false);
				}
			}
		}

		private void controlCalendar_SelectedDateChanged(object sender, EventArgs e)
		{
			setDateText();
		}

		private void setDateText()
		{
			// Passes "m", which .NET defines as the month/day pattern, so the button shows day and
			// month without the year.
			toolStripButton_Date.Text = controlCalendar.SelectedDate.ToSafeString("m");
		}

		private void buttonPrevious_Click(object sender, EventArgs e)
		{
			controlCalendar.DecreaseSelectedDateBy(new TimeSpan(1, 0, 0, 0));
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			controlCalendar.IncreaseSelectedDateBy(new TimeSpan(1, 0, 0, 0));
		}

		private void menuItem_Options_ChooseFolders_Click(object sender, EventArgs e)
		{
			// Lists event folders with checkboxes, including archive and read-only accounts.
			formSelectFolder formSelectFolder = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions
			{
				FolderType = FolderType.Event,
				Checkboxes = true,
				CheckSubfolders = true,
				DefaultTypeOnly = true,
				ShowArchive = true,
				ShowReadOnlyAccounts = true
			});
			try
			{
				List<Folder> list = new List<Folder>();
				foreach (Folder folder in formSelectFolder.Folders)
				{
					// Pre-checks event folders that are not excluded, not from a WebCal account
					// named "Holidays" and not the default tasks folder.
					if (!folder.ExcludeFromSidebarCalendar && (folder.Type & FolderType.Event) != 0 && !(folder.Account is RenriVel.Protocols.WebCal.WebCalAccount { Configuration.AccountName: "Holidays" }) && folder.SpecialType != SpecialFolderType.DefaultTasks)
					{
						list.Add(folder);
					}
				}
				formSelectFolder.SelectedFolders = list;
				if (formSelectFolder.ShowDialog() == DialogResult.OK)
				{
					choosingFolders = true;
					// Used only as a lookup set; Dictionary.Add throws if the same folder appears
					// twice in SelectedFolders.
					Dictionary<Folder, object> dictionary = new Dictionary<Folder, object>();
					foreach (Folder selectedFolder in formSelectFolder.SelectedFolders)
					{
						dictionary.Add(selectedFolder, null);
					}
					foreach (Folder folder2 in formSelectFolder.Folders)
					{
						// Every listed folder gets its flag rewritten, so a listed folder left
						// unchecked is excluded, whatever its earlier state.
						folder2.ExcludeFromSidebarCalendar = !dictionary.ContainsKey(folder2);
					}
					setFolders();
					choosingFolders = false;
				}
			}
			finally
			{
				if (formSelectFolder != null)
				{
					((IDisposable)formSelectFolder).Dispose();
				}
			}
		}

		private void menuItem_Options_ChooseFolderForNewEvents_Click(object sender, EventArgs e)
		{
			// Single-choice picker that opens on the current new-event folder.
			using (formSelectFolder formSelectFolder = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions(){ FolderType = FolderType.Event, Checkboxes = false, CheckSubfolders = true, DefaultTypeOnly = true, ShowArchive = true, Folder = controlCalendar.FolderNew }))
			{
				if (formSelectFolder.ShowDialog() == DialogResult.OK)
				{
					// An empty path is stored when nothing is selected; setFolders then resolves
					// this setting again.
					Program.Settings.SidebarCalendarNewFolder = formSelectFolder.SelectedFolder?.Path ?? string.Empty;
					setFolders();
				}
			}
		}

		private void setFolders()
		{
			// Built fresh on each call and swapped in as the calendar's whole data source.
			AggregatedViewProvider aggregatedViewProvider = new AggregatedViewProvider(Program.AccountManager);
			foreach (IAccountWithFolder item in Program.AccountManager.AccountsWithFolders.Where((IAccountWithFolder a) => (a.AccountType & AccountType.Mail) != 0))
			{
				// An account without a trash folder filters on folder id 0.
				QueryCondition notTrash = new NotQuery(new FolderIdQuery(item.GetSpecialFolder(SpecialFolderType.Trash, create: false)?.Oid ?? 0));
				// Declined events are dropped unless ShowDeclinedEvents is on; trash is always
				// dropped.
				QueryCondition queryCondition = ((!Program.Settings.ShowDeclinedEvents) ? BooleanQuery.MatchAll(notTrash, new NonDeclinedQuery()) : notTrash);
				Folder folder = item.FolderCache.AllItemFolder.CreateFilteredFolder(queryCondition);
				aggregatedViewProvider.Add(folder);
			}
			controlCalendar.Folder = aggregatedViewProvider;
			if (!ReadOnly)
			{
				// Uses the saved path, or else the default calendar of the default local account;
				// it is left unchanged while read-only.
				controlCalendar.FolderNew = Program.AccountManager.GetFolder(Program.Settings.SidebarCalendarNewFolder) ?? UIUtils.GetDefaultFolder(this, Program.AccountManager.DefaultLocalAccount, ItemType.Event, SpecialFolderType.DefaultCalendar);
			}
		}

		private void toolStripButton_Date_DateSelected(object sender, DateRangeEventArgs e)
		{
			controlCalendar.SelectedDate = e.Start;
		}

		private void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A changed exclusion flag queues a full rebuild, while a color change on an event
			// folder only repaints.
			if (!choosingFolders && e.PropertyName == "ExcludeFromSidebarCalendar")
			{
				Marshalling.SafeBeginInvoke(this, delegate
				{
					setFolders();
				});
			}
			else if (e.PropertyName == "Color" && sender is Folder folder && (folder.Type & FolderType.Event) != 0)
			{
				Marshalling.SafeBeginInvoke(this, delegate
				{
					controlCalendar.Invalidate();
				});
			}
		}

		private void SetFoldersIfPossible()
		{
			// Both account event handlers pass through here, so nothing is queued before OnLoad
			// finishes or after Dispose starts.
			if (updateViews)
			{
				Marshalling.SafeBeginInvoke(this, delegate
				{
					setFolders();
				});
			}
		}

		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			SetFoldersIfPossible();
		}

		private void AccountManager_DefaultAccountChanged(object sender, ItemEventArgs<MailAccount> e)
		{
			SetFoldersIfPossible();
		}

		/// <summary>
		/// Designer layout: a day-view calendar under an upper row holding previous, next, date and
		/// add-event in columns 0 to 3, with the folder options as the box's settings menu.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxCalendar));
			this.controlCalendar = new RenriVel.UI.Controls.Calendar.controlCalendar();
			this.addNewEvent = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.buttonNext = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.buttonPrevious = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.tableLayoutPanel_Upper = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.toolStripButton_Date = new RenriVel.UI.Controls.RightSpine.ControlSidebarBoxCalendar.ControlToolStripButtonDateSelector();
			this.contextMenuOptions = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Options_ChooseFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Options_ChooseFolderForNewEvents = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.tableLayoutPanel_Upper.SuspendLayout();
			this.contextMenuOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlCalendar
			// 
			this.controlCalendar.ActualViewType = RenriVel.UI.Controls.Calendar.controlCalendar.ViewType.Day;
			this.controlCalendar.AllowDrop = true;
			this.controlCalendar.DisplayVerticalLines = false;
			this.controlCalendar.DisplayWeekHeader = false;
			resources.ApplyResources(this.controlCalendar, "controlCalendar");
			this.controlCalendar.DrawWeekHeaderBottomLine = false;
			this.controlCalendar.KeepScrolledOnCurrentTime = true;
			this.controlCalendar.Name = "controlCalendar";
			this.controlCalendar.RefreshCalendarDayViewAfterMidnight = true;
			this.controlCalendar.ShowGoToDateOptionWhenEventItemIsNull = false;
			this.controlCalendar.ShowNonPrimaryTimeZones = false;
			this.controlCalendar.SelectedDateChanged += new System.EventHandler(this.controlCalendar_SelectedDateChanged);
			// 
			// addNewEvent
			// 
			this.addNewEvent.AllowRoundedCorners = false;
			resources.ApplyResources(this.addNewEvent, "addNewEvent");
			this.addNewEvent.CanUseNativeControl = false;
			this.addNewEvent.Cursor = System.Windows.Forms.Cursors.Hand;
			this.addNewEvent.Name = "addNewEvent";
			this.addNewEvent.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.addNewEvent.Click += new System.EventHandler(this.addNewEvent_Click);
			// 
			// buttonNext
			// 
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.CanUseNativeControl = false;
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrevious
			// 
			resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
			this.buttonPrevious.CanUseNativeControl = false;
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// tableLayoutPanel_Upper
			// 
			resources.ApplyResources(this.tableLayoutPanel_Upper, "tableLayoutPanel_Upper");
			this.tableLayoutPanel_Upper.Controls.Add(this.buttonPrevious, 0, 0);
			this.tableLayoutPanel_Upper.Controls.Add(this.buttonNext, 1, 0);
			this.tableLayoutPanel_Upper.Controls.Add(this.toolStripButton_Date, 2, 0);
			this.tableLayoutPanel_Upper.Controls.Add(this.addNewEvent, 3, 0);
			this.tableLayoutPanel_Upper.Name = "tableLayoutPanel_Upper";
			// 
			// toolStripButton_Date
			// 
			resources.ApplyResources(this.toolStripButton_Date, "toolStripButton_Date");
			this.toolStripButton_Date.CanUseNativeControl = false;
			this.toolStripButton_Date.DropDownSplit = false;
			this.toolStripButton_Date.Name = "toolStripButton_Date";
			this.toolStripButton_Date.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
			this.toolStripButton_Date.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.toolStripButton_Date_DateSelected);
			// 
			// contextMenuOptions
			// 
			this.contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Options_ChooseFolders,
            this.menuItem_Options_ChooseFolderForNewEvents});
			this.contextMenuOptions.Name = "contextMenuFilter";
			resources.ApplyResources(this.contextMenuOptions, "contextMenuOptions");
			// 
			// menuItem_Options_ChooseFolders
			// 
			this.menuItem_Options_ChooseFolders.Name = "menuItem_Options_ChooseFolders";
			resources.ApplyResources(this.menuItem_Options_ChooseFolders, "menuItem_Options_ChooseFolders");
			this.menuItem_Options_ChooseFolders.Click += new System.EventHandler(this.menuItem_Options_ChooseFolders_Click);
			// 
			// menuItem_Options_ChooseFolderForNewEvents
			// 
			this.menuItem_Options_ChooseFolderForNewEvents.Name = "menuItem_Options_ChooseFolderForNewEvents";
			resources.ApplyResources(this.menuItem_Options_ChooseFolderForNewEvents, "menuItem_Options_ChooseFolderForNewEvents");
			this.menuItem_Options_ChooseFolderForNewEvents.Click += new System.EventHandler(this.menuItem_Options_ChooseFolderForNewEvents_Click);
			// 
			// ControlSidebarBoxCalendar
			// 
			this.ContextMenuSettings = this.contextMenuOptions;
			this.Controls.Add(this.controlCalendar);
			this.Controls.Add(this.tableLayoutPanel_Upper);
			this.Name = "ControlSidebarBoxCalendar";
			resources.ApplyResources(this, "$this");
			this.tableLayoutPanel_Upper.ResumeLayout(false);
			this.tableLayoutPanel_Upper.PerformLayout();
			this.contextMenuOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
