/*
 * Carries a user and that user's newly reported online status to handlers of the
 * online-status-changed event; both values are fixed at construction.
 */
using System;

namespace NSkype
{
    public class OnlineStatusEventArgs : EventArgs
    {
        public OnlineStatusEventArgs(User user, OnlineStatus status)
        {
            User = user;
            Status = status;
        }
        public User User {get;private set;}
        public OnlineStatus Status {get;private set;}
    }
}
