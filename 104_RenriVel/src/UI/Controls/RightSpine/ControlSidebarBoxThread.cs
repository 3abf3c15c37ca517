/*
 * Hosts a chat control that shows a single message thread for an IM account and contact.
 * ShowThread finds the thread's root message by unique id in the first chat home folder of the
 * account. It then builds channel properties that forbid replying and hands them, together with a
 * thread history provider, to the chat control. Account-collection and culture-change handlers are
 * attached in the constructor and detached in Dispose. Removing the thread's account, or the
 * account it is bound to, closes the chat and switches the sidebar back to the tabs box. A culture
 * change re-shows the current thread. Closing from the context menu also forgets the stored
 * thread.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.UI.Chat;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.Chat;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.IM;
using RenriVel.Storage.Application.IM;
using RenriVel.Common.UI;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Controls.RightSpine
{
    public class ControlSidebarBoxThread : ControlSidebarBox
    {
        #region Fields

        /// <summary>
        /// Created in code rather than by the designer, themed recursively before
        /// InitializeComponent, and added to Controls last.
        /// </summary>
        private ControlChat controlChat1;

        /// <summary>
        /// The thread last passed to ShowThread. It is used to skip repeated requests and to
        /// rebuild on culture change, and it is set to null by the close menu item.
        /// </summary>
        private ChatThreadProperties properties;

        private System.ComponentModel.IContainer components;

        private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenuStripEx1;

        private System.Windows.Forms.ToolStripMenuItem menuItem_CloseThread;

        #endregion

        #region Constructors

        public ControlSidebarBoxThread()
        {
            controlChat1 = new ControlChat(true)
            {
                Dock = DockStyle.Fill
            };

            SetThemeForControl(controlChat1);

            InitializeComponent();

            // Detached in Dispose, because an event source keeps every subscriber reachable for as
            // long as the source lives.
            Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

            CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
            this.Controls.Add(controlChat1);
        }

        #endregion

        #region Methods

        #region Private

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
                CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Properties

        public ControlChat ChatControl => controlChat1;

        #endregion

        #region Methods

        /// <summary>
        /// A request for the same thread id on the same account configuration UID is ignored unless
        /// forceShow is true.
        /// </summary>
        internal void ShowThread(ChatThreadProperties properties, bool forceShow = false)
        {
            if (!forceShow && this.properties != null && this.properties.Thread == properties.Thread && this.properties.Account.Configuration.ConfigurationUID == properties.Account.Configuration.ConfigurationUID)
            {
                return;
            }

            this.properties = properties;

            var thread = properties.Contact.PrimaryIM;
            // Each null-conditional step can yield null: no chat home set, an empty set, or no
            // message with that id. In all three cases nothing is shown.
            var message = properties.Account.GetHomeSet(Storage.Application.FolderType.Chat)?.FirstOrDefault()?.ChatMessageItems.FindItemByUniqueId(properties.Thread);
            if (message == null)
            {
                return;
            }

            ChatProperties channelProperties = new ChatProperties(properties.Account, properties.Contact)
            {
                ThreadMessage = message,
                CanReplyToMessage = false
            };
            ThreadHistoryProvider historyProvider = new ThreadHistoryProvider(properties.Account, thread, message, properties.IncludeSearchResults);

            // The previous chat is closed with its draft saved, but the composer, HTML and sidebar
            // visibility are kept before the new channel is set.
            CloseChat(false, false, true, false);

            if (Parent is ControlSidebar.ControlSidebar sidebar)
            {
                // The box is made visible only when the Chat feature flag is present.
                sidebar.SetSidebarBoxVisibility(typeof(ControlSidebarBoxThread), BrandingUtils.Features.HasFlag(ApplicationFeatures.Chat));
            }

            controlChat1.SetChannel(channelProperties, historyProvider);
        }

        /// <summary>
        /// Applies the theme depth-first to the control and every descendant.
        /// </summary>
        private void SetThemeForControl(Control control)
        {
            ThemeSetter.SetThemeForControl(control);
            foreach (Control children in control.Controls)
            {
                SetThemeForControl(children);
            }
        }

        private void contextMenuStripEx1_Opening(object sender, CancelEventArgs e)
        {
            menuItem_CloseThread.Enabled = controlChat1 != null;
        }

        /// <summary>
        /// Does nothing when no channel is open. Clearing properties afterwards means a later
        /// ShowThread for the same thread is not skipped.
        /// </summary>
        private void menuItem_CloseThread_Click(object sender, EventArgs e)
        {
            if (controlChat1?.Channel == null)
            {
                return;
            }

            Parent?.PerformLayout();
            Parent?.Invalidate();

            CloseChat(true, true, true, true);
            this.properties = null;
        }

        /// <summary>
        /// With hideSidebar, this box is hidden and the sidebar is asked to show the tabs box
        /// instead.
        /// </summary>
        private void CloseChat(bool hideMessageComposer, bool clearHtml, bool saveDraft, bool hideSidebar)
        {
            controlChat1?.CloseChat(hideMessageComposer, clearHtml, saveDraft);
            if (hideSidebar)
            {
                if (Parent is ControlSidebar.ControlSidebar sidebar)
                {
                    sidebar.SetSidebarBoxVisibility(typeof(ControlSidebarBoxThread), false);
                    sidebar.TryShowSidebarBox(typeof(ControlSidebarBoxTabs));
                }
            }
        }

        /// <summary>
        /// Only removals, carried in OldItems, matter, and only while a channel is open. Events
        /// arriving during or after disposal are ignored.
        /// </summary>
        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<RenriVel.Accounts.IAccount> e)
        {
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }

            if (e.OldItems != null)
            {
                if (controlChat1?.Channel != null)
                {
                    CheckAccountsRemoved(e.OldItems);
                }
            }
        }

        private void CheckAccountsRemoved(IEnumerable<IAccount> accounts)
        {
            ChatProperties channelProperties = controlChat1.Properties;
            if (channelProperties == null)
            {
                return;
            }

            foreach (var account in accounts)
            {
                // When the removed account is the binding parent of the channel's IM account, the
                // method recurses with that IM account. The recursive call matches by UID below
                // and closes the chat, and the return ends this loop.
                if (account is BindingAccountBase bindingAccount)
                {
                    if (channelProperties.IMAccount.Configuration is IBindableAccountConfiguration bindable && bindingAccount.Configuration.ConfigurationUID == bindable.BindingConfigurationUID)
                    {
                        //binding parent removed
                        CheckAccountsRemoved(new[] { channelProperties.IMAccount });
                        return;
                    }
                }

                if (account.Configuration.ConfigurationUID == channelProperties.IMAccount.Configuration.ConfigurationUID && account is RenriVel.Accounts.IIMAccount imAccount)
                {
                    // BeginInvoke queues the close on the thread that owns the control's handle,
                    // so it runs after this handler returns. The draft is not saved here.
                    this.BeginInvoke(new Action(() =>
                    {
                        CloseChat(true, true, false, true);
                    }));
                }
            }
        }

        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            if (controlChat1 == null || this.properties == null || this.Disposing || this.IsDisposed)
            {
                return;
            }

            // forceShow bypasses the same-thread check, so the current thread is rebuilt.
            ShowThread(this.properties, true);
        }

        #endregion

        /// <summary>
        /// Designer setup: the close-thread menu becomes the box's ContextMenuSettings, and its
        /// Opening handler enables the item.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxThread));
            this.contextMenuStripEx1 = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_CloseThread = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripEx1
            // 
            this.contextMenuStripEx1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_CloseThread});
            this.contextMenuStripEx1.Name = "contextMenuStripEx1";
            resources.ApplyResources(this.contextMenuStripEx1, "contextMenuStripEx1");
            this.contextMenuStripEx1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripEx1_Opening);
            // 
            // menuItem_CloseThread
            // 
            this.menuItem_CloseThread.Name = "menuItem_CloseThread";
            resources.ApplyResources(this.menuItem_CloseThread, "menuItem_CloseThread");
            this.menuItem_CloseThread.Click += new System.EventHandler(this.menuItem_CloseThread_Click);
            // 
            // ControlSidebarBoxThread
            // 
            this.ContextMenuSettings = this.contextMenuStripEx1;
            this.Name = "ControlSidebarBoxThread";
            this.contextMenuStripEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Immutable request for ShowThread. Thread is the unique id looked up among the account's
        /// chat messages, and IncludeSearchResults is passed on to ThreadHistoryProvider.
        /// </summary>
        internal class ChatThreadProperties
        {
            #region Constructors

            public ChatThreadProperties(RenriVel.Accounts.IIMAccount account, IContact contact, string thread, bool includeSearchResults)
            {
                this.Account = account;
                this.Contact = contact;
                this.Thread = thread;
                this.IncludeSearchResults = includeSearchResults;
            }

            #endregion

            #region Properties

            public RenriVel.Accounts.IIMAccount Account { get; }

            public IContact Contact { get; }

            public string Thread { get; }

            public bool IncludeSearchResults { get; }

            #endregion
        }

        #endregion
    }
}
