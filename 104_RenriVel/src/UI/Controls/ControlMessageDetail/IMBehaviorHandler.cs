/*
 * Supplies the chat-specific behaviour for the message detail view: it renders an HTML header for
 * a conversation and reacts to clicks on its participant links. ComposeHeaderContent builds links
 * that carry the chat action and the message id, and HandleAction answers that action by opening a
 * chat on the first message's account. Contact links are resolved from the envelope's sender
 * address.
 */
using System.Linq;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
	class IMBehaviorHandler : MessageBehaviorHandler<IMMessageDisplayInfo>
	{
		private ControlMessageDetail parentControl;
		public IMBehaviorHandler(ControlMessageDetail parentControl)
		{
			this.parentControl = parentControl;
		}


		protected override string ComposeHeaderContent(IMMessageDisplayInfo info, string messageId)
		{
			var firstMessage = info.Messages.First();
			var lastMessage = info.Messages.Last();
			var firstDate = firstMessage.Date.ToLocalTime();
			var lastDate = lastMessage.Date.ToLocalTime();

			string dates;
			// Only the short time strings are compared, using the first message's date: 10:05 to
			// 10:05 shows one time, while 10:05 to 10:42 gives "date 10:05 - 10:42".
			if (firstDate.ToShortTimeString() == lastDate.ToShortTimeString())
				dates = string.Format("{0} {1}", firstDate.ToShortDateString(), firstDate.ToShortTimeString());
			else
				dates = string.Format("{0} {1} - {2}", firstDate.ToShortDateString(), firstDate.ToShortTimeString(), lastDate.ToShortTimeString());

			string subject = Text.HtmlEscape(string.Format(Resources.UI.Controls_base.ChatConversation, dates));

			string from = firstMessage is IMMessage
				? string.Format("<a href='action:chat/{0}'>{1}</a>", messageId, Text.HtmlEscape(((IMMessage)firstMessage).UserUIN))
				: "";

			string to = firstMessage is IMMessage
				? string.Format("<a href='action:chat/{0}'>{1}</a>", messageId, Text.HtmlEscape(((IMMessage)firstMessage).Account.Configuration.AccountName))
				: "";

			// The links are built as for an incoming chat, with the remote UIN as sender and the
			// own account as recipient, so an outgoing first message swaps them.
			if (!firstMessage.IsIncoming)
			{
				var tmp = to;
				to = from;
				from = tmp;
			}

			string date = UI.UIUtils.DateTimeToString(info.Mail.Envelope.OriginationDate.ToLocalTime());

			return string.Format(@"
						<div class='communication_subject'>{0}</div>
						<span class='date_text'>{1}</span>
						{2} {3}<br/>
						{4} {5}
					", subject, date, Resources.UI.Controls_base.From2, from, Resources.UI.Controls_base.To3, to);
		}

		protected override string GetContactUrl(ContactItem contact, MessageDisplayInfo info)
		{
			return GetContactUrl(contact, info.Mail.Envelope.From.Address);
		}

		protected override void HandleAction(IMMessageDisplayInfo displayInfo, string action, string messageId)
		{
			if (action == "chat")
			{
				var item = displayInfo.Messages.First();
				if (item != null && item is IMMessage)
				{
					IMManager.Instance.StartChat(((IMMessage)item).Account, (IIMMessage)item);
				}
			}
		}
	}
}
