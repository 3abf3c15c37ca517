using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.Slack.Client;

/// <summary>
/// The user's muted channels changed: the ids of the channels now muted.
/// </summary>
public class MutedChannelsEventArgs : EventArgs
{
    public MutedChannelsEventArgs(IReadOnlyList<string> mutedChannels)
    {
        MutedChannels = mutedChannels;
    }

    public IReadOnlyList<string> MutedChannels { get; }
}
