using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using Keys = System.Windows.Forms.Keys;
using UIResources = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Represents the edit note form.
	/// </summary>
	public partial class FormEditNote : BorderlessBaseForm
	{
		#region Classes, delegates, enumerators, interfaces and structures

		#region DataGrid Columns

        /// <summary>
        /// The avatar column of the bound sender.
        /// </summary>
        private readonly DataGridColumn avatarColumn;

        /// <summary>
        /// The sender column of the bound item.
        /// </summary>
        private readonly DataGridColumn senderColumn;

        /// <summary>
        /// The formatted subject of the item.
        /// </summary>
        private readonly DataGridColumn subjectColumn;
        #endregion

        #endregion

        #region Constants

        /// <summary>
        /// The size of the avatar. 
        /// </summary>
        protected const Int32 AVATAR_SIZE = 40;

        #endregion


        #region Fields

        /// <summary>
		/// The old focused mail.
		/// </summary>
		private MailItem oldFocusedItem;

		/// <summary>
		/// The single item, for single edition behavior.
		/// </summary>
		private readonly MailItem currentSingleItem;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the edited text by this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditedText
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

        /// <summary>
        /// Gets the avatar cache.
        /// </summary>
        private readonly UIAvatarImageCache avatarCache = new UIAvatarImageCache(Program.AvatarManager);

        ///<summary>
        /// Gets the new notes dictionary.
        ///</summary>
        private readonly Dictionary<MailItem, string> newNotes = new Dictionary<MailItem, string>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormEditNote"/> class.
        /// </summary>
        public FormEditNote() : this(new List<MailItem>())
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="FormEditNote"/> class.
		/// </summary>
		/// <param name="mails">The notes related mails to edit.</param>
		public FormEditNote(IEnumerable<MailItem> mails)
		{
			this.InitializeComponent();
			if (UIUtils.DesignMode) return;

 		    // With zero or one mail the grid panel is collapsed and the column fields stay null;
 		    // handlers that touch columns check for null or compare by reference, so they do
 		    // nothing in this mode.
 		    var mailsCount = mails.Count();
            if (mailsCount <= 1)
	        {
                splitContainer.Panel1Collapsed = true;
                if (mailsCount == 1)
	            {
	                this.currentSingleItem = mails.First();
	                bDelete.Visible = !string.IsNullOrEmpty(this.currentSingleItem.Notes);
                    textBox.Text = this.currentSingleItem.Notes ?? string.Empty;
	                this.textBox.ScrollToEnd(true);
                }
                return;
	        }

            dataGrid_Messages.BeginUpdate();

            this.avatarColumn = new DataGridColumn("avatar", UIResources.FormMessagesAvatarColumnCaption, AVATAR_SIZE)
			{
				DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
				HorizontalAlign = HorizontalAlignment.Center,
				ContentHorizontalAlign = HorizontalAlignment.Center,
				ContentVerticalAlign = VerticalAlignment.Top,
				UseFixedWidth = true
			};
            dataGrid_Messages.Columns.Add(this.avatarColumn);
            this.senderColumn = new DataGridColumn("sender", UIResources.FormMessagesSenderColumnCaption, 260);
            dataGrid_Messages.Columns.Add(this.senderColumn);
            this.subjectColumn = new DataGridColumn("subject", UIResources.FormMessagesSubjectColumnCaption, 260);
            dataGrid_Messages.Columns.Add(this.subjectColumn);

            dataGrid_Messages.SetDataSource(new BindableList<MailItem>(mails.ToList()));
            dataGrid_Messages.SelectFirst();

            dataGrid_Messages.EndUpdate();
		}

		/// <summary>
		/// Releases the unmanaged resources used and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">Whether the managed resources are released too.</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();
			// The avatar cache is disposed on both dispose paths, separately from the designer
			// components container.
			this.avatarCache?.Dispose();
			base.Dispose(disposing);
		}

        #endregion

        #region Methods

        /// <summary>
        /// Shows the edit note form of the specified mail.
        /// </summary>
        /// <param name="owner">The owner window that will own the form.</param>
        /// <param name="mail">The notes related mail to edit.</param>
        public static void Show(IWin32Window owner, MailItem mail)
		{
		    Show(owner, Enumerable.Repeat(mail, 1));
		}

		/// <summary>
		/// Shows the edit note form of the specified mail.
		/// </summary>
		/// <param name="owner">The owner window that will own the form.</param>
		/// <param name="mails">The notes related mails to edit. If none, only a single note will be edited.</param>
		public static void Show(IWin32Window owner, IEnumerable<MailItem> mails)
        {
            // A restricted licence ends the call before the dialog is built, so nothing is saved
            // or deleted.
            if (IsRestricted(owner)) return;
            using FormEditNote form = new FormEditNote(mails);
            DialogResult result = form.ShowDialogInForeground(owner);
            // Save and Delete run after the modal loop has returned, so an OperationException
            // thrown while writing notes is shown as a warning against the owner instead of inside
            // the dialog.
            try
            {
                if (result == DialogResult.OK)
                {
                    form.Save();
                }
                else if (result == DialogResult.Abort)
                {
                    form.Delete();
                }
            }
            catch (OperationException ex)
            {
                Common.UI.MessageBox.Show(owner, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Gets the text edited in a modal form.
        /// </summary>
        /// <param name="owner">
        /// The owner window that will own the form.
        /// </param>
        /// <param name="text">The edited text of the form.</param>
        /// <param name="formTitle">The title of the form.</param>
        /// <returns>The inputed text.</returns>
        public static String GetText(IWin32Window owner, String text, String formTitle = null)
        {
            // When restricted, the incoming text is handed back unchanged, with null becoming
            // empty, so callers never receive null in this case.
            if (IsRestricted(owner)) return text ?? string.Empty;
            using FormEditNote form = new FormEditNote(Enumerable.Empty<MailItem>());
            if (formTitle != null)
                form.Text = formTitle;
            if (text != null)
            {
                form.EditedText = text;
                // The caret goes to the end of the preset text, for example position 12 for a
                // 12-character note, so typing continues the note.
                form.textBox.SetSelection(text.Length, text.Length);
                // Any non-null preset text, even an empty one, shows the delete button, which
                // returns an empty string from this method.
                form.bDelete.Visible = true;
            }
            // OK returns the edited text, delete returns an empty string and any other close
            // returns null, so callers can tell "cleared" from "cancelled".
            return form.ShowDialogInForeground(owner) switch
            {
                DialogResult.OK => form.EditedText,
                DialogResult.Abort => string.Empty,
                _ => null,
            };
        }

        /// <summary>
        /// Check if this feature is restricted.
        /// </summary>
        /// <param name="owner">The control or window that will notify of the restriction.</param>
        /// <returns><c>true</c> if restricted; otherwise <c>false</c>.</returns>
        private static Boolean IsRestricted(IWin32Window owner)
        {
            return Program.LicensingManager.IsFeatureRestricted(owner, FeatureRestriction.RestrictedFeature.QuickNote, true);
        }

        /// <summary>
		/// Saves this note.
		/// </summary>
		private void Save()
		{
			if (this.currentSingleItem != null)
            {
                this.currentSingleItem.Notes = textBox.Text;
                return;
            }
            // Soft save
            if (dataGrid_Messages.FocusedItem is MailItem item)
            {
                // The note of the focused mail is only copied into newNotes when focus moves away,
                // so the text still in the box must be stored here or the last edit would be lost.
                this.newNotes[item] = textBox.Text;
            }
            // Save all notes
            foreach (KeyValuePair<MailItem, string> kv in this.newNotes)
            {
                kv.Key.Notes = kv.Value;
            }
		}

		/// <summary>
		/// Deletes the note.
		/// </summary>
		private void Delete()
		{
			// In list mode only the box is cleared; no mail in the grid has its note changed by
			// Delete.
			this.EditedText = string.Empty;
            if (this.currentSingleItem != null)
				this.currentSingleItem.Notes = null;
        }

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"></see> values that represents the key to process.</param>
        /// <returns>
        /// true if the key was processed by the control; otherwise, false.
        /// </returns>
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }
            // Enter with a modifier accepts the dialog, while plain Enter reaches the multiline
            // box as a new line because AllowEnterKey is set.
            if (keyEventArgs.KeyCode == Keys.Enter && keyEventArgs.Modifiers.HasDisjointModifier())
            {
                this.DialogResult = DialogResult.OK;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        #endregion

        #region Events handling

        #region DataGrid.

        private void dataGrid_Messages_FocusedIndexChanged(Object sender, DataGridFocusedIndexChangedEventArgs e)
		{
            if (dataGrid_Messages.FocusedItem is not MailItem mail) return;
            // Stores the text typed for the previously focused mail before the box is refilled; on
            // the first focus change there is no previous mail and nothing is stored.
            if (this.oldFocusedItem != null)
            {
                this.newNotes[this.oldFocusedItem] = this.textBox.Text;
            }
            // A pending edit from newNotes wins over the stored note, so moving back to a mail
            // shows what was typed rather than the saved value.
            this.textBox.Text = this.newNotes.ContainsKey(mail) ? this.newNotes[mail] : mail.Notes ?? string.Empty;
		    this.textBox.ScrollToEnd(true);
            this.oldFocusedItem = mail;
        }

		private void dataGrid_Messages_RefreshMultilineContentPosition(Object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            if (this.avatarColumn != null)
			{
				// The avatar occupies AVATAR_SIZE pixels on the first two lines, so the subject
				// padding below adds AVATAR_SIZE plus 6 to start past it: 6 + margin + 40 + 6 = 52
				// + margin.
				this.avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, AVATAR_SIZE,
					new Padding(6 + e.HorizontalMargin, 6, 6, 0), false, this.ForeColor, TextFormatFlags.NoPadding);
			}
			if (this.senderColumn != null)
			{
				this.senderColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, 0,
					new Padding(6 + e.HorizontalMargin, 6, 3, 0), false, theme.MessagesMultilineFirstLineColor, TextFormatFlags.NoPadding);
			}
			if (this.subjectColumn != null)
			{
				// The subject is drawn on the second line under the sender, offset to clear the
				// avatar column.
				this.subjectColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 5, 0,
					new Padding(6 + e.HorizontalMargin + AVATAR_SIZE + 6, 4, 3, 0), false, theme.MessagesMultilineSecondLineColor, TextFormatFlags.NoPadding);
			}
		}

		private void dataGrid_Messages_DrawCell(Object sender, DrawDataGridCellEventArgs e)
		{
			if (e.Column == this.avatarColumn)
			{
				if (e.BoundObject is MailItem mail)
				{
					// A mail without a sender falls back to the invalid address so the contact
					// lookup and avatar still get a value.
					RenriVel.Mail.MailAddress from = mail.Envelope.From ?? RenriVel.Mail.MailAddress.Invalid;
                    var contacts = Program.AccountManager.FindContactByEmail(from.Address);
					var contact = contacts.FirstOrDefault();

					// The avatar is capped at the row height, so a scaled 40 pixel avatar in a 30
					// pixel row is drawn 30 by 30, centred horizontally in the cell and vertically
					// in the row.
					var avatarContentSize = Math.Min(e.RowBounds.Height, ScaleUtils.Scale(this, AVATAR_SIZE));
                    var avatarDrawingBounds = new Rectangle(
                        e.ClientBounds.X + ((e.ClientBounds.Width - avatarContentSize) / 2),
                        e.RowBounds.Y + ((e.RowBounds.Height - avatarContentSize) / 2),
                        avatarContentSize, avatarContentSize);

					var image = avatarCache.GetAvatar(contact, from, avatarDrawingBounds.Size);
                    // The cell background is filled first because Handled stops the grid from
                    // drawing the cell itself.
                    e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
                    AvatarPaintUtils.DrawAvatar(e.Graphics, image, avatarDrawingBounds);

                    e.Handled = true;
                }
			}
		}

		private void dataGrid_Messages_CellNeedText(Object sender, DataGridCellNeedValueEventArgs e)
		{
            if (e.Column == this.subjectColumn)
			{
				if (e.BoundObject is MailItem mail)
				{
					e.Value = mail.Envelope.Subject;
                    return;
                }
            }

            if (e.Column == this.senderColumn)
            {
                if (e.BoundObject is MailItem mail)
                {
					e.Value = mail.Envelope.From;
                }
			}
        }

        #endregion

        private void bOK_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        private void bCancel_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        private void textBox_KeyDown(Object sender, KeyEventArgs e)
        {
            // Repeats the Enter-with-modifier rule for key presses that reach the text box first.
            if (e.KeyCode == Keys.Enter && e.Modifiers.HasDisjointModifier())
            {
                this.DialogResult = DialogResult.OK;
                e.Handled = true;
            }
        }

        #endregion
    }
}
