/*
 * Event data carrying a new extended online status, fixed when the event is raised.
 */
using System;
using RenriVel.IM;

namespace RenriVel.Accounts;

public class PresenceStatusEventArgs : EventArgs
{
    public PresenceStatusEventArgs(ExtendedOnlineStatus status)
    {
        Status = status;
    }

    public ExtendedOnlineStatus Status { get; private set; }
}
