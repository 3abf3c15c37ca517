using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Sends the mail of an Exchange account through EWS: each message goes up as its MIME content and
	/// the server keeps a copy in its Sent Items.
	/// </summary>
	internal class ExchangeMailSynchronizer : RequestIssuer
	{
		private readonly ExchangeAccount account;
		private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

		public ExchangeMailSynchronizer(ExchangeAccount account) : base(account)
		{
			this.account = account;
		}

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new ExchangeGenericCommand(account, action, cancellationToken, errorFormat, errorParams);
		}

		public void GoOnline()
		{
			cancellationTokenSource = new CancellationTokenSource();
		}

		public void GoOffline()
		{
			// Sends still queued when the account goes offline are cancelled.
			cancellationTokenSource.Cancel();
		}

		public void SendAsync(IEnumerable<MailItem> items, Action<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
		{
			CancellationToken token = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cancellationTokenSource.Token).Token;
			List<MailItem> mails = new List<MailItem>(items);
			RunRequest((status, ct) =>
			{
				foreach (MailItem item in mails)
				{
					EmailMessage message = new EmailMessage(account.ExchangeService);
					MimeToExchangeConverter.AddContentToMessage(item, message);
					message.SendAndSaveCopy();
					sentItem?.Invoke(new ItemEventArgs<MailItem>(new[] { item }));
				}
			}, token, completed, Resources.Exchange_base.MessageFailedToSend, string.Join(", ", mails.ConvertAll(m => m.Subject)));
		}
	}
}
