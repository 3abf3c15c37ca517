/*
 * Shows a dialog that either creates a new chat channel or shows and edits an existing one for an
 * IM account. The public constructors chain into a private one, which asks the account for the
 * allowed channel actions, either for the real channel info or for a blank one built for the new
 * channel's kind, and enables or hides fields, member buttons and the archive, unarchive, leave,
 * join and delete links from those flags. The members grid is bound to the `contacts` list. For an
 * existing channel, OnLoad fills it page by page, and the account's member-change events and the
 * folder's refresh events keep it and the Members tab caption in step. Saving goes through
 * SaveChanges to UpdateChannel. Creating runs as a long operation that polls the folder for the
 * new item, then sets its fields and invites the collected members. Handlers attached in the
 * constructor and OnLoad are detached in OnClosing and OnClosed.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using System.ComponentModel;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
    public class FormChatProperties : BorderlessBaseForm
    {
        /// <summary>
        /// The channel being shown, or null when creating one. It is assigned only in the
        /// ContactItem constructor after the chained constructors have run, so the private
        /// constructor still sees null here and uses its own parameter instead.
        /// </summary>
        private readonly ContactItem? channel;

        /// <summary>
        /// Source of permission flags, member pages and every channel operation; most handlers
        /// check it for null before use.
        /// </summary>
        private readonly IIMAccount? account;

        /// <summary>
        /// Members bound to the grid; for a new channel it is the local list of people who get
        /// invited once the channel exists.
        /// </summary>
        private readonly BindableList<ContactItem> contacts;

        /// <summary>
        /// True for an existing channel. It selects the Ok or Create button, SaveChanges or
        /// CreateChannel on Enter, and server invites and kicks or plain local list edits.
        /// </summary>
        private readonly bool editChannel;

        private readonly bool isPrivate;

        /// <summary>
        /// A non-empty value makes the blank ChannelInfo a TeamChannel instead of a Room, and it is
        /// sent as ParentId on creation.
        /// </summary>
        private readonly string? parentId;

        /// <summary>
        /// ComponentUid of the item whose homepage list holds the members;
        /// ContactItems_RefreshItems only reacts to refreshed items with this uid.
        /// </summary>
        private string? membersChannelComponentUid;

        /// <summary>
        /// Paging token for GetChannelMembers: null asks for the first page, and each loaded page
        /// stores its NextPage here.
        /// </summary>
        private object? nextMembersPage;

        /// <summary>
        /// Edit mode for an existing channel: chains with editChannel true, isPrivate false and no
        /// parent, then fills the fields. The cast throws InvalidCastException if the folder's
        /// account is not an IIMAccount.
        /// </summary>
        public FormChatProperties(ContactItem channel) : this((IIMAccount)channel.Folder.Account, channel, true, false, null)
        {
            this.channel = channel;

            ContactIM ch = channel.PrimaryIM.EnsureNotNull();

            Text = channel.Caption;
            controlTextBoxChannelName.Text = channel.Caption;

            // These run after the private constructor has set the Enabled states, because each one
            // shows its field when it is editable or already has a value.
            SetTopic(channel);

            SetDescription(channel);

            SetAnnouncement(channel);

            // Needs the account field set by the private constructor; it may show the creator row
            // again, which the private constructor hid.
            SetCreator(ch);

            ActiveControl = controlTextBoxChannelName;
        }

        /// <summary>
        /// Create mode: no channel exists yet, so the title is picked from isPrivate and the fields
        /// start empty.
        /// </summary>
        public FormChatProperties(IIMAccount account, bool editChannel, bool isPrivate, string? parentId)
            : this(account, null, editChannel, isPrivate, parentId)
        {
            Text = isPrivate ? Resources.UI.Chat.NewPrivateChannelFormTitle : Resources.UI.Chat.NewPublicChannelFormTitle;
        }

        /// <summary>
        /// Shared setup. The chained this() runs InitializeComponent and creates contacts first, so
        /// every control and the list exist before they are configured here.
        /// </summary>
        private FormChatProperties(
            IIMAccount account,
            ContactItem? channel,
            bool editChannel,
            bool isPrivate,
            string? parentId) : this()
        {
            this.editChannel = editChannel;
            this.isPrivate = isPrivate;
            this.account = account;
            this.parentId = parentId;

            // Hidden by default; only SetCreator, called from the edit constructor, shows these
            // again.
            controlTextBoxCreator.Visible = false;
            labelCreatedBy.Visible = false;

            // Without a channel (or without its PrimaryIM), a blank info describes the channel
            // about to be created so the account can report what such a channel allows. For
            // example, parentId null or "" gives Room, and parentId "abc" gives TeamChannel.
            ChannelInfo ci = channel?.PrimaryIM != null ? channel.GetChannelInfoOrEmpty() : new ChannelInfo
            {
                Uid = string.Empty,
                Name = string.Empty,
                ContactType = parentId.IsNullOrEmpty() ? IMContactType.Room : IMContactType.TeamChannel,
                IsPrivate = isPrivate
            };

            // The null member argument asks for channel-wide actions, not actions about a
            // particular member.
            ChatChannelActionType flags = account.GetSupportedChannelActions(ci, null);

            ActiveControl = controlTextBoxChannelName;

            // Must come after the fields are assigned, since it reads editChannel.
            UpdateButtonsVisibility(account, channel, ci);

            // The channel field is still null at this point, so SetMembersTab counts contacts (0
            // here) and stores the designer caption in the tab's Tag for later formatting.
            SetMembersTab(
                flags.HasFlag(ChatChannelActionType.InviteChannelMember),
                flags.HasFlag(ChatChannelActionType.KickChannelMember));

            // The Set* methods called later by the edit constructor read these Enabled states to
            // decide which fields stay visible.
            controlTextBoxTopic.Enabled = flags.HasFlag(ChatChannelActionType.CanChangeTopic);
            controlTextBoxDescription.Enabled = flags.HasFlag(ChatChannelActionType.CanChangeDescription);
            controlTextBoxAnnouncement.Enabled = flags.HasFlag(ChatChannelActionType.CanChangeAnnouncement);

            buttonCreate.Visible = !editChannel;
            buttonOk.Visible = editChannel;

            // Encryption can only be chosen at creation and only when the account reports it;
            // CreateChannel reads Checked.
            controlCheckBoxIsEncrypted.Visible = !editChannel &&
                flags.HasFlag(ChatChannelActionType.Encrypted);

            if (!flags.HasFlag(ChatChannelActionType.CanChangeChannelName))
            {
                controlTextBoxChannelName.Enabled = false;
            }

            controlChannelMembersDataGrid1.SetDataSource(contacts);
            // A member counts as invited when the channel has a homepage whose Url equals the
            // member's ComponentUid and whose Purpose is "INVITE". A new channel has no such list,
            // so the check is null.
            controlChannelMembersDataGrid1.IsInvitedCheck = channel != null
                ? delegate(ContactItem contact)
                {
                    return channel.URIs.Any(
                        u => u.Url == contact.ComponentUid &&
                        u.Purpose == "INVITE");
                }
                : null;

            controlChannelMembersDataGrid1.SelectedIndicesChanged +=
                new EventHandler<EventArgs>(this.ControlChannelMembersDataGrid1_SelectedIndicesChanged);

            // Detached in OnClosing; delegate equality compares target and method, so the new
            // delegate instance there removes this one.
            account.ChannelMembersChanged +=
                new EventHandler<IMChannelMembersChangedEventArgs>(Account_ChannelMembersChanged);

            // Keeps the tab caption in step with the local list; the handler only acts for a new
            // channel.
            contacts.CollectionChanged += UpdateNewChannelMembersCount;
        }

        /// <summary>
        /// Each action link is shown only in edit mode and only when the account grants that
        /// action. Leave needs chat enabled and Join needs it disabled, so at most one of those two
        /// shows. For example, a row height of 100 over five rows gives rowHeight 20, and three
        /// hidden links lower buttonsRowHeight to 40.
        /// </summary>
        private void UpdateButtonsVisibility(IIMAccount account, ContactItem? channel, ChannelInfo ci)
        {
            // We substract the height of the rows for each the owner 
            // does not have permission from buttonsRowHeight 
            float buttonsRowHeight = tableLayoutPanelEx3.RowStyles[2].Height;
            float rowHeight = buttonsRowHeight / tableLayoutPanelEx4.RowCount;

            // False for a new channel because channel is null.
            bool isChatEnabled = channel != null && !channel.IsChatDisabled();

            ChatChannelActionType flags = account.GetSupportedChannelActions(ci, null);

            { // pictureBoxArchiveChannel
                bool visible = flags.HasFlag(ChatChannelActionType.ArchiveChannel) && editChannel;
                pictureBoxArchiveChannel.Visible = visible;
                labelArchiveChannel.Visible = visible;
                if (!visible) buttonsRowHeight -= rowHeight;
            }

            { // pictureBoxUnarchiveChannel
                bool visible = flags.HasFlag(ChatChannelActionType.UnarchiveChannel) && editChannel;
                pictureBoxUnarchiveChannel.Visible = visible;
                labelUnarchiveChannel.Visible = visible;
                if (!visible) buttonsRowHeight -= rowHeight;
            }

            { // pictureBoxLeaveChannel
                // Leave and Join test isChatEnabled in opposite ways, which keeps them mutually
                // exclusive.
                bool visible = flags.HasFlag(ChatChannelActionType.LeaveChannel) && editChannel && isChatEnabled;
                pictureBoxLeaveChannel.Visible = visible;
                labelLeaveChannel.Visible = visible;
                if (!visible) buttonsRowHeight -= rowHeight;
            }

            { // pictureBoxJoinChannel
                bool visible = flags.HasFlag(ChatChannelActionType.JoinChannel) && editChannel && !isChatEnabled;
                pictureBoxJoinChannel.Visible = visible;
                labelJoinChannel.Visible = visible;
                if (!visible) buttonsRowHeight -= rowHeight;
            }

            { // pictureBoxDeleteChannel
                bool visible = flags.HasFlag(ChatChannelActionType.DeleteChannel) && editChannel;
                pictureBoxDeleteChannel.Visible = visible;
                labelDeleteChannel.Visible = visible;
                if (!visible) buttonsRowHeight -= rowHeight;
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in the private constructor; contacts always exists because
        /// every constructor chains to this().
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (account != null)
            {
                account.ChannelMembersChanged -=
                    new EventHandler<IMChannelMembersChangedEventArgs>(Account_ChannelMembersChanged);
            }

            contacts.CollectionChanged -= UpdateNewChannelMembersCount;
        }

        /// <summary>
        /// Remove stays enabled only while kicking is allowed and a grid row is selected. Flags
        /// here come without a member, unlike the focus handler, which passes SelectedMember.
        /// </summary>
        private void ControlChannelMembersDataGrid1_SelectedIndicesChanged(object? sender, EventArgs e)
        {
            if (account == null)
            {
                buttonRemoveMember.Enabled = false;
                return;
            }

            ChatChannelActionType flags = account.GetSupportedChannelActions(channel.GetChannelInfoOrEmpty(), null);

            buttonRemoveMember.Enabled = flags.HasFlag(ChatChannelActionType.KickChannelMember) && SelectedMember != null;
        }

        /// <summary>
        /// Ignores events for another account or another channel, matching channels by their
        /// primary IM Uin. Permissions are read where the event is raised, and the grid and list
        /// work is queued through SafeBeginInvoke.
        /// </summary>
        private void Account_ChannelMembersChanged(object? sender, IMChannelMembersChangedEventArgs e)
        {
            if (account != e.Account ||
                channel?.PrimaryIM?.Uin != e.Channel.PrimaryIM?.Uin)
            {
                return;
            }

            ChatChannelActionType channelActions = e.Account.GetSupportedChannelActions(
                e.Channel.GetChannelInfoOrEmpty(), null);

            this.SafeBeginInvoke(() =>
            {
                SetMembersTab(
                    channelActions.HasFlag(ChatChannelActionType.InviteChannelMember),
                    channelActions.HasFlag(ChatChannelActionType.KickChannelMember));

                // update stays true only when nothing was removed and every added member was
                // already listed. For example, an empty RemovedMembers list and one
                // already-present addition just repaint the grid.
                bool update = true;

                foreach (ContactItem removed in e.RemovedMembers)
                {
                    contacts.Remove(removed);
                    update = false;
                }

                foreach (ContactItem added in e.AddedMembers)
                {
                    // The Contains check prevents duplicate rows when an added member is already
                    // in the list.
                    if (!contacts.Contains(added))
                    {
                        contacts.Add(added);
                        update = false;
                    }
                }

                if (update)
                {
                    controlChannelMembersDataGrid1.Invalidate();
                }
            });
        }

        /// <summary>
        /// Creates the controls and the member list; every other constructor chains here.
        /// </summary>
        public FormChatProperties()
        {
            InitializeComponent();
            contacts = new BindableList<ContactItem>();
        }

        /// <summary>
        /// First selected grid item when it is a ContactItem, otherwise null; also null when
        /// nothing is selected.
        /// </summary>
        public ContactItem? SelectedMember
        {
            get
            {
                return controlChannelMembersDataGrid1.SelectedItems.FirstOrDefault() as ContactItem;
            }
        }
        /// <summary>
        /// Only an existing channel with a ContactIM primary and an account loads members. The
        /// focus and load-more handlers are attached only in that case and are detached in
        /// OnClosed.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (channel?.PrimaryIM is ContactIM im &&
                account != null)
            {
                controlChannelMembersDataGrid1.FocusedIndexChanged +=
                    new EventHandler<DataGridFocusedIndexChangedEventArgs>(this.ControlChannelMembersDataGrid1_FocusedIndexChanged);
                controlChannelMembersDataGrid1.LoadMoreItemsClick +=
                    new EventHandler<ControlDataGrid.LoadMoreAction>(this.ControlChannelMembersDataGrid1_LoadMoreItemsClick);

                // nextMembersPage is still null, so this fetches the first page.
                await LoadMembersPage(account, im);

                // Sorts the first page by FileAs; later pages from the load-more link are appended
                // in the order they arrive.
                contacts.Sort(Comparer<ContactItem>.Create((c1, c2) => c1.FileAs.CompareTo(c2.FileAs)));

                // Now that channel is known, SetMembersTab takes its count from
                // GetChannelMembersCount instead of the local list.
                ChatChannelActionType flags = account.GetSupportedChannelActions(channel.GetChannelInfoOrEmpty(), null);
                SetMembersTab(
                    flags.HasFlag(ChatChannelActionType.InviteChannelMember),
                    flags.HasFlag(ChatChannelActionType.KickChannelMember));

                // Non-private team channels lose the Members tab; ShowMembers makes the same test
                // before activating it.
                if (im.ContactType == IMContactType.TeamChannel &&
                    channel?.PrivacyClass.Class != StandardContactClass.Private)
                {
                    controlPanelTabSwitcher1.RemovePanel(switchPanelMembers);
                }

                controlChannelMembersDataGrid1.Invalidate();
            }
        }

        /// <summary>
        /// Passes SelectedMember, so whether Remove is enabled can depend on which member has
        /// focus.
        /// </summary>
        private void ControlChannelMembersDataGrid1_FocusedIndexChanged(object? sender, EventArgs e)
        {
            if (channel != null &&
                account != null)
            {
                buttonRemoveMember.Enabled =
                    account.GetSupportedChannelActions(
                        channel.GetChannelInfoOrEmpty(),
                        SelectedMember).HasFlag(
                        ChatChannelActionType.KickChannelMember);
            }
        }

        /// <summary>
        /// Puts the grid in Loading mode, fetches the page for the stored token, saves the next
        /// token, appends the ContactItem entries and then shows or hides the load-more link from
        /// HasMore.
        /// </summary>
        private async Task LoadMembersPage(IIMAccount account, ContactIM im)
        {
            controlChannelMembersDataGrid1.LoadMoreMode = ControlDataGrid.LoadMoreType.Loading;
            
            ChatPage<IContact> channelMembers = await account.GetChannelMembers(im,
                null, nextMembersPage, CancellationToken.None);

            nextMembersPage = channelMembers.NextPage;

            // Callers reach this only with channel set, hence the null-forgiving operator.
            channel!.Folder.ContactItems.RefreshItems +=
                new EventHandler<ItemPropertyChangedEventArgs<ContactItem>>(ContactItems_RefreshItems);

            // A Team's members are tracked through its first public channel; if none is found,
            // membersChannelComponentUid keeps its previous value.
            if (im.ContactType == IMContactType.Team)
            {
                ContactItem? teamChannel = FindFirstTeamChannel(channel);
                if (teamChannel?.PrimaryIM is not null)
                {
                    membersChannelComponentUid = teamChannel.ComponentUid;
                }
            }
            else
            {
                membersChannelComponentUid = channel.ComponentUid;
            }

            // OfType drops any IContact that is not a ContactItem, since the grid and list hold
            // only ContactItem.
            foreach (ContactItem item in channelMembers.Items.OfType<ContactItem>())
            {
                contacts.Add(item);
            }

            controlChannelMembersDataGrid1.LoadMoreMode = channelMembers.HasMore ?
                ControlDataGrid.LoadMoreType.Show : ControlDataGrid.LoadMoreType.None;
        }

        /// <summary>
        /// Fetches the next page from the stored token on each click of the load-more link.
        /// </summary>
        private async void ControlChannelMembersDataGrid1_LoadMoreItemsClick(
            object? sender,
            ControlDataGrid.LoadMoreAction e)
        {
            if (account != null &&
                channel?.PrimaryIM is ContactIM im)
            {
                await LoadMembersPage(account, im);
            }
        }

        /// <summary>
        /// Detaches the refresh and grid handlers attached while loading members.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (channel != null)
            {
                channel.Folder.ContactItems.RefreshItems -=
                    new EventHandler<ItemPropertyChangedEventArgs<ContactItem>>(ContactItems_RefreshItems);
            }

            controlChannelMembersDataGrid1.FocusedIndexChanged -=
                new EventHandler<DataGridFocusedIndexChangedEventArgs>(ControlChannelMembersDataGrid1_FocusedIndexChanged);

            controlChannelMembersDataGrid1.LoadMoreItemsClick -=
                new EventHandler<ControlDataGrid.LoadMoreAction>(ControlChannelMembersDataGrid1_LoadMoreItemsClick);
        }

        /// <summary>
        /// Walks the team's homepages in order, resolves each Url as a ComponentUid in the
        /// account's first contact folder, and returns the first public match or null. First()
        /// requires at least one contact folder.
        /// </summary>
        private ContactItem? FindFirstTeamChannel(ContactItem team)
        {
            if (account == null)
            {
                return null;
            }

            Folder folder = account.GetHomeSet(FolderType.Contact).First();

            foreach (ContactHomepage? cp in team.URIs)
            {
                ContactItem? contact = folder.ContactItems.FindItemByComponentUid(cp.Url);

                if (contact != null &&
                    contact.PrivacyClass.Class == StandardContactClass.Public)
                {
                    return contact;
                }
            }

            return null;
        }

        /// <summary>
        /// Recolors each action icon from black to its link label's color so icon and text match.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            pictureBoxArchiveChannel.ImageList = MultiResImageResources.Archive.Recolored(Color.Black, labelArchiveChannel.LinkColor);
            pictureBoxUnarchiveChannel.ImageList = MultiResImageResources.Unarchive.Recolored(Color.Black, labelUnarchiveChannel.LinkColor);
            pictureBoxLeaveChannel.ImageList = MultiResImageResources.Leave.Recolored(Color.Black, labelLeaveChannel.LinkColor);
            pictureBoxJoinChannel.ImageList = MultiResImageResources.NewContact.Recolored(Color.Black, labelJoinChannel.LinkColor);
            pictureBoxDeleteChannel.ImageList = MultiResImageResources.Trash.Recolored(Color.Black, labelDeleteChannel.LinkColor);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees these keys first. Escape closes. Enter with a
        /// non-empty name saves or creates; with an empty name it only closes. In both Enter cases
        /// the form closes, and Handled is false only when creation returned no channel.
        /// </summary>
        protected override async void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
            {
                Close();
                controlChannelMembersDataGrid1.Dispose();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
            {
                bool created = true;

                if (controlTextBoxChannelName.Text.Length > 0)
                {
                    if (editChannel)
                    {
                        await SaveChanges();
                    }
                    else
                    {
                        // Returns null after the error has already been shown.
                        ContactItem? channel = CreateChannel();
                        created = channel != null;

                        if (account != null)
                        {
                            IMManager.Instance.StartChat(this, account, channel, null, false);
                        }
                    }
                }

                Close();
                controlChannelMembersDataGrid1.Dispose();
                e.Handled = created;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Sends an update only when one of the four texts differs from the stored value. Topic is
        /// compared with the item's Comment and written with WithPurpose; Announcement is compared
        /// with Group and written with WithGroup. The form closes after success or after the error
        /// is shown.
        /// </summary>
        private async Task SaveChanges()
        {
            // Without an account nothing can be saved, so the dialog just closes.
            if (account == null)
            {
                Close();
                return;
            }

            try
            {
                ContactIM ci = channel.PrimaryIM.EnsureNotNull();

                if (controlTextBoxChannelName.Text != ci.DisplayName ||
                    controlTextBoxTopic.Text != channel?.Comment ||
                    controlTextBoxDescription.Text != ci.Description ||
                    controlTextBoxAnnouncement.Text != ci.Group)
                {
                    ContactIM newIM = ci
                        .WithDisplayName(controlTextBoxChannelName.Text)
                        .WithPurpose(controlTextBoxTopic.Text)
                        .WithDescription(controlTextBoxDescription.Text)
                        .WithGroup(controlTextBoxAnnouncement.Text);

                    await account.UpdateChannel(channel!, newIM);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }

            Close();
        }

        /// <summary>
        /// Runs the async overload below as a long operation with a progress title. Catch order
        /// matters: an inner "no_permission" message shows the localized permission text, any other
        /// inner exception shows its own message, and anything else shows the outer message. Every
        /// failure returns null.
        /// </summary>
        private ContactItem? CreateChannel()
        {
            try
            {
                return Program.LongOperationService.AwaitTaskAsLongOperation(
                    Resources.UI.Chat.CreatingChannelTitle,
                    CreateChannel);
            }
            catch (Exception exc) when (exc.InnerException?.Message == "no_permission")
            {
                ShowErrorMessage(Resources.UI.Chat.CreateChannelMissingPermitionErrorMessage);
            }
            catch (Exception exc) when (exc.InnerException != null)
            {
                ShowErrorMessage(exc.InnerException.Message);
            }
            catch (Exception exc)
            {
                ShowErrorMessage(exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Creates the channel, waits for its item to appear in the local contact folder, then
        /// applies topic, description and announcement and invites the collected members.
        /// </summary>
        private async Task<ContactItem?> CreateChannel(CancellationToken ct)
        {
            CreateChannelInfo channelInfo = new CreateChannelInfo(controlTextBoxChannelName.Text)
            {
                IsPrivate = isPrivate,
                ParentId = parentId,
                Encrypted = controlCheckBoxIsEncrypted.Checked
            };

            string uid = await account!.CreateChannel(channelInfo);

            Folder folder = account!.GetHomeSet(FolderType.Contact).First();

            ContactItem? channel = null;

            // Polls up to five times with growing delays of 100, 200, 300, 400 and 500 ms, 1.5 s
            // in all; cancelling ct makes Task.Delay throw.
            for (int i = 0; i < 5; ++i)
            {
                await Task.Delay(100 * (i + 1), ct);
                channel = folder.ContactItems.FindItemByUniqueId(uid);

                if (channel != null)
                {
                    break;
                }
            }

            // Null here means the item did not show up locally in time, even though CreateChannel
            // on the account already returned a uid.
            if (channel is null)
            {
                return channel;
            }
            
            ContactIM ci = channel.PrimaryIM.EnsureNotNull();

            string purpose = controlTextBoxTopic.Text;
            string description = controlTextBoxDescription.Text;
            string announcement = controlTextBoxAnnouncement.Text;
            ContactIM im = ci
                .WithPurpose(purpose)
                .WithDescription(description)
                .WithGroup(announcement);

            await account.UpdateChannel(channel, im);

            // Invites use the uid returned by CreateChannel; members are only sent when the local
            // list is not empty.
            if (contacts.Any())
            {
                await account.InviteChannelMembers(
                    contacts.Select(c => c.PrimaryIM.EnsureNotNull()),
                    uid);
            }

            return channel;
        }

        /// <summary>
        /// Opens as a modal centered on owner. The Members tab is activated except for non-private
        /// team channels, whose tab OnLoad removes.
        /// </summary>
        public void ShowMembers(IWin32Window owner)
        {
            if (channel?.PrimaryIM?.ContactType != IMContactType.TeamChannel ||
                channel?.PrivacyClass.Class == StandardContactClass.Private)
            {
                controlPanelTabSwitcher1.ActivatePanel(switchPanelMembers);
            }

            StartPosition = FormStartPosition.CenterParent;
            ShowDialog(owner);
        }

        /// <summary>
        /// The first call saves the designer caption, a format string, in Tag, and every call
        /// formats from Tag so counts never pile up in the text. For example, with 7 members the
        /// {0} slot shows 7. The count comes from the server when both account and channel are set;
        /// otherwise it is contacts.Count.
        /// </summary>
        private async void SetMembersTab(bool canInviteMembers, bool canKickMembers)
        {
            switchPanelMembers.Tag ??= switchPanelMembers.Text;

            int membersCount = account != null && channel != null ?
                await account.GetChannelMembersCount(channel) :
                contacts.Count;

            switchPanelMembers.Text = string.Format((string)switchPanelMembers.Tag, membersCount);

            buttonAddMember.Enabled = canInviteMembers;
            buttonRemoveMember.Enabled = canKickMembers && SelectedMember != null;
        }

        /// <summary>
        /// Acts only for a new channel and only after SetMembersTab has stored the caption format
        /// in Tag.
        /// </summary>
        private void UpdateNewChannelMembersCount(object? sender, EventArgs e)
        {
            if (channel == null && switchPanelMembers.Tag != null)
            {
                switchPanelMembers.Text = string.Format((string)switchPanelMembers.Tag, contacts.Count);
            }
        }

        /// <summary>
        /// The parameter is the channel's ContactIM. When its Creator resolves to a contact in the
        /// account's first contact folder, that contact's caption is shown; if it does not resolve,
        /// the row is shown with the text box unchanged.
        /// </summary>
        private void SetCreator(ContactIM channel)
        {
            if (channel.Creator == null)
            {
                controlTextBoxCreator.Visible = false;
                labelCreatedBy.Visible = false;
            }
            else
            {
                controlTextBoxCreator.Visible = true;
                labelCreatedBy.Visible = true;

                Folder folder = account!.GetHomeSet(FolderType.Contact).First();

                ContactItem? contact = folder.ContactItems.FindItemByUniqueId(channel.Creator);

                if (contact != null)
                {
                    controlTextBoxCreator.Text = contact.Caption;
                }
            }
        }

        /// <summary>
        /// A field that cannot be edited and has no value is hidden with its label; the
        /// non-short-circuit | gives the same result as || here.
        /// </summary>
        private void SetTopic(ContactItem channel)
        {
            bool existing = !channel.Comment.IsNullOrEmpty();
            controlTextBoxTopic.Text = channel.Comment;
            controlTextBoxTopic.Visible = controlTextBoxTopic.Enabled | existing;
            labelTopic.Visible = controlTextBoxTopic.Enabled | existing;
        }

        private void SetDescription(ContactItem channel)
        {
            bool existing = !channel.Description.IsNullOrEmpty();
            controlTextBoxDescription.Text = channel.Description;
            controlTextBoxDescription.Visible = controlTextBoxDescription.Enabled | existing;
            labelDescription.Visible = controlTextBoxDescription.Enabled | existing;
        }

        private void SetAnnouncement(ContactItem channel)
        {
            // Comparing with false makes a missing PrimaryIM count as having no announcement.
            bool existing = channel.PrimaryIM?.Group.IsNullOrEmpty() == false;
            controlTextBoxAnnouncement.Text = channel.PrimaryIM?.Group ?? "";
            controlTextBoxAnnouncement.Visible = controlTextBoxAnnouncement.Enabled | existing;
            labelAnnouncement.Visible = controlTextBoxAnnouncement.Enabled | existing;
        }

        /// <summary>
        /// A "homePages" change on the tracked members item diffs the list against its homepages
        /// and refreshes the count. A "sendCount" change refreshes the count and, when the grid
        /// offers no further page, clears and reloads the members.
        /// </summary>
        private void ContactItems_RefreshItems(object? sender, ItemPropertyChangedEventArgs<ContactItem> e)
        {
            if (e.PropertyNames.Contains("homePages"))
            {
                // Each matching item is captured per iteration, so every queued lambda works on
                // its own item.
                foreach (ContactItem item in e.Items.Where(i => i.ComponentUid == membersChannelComponentUid))
                {
                    Marshalling.InvokeForm.SafeBeginInvoke(() =>
                    {
                        this.RemoveOldHomePages(item.URIs);
                        this.AddNewHomePages(item.URIs);
                        UpdateMembers();
                    });
                }
            }
            else if (e.PropertyNames.Contains("sendCount"))
            {
                Marshalling.InvokeForm.SafeBeginInvoke<Task>(async () =>
                {
                    UpdateMembers();

                    
                    if (channel?.PrimaryIM is ContactIM im &&
                        account != null &&
                        controlChannelMembersDataGrid1.LoadMoreMode == ControlDataGrid.LoadMoreType.None)
                    {
                        contacts.Clear();
                        await LoadMembersPage(account, im);
                    }
                });
            }
        }

        /// <summary>
        /// Refreshes the member count and the add/remove button states for an existing channel,
        /// passing the selected member to the permission query.
        /// </summary>
        private void UpdateMembers()
        {
            if (channel?.PrimaryIM != null &&
                account != null)
            {
                ChatChannelActionType flags = account.GetSupportedChannelActions(channel.GetChannelInfoOrEmpty(), SelectedMember);
                SetMembersTab(
                    flags.HasFlag(ChatChannelActionType.InviteChannelMember),
                    flags.HasFlag(ChatChannelActionType.KickChannelMember));
            }
        }

        /// <summary>
        /// Rewrites the name so it contains no forbidden characters: each pair (k, v) turns every k
        /// into v. Setting Text raises this handler again; the second pass finds nothing to change
        /// as long as no value contains a forbidden key. The caret goes back to its earlier index,
        /// and Ok and Create need a non-empty name.
        /// </summary>
        private void controlTextBoxChannelName_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (!UIUtils.DesignMode)
            {
                StringBuilder sb = new StringBuilder(controlTextBoxChannelName.Text);
                foreach (var pair in account!.ForbiddenChannelNameCharacters)
                {
                    sb.Replace(pair.Key, pair.Value);
                }

                string text = sb.ToString();
                if (text != controlTextBoxChannelName.Text)
                {
                    int selectionIndex = controlTextBoxChannelName.SelectionStart;
                    controlTextBoxChannelName.Text = text;
                    controlTextBoxChannelName.SetSelection(selectionIndex, selectionIndex);
                }

                buttonOk.Enabled = buttonCreate.Enabled = controlTextBoxChannelName.Text.Length > 0;
            }
        }

        /// <summary>
        /// Removes members whose ComponentUid matches no homepage Url. They are collected first so
        /// the list is not changed while it is being enumerated.
        /// </summary>
        private void RemoveOldHomePages(ICollection<ContactHomepage> homepages)
        {
            List<ContactItem> removed = new List<ContactItem>();

            foreach (ContactItem contact in contacts)
            {
                if (!homepages.Any((ContactHomepage h) => h.Url == contact.ComponentUid))
                {
                    removed.Add(contact);
                }
            }

            foreach (ContactItem item in removed)
            {
                contacts.Remove(item);
            }
        }

        /// <summary>
        /// Adds a member for each homepage Url not yet listed, resolved through the channel's
        /// folder; Urls that resolve to nothing are skipped.
        /// </summary>
        private void AddNewHomePages(ICollection<ContactHomepage> homepages)
        {
            foreach (ContactHomepage homepage in homepages)
            {
                if (!contacts.Any((ContactItem c) => c.ComponentUid == homepage.Url))
                {
                    ContactItem? item = channel!.Folder.ContactItems.FindItemByComponentUid(homepage.Url);

                    if (item != null)
                    {
                        contacts.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first. Success closes the dialog; a failure shows the error and
        /// leaves it open.
        /// </summary>
        private async void labelArchiveChannel_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            if (account != null &&
                channel != null &&
                MessageBox.Show(
                    string.Format(Resources.UI.Chat.ArchiveChannelQuestion, channel.FileAs),
                    Resources.UI.Chat.ArchiveChannelTitle,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    await account.ArchiveChannel(channel.PrimaryIM.EnsureNotNull().Uin);
                    Close();
                }
                catch (Exception exc)
                {
                    ShowErrorMessage(exc.Message);
                }
            }
        }

        /// <summary>
        /// Unlike archive, leave and delete, this asks for no confirmation.
        /// </summary>
        private async void labelUnarchiveChannel_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            if (account != null &&
                channel != null)
            {
                try
                {
                    await account.UnarchiveChannel(channel.PrimaryIM.EnsureNotNull().Uin);
                    Close();
                }
                catch (Exception exc)
                {
                    ShowErrorMessage(exc.Message);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, leaves by the channel's Uin, then closes; errors keep the dialog
        /// open.
        /// </summary>
        private async void labelLeaveChannel_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            if (account != null &&
                channel != null &&
                MessageBox.Show(
                    string.Format(Resources.UI.Chat.LeaveChannelQuestion, channel.FileAs),
                    Resources.UI.Chat.LeaveChannelTitle,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    await account.LeaveChannel(channel.PrimaryIM.EnsureNotNull().Uin);
                    Close();
                }
                catch (Exception exc)
                {
                    ShowErrorMessage(exc.Message);
                }
            }
        }

        /// <summary>
        /// Here the try also covers the null checks and the EnsureNotNull call.
        /// </summary>
        private async void labelJoinChannel_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (account != null &&
                    channel != null)
                {
                    await account.JoinChannel(channel.PrimaryIM.EnsureNotNull().Uin);
                    Close();
                }
            }
            catch (Exception exc)
            {
                ShowErrorMessage(exc.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation, deletes by the channel's Uin, then closes; errors keep the dialog
        /// open.
        /// </summary>
        private async void labelDeleteChannel_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            if (account != null &&
                channel != null &&
                MessageBox.Show(
                    string.Format(Resources.UI.Chat.DeleteChannelQuestion, channel.FileAs),
                    Resources.UI.Chat.DeleteChannelTitle,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    await account.DeleteChannel(channel.PrimaryIM.EnsureNotNull().Uin);
                    Close();
                }
                catch (Exception exc)
                {
                    ShowErrorMessage(exc.Message);
                }
            }
        }

        /// <summary>
        /// Shows a modal error box owned by this form, with the shared error caption.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            MessageBox.Show(
                this,
                message,
                RenriVel.Resources.UI.Controls_base.Error,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Ok is only visible in edit mode, where SaveChanges both saves and closes.
        /// </summary>
        private async void buttonOk_Click(object? sender, EventArgs e)
        {
            await SaveChanges();
        }

        /// <summary>
        /// Closes only after a successful creation, so a failed attempt leaves the dialog open with
        /// its input. Without an account it closes at once.
        /// </summary>
        private void buttonCreate_Click(object? sender, EventArgs e)
        {
            if (account == null)
            {
                Close();
                return;
            }

            bool created = true;

            if (!editChannel)
            {
                ContactItem? channel = CreateChannel();
                created = channel != null;

                IMManager.Instance.StartChat(this, account, channel, null, false);
            }

            if (created)
            {
                Close();
            }
        }

        private void buttonCancel_Click(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Edit mode sends the picked contacts straight to the server using the channel's
        /// SpecificUin and matches "no_permission" on the outer message. Create mode only adds them
        /// to the local list for inviting later.
        /// </summary>
        private async void buttonAddMember_Click(object? sender, EventArgs e)
        {
            if (account == null)
            {
                return;
            }

            FormChatInviteMember frm = FormChatInviteMember.ShowInviteMember(this, account);
            if (frm.SaveClicked)
            {
                if (editChannel)
                {
                    if (channel != null)
                    {
                        try
                        {
                            await account.InviteChannelMembers(
                                frm.SelectedContacts.Select(c => c.PrimaryIM.EnsureNotNull()),
                                channel.PrimaryIM.EnsureNotNull().SpecificUin);
                        }
                        catch (Exception exc) when (exc.Message == "no_permission")
                        {
                            ShowErrorMessage(Resources.UI.Chat.MissingPermissionErrorMessage);
                        }
                        catch (Exception exc)
                        {
                            ShowErrorMessage(exc.Message);
                        }
                    }
                }
                else
                {
                    foreach (ContactItem contact in frm.SelectedContacts)
                    {
                        contacts.Add(contact);
                    }
                }
            }
        }

        /// <summary>
        /// For a new channel the member is just dropped from the local list. For an existing one
        /// the user must confirm, and then the member is kicked on the server by the channel's Uin.
        /// </summary>
        private async void buttonRemoveMember_Click(object? sender, EventArgs e)
        {
            ContactItem? member = SelectedMember;
            if (member != null)
            {
                if (!editChannel)
                {
                    contacts.Remove(member);
                    return;
                }

                if (MessageBox.Show(
                    this,
                    string.Format(Resources.UI.Chat.KickChannelMemberQuestion, member.FileAs, channel!.FileAs),
                    Resources.UI.Chat.KickChannelMemberTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        await account.KickChannelMember(
                            member.PrimaryIM.EnsureNotNull(),
                            channel!.PrimaryIM.EnsureNotNull().Uin);
                    }
                    catch (Exception exc)
                    {
                        ShowErrorMessage(exc.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a separator across the top of the painted area in the theme's light line color,
        /// but only when at least one of the archive, leave or delete links is showing.
        /// </summary>
        private void splitterEx1_Paint(object? sender, PaintEventArgs e)
        {
            if (labelArchiveChannel.Visible ||
                labelLeaveChannel.Visible ||
                labelDeleteChannel.Visible)
            {
                IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
                using (Pen pen = new Pen(theme.LightLine))
                {
                    e.Graphics.DrawLine(
                        pen,
                        e.ClipRectangle.Left,
                        e.ClipRectangle.Top,
                        e.ClipRectangle.Right,
                        e.ClipRectangle.Top);
                }
            }
        }

        /// <summary>
        /// Paints each link's icon to its left, falling back to the 16-pixel bitmap when the image
        /// list has no suitable recolored size.
        /// </summary>
        private void borderPanelButtons_Paint(object? sender, PaintEventArgs e)
        {
            DrawLabelImage(e.Graphics, MultiResImageResources.Archive, Resources_MultiResImages.Archive_16, labelArchiveChannel);
            DrawLabelImage(e.Graphics, MultiResImageResources.Leave, Resources_MultiResImages.Leave_16, labelLeaveChannel);
            DrawLabelImage(e.Graphics, MultiResImageResources.Trash, Resources_MultiResImages.Trash_16, labelDeleteChannel);
        }

        /// <summary>
        /// The icon is 16 units scaled for this form, placed 4 pixels left of the label and
        /// centered vertically. For example, Top 10, Height 20 and a 16-pixel image give y = 10 +
        /// 10 - 8 = 12.
        /// </summary>
        private void DrawLabelImage(Graphics g, RenriVel.Common.UI.ImageList.ImageList imageList, Image image, LinkLabel label)
        {
            int size = ScaleUtils.Scale(this, 16);
            Image img = imageList.GetSuitableImageForSizeRecolored(g, new Size(size, size), Color.Black, label.LinkColor) ?? image;

            g.DrawImage(
                img,
                new Point(
                    label.Left - img.Width - 4,
                    label.Top + label.Height / 2 - img.Height / 2));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tabs (general fields with action links, and members with grid and
        /// buttons) plus the bottom button row, applying sizes and text from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormChatProperties));
            controlPanelTabSwitcher1 = new ControlPanelTabSwitcher();
            switchPanelGeneral = new SwitchPanel();
            tableLayoutPanelEx3 = new TableLayoutPanelEx();
            borderPanel2 = new Controls.BorderPanel();
            tableLayoutPanelEx1 = new TableLayoutPanelEx();
            labelChannelName = new RightAlignedLabel();
            controlTextBoxChannelName = new ControlTextBox();
            labelCreatedBy = new RightAlignedLabel();
            controlTextBoxCreator = new ControlTextBox();
            labelTopic = new RightAlignedLabel();
            controlTextBoxTopic = new ControlTextBox();
            controlCheckBoxIsEncrypted = new ControlCheckBox();
            labelAnnouncement = new RightAlignedLabel();
            controlTextBoxAnnouncement = new ControlTextBox();
            labelDescription = new RightAlignedLabel();
            controlTextBoxDescription = new ControlTextBox();
            splitterEx1 = new SplitterEx();
            tableLayoutPanelEx4 = new TableLayoutPanelEx();
            pictureBoxArchiveChannel = new PictureBoxEx();
            labelArchiveChannel = new LinkLabelEx();
            pictureBoxUnarchiveChannel = new PictureBoxEx();
            labelUnarchiveChannel = new LinkLabelEx();
            pictureBoxLeaveChannel = new PictureBoxEx();
            labelLeaveChannel = new LinkLabelEx();
            pictureBoxJoinChannel = new PictureBoxEx();
            labelJoinChannel = new LinkLabelEx();
            pictureBoxDeleteChannel = new PictureBoxEx();
            labelDeleteChannel = new LinkLabelEx();
            switchPanelMembers = new SwitchPanel();
            borderPanel1 = new Controls.BorderPanel();
            tableLayoutPanelEx2 = new TableLayoutPanelEx();
            controlChannelMembersDataGrid1 = new RenriVel.UI.Controls.ControlChannelMembersDataGrid();
            buttonRemoveMember = new ControlButton();
            buttonAddMember = new ControlButton();
            buttonOk = new ControlButton();
            buttonCancel = new ControlButton();
            buttonCreate = new ControlButton();
            tableLayoutPanelEx5 = new TableLayoutPanelEx();
            controlPanelTabSwitcher1.SuspendLayout();
            switchPanelGeneral.SuspendLayout();
            tableLayoutPanelEx3.SuspendLayout();
            borderPanel2.SuspendLayout();
            tableLayoutPanelEx1.SuspendLayout();
            tableLayoutPanelEx4.SuspendLayout();
            switchPanelMembers.SuspendLayout();
            borderPanel1.SuspendLayout();
            tableLayoutPanelEx2.SuspendLayout();
            tableLayoutPanelEx5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // controlPanelTabSwitcher1
            // 
            controlPanelTabSwitcher1.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.Left | RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.Right | RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.Bottom;
            controlPanelTabSwitcher1.Controls.Add(switchPanelGeneral);
            controlPanelTabSwitcher1.Controls.Add(switchPanelMembers);
            resources.ApplyResources(controlPanelTabSwitcher1, "controlPanelTabSwitcher1");
            controlPanelTabSwitcher1.Name = "controlPanelTabSwitcher1";
            controlPanelTabSwitcher1.TabSize = new Size(0, 0);
            // 
            // switchPanelGeneral
            // 
            switchPanelGeneral.Controls.Add(tableLayoutPanelEx3);
            resources.ApplyResources(switchPanelGeneral, "switchPanelGeneral");
            switchPanelGeneral.Name = "switchPanelGeneral";
            switchPanelGeneral.TabStop = true;
            // 
            // tableLayoutPanelEx3
            // 
            resources.ApplyResources(tableLayoutPanelEx3, "tableLayoutPanelEx3");
            tableLayoutPanelEx3.Controls.Add(borderPanel2, 0, 0);
            tableLayoutPanelEx3.Controls.Add(splitterEx1, 0, 1);
            tableLayoutPanelEx3.Controls.Add(tableLayoutPanelEx4, 0, 2);
            tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
            // 
            // borderPanel2
            // 
            borderPanel2.Controls.Add(tableLayoutPanelEx1);
            resources.ApplyResources(borderPanel2, "borderPanel2");
            borderPanel2.Name = "borderPanel2";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
            tableLayoutPanelEx1.Controls.Add(labelChannelName, 0, 0);
            tableLayoutPanelEx1.Controls.Add(controlTextBoxChannelName, 1, 0);
            tableLayoutPanelEx1.Controls.Add(labelCreatedBy, 0, 1);
            tableLayoutPanelEx1.Controls.Add(controlTextBoxCreator, 1, 1);
            tableLayoutPanelEx1.Controls.Add(labelTopic, 0, 2);
            tableLayoutPanelEx1.Controls.Add(controlTextBoxTopic, 1, 2);
            tableLayoutPanelEx1.Controls.Add(controlCheckBoxIsEncrypted, 1, 3);
            tableLayoutPanelEx1.Controls.Add(labelAnnouncement, 0, 4);
            tableLayoutPanelEx1.Controls.Add(controlTextBoxAnnouncement, 1, 4);
            tableLayoutPanelEx1.Controls.Add(labelDescription, 0, 5);
            tableLayoutPanelEx1.Controls.Add(controlTextBoxDescription, 1, 5);
            tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // labelChannelName
            // 
            resources.ApplyResources(labelChannelName, "labelChannelName");
            labelChannelName.Name = "labelChannelName";
            // 
            // controlTextBoxChannelName
            // 
            resources.ApplyResources(controlTextBoxChannelName, "controlTextBoxChannelName");
            controlTextBoxChannelName.Name = "controlTextBoxChannelName";
            controlTextBoxChannelName.TextChanged += new EventHandler<TextChangedEventArgs>(this.controlTextBoxChannelName_TextChanged);
            // 
            // labelCreatedBy
            // 
            resources.ApplyResources(labelCreatedBy, "labelCreatedBy");
            labelCreatedBy.Name = "labelCreatedBy";
            // 
            // controlTextBoxCreator
            // 
            resources.ApplyResources(controlTextBoxCreator, "controlTextBoxCreator");
            controlTextBoxCreator.Name = "controlTextBoxCreator";
            // 
            // labelTopic
            // 
            resources.ApplyResources(labelTopic, "labelTopic");
            labelTopic.Name = "labelTopic";
            // 
            // controlTextBoxTopic
            // 
            resources.ApplyResources(controlTextBoxTopic, "controlTextBoxTopic");
            controlTextBoxTopic.Name = "controlTextBoxTopic";
            // 
            // controlCheckBoxIsEncrypted
            // 
            resources.ApplyResources(controlCheckBoxIsEncrypted, "controlCheckBoxIsEncrypted");
            controlCheckBoxIsEncrypted.Name = "controlCheckBoxIsEncrypted";
            // 
            // labelAnnouncement
            // 
            resources.ApplyResources(labelAnnouncement, "labelAnnouncement");
            labelAnnouncement.Name = "labelAnnouncement";
            // 
            // controlTextBoxAnnouncement
            // 
            resources.ApplyResources(controlTextBoxAnnouncement, "controlTextBoxAnnouncement");
            controlTextBoxAnnouncement.Name = "controlTextBoxAnnouncement";
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.Name = "labelDescription";
            // 
            // controlTextBoxDescription
            // 
            controlTextBoxDescription.AllowEnterKey = true;
            resources.ApplyResources(controlTextBoxDescription, "controlTextBoxDescription");
            controlTextBoxDescription.Multiline = true;
            controlTextBoxDescription.Name = "controlTextBoxDescription";
            // 
            // splitterEx1
            // 
            resources.ApplyResources(splitterEx1, "splitterEx1");
            splitterEx1.Name = "splitterEx1";
            splitterEx1.SplitterMode = SplitterEx.SplitterModes.Exact;
            splitterEx1.TabStop = false;
            splitterEx1.Paint += new PaintEventHandler(splitterEx1_Paint);
            // 
            // tableLayoutPanelEx4
            // 
            resources.ApplyResources(tableLayoutPanelEx4, "tableLayoutPanelEx4");
            tableLayoutPanelEx4.Controls.Add(pictureBoxArchiveChannel, 0, 0);
            tableLayoutPanelEx4.Controls.Add(labelArchiveChannel, 1, 0);
            tableLayoutPanelEx4.Controls.Add(pictureBoxUnarchiveChannel, 0, 1);
            tableLayoutPanelEx4.Controls.Add(labelUnarchiveChannel, 1, 1);
            tableLayoutPanelEx4.Controls.Add(pictureBoxLeaveChannel, 0, 2);
            tableLayoutPanelEx4.Controls.Add(labelLeaveChannel, 1, 2);
            tableLayoutPanelEx4.Controls.Add(pictureBoxJoinChannel, 0, 3);
            tableLayoutPanelEx4.Controls.Add(labelJoinChannel, 1, 3);
            tableLayoutPanelEx4.Controls.Add(pictureBoxDeleteChannel, 0, 4);
            tableLayoutPanelEx4.Controls.Add(labelDeleteChannel, 1, 4);
            tableLayoutPanelEx4.Name = "tableLayoutPanelEx4";
            // 
            // pictureBoxArchiveChannel
            // 
            resources.ApplyResources(pictureBoxArchiveChannel, "pictureBoxArchiveChannel");
            pictureBoxArchiveChannel.Name = "pictureBoxArchiveChannel";
            // 
            // labelArchiveChannel
            // 
            resources.ApplyResources(labelArchiveChannel, "labelArchiveChannel");
            labelArchiveChannel.Name = "labelArchiveChannel";
            labelArchiveChannel.TabStop = true;
            labelArchiveChannel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelArchiveChannel_LinkClicked);
            // 
            // pictureBoxUnarchiveChannel
            // 
            resources.ApplyResources(pictureBoxUnarchiveChannel, "pictureBoxUnarchiveChannel");
            pictureBoxUnarchiveChannel.Name = "pictureBoxUnarchiveChannel";
            // 
            // labelUnarchiveChannel
            // 
            resources.ApplyResources(labelUnarchiveChannel, "labelUnarchiveChannel");
            labelUnarchiveChannel.Name = "labelUnarchiveChannel";
            labelUnarchiveChannel.TabStop = true;
            labelUnarchiveChannel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelUnarchiveChannel_LinkClicked);
            // 
            // pictureBoxLeaveChannel
            // 
            resources.ApplyResources(pictureBoxLeaveChannel, "pictureBoxLeaveChannel");
            pictureBoxLeaveChannel.Name = "pictureBoxLeaveChannel";
            // 
            // labelLeaveChannel
            // 
            resources.ApplyResources(labelLeaveChannel, "labelLeaveChannel");
            labelLeaveChannel.Name = "labelLeaveChannel";
            labelLeaveChannel.TabStop = true;
            labelLeaveChannel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelLeaveChannel_LinkClicked);
            // 
            // pictureBoxJoinChannel
            // 
            resources.ApplyResources(pictureBoxJoinChannel, "pictureBoxJoinChannel");
            pictureBoxJoinChannel.Name = "pictureBoxJoinChannel";
            // 
            // labelJoinChannel
            // 
            resources.ApplyResources(labelJoinChannel, "labelJoinChannel");
            labelJoinChannel.Name = "labelJoinChannel";
            labelJoinChannel.TabStop = true;
            labelJoinChannel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelJoinChannel_LinkClicked);
            // 
            // pictureBoxDeleteChannel
            // 
            resources.ApplyResources(pictureBoxDeleteChannel, "pictureBoxDeleteChannel");
            pictureBoxDeleteChannel.Name = "pictureBoxDeleteChannel";
            // 
            // labelDeleteChannel
            // 
            resources.ApplyResources(labelDeleteChannel, "labelDeleteChannel");
            labelDeleteChannel.Name = "labelDeleteChannel";
            labelDeleteChannel.TabStop = true;
            labelDeleteChannel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelDeleteChannel_LinkClicked);
            // 
            // switchPanelMembers
            // 
            switchPanelMembers.Controls.Add(borderPanel1);
            resources.ApplyResources(switchPanelMembers, "switchPanelMembers");
            switchPanelMembers.Name = "switchPanelMembers";
            switchPanelMembers.TabStop = true;
            // 
            // borderPanel1
            // 
            borderPanel1.Controls.Add(tableLayoutPanelEx2);
            resources.ApplyResources(borderPanel1, "borderPanel1");
            borderPanel1.Name = "borderPanel1";
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(tableLayoutPanelEx2, "tableLayoutPanelEx2");
            tableLayoutPanelEx2.Controls.Add(controlChannelMembersDataGrid1, 0, 0);
            tableLayoutPanelEx2.Controls.Add(buttonRemoveMember, 1, 1);
            tableLayoutPanelEx2.Controls.Add(buttonAddMember, 0, 1);
            tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // controlChannelMembersDataGrid1
            // 
            controlChannelMembersDataGrid1.AllowGroupHeaderSelection = false;
            controlChannelMembersDataGrid1.AutomaticallyResizeColumnsToFit = true;
            controlChannelMembersDataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            tableLayoutPanelEx2.SetColumnSpan(controlChannelMembersDataGrid1, 2);
            resources.ApplyResources(controlChannelMembersDataGrid1, "controlChannelMembersDataGrid1");
            controlChannelMembersDataGrid1.FullRowSelect = true;
            controlChannelMembersDataGrid1.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
            controlChannelMembersDataGrid1.MultiLine = true;
            controlChannelMembersDataGrid1.MultilineVerticalMargin = 4;
            controlChannelMembersDataGrid1.Name = "controlChannelMembersDataGrid1";
            controlChannelMembersDataGrid1.ShowColumnHeader = false;
            // 
            // buttonRemoveMember
            // 
            resources.ApplyResources(buttonRemoveMember, "buttonRemoveMember");
            buttonRemoveMember.Name = "buttonRemoveMember";
            buttonRemoveMember.Click += new EventHandler(this.buttonRemoveMember_Click);
            // 
            // buttonAddMember
            // 
            resources.ApplyResources(buttonAddMember, "buttonAddMember");
            buttonAddMember.Name = "buttonAddMember";
            buttonAddMember.Click += new EventHandler(this.buttonAddMember_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.IsHighlighted = true;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonCreate
            // 
            resources.ApplyResources(buttonCreate, "buttonCreate");
            buttonCreate.IsHighlighted = true;
            buttonCreate.Name = "buttonCreate";
            buttonCreate.Click += new EventHandler(this.buttonCreate_Click);
            // 
            // tableLayoutPanelEx5
            // 
            resources.ApplyResources(tableLayoutPanelEx5, "tableLayoutPanelEx5");
            tableLayoutPanelEx5.Controls.Add(buttonCreate, 1, 0);
            tableLayoutPanelEx5.Controls.Add(buttonOk, 2, 0);
            tableLayoutPanelEx5.Controls.Add(buttonCancel, 3, 0);
            tableLayoutPanelEx5.Name = "tableLayoutPanelEx5";
            // 
            // FormChatProperties
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(controlPanelTabSwitcher1);
            Controls.Add(tableLayoutPanelEx5);
            DoubleBuffered = true;
            IconLight = (Icon)resources.GetObject("$this.IconLight");
            KeyPreview = true;
            Name = "FormChatProperties";
            controlPanelTabSwitcher1.ResumeLayout(false);
            switchPanelGeneral.ResumeLayout(false);
            tableLayoutPanelEx3.ResumeLayout(false);
            borderPanel2.ResumeLayout(false);
            tableLayoutPanelEx1.ResumeLayout(false);
            tableLayoutPanelEx1.PerformLayout();
            tableLayoutPanelEx4.ResumeLayout(false);
            switchPanelMembers.ResumeLayout(false);
            borderPanel1.ResumeLayout(false);
            tableLayoutPanelEx2.ResumeLayout(false);
            tableLayoutPanelEx2.PerformLayout();
            tableLayoutPanelEx5.ResumeLayout(false);
            tableLayoutPanelEx5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        private IContainer? components;
        private ControlPanelTabSwitcher controlPanelTabSwitcher1;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private RightAlignedLabel labelChannelName;
        private RightAlignedLabel labelCreatedBy;
        private RightAlignedLabel labelTopic;
        private RightAlignedLabel labelDescription;
        private ControlTextBox controlTextBoxChannelName;
        private ControlTextBox controlTextBoxCreator;
        private ControlTextBox controlTextBoxTopic;
        private ControlTextBox controlTextBoxDescription;
        private LinkLabelEx labelArchiveChannel;
        private LinkLabelEx labelUnarchiveChannel;
        private LinkLabelEx labelLeaveChannel;
        private LinkLabelEx labelDeleteChannel;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private SwitchPanel switchPanelGeneral;
        /// <summary>
        /// Its Tag holds the caption format string that SetMembersTab and
        /// UpdateNewChannelMembersCount fill with the member count.
        /// </summary>
        private SwitchPanel switchPanelMembers;
        private TableLayoutPanelEx tableLayoutPanelEx2;
        /// <summary>
        /// Bound to contacts; its LoadMoreMode reflects paging state and decides whether a
        /// sendCount refresh reloads the list.
        /// </summary>
        private RenriVel.UI.Controls.ControlChannelMembersDataGrid controlChannelMembersDataGrid1;
        private ControlButton buttonRemoveMember;
        private ControlButton buttonAddMember;
        private Controls.BorderPanel borderPanel1;
        private TableLayoutPanelEx tableLayoutPanelEx3;
        private Controls.BorderPanel borderPanel2;
        private SplitterEx splitterEx1;
        private TableLayoutPanelEx tableLayoutPanelEx4;
        private PictureBoxEx pictureBoxArchiveChannel;
        private PictureBoxEx pictureBoxUnarchiveChannel;
        private PictureBoxEx pictureBoxLeaveChannel;
        private PictureBoxEx pictureBoxDeleteChannel;
        private ControlButton buttonCreate;
        private TableLayoutPanelEx tableLayoutPanelEx5;
        private RightAlignedLabel labelAnnouncement;
        private ControlTextBox controlTextBoxAnnouncement;
        private LinkLabelEx labelJoinChannel;
        private PictureBoxEx pictureBoxJoinChannel;
        /// <summary>
        /// Visible only when creating and the account supports encryption; read into
        /// CreateChannelInfo.Encrypted.
        /// </summary>
        private ControlCheckBox controlCheckBoxIsEncrypted;
    }
}
