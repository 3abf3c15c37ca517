namespace NSkype
{
	/// <summary>Defines the statuses of a call.</summary>
	public enum CallStatus
	{
		/// <summary>Unknown call status.</summary>
		Unknown = -1,

		/// <summary>The call has not been transferred as yet.</summary>
		Unplaced = 0,

		/// <summary>The call manager of the local Skype client is in the process of locating the remote call end.</summary>
		Routing = 1,

		/// <summary>The 'pre-connect' state where one party can hear the other party ring while they wait for an answer.</summary>
		EarlyMedia = 2,

		/// <summary>The call was not established.</summary>
		Failed = 3,

		/// <summary>The call is incoming.</summary>
		Ringing = 4,

		/// <summary>The call is in progress.</summary>
		InProgress = 5,

		/// <summary>The call is holding. The call can be put on hold by the remote end as well.</summary>
		OnHold = 6,

		/// <summary>The call has finished.</summary>
		Finished = 7,

		/// <summary>The call was missed.</summary>
		Missed = 8,

		/// <summary>The call was refused.</summary>
		Refused = 9,

		/// <summary>The call is waiting while the remote party is on another call.</summary>
		Busy = 10,

		/// <summary>This status applies to outgoing calls and means that the call was cancelled by the caller before it was answered.</summary>
		Cancelled = 11,

		/// <summary>The call is performing an attended transfer process.</summary>
		Transferring = 12,

		/// <summary>The call has been successfully transferred.</summary>
		Transferred = 13,

		/// <summary>Getting voice message.</summary>
		VmBufferingGreeting = 14,

		/// <summary>Playing voice message.</summary>
		VmPlayingGreeting = 15,

		/// <summary>Recording voice message.</summary>
		VmRecording = 16,

		/// <summary>Uploading voice message.</summary>
		VmUploading = 17,

		/// <summary>Voice message was sent successfully.</summary>
		VmSent = 18,

		/// <summary>Voice message was cancelled.</summary>
		VmCancelled = 19,

		/// <summary>Voice message failed to be sent.</summary>
		VmFailed = 20,

		/// <summary>Waiting on the next redial attempt command.</summary>
		WaitingRedialCommad = 21,

		/// <summary>Waiting for the next redial attempt, failed to make a call.</summary>
		RedialPending = 22,
	}
}
