using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.MailDetail
{
    /// <summary>
    /// What every message view (<see cref="IMailDetailView"/>) shares: the message ids of its
    /// frames (loaded from msg://&lt;messageId&gt;/...), the script calls it runs, and keeping the
    /// shown messages in step with a conversation.
    /// </summary>
    public static class CommonMailDetailUtils
    {
        private const string MsgScheme = "msg://";

        /// <summary>The message id a frame's URL names; null for a URL that is not a message's.</summary>
        public static string? GetMessageIdFromUrl(string? url)
        {
            if (string.IsNullOrEmpty(url) || !url!.StartsWith(MsgScheme, StringComparison.OrdinalIgnoreCase))
                return null;

            string rest = url.Substring(MsgScheme.Length);
            int end = rest.IndexOfAny(new[] { '/', '?', '#' });
            return end < 0 ? rest : rest.Substring(0, end);
        }

        /// <summary>A call of the page's script function with the arguments as JSON values: "f(a,b);".</summary>
        public static string GetJavaScript(string functionName, params object?[] arguments)
        {
            return functionName + "(" + string.Join(",", arguments.Select(a => JsonSerializer.Serialize(a))) + ");";
        }

        /// <summary>
        /// Brings the view's messages in step with the conversation's mails (in their display
        /// order): the messages gone are removed, the new ones inserted where they stand.
        /// </summary>
        public static async Task ConversationItems_RefreshItems(IMailDetailView view, List<MailItem> mails)
        {
            var infos = mails.Select(m => (CommonMessageDisplayInfo)view.CreateDisplayInfo(m)).ToList();
            var shown = view.GetCurrentMessages();

            foreach (var message in shown.Where(m => !infos.Contains(m)).ToList())
            {
                string js = await view.RemoveMessage(message);
                if (!string.IsNullOrEmpty(js))
                    await view.ExecuteJS(js);
            }

            for (int index = 0; index < infos.Count; index++)
            {
                if (shown.Contains(infos[index]))
                    continue;

                string js = await view.InsertMessage(infos[index], index);
                if (!string.IsNullOrEmpty(js))
                    await view.ExecuteJS(js);
            }
        }
    }
}
