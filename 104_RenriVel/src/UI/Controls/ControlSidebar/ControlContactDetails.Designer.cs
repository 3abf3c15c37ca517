using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.TextBoxEx;
using RenriVel.Contact;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.UI;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.Resources.UI.Controls;
using RenriVel.SkypeInterop;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.UI.Contacts;
using RenriVel.Utils;
using System.IO;
using System.Collections.ObjectModel;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlContactDetails : ControlSidebarTab
	{
		private System.ComponentModel.IContainer components = null;

		#region Vars

		Font boldFont;
		Font underlinedFont;

		List<LineDrawInfo> linesToDraw = new List<LineDrawInfo>();

		TextFormatFlags captionFormat = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
		TextFormatFlags format = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
		
		LineDrawInfo mouseOverLine = null;

		ContextMenuBuilder menuBuilder;

		Size maxAvatarSize;
		Image blankAvatar;
		Rectangle imageRect;
		int maxLineCaptionWidth;

		Image currentAvatar;
		readonly RenriVel.Avatar.AvatarManager avatarManager;

		#endregion

		public ControlContactDetails()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
			if(!UIUtils.DesignMode)
			{
				CultureChanger.Instance.CultureChanged += new System.EventHandler(CultureChanger_CultureChanged);
				RenriVel.IM.IMManager.Instance.IMStatusChanged += new EventHandler<RenriVel.IM.IMContactAndStatusEventArgs>(IMManager_IMStatusChanged);
			}

			menuBuilder = new ContextMenuBuilder(this);
			this.avatarManager = Program.AvatarManager;

			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			initFonts();
		}

		private void initFonts()
		{
			if (this.Created)
			{
				boldFont = FontCache.TryCreateSemiboldFont(this.Font.Name, this.Font.SizeInPoints * 1.2f);
				underlinedFont = FontCache.CreateFont(this.Font, FontStyle.Underline);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			avatarManager.AvatarUpdated += this.AvatarManager_AvatarUpdated;
		}

		private void AvatarManager_AvatarUpdated(object sender, RenriVel.Avatar.AvatarUpdatedEventArgs e)
		{
			if (!IsHandleCreated || IsDisposed)
				return;

			try
			{
				Marshalling.SafeBeginInvoke(this, new Action(() =>
				{
					if (!this.IsDisposed)
					{
						ResetAvatar();

						this.Invalidate();
					}
				}));
			}
			catch (ObjectDisposedException)
			{
			}
			catch (InvalidOperationException)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				CultureChanger.Instance.CultureChanged -= new System.EventHandler(CultureChanger_CultureChanged);
				RenriVel.IM.IMManager.Instance.IMStatusChanged -= new EventHandler<RenriVel.IM.IMContactAndStatusEventArgs>(IMManager_IMStatusChanged);

				if (blankAvatar != null)
					blankAvatar.Dispose();
				if (currentAvatar != null)
					currentAvatar.Dispose();
				avatarManager.AvatarUpdated -= this.AvatarManager_AvatarUpdated;
			}

			base.Dispose(disposing);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			initFonts();
		}

		#region Paint, Layout

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (blankAvatar == null)
				blankAvatar = UIAvatar.Default.GetImage(maxAvatarSize);

			Image img = currentAvatar ?? blankAvatar;

            OnlineStatus onlineStatus = OnlineStatus.Unknown;
            if (contact != null && contact.InstantMessengers.Count > 0)
            {
                onlineStatus = RenriVel.IM.Common.GetHighestIMOnlineStatus(contact);
            }

		    Color backgroundColor = ThemeManager.Instance.ActiveTheme.SidebarMaximizedBackgroundStart.ARGBEquals(Color.Transparent)
                ? this.BackColor
		        : ThemeManager.Instance.ActiveTheme.SidebarMaximizedBackgroundStart;

			AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, img, onlineStatus, imageRect, backgroundColor, this.GetScaleFactor());

			string caption;
            Rectangle captionRect = new Rectangle(imageRect.Right + 4, imageRect.Top, Width - imageRect.Right - 4, imageRect.Height);
			if (contact != null)
				caption = contact.Caption;
			else if (mailAddress != null)
				caption = String.IsNullOrEmpty(mailAddress.Name) ? ControlSidebar_base.NameNotSet : mailAddress.Name;
			else
				caption = ControlSidebar_base.NoContactSelected;

            TextRenderer.DrawText(e.Graphics, caption, boldFont, captionRect, ThemeManager.Instance.ActiveTheme.SidebarContactDetailsCaptionForeground, captionFormat);

            foreach (LineDrawInfo lineInfo in linesToDraw)
			{
				Font f = this.Font;
				if (mouseOverLine == lineInfo && lineInfo.Type != LineDrawType.None)
					f = underlinedFont;
				Rectangle lineRect = lineInfo.Rect;
				lineRect.Width = Width - lineRect.Left - this.Padding.Right;

                Rectangle prefixRect = new Rectangle(this.Padding.Left, lineRect.Top, maxLineCaptionWidth, lineRect.Height);
                if(lineInfo.Type == LineDrawType.Mail || lineInfo.Type == LineDrawType.NewMail)
                    TextRenderer.DrawText(e.Graphics, Controls_base.Mail + ":", this.Font, prefixRect, Color.DarkGray, format);
                else if(lineInfo.Type == LineDrawType.Phone || lineInfo.Type == LineDrawType.NewPhone)
                    TextRenderer.DrawText(e.Graphics, Controls_base.Phone + ":", this.Font, prefixRect, Color.DarkGray, format);

				if (!textBox.Visible || !textBox.Tag.Equals(lineInfo))
				{
					var lineColor = this.ForeColor;
					if(lineInfo.Type == LineDrawType.NewMail || lineInfo.Type == LineDrawType.NewPhone || lineInfo.Type == LineDrawType.Group ||
						lineInfo.Type == LineDrawType.AddContact)
					    lineColor = Color.DarkGray;

                    TextRendererEx.DrawText(e.Graphics, lineInfo.Text, f, lineRect, lineColor, format);
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			imageRect = new Rectangle(this.Padding.Left, this.Padding.Top, maxAvatarSize.Width, maxAvatarSize.Height);

			maxLineCaptionWidth = TextRenderer.MeasureText(Controls_base.Mail + ":", this.Font).Width;
			maxLineCaptionWidth = Math.Max(TextRenderer.MeasureText(Controls_base.Phone + ":", this.Font).Width, maxLineCaptionWidth);

			int lineWidth = Width - this.Padding.Horizontal;
			int lineHeight = this.Font.Height + 5;

			Rectangle lineRect = new Rectangle(new Point(this.Padding.Left + maxLineCaptionWidth + 8, imageRect.Bottom + 10), new Size(lineWidth, lineHeight));

			linesToDraw.Clear();
			if (contact != null)
			{
				if (contact.Type == ContactType.DistributionList)
				{
					lineRect.X = this.Padding.Left;
					linesToDraw.Add(new LineDrawInfo(Controls_base.Group, LineDrawType.Group, lineRect));
					return;
				}
				if (contact.PrimaryEmail != null)
				{
					lineRect.Width = TextRenderer.MeasureText(contact.PrimaryEmail.Email.Address, this.Font, new Size(Int32.MaxValue, Int32.MaxValue), format).Width;
					linesToDraw.Add(new LineDrawInfo(contact.PrimaryEmail.Email.Address, LineDrawType.Mail, contact.PrimaryEmail, lineRect));
				}
				else
				{
					lineRect.Width = TextRenderer.MeasureText(ControlSidebar_base.AddEmail, this.Font, new Size(Int32.MaxValue, Int32.MaxValue), format).Width;
					linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddEmail, LineDrawType.NewMail, lineRect));
				}

				lineRect.Y += lineHeight;

                if (contact.Telephones.Count > 0)
				{
					ContactTelephone phone = contact.Telephones.OrderBy(p => p.Preference).First();
					lineRect.Width = TextRenderer.MeasureText(phone.Telephone, this.Font, new Size(Int32.MaxValue, Int32.MaxValue), format).Width;
					linesToDraw.Add(new LineDrawInfo(phone.Telephone, LineDrawType.Phone, phone, lineRect));
				}
				else
				{
					lineRect.Width = TextRenderer.MeasureText(ControlSidebar_base.AddTelephone, this.Font, new Size(Int32.MaxValue, Int32.MaxValue), format).Width;
					linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddTelephone, LineDrawType.NewPhone, lineRect));
				}
			}
			else if (mailAddress != null)
			{
				linesToDraw.Add(new LineDrawInfo(mailAddress.Address, LineDrawType.Mail, mailAddress, lineRect));
				lineRect.Y += lineHeight;
				linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddToContacts, LineDrawType.AddContact, lineRect));
			}
		}

		#endregion

		#region Resize

		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
            base.ScaleControl(factor, specified);
			if (blankAvatar != null)
				blankAvatar.Dispose();
			blankAvatar = null;

            maxAvatarSize = ScaleUtils.Scale(this, AvatarHelper.StandardAvatarSize);

			ResetAvatar();
		}

		#endregion

		#region Events

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			LineDrawInfo oldMouseOverLine = mouseOverLine;
			LineDrawInfo mouseOverNow = getLineAtPosition(e.Location);
			mouseOverLine = mouseOverNow;
			if (mouseOverLine != oldMouseOverLine)
				this.Invalidate();

			if(mouseOverLine != null && mouseOverLine.Type != LineDrawType.Group)
            {
                Cursor.Current = CommonUIUtils.HandCursor;
            }
			else
            {
                Cursor.Current = Cursors.Default;
            }

			//Dragging:
			if (mouseOverLine == null)
			{
				if (e.Button == MouseButtons.Left && this.Contact != null)
				{
                    ContactDataObject contactDataObject = ContactDataObject.Create(this.Contact);

					DoDragDrop(contactDataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (textBox.Visible)
			{
				textBox.Visible = false;
				this.Invalidate();
			}

			ContextMenuStrip menuToShow = null;
			bool isRightClick = e.Button == MouseButtons.Right;
			LineDrawInfo line = getLineAtPosition(e.Location);

			if (line != null)
			{
				if (contact == null && isRightClick)
				{
					menuToShow = menuContact;
				}
				else if (line.Object is MailAddress || line.Object is ContactEmail || line.Object is ContactTelephone)
				{
					if (isRightClick)
					{
						menuLine.Tag = line.Object;
						menuToShow = menuLine;
					}
					else
					{
						if (line.Object is MailAddress)
						{
							formSendMail.CreateNew((MailAddress)line.Object, (RenriVel.Accounts.Mail.MailAccount)null).Show();
						}
						else if (line.Object is ContactEmail)
						{
							formSendMail.CreateNew(((ContactEmail)line.Object).Email, (RenriVel.Accounts.Mail.MailAccount)null).Show();
						}
						else if (line.Object is ContactTelephone)
						{
							SkypeListener.StartCall(((ContactTelephone)line.Object).Telephone.Replace(" ", String.Empty), SkypeListener.CallType.Number);
						}
					}
				}
				else if (isRightClick)
					menuToShow = menuContact;
				else if (line.Type == LineDrawType.NewMail || line.Type == LineDrawType.NewPhone)
				{
					textBox.Text = "";
					textBox.Tag = line;
					textBox.Location = new Point(line.Rect.X, line.Rect.Top + (line.Rect.Height - textBox.Height) / 2 + 1);
					textBox.Width = line.Rect.Width;
					textBox.Visible = true;
					textBox.Focus();
					this.Invalidate();
				}
				else if(line.Type == LineDrawType.AddContact)
				{
					CommonOperations.ShowContactFromMailAddress(this, mailAddress);
				}
			}
			else if (isRightClick)
				menuToShow = menuContact;

			if (menuToShow != null)
				menuToShow.Show(this, e.Location);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (contact != null && contact.Folder.Account is IIMAccount)
				return;
			if (getLineAtPosition(e.Location) == null)
			{
				if (contact != null)
					editContact();
				else if (mailAddress != null)
					CommonOperations.CreateContactInFolder(mailAddress);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			mouseOverLine = null;
			this.Invalidate();
		}

		private void ResetAvatar()
		{
            maxAvatarSize = ScaleUtils.Scale(this, AvatarHelper.StandardAvatarSize);

			if (currentAvatar != null)
				currentAvatar.Dispose();

			using (var uiAvatar = AvatarHelper.GetAvatarWithFallback(contact, mailAddress?.Address, this.avatarManager, mailAddress?.Name))
			{
				currentAvatar = uiAvatar.GetImage(maxAvatarSize);
			}
		}

		protected override void BoundObjectChanged()
		{
			contact = Contact;
			mailAddress = MailAddress;

			menuBuilder.FocusedContact = contact;
			ResetAvatar();
            PerformLayout();
            Invalidate();
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			if (e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>)) && contact != null)
				e.Effect = DragDropEffects.Copy;
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			if (e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>)))
			{
				if (contact != null && !(contact.Folder.Account is IIMAccount))
				{
					IReadOnlyList<MailAddress> mailAdresses = (IReadOnlyList<MailAddress>)e.Data.GetData(typeof(ReadOnlyCollection<MailAddress>));
					foreach (MailAddress ma in mailAdresses)
						contact.Emails.Add(new ContactEmail(ma, "EMAIL", "", contact.Emails.Count == 0 ? 1 : 100));
				}
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				if (contact != null && contact.Folder.Account is IIMAccount)
				{
					foreach (ContactIM im in contact.InstantMessengers)
					{
                        ContactItem matchingContactItem;
                        IIMAccount account = RenriVel.IM.Common.GetSuitableIMAccount(this.contact, im, out matchingContactItem);

						if (account != null && account.IsConnected())
						{
							if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
							{
								foreach (string file in files)
								{
									FormIMOutgoingFileTransfer transfer = new FormIMOutgoingFileTransfer(account, matchingContactItem.PrimaryIM, file);
									transfer.Show();
								}
							}
							break;
						}
					}
				}
				else
				{
					LineDrawInfo line = getLineAtPosition(this.PointToClient(new Point(e.X, e.Y)));
					if (line == null)
					{
						if (contact != null)
						{
							if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
							{
								if (RenriVel.Common.UI.MessageBox.Show(files.Length == 1
										? String.Format(Controls_base.DoYouWantToAddFileAsAttachment, Path.GetFileName(files[0]), contact.Caption)
										: String.Format(Controls_base.DoYouWantToAddFilesAsAttachments, files.Length, contact.Caption),
									Controls_base.AddAttachment, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
								{
									foreach (string file in files)
										contact.Attachments.Add(new AttachmentComposer(AttachmentType.Normal, Path.GetFileName(file), String.Empty, file, contact));
								}
							}
						}
					}
					else if (line.Type == LineDrawType.Mail)
					{
						MailAddress to = null;
						if (line.Object is MailAddress)
							to = (MailAddress)line.Object;
						else if (line.Object is ContactEmail)
							to = ((ContactEmail)line.Object).Email;
						if (to != null)
						{
							formSendMail formSendMail = RenriVel.UI.Forms.formSendMail.CreateNew(to, (RenriVel.Accounts.Mail.MailAccount)null);
							if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
								formSendMail.AddAttachmentsSafe(files);
                            formSendMail.Show();
                        }
					}
				}
			}
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			if(e.IsInputKey)
                return;

            if(e.Modifiers == Keys.Control)
            {
                switch(e.KeyCode)
                {
                    case Keys.Insert:
                    case Keys.C:
                    case Keys.X:
                        e.IsInputKey = true;
                        break;
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
            if(e.Handled)
                return;

            if(e.KeyCode == Keys.C && e.Modifiers == Keys.Control || e.KeyCode == Keys.Insert && e.Modifiers == Keys.Control)
            {
                CopyToClipboard(false);

                e.Handled = true;
			}
            else if(e.KeyCode == Keys.X && e.Modifiers == Keys.Control)
            {
                CopyToClipboard(true);

                e.Handled = true;
            }
		}

        private void CopyToClipboard(bool cut)
		{
			if (this.Contact != null)
			{
                Cursor.Current = Cursors.WaitCursor;

                ContactDataObject dataObject = ContactDataObject.Create(this.Contact);
                dataObject.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;

				try
				{
					Clipboard.SetDataObject(dataObject);
				}
				catch (System.Runtime.InteropServices.ExternalException) { }

                Cursor.Current = Cursors.Default;
			}
		}
		
		void IMManager_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
		{
			if(contact != null)
			{
				foreach(ContactIM im in contact.InstantMessengers)
				{
					if(im.SpecificUin == e.ContactIM.SpecificUin)
					{
						this.Invalidate();
						break;
					}
				}
			}
		}

		#endregion

		private LineDrawInfo getLineAtPosition(Point location)
		{
			foreach (LineDrawInfo l in linesToDraw)
			{
				if (l.Rect.Contains(location))
					return l;
			}
			return null;
		}

		#region MenuStrip 

		private void menuContact_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (contact == null && mailAddress == null)
			{
				e.Cancel = true;
				return;
			}
			menuItem_Contact_EditContact.Visible = contact != null;
			menuItem_Contact_AddToContacts.Visible = mailAddress != null;

			var oldItems = new List<ToolStripItem>();
			foreach (ToolStripItem item in menuContact.Items)
			{
				if (item.Tag == null || !(item is ToolStripMenuItem))
					continue;
				if (item.Tag is ContactIM || item.Tag is ContextMenuBuilder.ContactIMTag || item.Tag is ContactTelephone)
					oldItems.Add(item);
			}
			foreach (ToolStripItem item in oldItems)
				menuContact.Items.Remove(item);

			bool mobileRestricted = true;

			menuItem_Contact_Separator2.Visible = contact != null && contact.InstantMessengers.Count > 0;
			menuItem_Contact_Separator3.Visible = contact != null && contact.Telephones.Count > 0 && mobileRestricted;
			if (contact != null)
			{
				int itemIndex = 0;
				menuItem_Contact_SendMail.Enabled = contact.Emails.Count > 0;
				menuItem_Contact_SendMail.DropDownItems.Clear();
				if (contact.Emails.Count > 1 && contact.Type == ContactType.Contact)
				{
					menuBuilder.CreateMailContextMenu(contact.Emails, menuItem_Contact_SendMail.DropDownItems, ref itemIndex);
				}

				itemIndex = menuContact.Items.IndexOf(menuItem_Contact_Separator2) + 1;
				int oldItemIndex = itemIndex;
				menuBuilder.CreateIMContextMenu(contact, menuContact.Items, null, ref itemIndex);
				menuItem_Contact_Separator2.Visible = itemIndex > oldItemIndex;

                if (mobileRestricted)
				{
					itemIndex = oldItemIndex = menuContact.Items.IndexOf(menuItem_Contact_Separator3) + 1;
					menuBuilder.CreatePhoneContextMenu(contact.Telephones, menuContact.Items, ref itemIndex);
					menuItem_Contact_Separator3.Visible = itemIndex > oldItemIndex;
				}
			}
		}

		private void menuItem_Contact_EditContact_Click(object sender, EventArgs e)
		{
			editContact();
		}

		private void menuItem_Contact_AddToContacts_Click(object sender, EventArgs e)
		{
			if (mailAddress != null)
				CommonOperations.ShowContactFromMailAddress(this, mailAddress);
		}

		private void menuItem_Contact_CommunicationHistory_Click(object sender, EventArgs e)
		{
			if (contact != null)
			{
				formCommunicationHistory f = new formCommunicationHistory(contact);
				f.Show();
			}
			else if (mailAddress != null)
			{
				formCommunicationHistory f = new formCommunicationHistory(mailAddress);
				f.Show();
			}
		}

		private void menuItem_Contact_AttachmentHistory_Click(object sender, EventArgs e)
		{
			if (contact != null)
			{
				if (contact.PrimaryEmail != null)
				{
					formAttachmentHistory f = new formAttachmentHistory(contact);
					f.Show();
				}
				else
				{
					RenriVel.Common.UI.MessageBox.Show(Controls_base.CannotShowAttachmentHistoryBecausePrimaryEmailAddressIsNotSet, Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (mailAddress != null)
			{
				formAttachmentHistory f = new formAttachmentHistory(mailAddress);
				f.Show();
			}
		}

		private void menuItem_Contact_SendMail_Click(object sender, EventArgs e)
		{
			if (contact != null)
				formSendMail.CreateNew(contact, (RenriVel.Accounts.Mail.MailAccount)null).Show();
			else if (mailAddress != null)
				formSendMail.CreateNew(mailAddress, (RenriVel.Accounts.Mail.MailAccount)null).Show();
		}

		private void menuLine_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			List<ToolStripItem> oldItems = new List<ToolStripItem>();
			foreach (ToolStripItem item in menuLine.Items)
			{
				if (item != menuItem_Line_Delete && item != menuItem_Contact_Separator1)
					oldItems.Add(item);
			}
			foreach (ToolStripItem item in oldItems)
				menuLine.Items.Remove(item);

			bool isIm = contact.Folder.Account is IIMAccount;
			menuItem_Line_Delete.Visible = !isIm;
			int itemIndex = 0;
			if (menuLine.Tag is MailAddress)
			{
				MailAddress ma = (MailAddress)menuLine.Tag;
				ToolStripMenuItem item = new ToolStripMenuItem(String.Format(Controls_base.SendMailTo, ma.Address));
				item.Tag = ma;
				item.Click += new System.EventHandler(this.itemSendMail_Click);
				menuLine.Items.Insert(0, item);
				item = new ToolStripMenuItem(String.Format(Controls_base.CopyAddress, ma.Address));
				item.Tag = ma;
				item.Click += new System.EventHandler(this.itemCopyAddress_Click);
				menuLine.Items.Insert(1, item);
				if (!isIm)
					menuLine.Items.Insert(2, new ToolStripSeparator());
			}
			else if (menuLine.Tag is ContactEmail)
			{
				ContactEmail ce = (ContactEmail)menuLine.Tag;
				ToolStripMenuItem item = new ToolStripMenuItem(String.Format(Controls_base.SendMailTo, ce.Email.Address));
				item.Tag = ce;
				item.Click += new System.EventHandler(this.itemSendMail_Click);
				menuLine.Items.Insert(0, item);
				item = new ToolStripMenuItem(String.Format(Controls_base.CopyAddress, ce.Email.Address));
				item.Tag = ce;
				item.Click += new System.EventHandler(this.itemCopyAddress_Click);
				menuLine.Items.Insert(1, item);
				if (!isIm)
					menuLine.Items.Insert(2, new ToolStripSeparator());
			}
			else if (menuLine.Tag is ContactTelephone)
			{
				ContactTelephone tel = (ContactTelephone)menuLine.Tag;
				menuBuilder.CreatePhoneContextMenu(new List<ContactTelephone>() { tel }, menuLine.Items, ref itemIndex);
				if (!isIm)
					menuLine.Items.Insert(itemIndex, new ToolStripSeparator());
			}
			else
			{
				e.Cancel = true;
			}
		}

		private void itemSendMail_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			if (item.Tag is MailAddress)
				formSendMail.CreateNew((MailAddress)item.Tag, (RenriVel.Accounts.Mail.MailAccount)null).Show();
			else if (item.Tag is ContactEmail)
				formSendMail.CreateNew(contact, (ContactEmail)item.Tag).Show();
		}

		private void itemCopyAddress_Click(object sender, EventArgs e)
		{
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				if (item.Tag is MailAddress)
					Clipboard.SetText(((MailAddress)item.Tag).Address);
				else if (item.Tag is ContactEmail)
					Clipboard.SetText(((ContactEmail)item.Tag).Email.Address);
			}
			catch (System.Runtime.InteropServices.ExternalException) { }
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (contact != null)
			{
				if (menuLine.Tag is ContactEmail)
					contact.Emails.Remove((ContactEmail)menuLine.Tag);
				else if (menuLine.Tag is ContactIM)
					contact.InstantMessengers.Remove((ContactIM)menuLine.Tag);
				else if (menuLine.Tag is ContactTelephone)
					contact.Telephones.Remove((ContactTelephone)menuLine.Tag);

				this.Invalidate();
			}
		}
		#endregion

		#region TextBox

		private void alphaBlendTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				LineDrawInfo line = textBox.Tag as LineDrawInfo;
				if (textBox.Text.Length > 0 && line != null && contact != null)
				{
					if (line.Type == LineDrawType.NewMail)
						contact.Emails.Add(new ContactEmail(MailAddress.Create(textBox.Text), "EMAIL_1", "", 1));
					else if (line.Type == LineDrawType.NewPhone)
						contact.Telephones.Add(new ContactTelephone("", textBox.Text, "", "HOME_1", "", 1));
				}
				textBox.Visible = false;
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				textBox.Visible = false;
				e.Handled = true;
			}
		}

		private void alphaBlendTextBox_Leave(object sender, EventArgs e)
		{
			textBox.Visible = false;
		}
		#endregion

		private void editContact()
		{
			if (contact != null)
			{
				if (contact.Type == ContactType.DistributionList)
					FormDistributionList.ShowDistributionListForm(contact);
				else
					formContact.ShowContactForm(contact, null);
			}
		}

		void CultureChanger_CultureChanged(object sender, System.EventArgs e)
		{
			this.PerformLayout();
		}

		#region components

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlContactDetails));
			this.menuContact = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Contact_EditContact = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_AddToContacts = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Contact_SendMail = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_CommunicationHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_AttachmentHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Contact_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.textBox = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.menuLine = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Line_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuContact.SuspendLayout();
			this.menuLine.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuContact
			// 
			this.menuContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Contact_EditContact,
            this.menuItem_Contact_AddToContacts,
            this.menuItem_Contact_Separator1,
            this.menuItem_Contact_SendMail,
            this.menuItem_Contact_CommunicationHistory,
            this.menuItem_Contact_AttachmentHistory,
            this.menuItem_Contact_Separator2,
            this.menuItem_Contact_Separator3});
			this.menuContact.Name = "menuContact";
			resources.ApplyResources(this.menuContact, "menuContact");
			this.menuContact.Opening += new System.ComponentModel.CancelEventHandler(this.menuContact_Opening);
			// 
			// menuItem_Contact_EditContact
			// 
			this.menuItem_Contact_EditContact.Name = "menuItem_Contact_EditContact";
			resources.ApplyResources(this.menuItem_Contact_EditContact, "menuItem_Contact_EditContact");
			this.menuItem_Contact_EditContact.Tag = "contact";
			this.menuItem_Contact_EditContact.Click += new System.EventHandler(this.menuItem_Contact_EditContact_Click);
			// 
			// menuItem_Contact_AddToContacts
			// 
			this.menuItem_Contact_AddToContacts.Name = "menuItem_Contact_AddToContacts";
			resources.ApplyResources(this.menuItem_Contact_AddToContacts, "menuItem_Contact_AddToContacts");
			this.menuItem_Contact_AddToContacts.Click += new System.EventHandler(this.menuItem_Contact_AddToContacts_Click);
			// 
			// menuItem_Contact_Separator1
			// 
			this.menuItem_Contact_Separator1.Name = "menuItem_Contact_Separator1";
			resources.ApplyResources(this.menuItem_Contact_Separator1, "menuItem_Contact_Separator1");
			this.menuItem_Contact_Separator1.Tag = "contact";
			// 
			// menuItem_Contact_SendMail
			// 
			this.menuItem_Contact_SendMail.Name = "menuItem_Contact_SendMail";
			resources.ApplyResources(this.menuItem_Contact_SendMail, "menuItem_Contact_SendMail");
			this.menuItem_Contact_SendMail.Tag = "contact";
			this.menuItem_Contact_SendMail.Click += new System.EventHandler(this.menuItem_Contact_SendMail_Click);
			// 
			// menuItem_Contact_CommunicationHistory
			// 
			this.menuItem_Contact_CommunicationHistory.Name = "menuItem_Contact_CommunicationHistory";
			resources.ApplyResources(this.menuItem_Contact_CommunicationHistory, "menuItem_Contact_CommunicationHistory");
			this.menuItem_Contact_CommunicationHistory.Click += new System.EventHandler(this.menuItem_Contact_CommunicationHistory_Click);
			// 
			// menuItem_Contact_AttachmentHistory
			// 
			this.menuItem_Contact_AttachmentHistory.Name = "menuItem_Contact_AttachmentHistory";
			resources.ApplyResources(this.menuItem_Contact_AttachmentHistory, "menuItem_Contact_AttachmentHistory");
			this.menuItem_Contact_AttachmentHistory.Tag = "contact";
			this.menuItem_Contact_AttachmentHistory.Click += new System.EventHandler(this.menuItem_Contact_AttachmentHistory_Click);
			// 
			// menuItem_Contact_Separator2
			// 
			this.menuItem_Contact_Separator2.Name = "menuItem_Contact_Separator2";
			resources.ApplyResources(this.menuItem_Contact_Separator2, "menuItem_Contact_Separator2");
			// 
			// menuItem_Contact_Separator3
			// 
			this.menuItem_Contact_Separator3.Name = "menuItem_Contact_Separator3";
			resources.ApplyResources(this.menuItem_Contact_Separator3, "menuItem_Contact_Separator3");
			// 
			// textBox
			// 
			this.textBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBox, "textBox");
			this.textBox.Name = "textBox";
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.alphaBlendTextBox_KeyDown);
			this.textBox.Leave += new System.EventHandler(this.alphaBlendTextBox_Leave);
			// 
			// menuLine
			// 
			this.menuLine.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Line_Delete});
			this.menuLine.Name = "menuItem";
			resources.ApplyResources(this.menuLine, "menuLine");
			this.menuLine.Opening += new System.ComponentModel.CancelEventHandler(this.menuLine_Opening);
			// 
			// menuItem_Line_Delete
			// 
			this.menuItem_Line_Delete.Name = "menuItem_Line_Delete";
			resources.ApplyResources(this.menuItem_Line_Delete, "menuItem_Line_Delete");
			this.menuItem_Line_Delete.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// ControlContactDetails
			// 
			this.AllowDrop = true;
			this.Controls.Add(this.textBox);
			this.Name = "ControlContactDetails";
			resources.ApplyResources(this, "$this");
			this.menuContact.ResumeLayout(false);
			this.menuLine.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuContact;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Contact_EditContact;
		private System.Windows.Forms.ToolStripSeparator menuItem_Contact_Separator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Contact_SendMail;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Contact_CommunicationHistory;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Contact_AttachmentHistory;
		private System.Windows.Forms.ToolStripSeparator menuItem_Contact_Separator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Contact_AddToContacts;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textBox;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuLine;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Line_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_Contact_Separator3;

		#endregion

		#region LineDrawInfo
		private class LineDrawInfo
		{
			string text;
			LineDrawType type;
			Rectangle rect;
			object obj;

			public string Text { get => text; set => text = value; }
			public LineDrawType Type { get => type; }
			public Rectangle Rect { get => rect; set => rect = value; }
			public object Object { get => obj; set => obj = value; }

			public LineDrawInfo(string text, Rectangle rect)
			{
				this.rect = rect;
				this.text = text;
			}

			public LineDrawInfo(string text, LineDrawType type, Rectangle rect) : this(text, rect)
			{
				this.type = type;
			}

			public LineDrawInfo(string text, LineDrawType type, object obj, Rectangle rect) : this(text, type, rect)
			{
				this.obj = obj;
			}

			public override bool Equals(object obj)
			{
				if (obj is LineDrawInfo)
				{
					LineDrawInfo line = (LineDrawInfo)obj;
					return line.Object == Object && line.Rect == Rect && line.Text == Text && line.Type == Type;
				}
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return text.GetHashCode();
			}
		}
		#endregion

		enum LineDrawType
		{
			None,
			Mail,
			Phone,
			NewMail,
			NewPhone,
			AddContact,
			Group
		}
		#endregion
	}
}
