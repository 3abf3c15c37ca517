/*
 * Event data for an account going online or offline. AllowChange starts true and is the one
 * property handlers can write.
 */
using System;

namespace RenriVel.Accounts;

public class StateChangeEventArgs : EventArgs
{
    public StateChangeEventArgs(IAccount account, bool toOnline)
    {
        Account = account;
        ToOnline = toOnline;
        AllowChange = true;
    }

    public IAccount Account { get; private set; }

    public bool ToOnline { get; private set; }

    public bool AllowChange { get; set; }
}
