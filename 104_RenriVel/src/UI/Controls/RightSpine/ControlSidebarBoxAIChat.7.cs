/*
 * Sends AI chat responses, error states and item images into the embedded Chromium page by
 * building JavaScript snippets and running them through webBrowser.ExecuteJavaScript, and handles
 * messages the page sends back. Most Append* methods map one Microsoft.Extensions.AI content type
 * to a page function, passing the message id, the response id and JavaScript-escaped text.
 * OnToolApprovalResult completes the pending toolApprovalTCS on the UI thread. OnItemImageAdded
 * and OnItemMarkerAdded resolve an item id to a mail item, conversation, folder, account or
 * attachment, register any image it needs with ImageProtocol, and then rewrite the matching
 * elements, selected by their item-id attribute. Attachment lookups run on a background task, and
 * icon creation is marshalled back to the UI thread.
 */
using MailFlags = RenriVel.Storage.MailFlags;
using MailAddress = RenriVel.Mail.MailAddress;
namespace RenriVel.UI.Controls.RightSpine
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using AppLinks;

    using Contact;

    using Common.UI.Controls.CefWebBrowserEx;
    using Common.UI.Themes;

    using RenriVel.AI.Chat;

    using ControlSidebar;

    using HtmlOperations;

    using InternetProtocol;

    using Mail;

    using Microsoft.Extensions.AI;
    using Microsoft.Extensions.Logging;

    using Xilium.CefGlue;

    using Storage.Application;
    using Storage.Application.Conversation;
    using Storage.Application.Mail;
    using Storage.Mail;
    using Storage.Mail.Data;

    using Accounts;
    using Accounts.Mail;

    using Common.UI;
    using Common.UI.Controls;


    using Utils;
    using Utils.Threading;

    public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
    {
        /// <summary>
        /// The four custom-AI status helpers differ only in the fixed identifier and English
        /// message they pass to ReportCustomAIErrorStatus.
        /// </summary>
        private void ReportCustomAIEndpointInvalidErrorStatus()
        {
            ReportCustomAIErrorStatus("custom-ai-endpoint-invalid", "custom AI endpoint is invalid URL");
        }

        private void ReportCustomAIApiKeyMissingErrorStatus()
        {
            ReportCustomAIErrorStatus("custom-ai-apikey-missing", "custom AI API key is missing");
        }

        private void ReportCustomAIApiKeyInvalidErrorStatus()
        {
            ReportCustomAIErrorStatus("custom-ai-apikey-invalid", "custom AI API key is not valid");
        }

        private void ReportCustomAIModelsMissingErrorStatus()
        {
            ReportCustomAIErrorStatus("custom-ai-models-missing", "custom AI models are missing");
        }

        private void ReportModelUnavailableError(string messageId, string model)
        {
            // This check skips the script once the control is being or has been disposed; the
            // Append* methods below have no such check.
            if (Disposing || IsDisposed)
                return;

            // Only the model name goes through JavaScriptStringEncode, and the second argument is
            // passed as an empty string.
            webBrowser.ExecuteJavaScript($@"{{ addModelUnavailableErrorResponse(""{messageId}"", """", ""{JsUtils.JavaScriptStringEncode(model)}""); }}");
        }

        private void ReportModelUnsupportedError(string messageId, string model)
        {
            if (Disposing || IsDisposed)
                return;

            webBrowser.ExecuteJavaScript($@"{{ addModelUnsupportedErrorResponse(""{messageId}"", """", ""{JsUtils.JavaScriptStringEncode(model)}""); }}");
        }

        private void ReportCustomAIModelUnavailableError(string messageId, string model)
        {
            if (Disposing || IsDisposed)
                return;

            webBrowser.ExecuteJavaScript($@"{{ addCustomAIModelUnavailableErrorResponse(""{messageId}"", """", ""{JsUtils.JavaScriptStringEncode(model)}""); }}");
        }

        private void ReportCustomAIModelUnsupportedError(string messageId, string model)
        {
            if (Disposing || IsDisposed)
                return;

            webBrowser.ExecuteJavaScript($@"{{ addCustomAIModelUnsupportedErrorResponse(""{messageId}"", """", ""{JsUtils.JavaScriptStringEncode(model)}""); }}");
        }

        private void AppendResponseTextContent(string messageId, string responseId, TextContent content)
        {
            // Each script is wrapped in a bare block so any const declared inside stays local to
            // that run and does not collide with later runs.
            webBrowser.ExecuteJavaScript($@"{{
	addTextResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", ""{JsUtils.JavaScriptStringEncode(content.Text)}"");
}}");
        }

        private void AppendResponseUsageContent(string messageId, string responseId, UsageContent content)
        {
            var details = content.Details;

            // Cache-write tokens come from the AdditionalCounts entry "CacheCreationInputTokens"
            // and fall back to 0 when the dictionary is null or lacks the key; for example,
            // {"CacheCreationInputTokens": 1200} yields cacheWrites: 1200.
            long cachedWrites =
                (details.AdditionalCounts is null || !details.AdditionalCounts.TryGetValue("CacheCreationInputTokens", out var value))
                    ? 0
                    : value;

            // Every unset count is sent as 0 through GetValueOrDefault, and the usageBreakdown
            // field is written as a JavaScript true or false literal.
            webBrowser.ExecuteJavaScript($@"{{
	addUsageResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", {{
		breakdown: {(usageBreakdown ? "true" : "false")},
		total: {details.TotalTokenCount.GetValueOrDefault()},
		input: {details.InputTokenCount.GetValueOrDefault()},
		cached: {details.CachedInputTokenCount.GetValueOrDefault()},
		cacheWrites: {cachedWrites},
		output: {details.OutputTokenCount.GetValueOrDefault()},
		reasoning: {(details.ReasoningTokenCount.GetValueOrDefault())},
	}});
}}");

        }

        private void AppendResponseFunctionCallContent(string messageId, string responseId, FunctionCallContent content)
        {
            // The label shown is "Name(key: value, ...)". For example, Name "search" with
            // arguments {query: "x", limit: 5} becomes "search(query: x, limit: 5)". Null
            // Arguments gives "search()".
            webBrowser.ExecuteJavaScript($@"{{
	addToolCallResponse(
		""{messageId}"",
		""{JsUtils.JavaScriptStringEncode(responseId)}"",
		""{JsUtils.JavaScriptStringEncode(content.CallId)}"",
		""{JsUtils.JavaScriptStringEncode($"{content.Name}({string.Join(", ", content.Arguments?.Select(kvp => $"{kvp.Key}: {kvp.Value}") ?? [])})")}"");
}}");
        }

        private void AppendResponseFunctionResultContent(string messageId, string responseId, FunctionResultContent content)
        {
            // Interpolating Result turns null into an empty string and any other object into its
            // ToString text.
            webBrowser.ExecuteJavaScript($@"{{
	addToolResultResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", ""{JsUtils.JavaScriptStringEncode(content.CallId)}"", ""{JsUtils.JavaScriptStringEncode($"{content.Result}")}"");
}}");
        }

        private void AppendResponseWebSearchToolCallContent(string messageId, string responseId, WebSearchToolCallContent content)
        {
            // Queries are spread as separate quoted arguments after the call id, so ["a", "b"]
            // becomes ..., "a", "b"). A null Queries list adds no arguments.
            webBrowser.ExecuteJavaScript($@"{{
	addWebSearchResponse(
		""{messageId}"",
		""{JsUtils.JavaScriptStringEncode(responseId)}"",
		""{JsUtils.JavaScriptStringEncode(content.CallId)}"",
		{string.Join(", ", (content.Queries ?? []).Select(q => "\"" + JsUtils.JavaScriptStringEncode(q) + "\""))});
}}");
        }

        private void AppendResponseReasoningContent(string messageId, string responseId, TextReasoningContent content)
        {
            webBrowser.ExecuteJavaScript($@"{{
	addReasoningResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", ""{JsUtils.JavaScriptStringEncode(content.Text)}"");
}}");
        }

        private void AppendResponseErrorContent(string messageId, string responseId, ErrorContent content)
        {
            webBrowser.ExecuteJavaScript($@"{{
	addErrorResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", ""{JsUtils.JavaScriptStringEncode(content.Message)}"");
}}");
        }

        private void AppendResponseCodeInterpreterToolCallContent(string messageId, string responseId, CodeInterpreterToolCallContent content)
        {
            // The call content and the result content are both reduced to text by ExtractCode
            // before they are escaped.
            webBrowser.ExecuteJavaScript($@"{{
	addAddInterpreterCodeResponse(
	""{messageId}"",
	""{JsUtils.JavaScriptStringEncode(responseId)}"",
	""{JsUtils.JavaScriptStringEncode(content.CallId)}"",
	""{JsUtils.JavaScriptStringEncode(ExtractCode(content))}"");
}}");
        }

        private void AppendResponseCodeInterpreterToolResultContent(string messageId, string responseId, CodeInterpreterToolResultContent content)
        {
            webBrowser.ExecuteJavaScript($@"{{
	addInterpreterResultResponse(
	""{messageId}"",
	""{JsUtils.JavaScriptStringEncode(responseId)}"",
	""{JsUtils.JavaScriptStringEncode(content.CallId)}"",
	""{JsUtils.JavaScriptStringEncode(ExtractCode(content))}"");
}}");
        }

        private void AppendResponseToolApprovalRequestContent(string messageId, string responseId, ToolApprovalRequestContent content, string description)
        {
            // ToolCall is cast to FunctionCallContent to read its Name, which throws
            // InvalidCastException for any other tool call type. The approval strings script is
            // appended after the block, so it runs in the same execution once the approval entry
            // has been added.
            webBrowser.ExecuteJavaScript($@"{{
	addToolApprovalResponse(
	""{messageId}"",
	""{JsUtils.JavaScriptStringEncode(responseId)}"",
	""{JsUtils.JavaScriptStringEncode(content.RequestId)}"",
	""{JsUtils.JavaScriptStringEncode(content.ToolCall.CallId)}"",
	""{JsUtils.JavaScriptStringEncode(((FunctionCallContent)content.ToolCall).Name)}"",
	""{JsUtils.JavaScriptStringEncode(description)}"");
}}" + BuildToolApprovalStringsJS());
        }

        private void RemoveResponseToolApprovalRequestContent(string messageId, string responseId, ToolApprovalRequestContent content)
        {
            // The entry to remove is identified by the request id together with the tool call id,
            // the same pair passed to addToolApprovalResponse.
            webBrowser.ExecuteJavaScript($@"{{
	removeToolApprovalResponse(
	""{messageId}"",
	""{JsUtils.JavaScriptStringEncode(responseId)}"",
	""{JsUtils.JavaScriptStringEncode(content.RequestId)}"",
	""{JsUtils.JavaScriptStringEncode(content.ToolCall.CallId)}"");
}}");
        }

        private void AppendResponseUnknownContent(string messageId, string responseId, string content)
        {
            webBrowser.ExecuteJavaScript($@"{{
	addUnknownResponse(""{messageId}"", ""{JsUtils.JavaScriptStringEncode(responseId)}"", ""{JsUtils.JavaScriptStringEncode(content)}"");
}}");
        }

        private void OnToolApprovalResult(CefProcessMessage message, CefListValue messageArguments)
        {
            // Only the argument count is logged at this point, before any argument is read.
            AIChatLog.ToolApprovalMessageReceived(logger, messageArguments.Count);

            // Arguments are read by position, and a missing approval or steer text becomes null. A
            // null approval later falls to Rejected.
            string approval = messageArguments.Count > 1 ? messageArguments.GetString(1) : null;
            string steer = messageArguments.Count > 2 ? messageArguments.GetString(2) : null;

            // The result is handled on the UI thread, where toolApprovalTCS is checked and
            // completed. A null toolApprovalTCS means no approval request is pending.
            this.SafeBeginInvoke(() =>
            {
                if (toolApprovalTCS is null)
                {
                    // ignore this one (the response came too late, user already typed a new request)
                    AIChatLog.ToolApprovalResponseWithoutRequest(logger, approval);
                    return;
                }

                if (logger.IsEnabled(LogLevel.Information))
                {
                    // The steer text is only tested for content when Information logging is
                    // enabled, and only that yes/no flag is logged.
                    bool userSteer = !string.IsNullOrWhiteSpace(steer);
                    AIChatLog.ToolApprovalResponseReceived(logger, approval, userSteer);
                }

                // "approve" maps to Approved and "approve-session" to ApprovedForSession; any
                // other value, including null, is treated as Rejected. TrySetResult ignores a
                // second answer for an already completed task instead of throwing.
                toolApprovalTCS.TrySetResult(
                    new AIChatToolApprovalResult(
                        approval switch
                        {
                            "approve" => AIChatToolApproval.Approved,
                            "approve-session" => AIChatToolApproval.ApprovedForSession,
                            _ => AIChatToolApproval.Rejected,
                        },
                        steer));
            });
        }


        private void OnItemImageAdded(CefProcessMessage message, CefListValue messageArguments)
        {
            // Argument 1 carries the item id and argument 2 the outgoing flag.
            string itemId = messageArguments.GetString(1);

            if (string.IsNullOrWhiteSpace(itemId))
                return; // invalid; do nothing

            bool outgoing = messageArguments.GetBool(2);
            // The outgoing selector is used only for avatars, so the same item id can show one
            // avatar on outgoing elements and another on incoming ones. Folder, account and
            // attachment updates touch every matching img.
            string outgoingSelector = outgoing ? "[outgoing]" : ":not([outgoing])";

            UIAvatar avatar = null;
            MailAddress email = null;

            object item = ItemIdUtils.GetItemFromId(itemId);
            if (item is MailItem mailItem)
            {
                email = mailItem.Envelope.From;
                if (mailItem.Flags.HasFlag(MailFlags.Draft) || mailItem.Flags.HasFlag(MailFlags.Sent))
                {
                    // draft, sent: replace from by first to
                    email = mailItem.Envelope.To.FirstOrDefault() ?? mailItem.Envelope.From;
                }
            }
            else if (item is ConversationItem conversationItem)
            {
                // The conversation shows its most recent sender other than the account's first own
                // address. For example, senders [me, alice, bob, me] give bob. With no other
                // sender it falls back to the own address, then to MailAddress.Invalid.
                var myAddress = conversationItem.GetMailAccount()?.MailAddresses.FirstOrDefault();
                email = conversationItem.Senders
                    .Where(s => !s.Address.EqualAddress(myAddress))
                    .LastOrDefault()
                        ?.Address ?? myAddress ?? MailAddress.Invalid;
            }
            else if (item is Folder folder)
            {
                // Special folders get their own icon name, and every other folder type uses
                // "aichat_folder".
                string iconName = folder.SpecialType switch
                {
                    SpecialFolderType.Inbox => "aichat_inbox",
                    SpecialFolderType.Draft => "aichat_drafts",
                    SpecialFolderType.Sent => "aichat_sent",
                    SpecialFolderType.Trash => "aichat_trash",
                    SpecialFolderType.Spam => "aichat_spam",
                    SpecialFolderType.Archive => "aichat_archive",
                    _ => "aichat_folder"
                };

                // A folder with its own color is tinted with it; otherwise the active theme's tree
                // item image color is used.
                var color = folder.Color.HasValue ? UIUtils.GetFolderColor(folder) : ThemeManager.Instance.GetActiveTheme(this).TreeViewColors.ItemImageColor;
                string imageUrl = GetIconUrl(iconName, color);
                // The item id is placed inside a CSS attribute selector, and all img elements
                // carrying it are marked as folder icons.
                webBrowser.ExecuteJavaScript($@"{{
	for (const img of document.querySelectorAll(""img[item-id='{itemId}']"")) {{
		img.classList.add(""folder"");
		img.src = ""{JsUtils.JavaScriptStringEncode(imageUrl)}"";
	}}
}}");
            }
            else if (item is IAccount account)
            {
                // Avatars are only shown for accounts whose root account is a MailAccount;
                // anything else leaves the image unchanged.
                var mailAccount = AccountUtils.GetRootAccount(account) as MailAccount;
                if (mailAccount is null)
                    return; // do nothing

                // The 16x16 display size is scaled for this control's DPI.
                var dimensions = RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16));
                // Each account configuration gets one cached 128x128 image under its own key.
                // Later requests reuse it and only ask for the scaled size in the URL.
                var key = "ai_chat_account_avatar_" + account.Configuration.ConfigurationUID;
                if (!ImageProtocol.ContainsKey(key, false))
                {
                    var image = AccountAvatarCache.GetAccountImage(mailAccount, new Size(128, 128));
                    ImageProtocol.AddOrReplaceImage(key, image);
                }

                // A null URL becomes an empty src instead of the text "null".
                var url = ImageProtocol.GetImageUrl(key, dimensions) ?? "";
                webBrowser.ExecuteJavaScript($@"{{
	for (const img of document.querySelectorAll(""img[item-id='{itemId}']"")) {{
		img.classList.add(""account-avatar"");
		img.src = ""{JsUtils.JavaScriptStringEncode(url)}"";
		img.setAttribute(""account-uid"", ""{JsUtils.JavaScriptStringEncode(account.Configuration.ConfigurationUID)}"");
	}}
}}");
            }
            else if (item is MailAttachmentId attachmentId)
            {
                // The attachment icon script is only built and run after the attachment has been
                // loaded asynchronously.
                HandleMailAttachmentIdHtmlAdded(attachmentId, itemId, (attachment, iconUrl, sizeStr) =>
                {
                    // add attachment icon
                    return $@"{{
	for (const img of document.querySelectorAll(""img[item-id='{itemId}']"")) {{
		img.classList.add(""attachment-icon"");
		img.src = ""{JsUtils.JavaScriptStringEncode(iconUrl)}"";
	}}
}}";
                });
            }

            // Only the mail item and conversation branches set email. Folders, accounts and
            // attachments therefore get no contact avatar.
            if (email != null)
            {
                var contact = contactsCache.FindContactByEmailAndDisplayName(email.Address, email.Name);
                // The contact is looked up by address and display name, and the avatar falls back
                // to one built from the address and name when no contact matches.
                avatar = AvatarHelper.GetAvatarWithFallback(contact, email.Address, Program.AvatarManager, email.Name);

                if (avatar.Key != null)
                {
                    // magic happens here: because bitmaps can be requested from CefRenderProcessHandler thread by HTML, we need to
                    // add them asynchronously requested on GUI thread will be blocked by Invoke
                    this.SafeBeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // The avatar bitmap is rendered at the standard avatar size only when
                            // its key is not yet registered, so repeated items share one image.
                            if (!ImageProtocol.ContainsKey(avatar.Key, false))
                            {
                                var image = avatar.GetImage(AvatarHelper.StandardAvatarSize);
                                ImageProtocol.AddImage(avatar.Key, image);
                            }

                            var dimensions = RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16));
                            var url = ImageProtocol.GetImageUrl(avatar.Key, dimensions) ?? "";

                            webBrowser.ExecuteJavaScript($@"{{
	for (const img of document.querySelectorAll(""img[item-id='{itemId}']{outgoingSelector}"")) {{
		img.classList.add(""avatar"");
		img.src = ""{JsUtils.JavaScriptStringEncode(url)}"";
		img.setAttribute(""avatar-email"", ""{JsUtils.JavaScriptStringEncode(email.Address)}"");
		img.setAttribute(""avatar-name"", ""{JsUtils.JavaScriptStringEncode(email.Name)}"");
	}}
}}");

                            // The address is recorded in avatarsTracker after the page has been
                            // updated.
                            avatarsTracker.Add(email.Address);
                        }
                        finally
                        {
                            // The avatar is disposed after its image has been registered, even if
                            // registration or the script throws.
                            avatar.Dispose();
                        }
                    }));
                }
            }
        }

        private void OnItemMarkerAdded(CefProcessMessage message, CefListValue messageArguments)
        {
            // Only attachment ids are handled here; markers for other item types are ignored.
            string itemId = messageArguments.GetString(1);

            if (string.IsNullOrWhiteSpace(itemId))
                return; // invalid; do nothing

            if (ItemIdUtils.GetItemFromId(itemId) is MailAttachmentId attachmentId)
            {
                HandleMailAttachmentIdHtmlAdded(attachmentId, itemId, (attachment, iconUrl, sizeStr) =>
                {
                    // The attachment link's icon, name and size are filled in, and a missing file
                    // name is shown as "attachment.bin".
                    return $@"{{
	for (const a of document.querySelectorAll(""a.attachment[item-id='{itemId}']"")) {{
		a.querySelector(""img"").src = ""{JsUtils.JavaScriptStringEncode(iconUrl)}"";
		a.querySelector("".name"").innerText = ""{JsUtils.JavaScriptStringEncode(attachment.FileName ?? "attachment.bin")}"";
		a.querySelector("".size"").innerText = ""{JsUtils.JavaScriptStringEncode(sizeStr)}"";
	}}
}}";
                });
            }
        }

        private void HandleMailAttachmentIdHtmlAdded(MailAttachmentId mailAttachmentId, string itemId, MailAttachmentIdHtmlAddedScriptGenerator scriptGenerator)
        {
            // The icon size is scaled here, before the background task starts, because the scaling
            // reads this control.
            var size = RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(16, 16));

            // The lookup runs as a fire-and-forget task, so nothing waits for it or observes its
            // exceptions.
            _ = Task.Run(async () =>
            {
                var attachment = await mailAttachmentId.GetAttachmentAsync().ConfigureAwait(false);
                if (attachment is not null)
                {
                    // The icon key is built from the lower-cased extension of the file name after
                    // invalid path characters are replaced. For example, "Report.PDF" gives
                    // "attachment_pdf". A null name becomes "bin", which has no extension, so the
                    // key is "attachment_".
                    var filename = attachment.FileName ?? "bin";
                    var key = "attachment_" + Path.GetExtension(filename.ReplaceInvalidPathCharsWithUnderscore()).ToLowerInvariant().TrimStart('.');
                    // The URL depends only on the key and size, so it can be built before the
                    // image itself is registered.
                    var iconUrl = ImageProtocol.GetImageUrl(key, size);
                    string sizeStr = RenriVel.Utils.BaseTextHelpers.SizeToString(attachment.Size);

                    if (!ImageProtocol.ContainsKey(key, false))
                    {
                        // SafeInvoke is used so the icon is created and registered on the UI
                        // thread before the script that references its URL runs.
                        this.SafeInvoke((Action)(() =>
                        {
                            var icon = UIUtils.GetItemIcon(UIUtils.GetItemType(filename), filename, IconReader.IconSize.Small);
                            ImageProtocol.AddImage(key, icon);
                        }));
                    }

                    // The caller's generator supplies the script, so the same lookup serves both
                    // the avatar image and the attachment marker.
                    webBrowser.ExecuteJavaScript(scriptGenerator(attachment, iconUrl, sizeStr));
                }
            });
        }
    }
}
