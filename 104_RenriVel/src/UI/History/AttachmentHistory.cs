using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.UI.Security;

namespace RenriVel.UI.History
{
	/// <summary>
	/// The attachment history of the desktop sidebar: the shared history list, run on the UI thread
	/// of the program, as a component of the form that shows it.
	/// </summary>
	public class AttachmentHistory : AttachmentHistoryBase, IComponent
	{
		public AttachmentHistory()
			: base(Program.AccountManager, mail => RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(mail, Program.SecurityManager, Program.PassphraseSource, new PassphraseSourceUIInteraction(null, false), false))
		{
		}

		public AttachmentHistory(IContainer container) : this()
		{
			container?.Add(this);
		}

		public event EventHandler Disposed;

		[Browsable(false)]
		public ISite Site { get; set; }

		/// <summary>
		/// The sort order in the terms of the grid that shows the list.
		/// </summary>
		public new SortOrder SortOrder
		{
			get => base.SortOrder == HistorySortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
			set => base.SortOrder = value == SortOrder.Ascending ? HistorySortOrder.Ascending : HistorySortOrder.Descending;
		}

		/// <summary>
		/// Lists the attachments exchanged with the contact (none without a contact).
		/// </summary>
		public void GetHistoryFor(IContact contact)
		{
			Owner = HistoryOwnerFactory.NewByContact(contact);
		}

		/// <summary>
		/// Lists the attachments exchanged with the address (none without an address).
		/// </summary>
		public void GetHistoryFor(MailAddress mailAddress)
		{
			Owner = HistoryOwnerFactory.NewByEmail(mailAddress);
		}

		/// <summary>
		/// Loads the history of the current owner again.
		/// </summary>
		public void Refresh()
		{
			var owner = Owner;
			Owner = null;
			Owner = owner;
		}

		protected override void InvokeOnUIThread(Action action)
		{
			if (IsOnUIThread())
				action();
			else
				Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, action);
		}

		protected override bool IsOnUIThread()
		{
			return Marshalling.InvokeForm == null || !Marshalling.InvokeForm.InvokeRequired;
		}

		public override void Dispose()
		{
			base.Dispose();
			Site?.Container?.Remove(this);
			Disposed?.Invoke(this, EventArgs.Empty);
		}
	}
}
