/*
 * Connects this chat control to its embedded CEF browser. C# methods build JavaScript strings and
 * run them in the page, and data sent back by the page is turned into stored messages, contacts
 * and on-screen rectangles. The time zone refresh is a round trip: the page reports its dates, and
 * they are sent back formatted in local time. Showing errors, hiding elements and removing
 * elements are one-way script calls. Message lookups go through the chat folder in chatProperties,
 * so they yield null while no chat is attached. Deleting a message asks the user to confirm before
 * calling the account, and any failure is shown in a message box.
 */
using System.Drawing.Drawing2D;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Forms;
using RenriVel.Utils.Text;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Security;
using Xilium.CefGlue;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using IOFile = System.IO.File;
using RenriVel.Logging;
using RenriVel.Common;
using RenriVel.Interop;
using RenriVel.QuickActions;
using RenriVel.Resources.UI;
using System.Collections.Frozen;
using MessageBox = RenriVel.Common.UI.MessageBox;
using System.Collections.Immutable;
using System.Globalization;
using RenriVel.Protocols.AI;
using RenriVel.Settings;
using Microsoft.Win32.SafeHandles;
namespace RenriVel.UI.Controls.Chat;

/// <summary>
/// Control for displaying single chat.
/// </summary>
public partial class ControlChat : UserControl, IUIDispatcher
{
    /// <summary>
    /// Asks the page for its dates, then sends back one time/date pair per entry, in the same
    /// order, so that shown times follow the machine's current time zone.
    /// </summary>
    public void RefreshDatesOnTimeZoneChange()
    {
        webBrowser.EvaluateJavaScript(
            "getDates()",
            (CefProcessMessage message) =>
            {
                // The callback may get no arguments or an empty list; in that case the page is
                // left unchanged and nothing is sent back.
                using (var args = message.Arguments)
                {
                    if (args == null || args.Count == 0)
                    {
                        return;
                    }

                    using (var argList = args.GetList(0))
                    {
                        if (argList == null)
                        {
                            return;
                        }

                        // Entries that fail to parse stay at default(DateTime), and that default
                        // value is used later as the marker for "no value".
                        var localDateTimes = new DateTime[argList.Count];

                        for (int i = 0; i < argList.Count; i++)
                        {
                            // RoundtripKind keeps the Kind written in the string, so an ISO string
                            // ending in Z parses as UTC. An Unspecified value is treated as UTC by
                            // ToLocalTime, so it is shifted as well.
                            if (DateTime.TryParse(argList.GetString(i) ?? string.Empty, null,
                                    DateTimeStyles.RoundtripKind, out DateTime utcDateTime))
                            {
                                localDateTimes[i] = utcDateTime;
                            }
                        }

                        // Builds a single call such as updateTimeSpans([{ "time": "…", "date": "…"
                        // }, null]) for two entries whose second did not parse. The result stays
                        // index-aligned with what getDates returned.
                        StringBuilder call = StringBuilderCache.Acquire();
                        call.Append("updateTimeSpans([");
                        for (int i = 0; i < argList.Count; i++)
                        {
                            if (i > 0)
                            {
                                call.Append(", ");
                            }

                            // An entry that parsed to exactly DateTime.MinValue is also written as
                            // null here.
                            if (localDateTimes[i]==default)
                            {
                                call.Append("null");
                            }
                            else
                            {
                                call.AppendFormat("{{ \"time\": \"{0}\", \"date\": \"{1}\" }}",
                                    DateTimeUtils.ToShortTimeString(localDateTimes[i].ToLocalTime()),
                                    DateTimeUtils.ToShortDateString(localDateTimes[i].ToLocalTime()));
                            }
                        }

                        call.Append("])");
                        string callString = StringBuilderCache.GetStringAndRelease(call);
                        webBrowser.ExecuteJavaScript(callString);
                    }
                }
            });
    }

    /// <summary>
    /// If the text is the no-messages notice, it is swapped for its HTML form and the flag tells
    /// the page about it. Either way the content is JavaScript-string encoded before it is placed
    /// inside the single-quoted argument.
    /// </summary>
    private void ShowErrorMessage(string message)
    {
        bool isNoMessages = IsNoMessagesToShowMessage(message);
        string htmlContent = isNoMessages ? GetNoMessagesToShowHtml() : message;
        webBrowser.ExecuteJavaScript(
            $"setErrorMessage('{errorOccurredClass}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(htmlContent)}', {isNoMessages.ToJS()})");
    }

    private void HideErrorMessage()
    {
        // Hiding the error element also clears the body's nomessagestoshow class, through the
        // special case in DisableHtmlElement.
        DisableHtmlElement(errorOccurredClass);
    }

