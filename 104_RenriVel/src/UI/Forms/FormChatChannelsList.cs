/*
 * Browses a chat account's channels in a modeless window: each load asks the account for one page
 * matching the search text and appends its rows, and the opaque token of that page is kept to
 * fetch the next one on "Load more". A CancellationTokenSource marks the newest load, so a result
 * that arrives after a newer search or after closing is dropped. Picking a row joins the channel
 * when needed, fetches it as a contact, hands it to the main window's chat view and closes the
 * list.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Forms;
using RenriVel.IM;
using ChatStrings = RenriVel.Resources.UI.Chat;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Lists the channels of a chat account page by page, with a search box; a channel picked from
	/// the list is joined (when the user is not a member yet) and opened in the main window's chat view.
	/// </summary>
	public class FormChatChannelsList : BaseForm
	{
		private readonly formMain main;
		private readonly IIMAccount account;
		private readonly TextBox textSearch;
		private readonly ListView listChannels;
		private readonly Button buttonMore;
		private readonly Button buttonOpen;
		/// <summary>
		/// Paging token returned with the last page and passed back unchanged; null asks for the
		/// first page.
		/// </summary>
		private object nextPage;
		/// <summary>
		/// Source of the most recent load; an older load checks its own captured source, not this
		/// field, after its await.
		/// </summary>
		private CancellationTokenSource loading;

		public FormChatChannelsList(formMain main, IIMAccount account)
		{
			this.main = main;
			this.account = account;

			this.Text = ChatStrings.ChannelsListFormTitle;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Size = new Size(560, 480);
			this.MinimizeBox = false;

			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			this.textSearch = new TextBox { Dock = DockStyle.Fill };
			var buttonSearch = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Controls_base.Search };
			buttonSearch.Click += async (s, e) => await this.LoadChannels(false);

			this.listChannels = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
			this.listChannels.Columns.Add(ChatStrings.ChannelsListColumnChannelNameTitle, 280);
			this.listChannels.Columns.Add(ChatStrings.ChannelsListColumnMembersTitle, 80);
			this.listChannels.Columns.Add(ChatStrings.ChannelsListColumnStatusTitle, 120);
			this.listChannels.SelectedIndexChanged += (s, e) => this.buttonOpen.Enabled = this.listChannels.SelectedItems.Count > 0;
			this.listChannels.DoubleClick += async (s, e) => await this.OpenSelectedChannel();
			layout.SetColumnSpan(this.listChannels, 2);

			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
			var buttonClose = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Forms.Close, DialogResult = DialogResult.Cancel };
			buttonClose.Click += (s, e) => this.Close();
			this.buttonOpen = new Button { AutoSize = true, Text = ChatStrings.ChannelsListOpen, Enabled = false };
			this.buttonOpen.Click += async (s, e) => await this.OpenSelectedChannel();
			this.buttonMore = new Button { AutoSize = true, Text = ChatStrings.ChannelsListLoadMore, Enabled = false };
			this.buttonMore.Click += async (s, e) => await this.LoadChannels(true);
			buttons.Controls.Add(buttonClose);
			buttons.Controls.Add(this.buttonOpen);
			buttons.Controls.Add(this.buttonMore);
			layout.SetColumnSpan(buttons, 2);

			layout.Controls.Add(this.textSearch, 0, 0);
			layout.Controls.Add(buttonSearch, 1, 0);
			layout.Controls.Add(this.listChannels, 0, 1);
			layout.Controls.Add(buttons, 0, 2);
			this.Controls.Add(layout);
			// Search is the accept button, so Enter in the search box runs a new search from the
			// first page.
			this.AcceptButton = buttonSearch;
			this.CancelButton = buttonClose;
		}

		/// <summary>
		/// Opens the channel list of <paramref name="account"/> over the main window.
		/// </summary>
		public static void ShowChannels(formMain main, IIMAccount account)
		{
			var form = new FormChatChannelsList(main, account);
			// Shown modeless and owned by the main window, so the method returns at once.
			form.Show(main);
		}

		protected override async void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The first page is requested only once the window is visible, with an empty search
			// text.
			await this.LoadChannels(false);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Cancelling makes a load still in flight drop its result instead of filling a closed
			// form.
			this.loading?.Cancel();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Loads the first page for the search text, or with <paramref name="more"/> the next page
		/// after the ones shown.
		/// </summary>
		private async Task LoadChannels(bool more)
		{
			this.loading?.Cancel();
			// Each call replaces the source, so only the newest load may touch the list; an
			// earlier one still waiting sees its own token cancelled.
			var cancellation = this.loading = new CancellationTokenSource();
			if (!more)
			{
				// A fresh search clears the rows before waiting and forgets the token, so the
				// account returns the first page.
				this.listChannels.Items.Clear();
				this.nextPage = null;
			}
			// Disabled while waiting so "Load more" can't request the same page twice; after a
			// failure it stays off.
			this.buttonMore.Enabled = false;
			try
			{
				ChatPage<ChannelInfo> page = await this.account.GetAllChannels(this.nextPage, this.textSearch.Text, cancellation.Token);
				if (cancellation.IsCancellationRequested || this.IsDisposed)
					return;
				foreach (ChannelInfo channel in page.Items)
				{
					// Archived wins over joined, so an archived channel the user belongs to still
					// shows as archived; a channel neither archived nor joined gets an empty
					// status.
					string status = channel.IsArchived ? ChatStrings.ChannelsListStatusArchived : channel.IsMember ? ChatStrings.ChannelsListStatusJoined : string.Empty;
					// Tag keeps the ChannelInfo so OpenSelectedChannel can read its Uid and
					// membership.
					this.listChannels.Items.Add(new ListViewItem(new[] { channel.Name, channel.MembersCount.ToString(), status }) { Tag = channel });
				}
				this.nextPage = page.NextPage;
				this.buttonMore.Enabled = page.HasMore;
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception exc)
			{
				RenriVel.Common.UI.MessageBox.Show(this, exc.Message, ChatStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private async Task OpenSelectedChannel()
		{
			// Quits when nothing is selected or the row carries no ChannelInfo.
			if (this.listChannels.SelectedItems.Count == 0 || this.listChannels.SelectedItems[0].Tag is not ChannelInfo channelInfo)
				return;
			try
			{
				if (!channelInfo.IsMember)
					await this.account.JoinChannel(channelInfo.Uid);
				RenriVel.Contact.IContact channel = await this.account.GetChannel(channelInfo.Uid, CancellationToken.None);
				if (channel != null)
				{
					this.main.ShowChat(channel);
					// The form closes only when the chat was shown; on a missing channel or an
					// error it stays open for another pick.
					this.Close();
				}
				else
				{
					RenriVel.Common.UI.MessageBox.Show(this, ChatStrings.ChannelNotFoundMessage, ChatStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception exc)
			{
				RenriVel.Common.UI.MessageBox.Show(this, exc.Message, ChatStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
