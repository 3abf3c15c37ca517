using System;

namespace RenriVel.UI.Schedule
{
	/// <summary>
	/// Keeps the number of pending invitations and tells listeners when it changes.
	/// </summary>
	public class Invitations
	{
		private int invitationCount;

		public event EventHandler<InvitationEventArgs> InvitationCountChanged;

		/// <summary>
		/// The number of pending invitations; setting a different value raises InvitationCountChanged.
		/// </summary>
		public int InvitationCount
		{
			get => invitationCount;
			set
			{
				if (invitationCount == value)
					return;
				invitationCount = value;
				InvitationCountChanged?.Invoke(this, new InvitationEventArgs(value));
			}
		}
	}

	public class InvitationEventArgs : EventArgs
	{
		public InvitationEventArgs(int invitationCount)
		{
			InvitationCount = invitationCount;
		}

		public int InvitationCount { get; }
	}
}