    private void EnableHtmlElement(string id)
    {
        // The id is inserted into the script without encoding, and the script assumes the element
        // exists.
        string script = $"document.getElementById('{id}').className = 'visible'";
        webBrowser.ExecuteJavaScript(script);
    }

    private void DisableHtmlElement(string id)
    {
        // Only the error element gets the extra body-class removal; for every other id the prefix
        // is empty.
        string script = id == errorOccurredClass
            ? "document.body.classList.remove('nomessagestoshow');"
            : string.Empty;
        // Both the class removal and the hiding run together after a 50 ms timeout in the page,
        // not at once.
        script = $"setTimeout(() => {{ {script} document.getElementById('{id}').className = 'hidden'; }}, 50)";
        webBrowser.ExecuteJavaScript(script);
    }

    private void RemoveHtmlElementById(string id)
    {
        // Does nothing in the page when no element has that id.
        string script = "var elToRemove = document.getElementById('" + id + "'); if (elToRemove) elToRemove.remove()";
        webBrowser.ExecuteJavaScript(script);
    }

    /// <summary>
    /// A message with an empty UniqueId is matched by reference only, so an equal copy of it counts
    /// as not shown.
    /// </summary>
    private bool IsMessageNotShown(IIMMessage m)
    {
        // A message read again (from the server's archive for another chat window) is a new object with the same id.
        return !messages.Contains(m) && (string.IsNullOrEmpty(m.UniqueId) || !messages.Any(x => x.UniqueId == m.UniqueId));
    }

    /// <summary>
    /// Hyperlink names and document commands names for communication between 
    /// HTML and Win32 code.
    /// </summary>
    private static class CustomUriSchemes
    {
        /// <summary>
        /// Scheme names exchanged between the HTML page and the host code; comparisons against them
        /// are ordinal and case-sensitive.
        /// </summary>
        public const string DownloadAndOpenImage = "openimage";

        public const string OpenFileTransfer = "openfiletransfer";
        public const string LoadOlderMessages = "loadolder";
        public const string LoadLaterMessages = "loadlatter";
        public const string CancelFileTransfer = "cancelfiletransfer";
        public const string OpenThread = "openthread";
        public const string OpenMessage = "openmessage";
        public const string OpenFile = "openfile";
        public const string DownloadFile = "downloadfile";
        public const string Contact = "contact";
        public const string UserMention = "mentionuser";
        public const string ChannelMention = "mentionchannel";
        public const string Reaction = "reaction";
        public const string ReactionByName = "reactionname";
        public const string ReactionForm = "reactionform";
        public const string Delete = "delete";
        public const string RemindMe = "remind";
        public const string SaveMessage = "savemessage";
        public const string EditMessage = "editmessage";
        public const string AccountSettings = "accountsettings";

        /// <summary>
        /// Returns true only for DownloadAndOpenImage, OpenFileTransfer and any name not listed
        /// here. Every other constant in this class yields false.
        /// </summary>
        public static bool IsUserVisibleScheme(string scheme) =>
            scheme != LoadOlderMessages &&
            scheme != CancelFileTransfer &&
            scheme != LoadLaterMessages &&
            scheme != OpenThread &&
            scheme != OpenMessage &&
            scheme != OpenFile &&
            scheme != DownloadFile &&
            scheme != CustomUriSchemes.Contact &&
            scheme != UserMention &&
            scheme != ChannelMention &&
            scheme != Reaction &&
            scheme != ReactionByName &&
            scheme != ReactionForm &&
            scheme != Delete &&
            scheme != RemindMe &&
            scheme != SaveMessage &&
            scheme != EditMessage &&
            scheme != AccountSettings;
    }

    /// <summary>
    /// Holds one pending image request: what to do with the image, where it comes from, and the
    /// file it should be saved to. Both strings default to empty rather than null.
    /// </summary>
    private class ImageDownloadContext
    {
        public enum OperationMode
        {
            DownloadAndOpen,
            Download,
        }

        public OperationMode Mode { get; set; }

        public string Url { get; set; } = string.Empty;

        public string TargetFilename { get; set; } = string.Empty;
    }

    /// <summary>
    /// Provides the user with the ability to correct a email address of the message or contact
    /// that cannot be sent.
    /// </summary>
    private DialogResult ShowInvalidAddressesMessageBox() =>
        MessageBox.Show(this.ParentForm, RenriVel.Resources.UI.Controls_base.MessageCannotBeSend,
            RenriVel.Resources.UI.Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);


    /// <summary>
    /// Like the invalid-address box, this one is owned by the parent form and has a single OK
    /// button.
    /// </summary>
    private DialogResult ShowAttachmentNotSupportedMessageBox() =>
        MessageBox.Show(this.ParentForm, RenriVel.Resources.UI.Controls_base.ChatOneAttachmentSupported,
            RenriVel.Resources.UI.Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);

