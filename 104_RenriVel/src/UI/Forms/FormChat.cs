/*
 * Hosts one window of chat tabs, one tab per contact, each a SwitchPanel holding a ControlChat and
 * tagged with that contact's ChatTabProperties. Incoming messages reach the form through
 * ShowMessages, which queues InternalShowMessages on the UI thread; it routes them by user UIN to
 * a matching tab or opens a new one through StartNewChat and AddNewTab. Online-status and
 * chat-state events from IMManager refresh tab icons the same queued way. Tabs close by Escape,
 * double-click, middle-click or the context menu, and removing the last tab closes the window.
 * Attention is drawn by flashing the tab, the window, or the taskbar entry depending on which form
 * is active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using WinApi;

namespace RenriVel.UI.Forms
{
    #region Using Directives

    using System.ComponentModel;
    using System.Windows.Forms;
    using Common.UI;
    using Common.UI.Controls;
    using Common.UI.Controls.ControlPanelSwitcher;
    using Contact;
    using RenriVel.IM;
    using RenriVel.Accounts;
    using RenriVel.UI.Controls;
    using RenriVel.UI.IM;
    using RenriVel.UI.Controls.Chat;

    #endregion

    public partial class FormChat : BorderlessBaseForm
    {
        #region Nested types

        /// <summary>
        /// Managed mirror of the Win32 FLASHWINFO structure passed to FlashWindowEx; the sequential
        /// layout keeps field order identical to the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FLASHWINFO
        {
            /// <summary>
            /// Must hold the marshalled size of this struct, as set in Flash().
            /// </summary>
            public uint cbSize;
            public IntPtr hwnd;
            public int dwFlags;
            public uint uCount;
            public int dwTimeout;
        }

        /// <summary>
        /// Values follow the Win32 FLASHW_* constants: STOP 0, CAPTION 1, TRAY 2, ALL 3 (caption
        /// and tray together), TIMER 4, TIMERNOFG 12, which flashes until the window comes to the
        /// foreground.
        /// </summary>
        private enum FLASHWINFOFLAGS
        {
            FLASHW_STOP,

            FLASHW_CAPTION,

            FLASHW_TRAY,

            FLASHW_ALL = 3,

            FLASHW_TIMER,

            FLASHW_TIMERNOFG = 12
        }

        #endregion
        
        [DllImport("user32.dll")]
        private static extern int FlashWindowEx(ref FLASHWINFO pfwi);

        /// <summary>
        /// Sent to a window when its non-client area must show an active or inactive state; a
        /// WParam of 1 means active.
        /// </summary>
        private const int WM_NCACTIVATE = 0x086;

        /// <summary>
        /// Starts from Program.Settings in the constructor, outside design mode.
        /// </summary>
        private bool sendMessageOnEnter = true;
        /// <summary>
        /// When true and the window is hidden, AppDelegate_Activating shows it again; every
        /// activation and every time the form becomes visible clears it.
        /// </summary>
        private bool showWhenActivated;
        /// <summary>
        /// Set by the Activated and Deactivate handlers; WndProc and InternalShowMessages read it
        /// to decide on re-activation and taskbar flashing.
        /// </summary>
        private bool windowActive;
        /// <summary>
        /// Tab under the mouse when the context menu opened; the menu item handlers act on it, and
        /// it stays null when the menu was cancelled.
        /// </summary>
        private SwitchPanel contextMenuTab;
        /// <summary>
        /// A single handler is shared by the text boxes of all tabs, assigned in AddNewTab.
        /// </summary>
        private readonly RenriVel.Dictionaries.SpellCheckerHandler spellCheckerHandler;

        /// <summary>
        /// Subscriptions are skipped in design mode; each one subscribed here is removed again in
        /// Dispose.
        /// </summary>
        public FormChat()
        {
            this.InitializeComponent();
            if (!UIUtils.DesignMode)
            {
                SystemEvents.TimeChanged += this.SystemEvents_TimeChanged;
                IMManager.Instance.IMStatusChanged += this.Instance_IMStatusChanged;
                IMManager.Instance.IMChatStateChanged += this.Instance_IMChatStateChanged;
                this.sendMessageOnEnter = Program.Settings.SendMessageOnEnter;
                this.spellCheckerHandler = new Dictionaries.SpellCheckerHandler(Dictionaries.SpellCheckerSettings.IMSettings, this);
                AppDelegateMessageFilter.Instance.Activating += AppDelegate_Activating;
            }
        }

        /// <summary>
        ///     Raises the Activated event again when the non-client area is activated while the window is already active.
        /// </summary>
        /// <param name="m">Windows Message to be processed</param>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so the form's own activation handling is done before
            // Activated is raised again.
            base.WndProc(ref m);

            if (m.Msg == WM_NCACTIVATE)
            {
                // Only a repeated activation while already active re-raises Activated, so
                // FormChat_Activated unflashes the current tab and refocuses its text box again.
                if (m.WParam == (IntPtr)1 && this.windowActive)
                {
                    this.OnActivated(EventArgs.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing happens only on an explicit dispose with a created component
            // container.
            if (disposing && (this.components != null))
            {
                SystemEvents.TimeChanged -= this.SystemEvents_TimeChanged;
                try
                {
                    IMManager.Instance.IMStatusChanged -= this.Instance_IMStatusChanged;
                    IMManager.Instance.IMChatStateChanged -= this.Instance_IMChatStateChanged;
                }
                catch (InvalidOperationException)
                {
                    //assume we're shutting down
                }
                // Detached outside the try block, so it runs even when IMManager throws during
                // shutdown.
                AppDelegateMessageFilter.Instance.Activating -= this.AppDelegate_Activating;
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            //clear culture so GetDayNames() & GetAbbreviatedDayNames() returns updated DayOfWeek string based on language/culture
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();

            //refresh dates
            this.RefreshDates();
        }

        /// <summary>
        /// Panels without a ControlChat are skipped by the null-conditional call.
        /// </summary>
        public void RefreshDates()
        {
            //refresh all dates of the avaiable controlChat controls
            foreach (var panel in this.tabSwitcher_Chat.Panels)
            {
                //switch panel contains only 1 controlChat control
                panel.Controls.OfType<ControlChat>().FirstOrDefault()?.RefreshDatesOnTimeZoneChange();
            }
        }

        public bool SendMessageOnEnter
        {
            get
            {
                return this.sendMessageOnEnter;
            }
            set
            {
                // Only stored: each chat control reads the setting itself and follows its changes.
                this.sendMessageOnEnter = value;
            }
        }

        /// <summary>
        /// Exposes the switcher's panels directly, so callers see tabs added or removed later.
        /// </summary>
        public IEnumerable<SwitchPanel> TabPages => this.tabSwitcher_Chat.Panels;

        /// <summary>
        /// Showing the form does not take focus from the active window; attention is drawn by
        /// flashing instead.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// The event may arrive off the UI thread, so the refresh is queued; the handle check
        /// inside guards against a form whose handle is gone by the time the queued call runs.
        /// </summary>
        private void Instance_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (this.IsHandleCreated)
                    this.RefreshOnlineStatusIcon(e.ContactIM, e.Status);
            });
        }

        private void Instance_IMChatStateChanged(object sender, IMChatStateChangedEventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (this.IsHandleCreated)
                    this.RefreshOnlineStatusIcon(e.ContactIM, e.Status);
            });
        }

        /// <summary>
        /// The 16x16 icon is scaled to the form's DPI, for example to 32x32 at 200 percent. Every
        /// panel's Tag must be a ChatTabProperties or the cast throws.
        /// </summary>
        private void RefreshOnlineStatusIcon(ContactIM contactIM, ExtendedOnlineStatus status)
        {
            Size iconSize = ScaleUtils.Scale(this, new Size(16, 16));
            foreach (var panel in this.tabSwitcher_Chat.Panels)
            {
                if (((ChatTabProperties)panel.Tag).ContactIM.SpecificUin == contactIM.SpecificUin)
                {
                    panel.AllowImageInvert = false;
                    panel.Image = OnlineStatusManager.GetOnlineStatusBitmap(status, iconSize);

                    this.tabSwitcher_Chat.Invalidate();

                    //don't break, a contact can be added multiple timesas outgoing & incoming message
                }
            }
        }

        /// <summary>
        /// Reuses the first tab whose Contact equals the given contact, otherwise builds one. For
        /// an offline account the new tab gets local history instead of standardMessages. Flashing
        /// and showing only happen when the account is online.
        /// </summary>
        public void StartNewChat(IIMAccount account, IContact contact, bool activateWindow, List<IIMMessage> standardMessages)
        {
            //check if new tab or select existing tab
            var alreadyExists = false;
            SwitchPanel page = null;
            foreach (var panel in this.tabSwitcher_Chat.Panels)
            {
                if (Equals(((ChatTabProperties)panel.Tag).Contact, contact))
                {
                    alreadyExists = true;
                    page = panel;
                    break;
                }
            }

            //check if online
            var isChatOnline = false;
            // Stays empty for reused tabs and online chats, so only a new offline tab has history
            // to show at the end.
            var historyMessages = Array.Empty<IIMMessage>();
            if (alreadyExists)
            {
                this.tabSwitcher_Chat.ActivatePanel(page);
            }
            else
            {
                List<IIMMessage> messagesToLoad = null;

                //step 1: check if the account is online, we can't send new messages otherwise but we can still view messages from the local cache
                isChatOnline = account.GetOnlineState(out _);

                //step 2: check if the history is already complete, because there where messages before or after the current date
                var isCompleteHistory = false;
				// Offline: loads history synchronously from the contact's first messenger, with a
				// limit of 30 and DateTime.MinValue as the date argument; isCompleteHistory comes
				// back through the out parameter.
				if (!isChatOnline)
                {
                    //note: don't use async GetHistoryForContactAsync because of deadlock when call fetch all history -> updatedatabase
                    historyMessages = IMManager.Instance.GetHistoryForContact(account, contact.InstantMessengers.First(), DateTime.MinValue, 30, out isCompleteHistory).ToArray();
                }
                else
                {
                    //starting new conversation
                    messagesToLoad = standardMessages;
                }

                //create new chat tab
                var newPage = AddNewTab(account, contact, isCompleteHistory, isChatOnline, messagesToLoad);
                // New tabs are activated immediately, so AfterPanelActivated unflashes the tab and
                // focuses its text box.
                this.tabSwitcher_Chat.ActivatePanel(newPage);

                page = newPage;
            }

            //restore from minimized state & set order to foreground
            if (activateWindow)
            {
                // Only when the caller asks for activation; otherwise the window keeps its z-order
                // and state.
                CommonUIUtils.Restore(this);
            }

            //check if disposed because of contained users
            if (!this.IsDisposed)
            {
                //set focus to message box of selected tab
                this.ActiveControl = this.getChatControlFromPanel(page);
                // Null when the panel has no ControlChat; then the form's ActiveControl also
                // becomes null.
                this.getChatControlFromPanel(page)?.ActivateTextMessageControl();

                //blink to tell we have a new message
                if (isChatOnline)
                {
                    if (page != this.tabSwitcher_Chat.CurrentPanel)
                        this.FlashTab(page);

                    // When activateWindow is false, no other form of the app is active, so the
                    // whole window flashes through FlashWindowEx; when another form of this app is
                    // active, only the taskbar entry blinks.
                    this.ShowIfNotVisible();
                    if (!activateWindow)
                    {
                        if (Form.ActiveForm == null)
                        {
                            //flash window
                            this.Flash();
                        }
                        else if (Form.ActiveForm != this)
                        {
                            //blink taskbar
                            Win32.FlashWindow(this.Handle, true);
                        }
                    }
                }
            }


            // History goes through ShowMessages, so it is queued and routed by UserUIN to the tab
            // just created.
            if (!alreadyExists && !isChatOnline)
            {
                //show history messages
                this.ShowMessages(account, historyMessages, activateWindow);
            }
        }

        /// <summary>
        /// The third ChatTabProperties argument is true only without archive support and with
        /// incomplete history: offline with 12 of 30 messages and no complete history gives true,
        /// while an online chat (supportsArchive true) always gives false.
        /// </summary>
        private SwitchPanel AddNewTab(IIMAccount account, IContact contact, bool isCompleteHistory, bool supportsArchive, List<IIMMessage> messagesToLoad = null)
        {
            var freshChatTabProperties = new ChatTabProperties(account, contact, !supportsArchive && !isCompleteHistory, supportsArchive, messagesToLoad);
            ControlChat control = new ControlChat();
            // The history provider receives the same limit of 30 used for offline history in
            // StartNewChat.
            control.SetChannel(new ChatProperties(account, contact), new RenriVel.UI.Chat.ChannelHistoryProvider(account, contact, 30));
            if (messagesToLoad != null)
                control.ShowMessages(messagesToLoad);

            SwitchPanel panel = new SwitchPanel
            {
                Text = contact.Caption,
                Tag = freshChatTabProperties,
                Dock = DockStyle.Fill,
                AllowImageInvert = false,
                ImageList = OnlineStatusManager.GetOnlineStatusImageList(account, freshChatTabProperties.ContactIM)
            };
            control.Dock = DockStyle.Fill;

            panel.Controls.Add(control);
            control.TextBox.SpellCheckerHandler = this.spellCheckerHandler;
            // The panel joins the switcher before theming, so both theme calls act on a control
            // already in the form's tree.
            this.tabSwitcher_Chat.Controls.Add(panel);

            // Escape inside the chat control closes the current tab, the same way ProcessDialogKey
            // does at form level.
            control.EscKey += this.controlchat_EscKey;
            this.setThemeForControl(panel, RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this));
            base.setThemeForChildControl(panel, RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this));

            return panel;
        }

        /// <summary>
        /// Cleanup, meaning unhooking EscKey, disposing the panel and closing the window when none
        /// remain, is done by tabSwitcher_Chat_PanelRemoved rather than here.
        /// </summary>
        private void CloseTab(SwitchPanel page)
        {
            //remove page from tabcontrol
            this.tabSwitcher_Chat.RemovePanel(page);
        }

        public void ShowMessage(IIMAccount account, IIMMessage msg, bool silent)
        {
            this.ShowMessages(account, new[] { msg }, silent);
        }

        public void ShowMessages(IIMAccount account, IIMMessage[] msgs, bool silent)
        {
            // Queues onto the UI thread, so callers on any thread may use it; the messages are
            // shown later, not when this returns.
            this.SafeBeginInvoke(() => this.InternalShowMessages(account, msgs, silent));
        }

        /// <summary>
        /// Does nothing without a current tab, or when the focused control after activation is not
        /// a ControlTextBox.
        /// </summary>
        public void SetMessageText(string text)
        {
            //replace message text of current tab
            if (this.tabSwitcher_Chat.CurrentPanel != null)
            {
                var chatControl = this.getChatControlFromPanel(this.tabSwitcher_Chat.CurrentPanel);
                if (chatControl != null)
                {
                    chatControl.ActivateTextMessageControl();
                    if (chatControl.ActiveControl is RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBox)
                    {
                        textBox.Text = text;
                    }
                }
            }
        }

        /// <summary>
        /// An empty array is ignored. A batch counts as a real message when any item has non-empty
        /// text; typing notifications carry none. Routing and tab flashing use only the first
        /// message.
        /// </summary>
        private void InternalShowMessages(IIMAccount account, IIMMessage[] msgs, bool silent)
        {
            if (msgs.Length != 0)
            {
                var isPrincipleMessage = msgs.Any(m => !string.IsNullOrEmpty(m.Message));
                foreach (var panel in this.tabSwitcher_Chat.Panels)
                {
                    // Only the first matching tab gets the messages, because every path below
                    // returns; RefreshOnlineStatusIcon, in contrast, updates all matches.
                    if (((ChatTabProperties)panel.Tag).ContactIM.SpecificUin == msgs[0].UserUIN)
                    {
                        //blink
                        if (!string.IsNullOrEmpty(msgs[0].Message) && panel != this.tabSwitcher_Chat.CurrentPanel)
                        {
                            //blink
                            this.FlashTab(panel);
                        }

                        //show received message
                        this.getChatControlFromPanel(panel)?.ShowMessages(msgs);

                        //we don't show typing or empty messages
                        if (isPrincipleMessage)
                        {
                            //make sure control is visible
                            this.ShowIfNotVisible();
                        }

                        // Silent batches update the tab but never flash the window or taskbar.
                        if (!silent)
                        {
                            //blink taskbar icon
                            if (isPrincipleMessage && !this.windowActive)
                            {
                                if (Form.ActiveForm == null)
                                {
                                    //flash window
                                    this.Flash();
                                    // With no active form the whole window flashes and the taskbar
                                    // blink below is skipped.
                                    return;
                                }

                                if (Form.ActiveForm != this)
                                {
                                    //blink taskbar
                                    Win32.FlashWindow(this.Handle, true);
                                }
                            }
                        }
                        // Any matching tab ends processing here, so a new chat is only started
                        // when no tab matched.
                        return;
                        
                    }
                }

                //if we got here, this is the start of a new chat (new tab)
                if (isPrincipleMessage)
                {
                    //show chat and tab
                    this.StartNewChat(account, msgs[0].Channel, !silent, msgs.ToList());
                }
                //else: ignore messages/typing notification's of closed chat's
            }
        }

        /// <summary>
        /// Any show is queued with BeginInvoke, and the flag is cleared in every case so a later
        /// activation does not reopen the window.
        /// </summary>
        private void AppDelegate_Activating(object sender, EventArgs e)
        {
            if (this.showWhenActivated)
            {
                //if this window was active & hidden on deactivate show window on activate but keep window active
                if (!this.Visible)
                {
                    this.BeginInvoke(new Action(this.Show));
                }
            }
            this.showWhenActivated = false;
        }

        /// <summary>
        /// Once visible, a pending showWhenActivated request is void.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                //we webbrowsers in the taskpanel are focussed as soon as the window becomes visible, subsequent windows need to update their state
                this.showWhenActivated = false;
            }
        }

        /// <summary>
        /// Escape or a close-window key closes the current tab, or the window when no tab is
        /// current; returning true consumes the key.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape || keyData.IsCloseWindow())
            {
                this.closeCurrentTab();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void controlchat_EscKey(object sender, EventArgs e)
        {
            this.closeCurrentTab();
        }

        /// <summary>
        /// Escape with no current tab closes the whole form.
        /// </summary>
        private void closeCurrentTab()
        {
            if (this.tabSwitcher_Chat.CurrentPanel != null)
            {
                this.CloseTab(this.tabSwitcher_Chat.CurrentPanel);
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// The cast chat control is used without a null check, so each panel here must contain a
        /// ControlChat.
        /// </summary>
        private void tabSwitcher_Chat_PanelRemoved(object sender, PanelEventArgs e)
        {
            this.getChatControlFromPanel(e.Panel).EscKey -= this.controlchat_EscKey;
            e.Panel.Dispose();

            // When the last tab is gone, closing is deferred through SafeBeginInvokeNoCheck
            // instead of happening inside this event.
            if (!this.tabSwitcher_Chat.Panels.Any())
            {
                //closed root panel, close chat window
                this.SafeBeginInvokeNoCheck(this.Close);
                return;
            }
        }

        private void tabSwitcher_Chat_TabMouseDoubleClick(object sender, PanelMouseEventArgs e)
        {
            this.CloseTab(e.Panel);
        }

        private void tabSwitcher_Chat_TabMouseClick(object sender, PanelMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                //close tab on click on scroll wheel button
                this.CloseTab(e.Panel);
            }
        }

        /// <summary>
        /// contextMenuTab is null only when Opening found no tab, in which case the menu was
        /// cancelled.
        /// </summary>
        private void closeTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contextMenuTab != null)
            {
                this.CloseTab(this.contextMenuTab);
            }
        }

        /// <summary>
        /// The panel list is copied first because each CloseTab removes a panel from the collection
        /// being walked.
        /// </summary>
        private void CloseOtherTabsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //close all tab pages except the context menu tab
            foreach (SwitchPanel panel in this.tabSwitcher_Chat.Panels.ToList())
            {
                if (panel != this.contextMenuTab)
                    this.CloseTab(panel);
            }
        }

        /// <summary>
        /// The mouse position is converted to switcher coordinates to hit-test the tab under the
        /// cursor; with no tab there the menu stays closed.
        /// </summary>
        private void tabContextMenu_Opening(object sender, CancelEventArgs e)
        {
            this.contextMenuTab = this.tabSwitcher_Chat.GetTab(this.tabSwitcher_Chat.PointToClient(Control.MousePosition));
            if (this.contextMenuTab == null)
            {
                //cancel open context menu if no tab is found
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Uses the account and UIN stored in the tab's ChatTabProperties.
        /// </summary>
        private void showProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contextMenuTab != null)
            {
                var tabProperties = (ChatTabProperties)this.contextMenuTab.Tag;
                IMManager.ShowProfile(tabProperties.IMAccount, tabProperties.ContactIM.SpecificUin);
            }
        }

        /// <summary>
        /// Returns the first ControlChat among the panel's direct children, or null if there is
        /// none.
        /// </summary>
        private ControlChat getChatControlFromPanel(SwitchPanel panel)
        {
            foreach (Control control in panel.Controls)
            {
                if (control is ControlChat)
                {
                    return (ControlChat)control;
                }
            }
            return null;
        }

        /// <summary>
        /// Also raised again from WndProc on WM_NCACTIVATE, so these steps may run several times
        /// while the window stays active.
        /// </summary>
        private void FormChat_Activated(object sender, EventArgs e)
        {
            this.windowActive = true;
            if (this.tabSwitcher_Chat.CurrentPanel != null)
            {
                this.UnflashTab(this.tabSwitcher_Chat.CurrentPanel);
                this.getChatControlFromPanel(this.tabSwitcher_Chat.CurrentPanel)?.ActivateTextMessageControl();
            }
        }

        private void FormChat_Deactivate(object sender, EventArgs e)
        {
            this.windowActive = false;
        }

        /// <summary>
        /// Switching tabs clears that tab's flash and puts focus into its message box.
        /// </summary>
        private void tabSwitcher_Chat_AfterPanelActivated(object sender, PanelEventArgs e)
        {
            this.UnflashTab(e.Panel);
            this.getChatControlFromPanel(e.Panel)?.ActivateTextMessageControl();
        }

        private void UnflashTab(SwitchPanel page)
        {
            this.tabSwitcher_Chat.UnflashTab(page);
        }

        private void FlashTab(SwitchPanel page)
        {
            //flash to get attention
            this.tabSwitcher_Chat.FlashTab(page);
        }

        /// <summary>
        /// FlashWindowEx with flags 12 | 2 | 3 = 15 (TIMERNOFG plus tray plus all): caption and
        /// taskbar flash until the window reaches the foreground. A zero timeout means the default
        /// cursor blink rate, and uCount stays 0.
        /// </summary>
        private void Flash()
        {
            var fInfo = new FLASHWINFO();

            fInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(typeof(FLASHWINFO)));
            fInfo.hwnd = this.Handle;
            fInfo.dwFlags = (int)(FLASHWINFOFLAGS.FLASHW_TIMERNOFG | FLASHWINFOFLAGS.FLASHW_TRAY | FLASHWINFOFLAGS.FLASHW_ALL);
            fInfo.dwTimeout = 0;

            FlashWindowEx(ref fInfo);
        }

        /// <summary>
        /// Sends a Gone chat state for each tab still open; after the last tab was removed the list
        /// is empty and nothing is sent.
        /// </summary>
        private void FormChat_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (var panel in this.tabSwitcher_Chat.Panels)
            {
                IMManager.Instance.SendChatStateChangeNotification(((ChatTabProperties)panel.Tag).IMAccount, ((ChatTabProperties)panel.Tag).ContactIM, ChatStateType.Gone);
            }
        }
    }
}
