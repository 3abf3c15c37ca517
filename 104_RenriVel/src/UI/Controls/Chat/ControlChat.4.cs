/*
 * Builds the chat control's designer layout and shows IM file transfers as blocks of HTML in the
 * embedded browser. The transfer-manager handlers first keep only transfers that belong to this
 * chat. While loadingFinished is false, they queue the transfer in listFileTransfersToBeAdded, and
 * UpdateFileTransfers later replays that queue. Once loading has finished, they edit the rendered
 * block with JavaScript, using element ids built from the transfer id (container-, progress-,
 * cancel-, open-, status-). getFileTransferHtml shares the isFirstMessage and
 * currentMessageDirection state with message rendering, so a transfer only gets an avatar and name
 * header when the speaker changes.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.AI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Slack;
using RenriVel.QuickActions;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Views;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip;
using Path = System.IO.Path;
using Timer = System.Windows.Forms.Timer;
using RenriVel.UI.Mail.ImageHandlers;

namespace RenriVel.UI.Controls.Chat {
	public partial class ControlChat : UserControl, IUIDispatcher {
		/// <summary>
		/// Creates the context menu, composer, attachment strip and browser, and wires their
		/// handlers. Layout is suspended on each container until everything is added, then resumed.
		/// The separator is placed after Select All in the menu's item order, whatever order the
		/// items are configured in below.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenriVel.UI.Controls.Chat.ControlChat));
			this.menuStripWebBrowser = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_WebBrowser_OpenImage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_DownloadImage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_WebBrowser_CopyLinkAddress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Copy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_ReplyInThread = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_AddReaction = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Save = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_RemindMe = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Invite = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.stripButton_Send = new RenriVel.UI.Controls.Chat.ControlToolStripButtonSendMessage();
			this.stripButton_CancelEdit = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.timerActivity = new System.Windows.Forms.Timer(this.components);
			this.webBrowser = new RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelOverlay = new System.Windows.Forms.Panel();
			this.menuItem_WebBrowser_Share = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.textMessage = new controlMessageEditor();
			this.controlAttachments = new RenriVel.UI.Controls.ControlAttachmentsNonMail();
			this.stripButton_Attachment = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.stripButton_Mentions =new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.labelTyping = new RenriVel.Common.UI.Controls.LabelEx();

			this.menuStripWebBrowser.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			
			this.menuStripWebBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_WebBrowser_OpenImage,
            this.menuItem_WebBrowser_DownloadImage,
            this.menuItem_WebBrowser_CopyLinkAddress,
            this.menuItem_WebBrowser_Copy,
            this.menuItem_WebBrowser_SelectAll,
            this.menuItem_WebBrowser_Separator1,
            this.menuItem_WebBrowser_ReplyInThread,
            this.menuItem_WebBrowser_AddReaction,
            this.menuItem_WebBrowser_Save,
            this.menuItem_WebBrowser_RemindMe,
            this.menuItem_WebBrowser_Invite,
            this.menuItem_WebBrowser_Delete});
			this.menuStripWebBrowser.Name = "menuStripWebBrowser";
			resources.ApplyResources(this.menuStripWebBrowser, "menuStripWebBrowser");
			
			this.menuItem_WebBrowser_OpenImage.Name = "menuItem_WebBrowser_OpenImage";
			resources.ApplyResources(this.menuItem_WebBrowser_OpenImage, "menuItem_WebBrowser_OpenImage");
			this.menuItem_WebBrowser_OpenImage.Click += new System.EventHandler(this.MenuItem_WebBrowser_OpenImage_Click);
			
			
			this.menuItem_WebBrowser_DownloadImage.Name = "menuItem_WebBrowser_DownloadImage";
			resources.ApplyResources(this.menuItem_WebBrowser_DownloadImage, "menuItem_WebBrowser_DownloadImage");
			this.menuItem_WebBrowser_DownloadImage.Click += new System.EventHandler(this.MenuItem_WebBrowser_DownloadImage_Click);
			
			this.menuItem_WebBrowser_Separator1.Name = "menuItem_WebBrowser_Separator1";
			resources.ApplyResources(this.menuItem_WebBrowser_Separator1, "menuItem_WebBrowser_Separator1");
			
			this.menuItem_WebBrowser_CopyLinkAddress.Name = "menuItem_WebBrowser_CopyLinkAddress";
			resources.ApplyResources(this.menuItem_WebBrowser_CopyLinkAddress, "menuItem_WebBrowser_CopyLinkAddress");
			this.menuItem_WebBrowser_CopyLinkAddress.Click += new System.EventHandler(this.copyLinkAddressToolStripMenuItem_Click);
			
			this.menuItem_WebBrowser_Copy.Name = "menuItem_WebBrowser_Copy";
			resources.ApplyResources(this.menuItem_WebBrowser_Copy, "menuItem_WebBrowser_Copy");
			this.menuItem_WebBrowser_Copy.Click += new System.EventHandler(this.CopyToolStripMenuItem_Click);
			
			this.menuItem_WebBrowser_SelectAll.Name = "menuItem_WebBrowser_SelectAll";
			resources.ApplyResources(this.menuItem_WebBrowser_SelectAll, "menuItem_WebBrowser_SelectAll");
			this.menuItem_WebBrowser_SelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.controlAttachments, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.textMessage, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.labelTyping, 0, 2);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			
			resources.ApplyResources(this.stripButton_Send, "stripButton_Send");
			this.stripButton_Send.IsHighlighted = true;
			this.stripButton_Send.Name = "stripButton_Send";
			this.stripButton_Send.Click += new System.EventHandler(this.stripButton_Send_Click);
			this.stripButton_Send.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			
			resources.ApplyResources(this.stripButton_CancelEdit, "stripButton_CancelEdit");
			this.stripButton_CancelEdit.Name = "stripButton_CancelEdit";
			this.stripButton_CancelEdit.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
			this.stripButton_CancelEdit.Visible = false;
			this.stripButton_CancelEdit.Click += new System.EventHandler(this.stripButton_CancelEdit_Click);
			
			this.timerActivity.Interval = 8000;
			this.timerActivity.Tick += new System.EventHandler(this.timerActivity_Tick);

			

            this.webBrowser.ContextMenuStrip = this.menuStripWebBrowser;
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.SizeChanged += new System.EventHandler(this.webBrowser_SizeChanged);
			this.webBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser_PreviewKeyDown);
			
			this.panel1.Controls.Add(this.panelOverlay);
			this.panel1.Controls.Add(this.webBrowser);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			
			resources.ApplyResources(this.panelOverlay, "panelOverlay");
			this.panelOverlay.Name = "panelOverlay";
			
			this.textMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textMessage, "textMessage");
			this.textMessage.Name = "textMessage";
			this.textMessage.Tag = "advanced";
			this.textMessage.UseImageEmoticons = false;
			this.textMessage.ShowInsertVariable = false;
			this.textMessage.AllowImageInsertion = false;
			this.textMessage.Visible = false;
			this.textMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textMessage.TextBoxMode = true;
			this.textMessage.Enter += new System.EventHandler(this.textMessage_Enter);
			this.textMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textMessage_KeyDown);
			this.textMessage.Leave += new System.EventHandler(this.textMessage_Leave);
			this.textMessage.PasteNeeded += new System.EventHandler<HtmlEditorControl.PasteNeededEventArgs>(this.testMessage_PasteNeeded);
			this.textMessage.ShowPasteAsQuote = false;
			
			this.controlAttachments.AllowDrop = true;
			resources.ApplyResources(this.controlAttachments, "controlAttachments");
			this.controlAttachments.Name = "controlAttachments";
			this.controlAttachments.Tag = "";
			this.controlAttachments.ItemsChanged += new System.EventHandler(this.controlAttachments_AttachmentsChanged);
			
			resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
			this.stripButton_Attachment.Name = "stripButton_Attachment";
			this.stripButton_Attachment.GroupKey = "nonFormat";
			this.stripButton_Attachment.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Attachment.Click += new System.EventHandler(this.stripButton_Attachment_Click);
			
			resources.ApplyResources(this.stripButton_Mentions, "stripButton_Mentions");
			this.stripButton_Mentions.Name = "stripButton_Mentions";
			this.stripButton_Mentions.GroupKey = "nonFormat";
			this.stripButton_Mentions.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Mentions.Click += new System.EventHandler(this.stripButton_Mentions_Click);
			this.menuItem_WebBrowser_ReplyInThread.Name = "menuItem_WebBrowser_ReplyInThread";
			resources.ApplyResources(this.menuItem_WebBrowser_ReplyInThread, "menuItem_WebBrowser_ReplyInThread");
			this.menuItem_WebBrowser_ReplyInThread.Click += new System.EventHandler(this.menuItem_WebBrowser_ReplyInThread_Click);

			this.menuItem_WebBrowser_AddReaction.Name = "menuItem_WebBrowser_AddReaction";
			resources.ApplyResources(this.menuItem_WebBrowser_AddReaction, "menuItem_WebBrowser_AddReaction");
			this.menuItem_WebBrowser_AddReaction.Click += new System.EventHandler(this.menuItem_WebBrowser_AddReaction_Click);

			this.menuItem_WebBrowser_Share.Name = "menuItem_WebBrowser_Share";
			resources.ApplyResources(this.menuItem_WebBrowser_Share, "menuItem_WebBrowser_Share");

			this.menuItem_WebBrowser_Save.Name = "menuItem_WebBrowser_Save";
			resources.ApplyResources(this.menuItem_WebBrowser_Save, "menuItem_WebBrowser_Save");
			this.menuItem_WebBrowser_Save.Click += new System.EventHandler(this.menuItem_WebBrowser_Save_Click);

			this.menuItem_WebBrowser_RemindMe.Name = "menuItem_WebBrowser_RemindMe";
			resources.ApplyResources(this.menuItem_WebBrowser_RemindMe, "menuItem_WebBrowser_RemindMe");
			this.menuItem_WebBrowser_RemindMe.Click += new System.EventHandler(this.menuItem_WebBrowser_RemindMe_Click);

			this.menuItem_WebBrowser_Invite.Name = "menuItem_WebBrowser_Invite";
			resources.ApplyResources(this.menuItem_WebBrowser_Invite, "menuItem_WebBrowser_Invite");
			this.menuItem_WebBrowser_Invite.Click += new System.EventHandler(this.menuItem_WebBrowser_Invite_Click);

			this.menuItem_WebBrowser_Delete.Name = "menuItem_WebBrowser_Delete";
			resources.ApplyResources(this.menuItem_WebBrowser_Delete, "menuItem_WebBrowser_Delete");
			this.menuItem_WebBrowser_Delete.Click += new System.EventHandler(this.menuItem_WebBrowser_Delete_Click);

			
			resources.ApplyResources(this.labelTyping, "labelTyping");
			this.labelTyping.Name = "labelTyping";

			this.AllowDrop = true;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "ControlChat";
            resources.ApplyResources(this, "$this");
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlChat_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ControlChat_DragEnter);
            
			this.menuStripWebBrowser.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Renders every queued transfer. A transfer that already completed also gets the
		/// completion treatment, because its block was just rendered and only shows Cancel while
		/// the transfer is Starting or Active.
		/// </summary>
		private void UpdateFileTransfers() {
			foreach (IMFileTransfer transfer in listFileTransfersToBeAdded) {
				AddFileTransfer(transfer);

				if (transfer.State == IMFileTransfer.FileTransferState.Completed)
					HandleCompletedFileTransfer(transfer);
			}
		}
		
		private string getFileTransferHtml(IMFileTransfer transfer) {
			string image = string.Empty;
			string messageFrom = string.Empty;
			// For outgoing transfers, the account username is used, falling back to the localized
			// "You" when it is empty. Incoming transfers use the channel caption, or "?" when
			// there is none.
			string fromName =
				transfer.Direction != FileTransferDirection.Incoming
					? string.IsNullOrEmpty(chatProperties?.IMAccount.IMConfiguration.Credentials.Username) ? Resources.UI.Forms.You : chatProperties.IMAccount.IMConfiguration.Credentials.Username
					: Channel?.Caption ?? "?";

			var now = DateTime.UtcNow;
			string messageTimestamp = now.ToLocalTime().ToUIString();
			// A header is added for the first message, or when the direction flips. For example,
			// if the previous message was Incoming and this transfer is Outgoing, the header is
			// shown; two outgoing messages in a row share one header.
			if (this.isFirstMessage || (transfer.Direction == FileTransferDirection.Outgoing && this.currentMessageDirection.HasFlag(global::RenriVel.IM.IMFlags.Incoming)) || transfer.Direction == FileTransferDirection.Incoming && this.currentMessageDirection.HasFlag(global::RenriVel.IM.IMFlags.Outgoing)) {
				string base64Avatar1 = InternetProtocol.ImageProtocol.GetImageUrl("avatar_chatavatarme", new Size(ControlChat.AVATAR_SIZE, ControlChat.AVATAR_SIZE), false, null);
				string base64Avatar2 = InternetProtocol.ImageProtocol.GetImageUrl("avatar_chatavatarother", new Size(ControlChat.AVATAR_SIZE, ControlChat.AVATAR_SIZE), false, null);
				image = string.Concat(transfer.Direction == FileTransferDirection.Incoming ? "<img src=\"" + base64Avatar2 + "\" class=\"avatar\">" : "<img src=\"" + base64Avatar1 + "\" class=\"avatar\">");
				messageFrom = string.Format("<h1>{0}</h1>", HtmlConversion.HtmlConversion.HtmlEscape(fromName));
			}

			// Clearing this flag makes later same-direction blocks group under the header already
			// shown.
			if (isFirstMessage)
				isFirstMessage = false;
			
			var imageFileTransfer = IconReader.GetFileIcon(transfer.FileName, IconReader.IconSize.Small, false);
			// Cancel is visible only while the transfer is Starting or Active. Open is
			// visible only for a completed incoming transfer, and every other state gets the
			// hidden class.
			string showCancel = transfer.State == IMFileTransfer.FileTransferState.Starting || transfer.State == IMFileTransfer.FileTransferState.Active ? "class=\"filetransfer-command\"" : "class=\"hidden\"";
			// An empty string adds no class attribute, which leaves the Open link visible.
			string showOpen = transfer.State == IMFileTransfer.FileTransferState.Completed && transfer.Direction == FileTransferDirection.Incoming ? string.Empty : "class=\"hidden\"";

			var transferHtml = new StringBuilder(16);
			transferHtml.Append($@"<div id=""container-{transfer.Id}"" class=""container"">
							<div id=""name-{transfer.Id}"" class=""filetransfer-name"">
								<span class=""filetransfer-filetypeicon hyperlink-preview"">");
			// The file-type icon is embedded inline as a PNG data URI inside the span.
			TextHelpers.AppendDataURIImage(transferHtml, imageFileTransfer, ImageFormat.Png);
			transferHtml.Append(
												$@"		</span>
								{HtmlConversion.HtmlConversion.HtmlEscape(transfer.Name)} {HtmlConversion.HtmlConversion.HtmlEscape(transfer.Description)}
							</div>
							<div class='progress_line'>
								<progress id=""progress-{transfer.Id}"" max=""{transfer.Size}"" value=""{transfer.BytesReceived}"" ></progress>
								<span>
									<a id=""cancel-{transfer.Id}"" href=""cancelfiletransfer://{transfer.Id}"" {showCancel}>{Resources.UI.Controls_base.Cancel.Replace("&", string.Empty)}</a>
									<a id=""open-{transfer.Id}"" href=""openfiletransfer://{transfer.Id}"" {showOpen}>{Resources.UI.Controls_base.Open.Replace("&", string.Empty)}</a>
								</span>
							</div>
							<div id=""status-{transfer.Id}"" class=""filetransfer-state"">{HtmlConversion.HtmlConversion.HtmlEscape(GetTransferStatusText(transfer))}</div>
						</div>");

			var messageHtml = transferHtml.ToString();

			var direction = transfer.Direction == FileTransferDirection.Incoming ? global::RenriVel.IM.IMFlags.Incoming : global::RenriVel.IM.IMFlags.Outgoing;


			// The version string comes from the current UTC time in binary form, so each rendering
			// gets a distinct value.
			string html = GetBaseMessageHtml(transfer.Id, @"ver_" + DateTime.UtcNow.ToBinary().ToString(), image, now, messageFrom, string.Empty, messageHtml, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true, 0, direction, MessageType.Standard, false);
			// Remembering the direction and timestamp lets the next rendered message decide
			// whether it needs its own header.
			currentMessageDirection = direction;
			currentMessageDateTimeString = messageTimestamp;
			return html;
		}

		/// <summary>
		/// On error, the Cancel and Open links and the progress bar are hidden and the status text
		/// is replaced. The script is wrapped in try/catch, so a block that is not in the page is
		/// skipped silently. Before loading finishes, the transfer is queued once.
		/// </summary>
		private void FileTransferManager_TransferError(object sender, FileTransferEventArgs e) {
			if (IsTransferInChannel(e.FileTransfer)) {
                if (loadingFinished) {
                    // Both values are JavaScript-string encoded because they are placed inside
                    // single-quoted literals in the script.
                    string id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id);
                    string status = JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(e.FileTransfer));
                    string html = $@"
						try {{
							document.getElementById('cancel-{id}').className='hidden';
							document.getElementById('open-{id}').className='hidden';
							document.getElementById('progress-{id}').className='hidden';
							document.getElementById('status-{id}').innerHTML='{status}';
						}} catch(e) {{ }}
					";
                    webBrowser.ExecuteJavaScript(html);
                } else {
                    if (!listFileTransfersToBeAdded.Contains(e.FileTransfer)) {
                        listFileTransfersToBeAdded.Add(e.FileTransfer);
                    }
                }
            }
		}

		/// <summary>
		/// Cancel and decline share one UI update; the status text distinguishes them through
		/// GetTransferStatusText.
		/// </summary>
		private void FileTransferManager_TransferCanceled(object sender, FileTransferEventArgs e) {
			CancellFileTransfer(e);
		}

		private void FileTransferManager_TransferDeclined(object sender, FileTransferEventArgs e) {
			CancellFileTransfer(e);
		}

		private void FileTransferManager_TransferCompleted(object sender, FileTransferEventArgs e) {
			if (IsTransferInChannel(e.FileTransfer)) {
				if (loadingFinished)
					HandleCompletedFileTransfer(e.FileTransfer);
				else {
					if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
						listFileTransfersToBeAdded.Add(e.FileTransfer);
				}
			}
		}

		/// <summary>
		/// Progress events for a completed transfer are ignored, because the completion handler
		/// sets the final state. Otherwise the page is asked whether the block exists, and the
		/// block is added if the answer is "false". This covers transfers whose block was never
		/// rendered. The callback does not move an existing progress bar.
		/// </summary>
		private void FileTransferManager_TransferProgressChanged(object sender, FileTransferProgressEventArgs e) {
			if (IsTransferInChannel(e.FileTransfer)) {
				if (loadingFinished) {
					if (e.FileTransfer.State == IMFileTransfer.FileTransferState.Completed)
						return;
					var id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id);
					this.webBrowser.EvaluateJavaScript(@"hasFileTransfer('" + id + "')",
						msg => {
							if (msg.Arguments?.GetString(0) == "false")
								this.AddFileTransfer(e.FileTransfer);
						});
				} else {
					if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
						listFileTransfersToBeAdded.Add(e.FileTransfer);
				}
			}
		}

		/// <summary>
		/// Unlike the other handlers, this one queues without checking for duplicates.
		/// </summary>
		private void FileTransferManager_TransferAdded(object sender, FileTransferEventArgs e) {
			if (IsTransferInChannel(e.FileTransfer)) {
				if (loadingFinished)
					AddFileTransfer(e.FileTransfer);
				else
					listFileTransfersToBeAdded.Add(e.FileTransfer);
			}
		}

		/// <summary>
		/// The progress bar gets the 'inactive' class here, not 'hidden'. The script has no
		/// try/catch, so a missing element stops it at that statement.
		/// </summary>
		private void CancellFileTransfer(FileTransferEventArgs e) {
			if (IsTransferInChannel(e.FileTransfer)) {
				if (loadingFinished) {
					string html = string.Format("document.getElementById('cancel-{0}').className='hidden';" + "document.getElementById('open-{0}').className='hidden';" + "document.getElementById('progress-{0}').className='inactive';" + "document.getElementById('status-{0}').innerHTML='{1}';", JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id), JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(e.FileTransfer)));
					webBrowser.ExecuteJavaScript(html);
				} else {
					if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
						listFileTransfersToBeAdded.Add(e.FileTransfer);
				}
			}
		}
		
		private bool IsTransferInChannel(IMFileTransfer fileTransfer) {
			// A transfer belongs here when its To equals the contact's Uin and the threads match:
			// either both are null or empty, or they are equal. For example, a chat Thread of null
			// and a transfer Thread of "" count as a match. With no ContactIM, only a transfer
			// whose To is null matches.
			return fileTransfer.To == ContactIM?.Uin && ((Thread.IsNullOrEmpty() && fileTransfer.Thread.IsNullOrEmpty()) || Thread == fileTransfer.Thread);
		}
		
		private void AddFileTransfer(IMFileTransfer fileTransfer) {
			AddMessageHtml(getFileTransferHtml(fileTransfer), false, false, false);
			UpdateDatesAndAvatars();
		}
		
		/// <summary>
		/// For an incoming image file, the whole msg_ element is removed and the transfer counts as
		/// handled. Any other completed transfer keeps its block and has it updated.
		/// </summary>
		private void HandleCompletedFileTransfer(IMFileTransfer fileTransfer) {
			bool imageDisplayedAsImage = false;
			if (fileTransfer.Direction == FileTransferDirection.Incoming) {
				string extension = string.Empty;
				try {
					// An invalid file name throws ArgumentException and leaves the extension
					// empty, so the file is not treated as an image.
					extension = Path.GetExtension(fileTransfer.FileName).ToLower();
				} catch (ArgumentException) { } // filename includes invalid characters

				if (RenriVel.Utils.BaseUtils.IsImage(extension)) {
					try {
						string id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(fileTransfer.Id);
						webBrowser.ExecuteJavaScript($"var el = document.getElementById('msg_{id}');\r\nif (el) el.remove();");
						imageDisplayedAsImage = true;
					} catch {}
				}
			}
			if (!imageDisplayedAsImage) {
				string id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(fileTransfer.Id);
				// For an outgoing transfer on an account that supports channels, the block is
				// removed as well. Otherwise Cancel is hidden and Open is shown for incoming
				// transfers or Jabber accounts. The status is then set and the progress bar is
				// filled to Size.
				if (fileTransfer.Direction == FileTransferDirection.Outgoing && Account?.SupportsChannels() == true) {
					webBrowser.ExecuteJavaScript($"var el = document.getElementById('msg_{id}');\r\nif (el) el.remove();");
				} else {
					string html = string.Format("document.getElementById('cancel-{0}').className='hidden';" + ((fileTransfer.Direction == FileTransferDirection.Incoming || fileTransfer.Account is RenriVel.Protocols.Jabber.JabberAccount) ? "document.getElementById('open-{0}').className='filetransfer-command';" : string.Empty) + "document.getElementById('status-{0}').innerHTML='{1}';", id, JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(fileTransfer)));
					webBrowser.ExecuteJavaScript(html);
					webBrowser.ExecuteJavaScript($"document.getElementById('progress-{id}').setAttribute('value', {fileTransfer.Size})");
				}	
			}
		}
		
		/// <summary>
		/// Maps the state to localized text. Any state not listed returns an empty string.
		/// </summary>
		private string GetTransferStatusText(IMFileTransfer fileTransfer) {
			string status = string.Empty;
			switch (fileTransfer.State) {
				case IMFileTransfer.FileTransferState.Active: {
					// The percentage is inserted into the resource format string, for example 42
					// for a transfer that is 42% done.
					status = string.Format(Resources.UI.Controls_base.PercentCompleted, (fileTransfer.PercentCompleted));
					break;
				}
				case IMFileTransfer.FileTransferState.Starting: {
					status = Resources.UI.Controls_base.Preparing;
					break;
				}
				case IMFileTransfer.FileTransferState.Canceled: {
					status = Resources.UI.Controls_base.TransferCanceled;
					break;
				}
				case IMFileTransfer.FileTransferState.Completed: {
					status = Resources.UI.Controls_base.TransferCompleted;
					break;
				}
				case IMFileTransfer.FileTransferState.Declined: {
					status = Resources.UI.Controls_base.TransferDeclined;
					break;
				}
				case IMFileTransfer.FileTransferState.CouldNotConnect: {
					status = Resources.UI.Controls_base.TransferCouldNotConnect;
					break;
				}
				case IMFileTransfer.FileTransferState.Error: {
					status = Resources.UI.Controls_base.TransferErrorOccurred;
					break;
				}
			}
			return status;
		}

		private string EncodedImageUriToUrl(Uri uri) {
			// Drops the first five characters of the query, which include the leading "?", and
			// unescapes the rest. For example, "?abcd=a%2Fb" becomes "a/b". A query shorter than
			// five characters throws ArgumentOutOfRangeException.
			return Uri.UnescapeDataString(uri.Query.Substring(5));
		}
	}
}
