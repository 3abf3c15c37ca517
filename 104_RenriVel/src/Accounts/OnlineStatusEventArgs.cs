using System;

namespace RenriVel.Accounts
{
    /// <summary>Defines online status event arguments.</summary>
    public class OnlineStatusEventArgs: EventArgs
	{
		/// <summary>Initializes new instance of <see cref="OnlineStatusEventArgs"/> class (Online == true)</summary>
		public OnlineStatusEventArgs()
		{
			// The parameterless constructor is the only way to report online; OfflineReason keeps
			// its default value here.
			this.Online = true;
		}
		
		/// <summary>Initializes new instance of <see cref="OnlineStatusEventArgs"/> class.</summary>
		/// <param name="offlineReason">Gets or sets OfflineReason.</param>
		public OnlineStatusEventArgs(OfflineReason offlineReason)
		{
			// Any supplied reason implies offline, so callers cannot build an offline event
			// without a reason.
			this.Online = false;
			this.OfflineReason = offlineReason;
		}
		
		/// <summary>Gets if account is online.</summary>
		public bool Online { get; private set; }

		/// <summary>Gets account OfflineReason (if Online == false).</summary>
		public OfflineReason OfflineReason { get; private set; }
	}
}
