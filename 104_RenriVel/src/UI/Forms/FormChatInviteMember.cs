/*
 * Lets the user pick an IM account and type or browse contacts, then hands the choice back.
 * ShowNewMessage runs the dialog modally and then opens a single chat or a multichat on the chosen
 * account, showing it in the main form. ShowInviteMember and ShowAccountSelection return the
 * closed form, so the caller reads SaveClicked, SelectedAccount and SelectedContacts from it and
 * must dispose it. The selectAccount flag is set before InitAccountsComboBox runs, and it changes
 * how OnSelectedAccountChanged, OnKeyDown and buttonTo_Click behave. SaveClicked becomes true only
 * through the OK button or Enter.
 */
using static RenriVel.Program;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Storage.Query;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Contact;
using RenriVel.Settings;
using RenriVel.UI.Controls.TextBox;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.IM;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public class FormChatInviteMember : BorderlessBaseForm
	{
		private const int AvatarSize = 20;

		/// <summary>
		/// True only after OK or Enter accepted the dialog; Escape, Cancel or closing the window
		/// leave it false.
		/// </summary>
		public bool SaveClicked { get; private set; }

		/// <summary>
		/// Null when nothing is selected or the item is not an IIMAccount.
		/// </summary>
		public IIMAccount SelectedAccount => comboBoxWithDataGrid1.SelectedItem as IIMAccount;

		/// <summary>
		/// Evaluated lazily on each read from the current text blocks; typed text that did not
		/// become a contact block is not returned.
		/// </summary>
		public IEnumerable<ContactItem> SelectedContacts
		{
			get
			{
				foreach(var block in controlContactTextBox1.TextBlocks.OfType<RenriVel.UI.Controls.ContactTextBlock>())
					yield return block.Contact;
			}
		}

		bool selectAccount = false;

		public FormChatInviteMember()
		{
			InitializeComponent();
			// Kept disabled until OnSelectedAccountChanged finds an account it may be enabled for.
			toolStripLookButtonTo.Enabled = false;
		}

		protected override void setTheme(IColorTheme theme)
		{
			base.setTheme(theme);

			// Gives the clickable "To" button the same colour as the label in the row above.
			toolStripLookButtonTo.ForeColor = rightAlignedLabel2.ForeColor;
		}

		/// <summary>
		/// Only accounts with the OpenChat capability are offered; if none is given or it is not
		/// among them, the first account is preselected.
		/// </summary>
		public static async void ShowNewMessage(Form owner, IIMAccount account)
		{
			using var form = new FormChatInviteMember();

			form.InitAccountsComboBox(RenriVel.Program.AccountManager.LocalIMAccounts.Where(a => a.Capabilities.HasFlag(IMAccountCapabilities.OpenChat)), account);

			form.toolStripLookButtonTo.Text = Resources.UI.Chat.NewMessageToText + ":";
			form.Text = Resources.UI.Chat.NewMessageToFormTitle;

			form.StartPosition = FormStartPosition.CenterParent;

			// OK stays disabled until at least one contact block exists, and it is re-checked on
			// every text change.
			form.controlButtonOk.Enabled = form.SelectedContacts.Any();
			form.controlContactTextBox1.TextChanged += (s, e) =>
			{
				form.controlButtonOk.Enabled = form.SelectedContacts.Any();
			};

			form.ShowDialog(owner);

			if(!form.SaveClicked)
				return;

			var selectedContacts = form.SelectedContacts.ToList();
			var selectedAccount = form.SelectedAccount;
			if(selectedAccount == null)
				return;

			// If the owner is not the main form, a chat may still be opened but is not shown.
			var formMain = owner as formMain;

			// Several contacts need a multichat, so the account must support it, and every contact
			// must belong to it or the account must be IceWarpChat. Each failed check shows its
			// own error and stops before anything is opened.
			if (selectedContacts.Count > 1)
			{
				if (!selectedAccount.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Multichat))
				{
					MessageBox.Show(owner, Resources.UI.Chat.MultichatNotSupported, Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				if (!selectedContacts.All(itm => IsContactInSelectedAccount(itm, selectedAccount)))
				{
					MessageBox.Show(owner, Resources.UI.Chat.SameAccountMessage, Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// A group chat takes chat users only (contact type Contact); anything else is
				// rejected before any chat is opened.
				if (!selectedContacts.All(itm => itm.PrimaryIM.EnsureNotNull().ContactType == IMContactType.Contact))
				{
					MessageBox.Show(owner, Resources.UI.Chat.MultichatContactsMessage, Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				try
				{
					// Failures from OpenMultichat, including a missing PrimaryIM, are shown as an
					// error message rather than thrown to the caller.
					var channel = await selectedAccount.OpenMultichat(selectedContacts.Select(itm => itm.PrimaryIM.EnsureNotNull()).ToArray());
					formMain?.ShowChat(channel);
				}
				catch (Exception ex)
				{
					MessageBox.Show(owner, string.Format(Resources.UI.Chat.OpenMultichatError, ex.Message), Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return;
			}
			else
			{
				var selectedContact = selectedContacts.FirstOrDefault();
				if (selectedContact == null)
					return;

				try
				{

					// For contacts that are not chat users, or have no primary IM, the contact
					// itself is shown as the chat without opening a channel.
					IContact channel = selectedContact;
					var im = selectedContact.PrimaryIM;
					if(im != null && im.ContactType == IMContactType.Contact)
					{
						// When the IM's Uin and SpecificUin differ, an existing contact with that
						// SpecificUin in the contact's own account is shown first; only when none
						// exists is a one-person chat opened.
						if(im.Uin != im.SpecificUin)
						{
							// First() throws if that account has no contact home set; inside this
							// try that ends in the error message.
							var foundContact = selectedContact.Folder.Account.GetHomeSet(FolderType.Contact).First().ContactItems.FindItemByUniqueId(im.SpecificUin);
							if(foundContact == null)
							{
								channel = await selectedAccount.OpenMultichat(new[] { im });
							}
							else
							{
								channel = foundContact;
							}
						}
						else
						{
							channel = await selectedAccount.OpenMultichat(new[] { im });
						}
					}

					formMain?.ShowChat(channel);
				}
				catch (Exception ex)
				{
					MessageBox.Show(owner, string.Format(Resources.UI.Chat.OpenMultichatError, ex.Message), Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The drop-down is drawn by a two-column data grid, an avatar column and a name column.
		/// The handlers are attached before the items are added.
		/// </summary>
		private void InitAccountsComboBox(IEnumerable<IIMAccount> accounts, IIMAccount? selectedAccount)
		{
			comboBoxWithDataGrid1.UseDatagridForPaint = true;

			comboBoxWithDataGrid1.DataGrid.CellNeedText += dataGrid_CellNeedText;
			comboBoxWithDataGrid1.DataGrid.DrawCell += dataGrid_DrawCell;
			comboBoxWithDataGrid1.SelectedIndexChanged += OnSelectedAccountChanged;

			comboBoxWithDataGrid1.Padding = new Padding(0, 4, 3, 4);

			comboBoxWithDataGrid1.DataGrid.Columns.Clear();

			// Avatar column: 24 units scaled to the form's DPI, fixed width and not selectable.
			int scaledAvatarWidth = ScaleUtils.Scale(this, 24);

			comboBoxWithDataGrid1.DataGrid.Columns.Add(new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn("Avatar", string.Empty, scaledAvatarWidth)
			{
				DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly,
				UseFixedWidth = true,
				AllowSelection = false
			});

			comboBoxWithDataGrid1.DataGrid.Columns.Add(new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn("AccountName", string.Empty, 100)
			{
				EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly
			});

			comboBoxWithDataGrid1.Items.AddRange(accounts);

			// Preselects the given account only if it is in the list, otherwise the first row;
			// with no rows nothing is selected.
			if (selectedAccount != null && accounts.Contains(selectedAccount))
			{
				comboBoxWithDataGrid1.SelectedItem = selectedAccount;
			}
			else if (comboBoxWithDataGrid1.DataGrid.DataSource?.Count > 0)
			{
				comboBoxWithDataGrid1.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Runs on every account change and always clears the entered contacts, because they belong
		/// to the previous account.
		/// </summary>
		private void OnSelectedAccountChanged(object? sender, EventArgs e)
		{
			// In account-selection mode the contact row is hidden and OK depends only on having an
			// account, unless the account supports Channels.
			if (selectAccount)
			{
				controlContactTextBox1.Visible = false;
				toolStripLookButtonTo.Visible = false;
				controlButtonOk.Enabled = SelectedAccount != null;
			}
			controlContactTextBox1.Text = string.Empty;
			toolStripLookButtonTo.Enabled = false;

			if (comboBoxWithDataGrid1.SelectedItem is IIMAccount imAccount)
			{
				if (selectAccount && imAccount.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Channels))
				{
					controlContactTextBox1.Visible = true;
					toolStripLookButtonTo.Visible = true;

					controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(imAccount.GetHomeSet(FolderType.Contact).First(), null, IMContactType.Contact, OnlineStatusLocalizer.Instance);
					// OK then waits until exactly one contact is entered (see the TextChanged
					// handler in ShowAccountSelection).
					controlButtonOk.Enabled = false;
				}
				else
				{
					// Chat users are suggested; accounts without a Directory special folder hide
					// the contact list.
					var contactType = IMContactType.Contact;
					controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(imAccount.GetHomeSet(FolderType.Contact).First(), null, contactType, OnlineStatusLocalizer.Instance)
					{
						ShowContacts = imAccount.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Directory)
					};
				}
				// Browsing contacts is offered only for IceWarpChat accounts and never in
				// account-selection mode.
				toolStripLookButtonTo.Enabled = IsIceWarpAccount(imAccount) && !selectAccount;
			}
		}

		private void buttonTo_Click(object? sender, EventArgs e)
		{
			if (selectAccount || SelectedAccount is not { } selectedAccount || !IsIceWarpAccount(selectedAccount))
				return;

			// Prefers the contact home of the bound mail account and falls back to the IM
			// account's own; with neither, nothing opens.
			var chatContactsHome = (selectedAccount.GetBindingAccount() as MailAccount)?.GetHomeSet(FolderType.Contact).FirstOrDefault()
								   ?? selectedAccount.GetHomeSet(FolderType.Contact).FirstOrDefault();

			if (chatContactsHome == null)
				return;

			using var form_SelectContact = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, true, chatContactsHome);
			form_SelectContact.StartPosition = FormStartPosition.CenterParent;
			form_SelectContact.FolderSelectionEnabled = false;
			// The picker lists only chat users, and each pick goes through AddContactWithCheck
			// rather than a plain text append.
			form_SelectContact.ListFilter = new ImContactTypeQuery(IMContactType.Contact);
			form_SelectContact.PersistSelectedFolder = false;
			form_SelectContact.ClearInitialSelection = true;

			if (form_SelectContact.ShowDialog(this) != DialogResult.OK)
				return;

			foreach (var contact in form_SelectContact.SelectedContacts)
				controlContactTextBox1.AddContactWithCheck(contact, false);
		}

		private void dataGrid_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.BoundObject is not IIMAccount account)
				return;
		}

		private static string GetAccountDisplayName(IIMAccount account)
		{
			if (account.Configuration is IBindableAccountConfiguration bindable)
			{
				var label = bindable.ProtocolName switch
				{
					"IceWarpChat" => "TeamChat",
					"XMPP" => "chat",
					_ => null
				};

				if (!label.IsNullOrEmpty())
					return AccountUtils.GetLocalizedAccountName(bindable) + " (" + label + ")";
			}

			return AccountUtils.GetLocalizedAccountName(account.Configuration);
		}

		private static bool IsIceWarpAccount(IIMAccount account)
		{
			return account.Configuration is IBindableAccountConfiguration bindable &&
				   string.Equals(bindable.ProtocolName, "IceWarpChat", StringComparison.Ordinal);
		}

		/// <summary>
		/// A contact from another account still passes when the selected account is IceWarpChat.
		/// </summary>
		private static bool IsContactInSelectedAccount(ContactItem contact, IIMAccount selectedAccount)
		{
			if(contact.AccountId == selectedAccount.Configuration.ConfigurationUID)
				return true;
			
			return IsIceWarpAccount(selectedAccount);
		}

		/// <summary>
		/// Avatar side is the smaller of twice the cell height and the DPI-scaled AvatarSize. For
		/// example, if scaling gives 30 and Bounds.Height is 12, size = min(24, 30) = 24. In a
		/// 36-wide cell the image starts 6 pixels in and is centred vertically in the row.
		/// </summary>
		private void dataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
		{
			if (e.Column.Name == "Avatar")
			{
				var account = (IIMAccount)e.BoundObject.EnsureNotNull();
				var factor = ScaleUtils.GetScaleFactor(this);
				var size = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(factor, AvatarSize));
				var avatar = AccountAvatarCache.GetAccountImage(account, new Size(size, size));

				var r = new Rectangle(
					e.ClientBounds.X + (e.ClientBounds.Width - size) / 2,
					e.RowBounds.Y + (e.RowBounds.Height - size) / 2,
					size, size);

				e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
				e.Graphics.DrawImage(avatar, r);
				e.Handled = true;
				return;
			}

			if (e.Column.Name == "AccountName")
			{
				var text = e.BoundObject?.ToString();

				e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
				TextRendererEx.DrawText(e.Graphics, text, e.Font, e.Bounds, e.TextColor, TextFormatFlags.VerticalCenter);
				e.Handled = true;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Fits the client height to the laid-out table plus the vertical padding, so rows
			// hidden in account-selection mode leave no gap.
			ClientSize = new Size(ClientSize.Width, tableLayoutPanel1.Height + Padding.Vertical);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Focus is posted with BeginInvoke so it runs after the show has finished, and it is
			// skipped when the contact box is hidden.
			BeginInvoke(new MethodInvoker(FocusContactsTextBox));
		}

		private void FocusContactsTextBox()
		{
			if (!controlContactTextBox1.Visible)
				return;

			ActiveControl = controlContactTextBox1;
			controlContactTextBox1.Focus();
		}

		/// <summary>
		/// The account is fixed because the combo box is disabled. Suggestions are set after
		/// InitAccountsComboBox, replacing any provider set during selection, and the form is
		/// returned undisposed.
		/// </summary>
		public static FormChatInviteMember ShowInviteMember(IWin32Window owner, IIMAccount account)
		{
			var formChatInvite = new FormChatInviteMember();

			formChatInvite.InitAccountsComboBox(RenriVel.Program.AccountManager.LocalIMAccounts, account);

			formChatInvite.comboBoxWithDataGrid1.Enabled = false;
			formChatInvite.toolStripLookButtonTo.Enabled = false;

			formChatInvite.controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(account.GetHomeSet(FolderType.Contact).First(), null, IMContactType.Contact, OnlineStatusLocalizer.Instance);

			formChatInvite.StartPosition = FormStartPosition.CenterParent;
			formChatInvite.ShowDialog(owner);
			return formChatInvite;
		}

		/// <summary>
		/// Offers only accounts that report CreateChannel for an empty ChannelInfo. With AutoSize
		/// set to GrowAndShrink, the form shrinks when the contact row is hidden.
		/// </summary>
		public static FormChatInviteMember ShowAccountSelection(IWin32Window owner, IIMAccount account)
		{
			var form = new FormChatInviteMember();
			form.Text = Resources.UI.Chat.NewChannelSelectAccountFormTitle;
			form.toolStripLookButtonTo.Text = Resources.UI.Chat.NewChannelTeamTitle + ":";
			form.toolStripLookButtonTo.Enabled = false;
			form.selectAccount = true;

			form.controlContactTextBox1.TextChanged += (s, e) =>
			{
				form.controlButtonOk.Enabled = form.SelectedContacts.Count() == 1;
			};

			form.InitAccountsComboBox(RenriVel.Program.AccountManager.LocalIMAccounts.Where(a => a.GetSupportedChannelActions(ChannelInfo.Empty, null).HasFlag(ChatChannelActionType.CreateChannel)), account);
			form.StartPosition = FormStartPosition.CenterParent;
			form.AutoSize = true;
			form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			form.ShowDialog(owner);
			return form;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// KeyPreview lets the form see Enter and Escape before its child controls. Enter
			// accepts with any contact, or in account-selection mode with just an account, even
			// when the OK button is disabled.
			if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
			{
				if (SelectedContacts.Any() || ((selectAccount && SelectedAccount != null)))
				{
					SaveClicked = true;
					Close();
					e.Handled = true;
				}
			}
			else if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
				e.Handled = true;
			}
		}

		private void controlButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void controlButtonOk_Click(object sender, EventArgs e)
		{
			SaveClicked = true;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a three-row table: the account label and combo box, then the "To" button and
		/// contact box (both spanning two columns), then OK and Cancel. KeyPreview is switched on
		/// here for OnKeyDown.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChatInviteMember));
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			rightAlignedLabel2 = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			toolStripLookButtonTo = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			comboBoxWithDataGrid1 = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			controlContactTextBox1 = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
			controlButtonOk = new RenriVel.Common.UI.Controls.ControlButton();
			controlButtonCancel = new RenriVel.Common.UI.Controls.ControlButton();
			tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(rightAlignedLabel2, 0, 0);
			tableLayoutPanel1.Controls.Add(toolStripLookButtonTo, 0, 1);
			tableLayoutPanel1.Controls.Add(comboBoxWithDataGrid1, 1, 0);
			tableLayoutPanel1.Controls.Add(controlContactTextBox1, 1, 1);
			tableLayoutPanel1.Controls.Add(controlButtonOk, 1, 2);
			tableLayoutPanel1.Controls.Add(controlButtonCancel, 2, 2);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// rightAlignedLabel2
			// 
			resources.ApplyResources(rightAlignedLabel2, "rightAlignedLabel2");
			rightAlignedLabel2.Name = "rightAlignedLabel2";
			// 
			// toolStripLookButtonTo
			// 
			toolStripLookButtonTo.CanUseNativeControl = false;
			resources.ApplyResources(toolStripLookButtonTo, "toolStripLookButtonTo");
			toolStripLookButtonTo.Name = "toolStripLookButtonTo";
			toolStripLookButtonTo.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
			toolStripLookButtonTo.TabStop = false;
			toolStripLookButtonTo.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			toolStripLookButtonTo.Click += buttonTo_Click;
			// 
			// comboBoxWithDataGrid1
			// 
			tableLayoutPanel1.SetColumnSpan(comboBoxWithDataGrid1, 2);
			resources.ApplyResources(comboBoxWithDataGrid1, "comboBoxWithDataGrid1");
			comboBoxWithDataGrid1.Name = "comboBoxWithDataGrid1";
			comboBoxWithDataGrid1.TextEllipsis = false;
			// 
			// controlContactTextBox1
			// 
			tableLayoutPanel1.SetColumnSpan(controlContactTextBox1, 2);
			resources.ApplyResources(controlContactTextBox1, "controlContactTextBox1");
			controlContactTextBox1.Name = "controlContactTextBox1";
			controlContactTextBox1.ShowChatContacts = true;
			controlContactTextBox1.ShowExpandableDistributionLists = false;
			controlContactTextBox1.SuggestionsContactsAccounts = null;
			controlContactTextBox1.UseShortNames = true;
			// 
			// controlButtonOk
			// 
			resources.ApplyResources(controlButtonOk, "controlButtonOk");
			controlButtonOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			controlButtonOk.IsHighlighted = true;
			controlButtonOk.Name = "controlButtonOk";
			controlButtonOk.Click += controlButtonOk_Click;
			// 
			// controlButtonCancel
			// 
			resources.ApplyResources(controlButtonCancel, "controlButtonCancel");
			controlButtonCancel.Name = "controlButtonCancel";
			controlButtonCancel.Click += controlButtonCancel_Click;
			// 
			// FormChatInviteMember
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			Controls.Add(tableLayoutPanel1);
			DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormChatInviteMember";
			ShowInTaskbar = false;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonTo;
		private RenriVel.Common.UI.Controls.ControlButton controlButtonCancel;
		private RenriVel.Common.UI.Controls.ControlButton controlButtonOk;
		private RenriVel.UI.Controls.TextBox.ControlContactTextBox controlContactTextBox1;
		private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboBoxWithDataGrid1;
		private RenriVel.Common.UI.Controls.RightAlignedLabel rightAlignedLabel2;
	}
}
