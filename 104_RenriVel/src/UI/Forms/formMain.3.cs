/*
 * Wires the main window's lifecycle and reacts to application-wide events. The static
 * CreateNew/CreateNewChat factories only set startup fields. OnLoad reads those fields to choose
 * the first view, subscribes to global and singleton events, and starts the midnight timer;
 * Dispose unsubscribes the same handlers. WndProc and OnResize share the callActivatedOnRestore
 * flag, so an activation that arrives while minimized is reported once the window is restored. A
 * self-rescheduling midnight timer, plus system wake and time-change events, regroup the
 * date-based lists in every created view.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.Animation;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Import;
using RenriVel.Licensing;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Licensing.Restrictions;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Net;
using RenriVel.Protocols;
using RenriVel.QuickActions;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.LeftSpine;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Schedule;
using RenriVel.UI.Shortcuts;
using RenriVel.UI.UndoManager;
using RenriVel.Updates;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using WinApi;
using RenriVel.UI.Controls.Folders;
using FormsTimer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Forms
{
	public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
	{
		void FormMain_BeforeFirstShow(object sender, EventArgs e)
		{
			// Unsubscribes itself, so the initial layout is applied only once even if the event is
			// raised again.
			BeforeFirstShow -= FormMain_BeforeFirstShow;
			SetInitialLayout();
		}

		public override bool HideNativeTitle => OperatingSystem.IsMacOS();

		/// <summary>
		/// Moves custom item to left in the toolstrip so that user will see it by default.
		/// </summary>
		private void ToolStripItemsLoader_GettingDefaultConfig(object sender, ToolStripItemsLoader.DefaultConfigEventArgs e)
		{
			// Example: if Delete sits at index 3, Tag goes to 3 and MoveToFolder to 4, pushing
			// Delete to 5. If Delete is absent (-1), they go to 0 and 1.
			int indexOfDelete = e.DefaultItemsToShow.IndexOf(stripButton_Delete);
			e.DefaultItemsToShow.Insert(indexOfDelete >= 0 ? indexOfDelete : 0, stripButton_Tag);
			e.DefaultItemsToShow.Insert(indexOfDelete >= 0 ? indexOfDelete + 1 : 1, stripButton_MoveToFolder);
			// Removing them from the hide list keeps the two buttons from being listed as both
			// shown and hidden.
			e.DefaultItemsToHide.Remove(stripButton_Tag);
			e.DefaultItemsToHide.Remove(stripButton_MoveToFolder);
		}

		/// <summary>
		/// OnLoad opens the chat node at this path after activating the chat folders.
		/// </summary>
		public static formMain CreateNewChat(string key)
		{
			return new formMain()
			{
				startupItemType = DisplayItemType.Chat,
				startupChatFolderPath = key
			};
		}
		/// <summary>
		/// Reverse lookup in displayItemTypeToItemType. First() throws InvalidOperationException
		/// when no display type maps to itemType; when several do, the first in enumeration order
		/// wins.
		/// </summary>
		public static formMain CreateNew(ItemType itemType, Folder folder) => CreateNew(displayItemTypeToItemType.Where(kvp => kvp.Value == itemType).Select(kvp => kvp.Key).First(), folder);
		/// <summary>
		/// OnLoad checks startupFolder before startupFolderPath, so the folder object takes
		/// precedence.
		/// </summary>
		public static formMain CreateNew(DisplayItemType displayItemType, Folder folder)
		{
			var formMain = new formMain()
			{
				startupItemType = displayItemType,
				startupFolder = folder
			};
			return formMain;
		}
		public static formMain CreateNew(ItemType itemType, string folderPath) => CreateNew(displayItemTypeToItemType.Where(kvp => kvp.Value == itemType).Select(kvp => kvp.Key).First(), folderPath);
		public static formMain CreateNew(DisplayItemType displayItemType, string folderPath)
		{
			var formMain = new formMain()
			{
				startupItemType = displayItemType,
				startupFolderPath = folderPath
			};
			return formMain;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Delivers the activation that WndProc deferred because the window was minimized when
			// the application became active.
			if (WindowState != FormWindowState.Minimized && callActivatedOnRestore)
				UIUtils.OnApplicationActivated();
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x001C /* WM_ACTIVATEAPP */)
			{
				// wparam (int): state - the new activation state of the window; can be one of the following values:
				//	WA_INACTIVE (0)
				//	WA_ACTIVE (1)
				//	WA_CLICKACTIVE (2)

				var state = GetHwndState();

				if (((int)m.WParam) == 0)                   // WA_INACTIVE
					UIUtils.OnApplicationDeactivated();
				else
				{
					// A minimized window is not reported as active yet; OnResize reports it once
					// the state leaves Minimized.
					if (state == FormWindowState.Minimized)
						callActivatedOnRestore = true;
					else
						UIUtils.OnApplicationActivated();
				}
			}
			else if (m.Msg == 0x0016 /* WM_QUERYENDSESSION */ && m.WParam == IntPtr.Zero)
			{
				// Only a zero wParam ends Program's shutdown block here, before default processing
				// of the message.
				Program.EndQueryEndSessionShutdownBlock(0);
			}

			// Always called, so default handling of every message, including the two above, still
			// happens.
			base.WndProc(ref m);
		}

		protected override void OnCreateControl()
		{
			// Folder controls are kept out of the tab order while InitializeGui1 and base creation
			// run, then put back.
			foreach (var cFlds in GetAllControlFolders()) cFlds.TabStop = false;

			InitializeGui1();

			base.OnCreateControl();

			foreach (var cFlds in GetAllControlFolders()) cFlds.TabStop = true;
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			UpdateProfilesMenu();

			// The search header is repainted on each activation change only when
			// headerColorMismatch is set.
			if (headerColorMismatch)
			{
				controlSearchHeader.Invalidate();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);

			if (headerColorMismatch)
			{
				controlSearchHeader.Invalidate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				guiTrayAdapter?.Dispose();
				// Uses the same OS build check as OnLoad, where the store license handler is
				// attached, and clears the reference so it is removed only once.
				if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0) && microsoftStoreLicenseSourceWithUpdateHandler != null)
				{
					microsoftStoreLicenseSourceWithUpdateHandler.OnLicenseUpdate -= MicrosoftStoreLicenseSource_OnLicenseUpdate;
					microsoftStoreLicenseSourceWithUpdateHandler = null;
				}

				animator?.Dispose();

				if (invitations != null)
				{
					invitations.InvitationCountChanged -= invitations_InvitationCountChanged;
				}

				if (activeControlFolders != null)
				{
					activeControlFolders.TreeView.NodePreferredHeightChanged -= TreeView_NodePreferredHeightChanged;
				}

				// Both splitters' SplitterMoving handlers are detached here.
				splitterLeft.SplitterMoving -= splitterLeft_SplitterMoving;
				splitterRight.SplitterMoving -= splitterRight_SplitterMoving;

				if (folderSelectHandlers != null)
				{
					foreach (var handler in folderSelectHandlers)
					{
						handler.Dispose();
					}
				}

				DisposeInAppNotifications();

				foreach (var btn in AdditionalButtons.OfType<IDisposable>())
				{
					btn.Dispose();
				}
				AdditionalButtons.Clear();

				// Mirrors the subscriptions made in OnLoad, which returns early in design mode.
				// Static and singleton events hold references to their handlers, so these would
				// keep the disposed form alive and calling back.
				if (!UIUtils.DesignMode)
				{
					Program.AccountManager.OnlineChanged -= AccountManager_OnlineChanged;
					NetworkAvailability.NetworkAvailabilityChanged -= NetworkAvailability_NetworkAvailabilityChanged;
					UndoManager.UndoManager.Instance.UndoRedoStateChanged -= UndoManager_UndoRedoStateChanged;
					CultureChanger.Instance.CultureChanged -= application_CultureChanged;
					ShortcutManager.ShortcutsChanged -= ShortcutManager_ShortcutsChanged;
					CommonTouchManager.TouchInputEnabledChanged -= CommonTouchManager_TouchInputEnabledChanged;
					UISettingsManager.SettingsChanged -= SettingsManager_SettingsChanged;

					GUIStatus.Instance.ErrorsChanged -= GUIStatus_ErrorsChanged;
					GUIStatus.Instance.SendingReceiving -= Instance_SendingReceiving;
					GUIStatus.Instance.SendingReceivingFinished -= Instance_SendingReceivingFinished;
					SystemEvents.SystemWokeUp -= SystemEvents_SystemWokeUp;
					SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
					UIUtils.MessagesSent -= UIUtils_MessagesSent;
					ProfileManager.Instance.ProfilesChanged -= ProfilesChanged;
					ProfileManager.Instance.ProfileImagesChanged -= ProfileImagesChanged;
				}
				// These handlers are removed whether or not design mode is on.
				this.controlSearchHeader.MainSearchTextBox.ViewProviderNeeded -= this.controlSearchHeader_ViewProviderNeeded;
				this.categoriesMenuPart.CategoryChanged -= stripButton_Category_CategoriesChanged;

				toolStripItemsLoader_Contact.GettingDefaultConfig -= ToolStripItemsLoader_GettingDefaultConfig;
				toolStripItemsLoader_Note.GettingDefaultConfig -= ToolStripItemsLoader_GettingDefaultConfig;
				toolStripItemsLoader_Task.GettingDefaultConfig -= ToolStripItemsLoader_GettingDefaultConfig;

				displayItemViewToControl.Clear();

				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			// In design mode base.OnLoad is skipped too, so the Load event is not raised.
			if (UIUtils.DesignMode) return;

			SuspendLayout();
			// Zero means no restricted feature. SetStartupLayoutFromSettings may set it, and it is
			// acted on after the try block, so the licensing prompt still appears if a later
			// startup step throws.
			FeatureRestriction.RestrictedFeature restriced_feature = 0;
			try
			{
				Program.Logger?.SetMainForm(this);

				// pseudo events handlers
				Program.AccountManager.OnlineChanged += AccountManager_OnlineChanged;
				NetworkAvailability.NetworkAvailabilityChanged += NetworkAvailability_NetworkAvailabilityChanged;
				UndoManager.UndoManager.Instance.UndoRedoStateChanged += UndoManager_UndoRedoStateChanged;
				CultureChanger.Instance.CultureChanged += application_CultureChanged;
				ShortcutManager.ShortcutsChanged += ShortcutManager_ShortcutsChanged;
				ShortcutManager.ChangeShortcutsForForm(this);
				applyFollowUpShortcut();
				CommonTouchManager.TouchInputEnabledChanged += CommonTouchManager_TouchInputEnabledChanged;
				UISettingsManager.SettingsChanged += SettingsManager_SettingsChanged;

				GUIStatus.Instance.ErrorsChanged += GUIStatus_ErrorsChanged;
				GUIStatus.Instance.SendingReceiving += Instance_SendingReceiving;
				GUIStatus.Instance.SendingReceivingFinished += Instance_SendingReceivingFinished;
				SystemEvents.SystemWokeUp += SystemEvents_SystemWokeUp;
				SystemEvents.TimeChanged += SystemEvents_TimeChanged;

				ProfileManager.Instance.ProfilesChanged += ProfilesChanged;
				ProfileManager.Instance.ProfileImagesChanged += ProfileImagesChanged;

				StartMidnightTimer();
				UIUtils.MessagesSent += UIUtils_MessagesSent;

				InitializeGui2();

				// Initial means a normal launch that restores the saved layout. Otherwise a
				// factory chose the view, and the order is: folder object, then folder path, then
				// chat path, else ActivateFolders with true.
				if (startupItemType != DisplayItemType.Initial)
				{
					if (startupFolder != null)
					{
						ActivateFolders(startupItemType);
						this.expandedLeftBox?.ControlFolders?.SelectFolderOrDefault(startupFolder);
					}
					else if (!string.IsNullOrEmpty(startupFolderPath))
					{
						ActivateFolders(startupItemType);
						// The path is resolved as a virtual path in the activated folder control;
						// SelectFolderOrDefault receives whatever that returns.
						var folder = this.expandedLeftBox?.ControlFolders?.GetFolderFromVirtualPath(startupFolderPath);
						this.expandedLeftBox?.ControlFolders?.SelectFolderOrDefault(folder);
					}
					else if (startupChatFolderPath != null)
					{
						ActivateFolders(startupItemType);
						if (this.expandedLeftBox?.ControlFolders is controlChatFolders chatFolders)
						{
							chatFolders.OpenNode(startupChatFolderPath);
						}
					}
					else
					{
						ActivateFolders(startupItemType, true);
					}
				}
				else
				{
					SetStartupLayoutFromSettings(out restriced_feature);
				}

				// Called only after the startup view is chosen, so Load handlers see the final
				// layout.
				base.OnLoad(e);

				activeViewControl?.RefreshView();

				SetTouchInputScale();
				SetUIFont();

				// Set only after fonts and touch scaling are applied.
				guiInitialized = true;

				if ((BrandingUtils.Features & ApplicationFeatures.InjectWelcomeMail) != 0)
					InjectWelcomeMail();

				SetFocusedControl();

				RenriVel.Reminders.Common.ReloadCalendarSettings(Program.Settings);

				if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0))
				{
					var microsoftStoreSource = Program.LicensingManager.Source;
					if (microsoftStoreSource is MicrosoftStoreLicenseSource source)
					{
						UpdateMicrosoftStoreLicenseMenuItems(source);

						// Kept so Dispose can detach the license update handler.
						microsoftStoreLicenseSourceWithUpdateHandler = source;
						source.OnLicenseUpdate += MicrosoftStoreLicenseSource_OnLicenseUpdate;
					}
				}
			}
			catch (Exception ex)
			{
				Program.ExceptionHandler(ex);
			}

			if (restriced_feature != 0)
			{
				// Runs outside the try block, so an exception during startup does not suppress the
				// restriction check.
				Program.LicensingManager.IsFeatureRestricted(this, restriced_feature, true);
			}

			// The first main form becomes the context's main form, and it also replaces a disposed
			// one.
			if (Program.Context.MainForm == null || Program.Context.MainForm.IsDisposed)
				Program.Context.MainForm = this;

			SubscribeToInAppNotifications();

			UpdateProfilesMenu();

			ResumeLayout();
		}

		void UIUtils_MessagesSent(object sender, UIUtils.MessagesSentEventArgs e)
		{
			// The active view is told about sent messages only when sending is delayed for undo.
			if (Program.Settings.UndoSendOptions != UndoSendOption.SendImmediately)
			{
				activeViewControl?.PerformCommand(FormMainCommand.NotifyMessagesSent, e);
			}
		}

        public override string GetTelemetryTag(Control control)
        {
            // Toolbar buttons and context menus are tagged with the current item view instead of
            // their own tag.
            if (control is ControlToolStripButton ||
				control is ContextMenuStrip)
                return this.activatedItemView.ToString();

            return base.GetTelemetryTag(control);
        }

        protected override AccessibleObject CreateAccessibilityInstance() => new MainFormAccessibleObject(this);

		private void GUIStatus_ErrorsChanged(object sender, ErrorsChangedEventArgs e)
		{
			// The operations button works as an error-count badge: it shows the count and hides at
			// zero.
			if (e.NewCount > 0)
			{
				stripButton_Operations.Text = e.NewCount.ToString();
				stripButton_Operations.Visibility = ToolStripItemVisibility.Show;
			}
			else
			{
				stripButton_Operations.Visibility = ToolStripItemVisibility.Hide;
			}
		}

		private void Instance_SendingReceiving(object sender, EventArgs e)
		{
			animator.Animate(stripButton_Refresh);
		}

		private void Instance_SendingReceivingFinished(object sender, EventArgs e)
		{
			animator.StopAnimaton();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// base.OnShown runs first, so the Shown event fires even when the checks below return.
			if (UIUtils.DesignMode) return;

			if (IsDisposed) return;

			// Without a tray icon, the adapter, the daily update timer and the notification
			// balloon are all skipped.
			if (Program.GuiTrayIcon == null) return;

			this.guiTrayAdapter = new GUITrayIconAdapter(this, Program.GuiTrayIcon);
            
			if ((BrandingUtils.Features & ApplicationFeatures.SendUpdateRequestEveryDay) != 0)
				this.timerUpdateRequest.Start();

			this.ShowCurrentInAppNotificationBalloon(false);
        }

		/// <summary>
		/// Examples: while filtered, "&lt;search results&gt; - &lt;brand&gt;"; a physical folder
		/// under another account folder gives "&lt;folder&gt; - &lt;account folder&gt; -
		/// &lt;brand&gt;"; otherwise the selected tree node's text is used, or only the brand if
		/// nothing is selected.
		/// </summary>
		protected override string GetCaptionText()
		{
			var caption = BrandingUtils.BrandName;

			string titleFolder = null;
			if (this.IsFiltered)
			{
				titleFolder = Resources.UI.Forms.SearchResults;
			}
			else if (this.currentlySelectedFolder != null
					 && (this.currentlySelectedFolder.IsPhysicalOrCategory))
			{
				titleFolder = this.currentlySelectedFolder.DisplayName;
				var ownerFolder = this.currentlySelectedFolder.AccountFolder;
				if (ownerFolder != null && ownerFolder != this.currentlySelectedFolder)
					titleFolder += $" - {ownerFolder.DisplayName}";
			}
			else
			{
				var folders = GetActiveControlFolders();
				var node = folders?.TreeView.SelectedNode;
				if (node != null)
				{
					titleFolder = node.Text;
				}
			}
			if (titleFolder != null)
				caption = $"{titleFolder} - {caption}";

			return caption;
		}

		protected override void OnDrawCaption(DrawCaptionEventArgs args)
		{
			// Marking the event handled stops the base form from drawing its own caption.
			args.Handled = true;
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);

			// Reflectively asks ProfessionalColors to refresh its cached colors, as on a color
			// preference change. If the method is not found, only the theme reload runs.
			var pc = new Microsoft.Win32.UserPreferenceChangedEventArgs(Microsoft.Win32.UserPreferenceCategory.Color);
			MethodInfo onUserPreferenceChangedMethod =
				typeof(ProfessionalColors).GetMethod(
					"OnUserPreferenceChanged", BindingFlags.NonPublic
				);

			if (onUserPreferenceChangedMethod != null)
				onUserPreferenceChangedMethod.Invoke(null, new object[] { pc });

			ThemeManager.Instance.ReloadTheme();
		}

		/// <summary>
		/// When an account is added while the active folder control has no selection, a one-shot
		/// handler selects the default folder as soon as a folder belonging to that account
		/// appears.
		/// </summary>
		void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.NewItems != null)
			{
				foreach (var account in e.NewItems)
				{
					var cntrlFolders = this.GetActiveControlFolders() as controlFolders;
					if (cntrlFolders != null && cntrlFolders.SelectedFolder == null)
					{
						EventHandler<FolderEventArgs> fa = null;
						fa = (sender2, e2) => {
							IAccount folderAccount = e2.Folder.Account;
							// Climbs the binding chain but stops below AccountManager, so
							// folderAccount ends as the top-level account the folder belongs to.
							while (folderAccount is IBindableAccount bAccount)
							{
								var bindingAccount = bAccount.BindingAccount;
								if (bindingAccount == Program.AccountManager) break;

								folderAccount = bindingAccount;
							}

							if (folderAccount == account)
							{
								// The handler removes itself, so the default folder is selected
								// once.
								cntrlFolders.FolderAdded -= fa;
								cntrlFolders.SelectDefaultFolder();
							}
						};

						cntrlFolders.FolderAdded += fa;
						break;
					}
				}
			}
		}

		private void CommonTouchManager_TouchInputEnabledChanged(object sender, EventArgs e)
		{
			foreach (var button in this.AdditionalButtons)
			{
				if (button.Tag == "touchInput")
				{
					button.Checked = CommonTouchManager.TouchInputEnabled;
					// Repaints only the title strip, whose height is Padding.Top, where the touch
					// button is drawn.
					this.Invalidate(new Rectangle(0, 0, this.Width, this.Padding.Top));
				}
			}

			SuspendLayout();
			SetTouchInputScale();
			SetDatagridsStyles();
			SetTreeViewStylesForExpandedBox(true);
			ResumeLayout();
		}

		private void timerMidnight_Tick(object sender, EventArgs e)
		{
			RefreshGroups();
		}

		void timerUpdateRequest_Tick(object sender, EventArgs e)
		{
			if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0))
			{
				if (Program.LicensingManager.Source is MicrosoftStoreLicenseSource source)
				{
					source.ValidateAndCallUpdateRequestAsync();
					return;
				}
			}
			UpdateManager.Instance.CheckAsync(false, false, UpdateReason.Normal);
        }

		private void Settings_ValueStored(object sender, RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
		{
			if (e.Key == nameof(RenriVel.Settings.Settings.MarkMessagesRecent))
			{
				this.SafeBeginInvoke(() =>
					   leftSpine1.ControlMailFolders.ShowRecent = Program.Settings.MarkMessagesRecent
				);
			}
		}

		public void RefreshGroups()
		{
			// Stopping before the refresh and restarting afterwards recomputes the interval;
			// otherwise the Forms timer would repeat with the old one.
			timerMidnight.Stop();
			RefreshGroupsEverywhere();
			this.eventFolderSelectHandler?.RefreshFiltering();
			StartMidnightTimer();
		}

		private void StartMidnightTimer()
		{
			var now = DateTime.Now;
			// Example: at 23:30:00 the interval is 1,800,000 + 1000 = 1,801,000 ms, so the tick
			// lands at 00:00:01, after the date has changed. The value stays under one day plus a
			// second, so it fits in int.
			timerMidnight.Interval = (int)Math.Max(0, (now.Date.AddDays(1) - now).TotalMilliseconds) + 1000;
			timerMidnight.Start();
		}

		private void SystemEvents_SystemWokeUp(object sender, EventArgs e)
		{
			// After sleep, midnight may have passed, so a wake-up is handled as a time change.
			SystemEvents_TimeChanged(sender, e);
		}

		private void SystemEvents_TimeChanged(object sender, EventArgs e)
		{
			timerMidnight.Stop();
			// The timer is stopped on the calling thread. ClearCachedData then runs on the UI
			// thread so that date formatting and grouping use the new system time settings.
			this.SafeInvoke(() =>
			{
				Thread.CurrentThread.CurrentCulture.ClearCachedData();
				RefreshGroupsEverywhere();
				this.eventFolderSelectHandler?.RefreshFiltering();
				StartMidnightTimer();
			});
		}

		private void RefreshGroupsEverywhere()
		{
			foreach (var t in displayItemViewToControl.Values)
			{
				var control = t.Item2 as IMainViewControl;
				if (control == null) continue;

				// Views whose handles are not created yet are skipped.
				if (t.Item2.IsHandleCreated)
					control.RefreshGroups();
			}
			this.SideBar.RefreshBoxData();
		}

		private void SetDatagridsStyles()
		{
			var grid = (this.activeViewControl as IDataGridContainer)?.DataGrid;
			if (grid == null) return;
			grid.BeginUpdate();

			// Row lines are drawn only in the Mail view; other views get none even when the
			// setting is on.
			if (Program.Settings.ShowGridLinesInLists)
			{
				if (this.activatedItemType == DisplayItemType.Mail)
					grid.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
				else
					grid.GridStyle = ControlDataGrid.GridStyleFormat.None;
			}
			else
			{
				grid.GridStyle = ControlDataGrid.GridStyleFormat.None;
			}

			UIUtils.SetCommonDataGridStyles(grid);
			if (this.activatedItemType != DisplayItemType.Mail)
			{
				var itemList = grid.Parent as controlItemList;
				if (itemList != null)
				{
					var editableMode = Program.Settings.AllowInCellEditing;
					itemList.Editable = editableMode;
					// When editing is allowed, grid.EditableMode is left as it is here.
					if (!editableMode)
						grid.EditableMode = ControlDataGrid.EditableModeType.Nothing;
				}
			}
			// Refreshes inside the BeginUpdate/EndUpdate pair, so the style changes and the
			// refresh are applied together.
			activeViewControl?.RefreshView();

			grid.EndUpdate();
		}
		private void SetTouchInputScale()
		{
			this.SetTouchInputScaleForExpandedBox();

			// Both splitters share a base width of 5, scaled for touch input.
			this.splitterLeft.Width = this.splitterRight.Width = CommonTouchManager.TouchScale(5);
			this.splitterLeft.Invalidate();
			this.splitterRight.Invalidate();
		}

		private void SetTouchInputScaleForExpandedBox()
		{
			var cFolders = this.expandedLeftBox?.ControlFolders;
			if (cFolders != null)
				cFolders.TreeView.NodePadding = CommonTouchManager.TouchInputEnabled
					? CommonTouchManager.TouchScale(6)
					: 0;
		}
	}
}
