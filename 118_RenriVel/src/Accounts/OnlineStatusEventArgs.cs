/*
 * Event data for connectivity changes: the parameterless constructor means online, the other means
 * offline with a reason.
 */
using System;

namespace RenriVel.Accounts;

public class OnlineStatusEventArgs : EventArgs
{
    public OnlineStatusEventArgs()
    {
        Online = true;
    }

    public OnlineStatusEventArgs(OfflineReason offlineReason)
    {
        Online = false;
        OfflineReason = offlineReason;
    }

    public bool Online { get; private set; }

    public OfflineReason OfflineReason { get; private set; }
}
