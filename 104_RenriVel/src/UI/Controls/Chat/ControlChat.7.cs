/*
 * Handles two chat actions: toggling a message's saved state on the server, and sending the
 * composed text and attachments. SendTextMessage checks for content and a connection. A new
 * message with attachments goes out with its text through SendFilesAsync; otherwise the text goes
 * alone through IMManager, and a failed send is reported through OnSendMessageCompleted with
 * Aborted status. OnTextMessageKeyDown turns a plain Enter into a send when send-on-Enter is
 * enabled and the editor's script agrees.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Storage.Views;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.Chat
{
    public partial class ControlChat : UserControl, IUIDispatcher
    {
        /// <summary>
        /// Toggles the saved state: a message flagged Saved is unsaved, any other is saved. Nothing
        /// happens without a unique id, for unsent messages, without a thread id, when the history
        /// provider does not offer DeleteMessage, or without an IIMAccount. Local flags are not
        /// changed here.
        /// </summary>
        private async Task SaveOrUnsaveMessageAsync(IIMMessage message)
        {
            if (message?.UniqueId != null && !message.Flags.HasFlag(IMFlags.NotYetSent))
            {
                // The thread is the Uin of the chat's contact IM, or failing that, of the message
                // channel's primary IM.
                string? thread = (ContactIM ?? message.Channel?.PrimaryIM)?.Uin;
                if (thread != null &&
                    HistoryProvider?.GetSupportedMessageActions(message).HasFlag(ChatMessageActionType.DeleteMessage) == true &&
                    chatProperties?.IMAccount is IIMAccount imAccount)
                {
                    try
                    {
                        // Send unsave | save command to server
                        if (message.Flags.HasFlag(IMFlags.Saved))
                        {
                            await imAccount.UnsaveMessage(message.UniqueId, thread).ConfigureAwait(false);
                        }
                        else
                        {
                            await imAccount.SaveMessage(message.UniqueId, thread).ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are shown in an error box through SafeInvokeLocal rather than
                        // rethrown.
                        this.SafeInvokeLocal(() =>
                        {
                            return MessageBox.Show(this.ParentForm!, ex.Message, Controls_base.ErrorWhileRemovingFromWebDav, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                    }
                }
            }
        }


        /// <summary>
        /// Send text message
        ///
        /// When attachments are present and the message is not being edited,
        /// they are sent using SendFilesAsync method together with the text.
        /// </summary>
        /// <param name="channel">Channel to send message</param>
        /// <param name="text">message text</param>
        /// <param name="thread">thread id</param>
        /// <returns></returns>
        private async void SendTextMessage(RenriVel.Contact.IContact channel, string text, string? thread)
        {
            if (channel != null && chatProperties?.IMAccount is IIMAccount imAccount)
            {
                // EnsureNotNull requires the channel to have a primary IM.
                RenriVel.Contact.ContactIM contactIM = channel.PrimaryIM.EnsureNotNull();
                if (!SendMessageOnEnter)
                {
                    // Adjust the line following the div to make sure we don't have another new line after the div
                    text = text.Replace("<div>", "<br><div>");
                }

                // Do we have any text or attachments?
                if (!HttpUtility.HtmlDecode(text).Replace("<br>", "").IsNullOrEmptyOrWhitespace() ||
                    controlAttachments.Attachments.Any())
                {
                    IMMessageComposer message = new IMMessageComposer(contactIM.ContactOid, channel, channel,
                        contactIM.IMType, contactIM.SpecificUin, IMFlags.Outgoing, DateTime.UtcNow,
                        thread ?? string.Empty, string.Empty, text, MessageType.Standard, editingMessageId,
                        null, null, null);

                    // Without a connection the user is told, and the text and attachments stay in
                    // place.
                    if (imAccount.IsConnected() == false)
                    {
                        this.SafeInvokeLocal(() =>
                        {
                            return MessageBox.Show(this.ParentForm!, Controls_base.MessageCannotBeSend,
                                                     Controls_base.UnableToSendMessage, MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
                        });
                        return;
                    }

                    bool messageSent = false;
                    // A copy of the attachment list is taken here, before the text box is cleared.
                    var files = controlAttachments.Attachments.ToList();

                    // Attachments are sent separately, an edited message cannot carry them
                    if (files.Any() && string.IsNullOrEmpty(message.UniqueId))
                    {
                        // Accounts limited to single file transfer refuse more than one file
                        // outright; nothing is sent.
                        if (imAccount.Capabilities.HasFlag(IMAccountCapabilities.SingleFileTransfer) && files.Count > 1)
                        {
                            this.SafeInvokeLocal(() =>
                            {
                                return MessageBox.Show(this.ParentForm!, Controls_base.ChatOneAttachmentSupported,
                                                         Controls_base.UnableToSendMessage, MessageBoxButtons.OK,
                                                         MessageBoxIcon.Error);
                            });
                            return;
                        }

                        var filesStream = files.Select(a => (a.ContentStream, a.Filename)).ToList();

                        // The text is cleared before the upload is awaited, so the box is empty
                        // while files are sent.
                        ClearTextMessage(false);

                        messageSent = await SendFilesAsync(filesStream, contactIM, thread, text);
                    }
                    else
                    {
                        // The counter tracks sends in flight; Interlocked keeps it consistent if
                        // completions run on other threads.
                        Interlocked.Increment(ref sendingMessages);
                        SetSendingMessage();

                        // The return value tells whether the send was started;
                        // OnSendMessageCompleted is handed in as the completion callback.
                        messageSent = IMManager.Instance.SendMessage(imAccount, message,
                            this.OnSendMessageCompleted);
                    }

                    if (messageSent)
                    {
                        ClearTextMessage(false);
                        changeChatState(ChatStateType.Active);
                    }
                    else
                    {
                        // When nothing was sent, the completion handler still runs, with Aborted
                        // status.
                        OnSendMessageCompleted(new RenriVel.Commands.CompletionEventArgs(RenriVel.Commands.CompletionStatus.Aborted));
                    }

                    // Clear editing state
                    if (!string.IsNullOrEmpty(message.UniqueId))
                        stripButton_CancelEdit_Click(this, EventArgs.Empty);
                }
            }
        }

        private async void OnTextMessageKeyDown(object? sender, KeyEventArgs e)
        {
            // True only for Enter with send-on-Enter enabled and no Shift, Alt or Control held.
            bool mfall = (
                (e.KeyCode == Keys.Enter)
            && SendMessageOnEnter
            && (e.Shift == false)
            && (e.Alt == false)
            && ((e.Modifiers & Keys.Control) != Keys.Control)
            );

            // Shift-Enter != normal keypress !
            if (mfall == true)
            {
                // With no text and no attachments, the key press is swallowed so no empty line is
                // added.
                if (TextMessageText.IsNullOrEmpty() && controlAttachments.ItemsCount == 0)
                {
                    e.SuppressKeyPress = true;
                    return;
                }

                // The handler waits for the browser's answer; the script result "false" suppresses
                // the key press, "true" sends the typed message.
                TaskCompletionSource tcs = new TaskCompletionSource();
                // The script's boolean answer arrives as argument 0 of the process message.
                void cb(Xilium.CefGlue.CefProcessMessage message)
                {
                    // Now disable normal sending of \n (enter) to textbox where it automatically adds new line
                    if (!message.Arguments.GetBool(0))
                        e.SuppressKeyPress = true;
                    else
                        SendTextMessage(Channel, TextMessageText, Thread);
                    tcs.SetResult();
                }
                ((CefWebBrowserEx)textMessage.WebBrowser).EvaluateJavaScript("canSendOnEnterPress()", cb);
                // Keeps the handler pending until the script callback has run.
                await tcs.Task;
            }
        }
    }
}