    /// <summary>
    /// Owned by this control rather than the parent form; only a Yes result lets a deletion go
    /// ahead.
    /// </summary>
    private DialogResult ShowConfirmMessageDeletion() =>
        MessageBox.Show(this, RenriVel.Resources.UI.Chat.MessageDeleteQuestion,
            RenriVel.Resources.UI.Chat.MessageDeleteQuestionTitle, MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

    /// <summary>
    /// The stored message of the chat folder with the message id (a draft's id is its key); null when
    /// there is none.
    /// </summary>
    private IMMessage? FindMessage(string messageId, bool recalculateMessage = true) =>
        this.chatProperties?.ChatFolder.ChatMessageItems.FindItemByUniqueId(messageId, recalculateMessage);

    private IMMessage? GetMessageFromHtmlElementSourceId(string elementId)
    {
        if (string.IsNullOrEmpty(elementId))
        {
            return null;
        }

        // Drops the first four characters of the element id and uses the rest as the message id. A
        // non-empty id shorter than four characters throws here.
        string messageId = elementId[4..];
        return FindMessage(messageId);
    }

    private Rectangle GetScreenCoordinates(double top, double left, double width, double height)
    {
        // Page coordinates are multiplied by the browser zoom percentage and the WinForms scale.
        // For example, zoom 125 and scale 1.5 give 1.875, so a top of 100 becomes 187.5 and is
        // truncated to 187.
        float zoom = webBrowser.Zoom / 100f;
        float winformsScale = ScaleUtils.GetScaleFactor(this).Height;
        top *= zoom * winformsScale;
        left *= zoom * winformsScale;
        width *= zoom * winformsScale;
        height *= zoom * winformsScale;

        // Converting to screen coordinates and back on the same control leaves the point in this
        // control's client coordinates. The int casts truncate the fractions.
        var rectPosition = PointToScreen(new Point((int)left, (int)top));
        var rectSize = new Size((int)width, (int)height);
        return new Rectangle(PointToClient(rectPosition), rectSize);
    }

    private void HtmlMouseEntered(CefListValue messageArguments)
    {
        // Argument layout from the page: index 1 holds the contact uin and indexes 2 to 5 hold
        // top, left, width and height in page units. A missing uin becomes an empty string.
        string uin = messageArguments.GetString(1) ?? "";
        double top = messageArguments.GetNumber(2);
        double left = messageArguments.GetNumber(3);
        double width = messageArguments.GetNumber(4);
        double height = messageArguments.GetNumber(5);

        Rectangle r = GetScreenCoordinates(top, left, width, height);
        ContactItem? item = FindContact(uin);
        // The member balloon is shown only for a known contact whose primary IM entry is a plain
        // contact; otherwise nothing happens. The tooltip style is set first so that the balloon
        // uses it.
        if (item != null && item.PrimaryIM?.ContactType == IMContactType.Contact)
        {
            tooltipManager.IgnoreThemeBackground = false;
            tooltipManager.DetailPadding = new Padding(14);
            this.InvokeShowTooltip<ControlBalloonDetailMember>(item, r, BalloonAlignment.Top);
        }
    }

    private bool IsOwnReaction(ItemReaction reaction)
    {
        // Compares against the account's own uin; when chatProperties is null, only a reaction
        // whose UserUin is null counts as own.
        return reaction.UserUin == chatProperties?.IMAccount.UserUin;
    }

    private async Task ProcessDeleteMessageAsync(string id)
    {
        // Nothing happens for an empty id, when no account is attached, or when the stored message
        // has no channel.
        if (!string.IsNullOrEmpty(id) && chatProperties?.IMAccount is { } account)
        {
            var message = FindMessage(id);
            if (message?.Channel is { } channel)
            {
                // The confirmation is shown through SafeInvokeLocal, so it runs on the control's
                // thread even from an async continuation.
                if (SafeInvokeLocal(ShowConfirmMessageDeletion) != DialogResult.Yes)
                {
                    return;
                }

                try
                {
                    // The channel's primary IM uin identifies the conversation to the account;
                    // EnsureNotNull requires that entry to be present.
                    await account.DeleteMessage(id, channel.PrimaryIM.EnsureNotNull().Uin);
                }
                catch (Exception ex)
                {
                    // Any exception from the delete call is caught, and its message is placed into
                    // the localized error text.
                    SafeInvokeLocal(() => MessageBox.Show(
                        this,
                        string.Format(RenriVel.Resources.UI.Chat.MessageDeleteError, ex.Message),
                        RenriVel.Resources.UI.Chat.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error));
                }
            }
        }
    }
}
