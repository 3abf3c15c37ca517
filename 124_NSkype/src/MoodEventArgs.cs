/*
 * Defines two event-argument types, one carrying a connection status and one pairing a user with a
 * mood string; each holds the values given to its constructor, read-only afterwards.
 */
using System;

namespace NSkype
{
    public class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionStatusEventArgs(ConnectionStatus status)
        {
            Status = status;
        }

        public ConnectionStatus Status { get; private set; }
    }
    public class UserMoodEventArgs : EventArgs
    {
        public UserMoodEventArgs(User user, string mood)
        {
            User = user;
            Mood = mood;
        }

        public User User { get; private set; }
        public string Mood { get; private set; }
    }
}
