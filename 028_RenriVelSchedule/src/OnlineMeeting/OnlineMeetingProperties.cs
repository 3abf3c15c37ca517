/*
 * Bit flags, each a distinct power of two, so several online-meeting options combine in one value;
 * None is 0.
 */
using System;
namespace RenriVel.Schedule.OnlineMeeting
{
    /// <summary>
    /// Online meeting X-properties.
    /// </summary>
    [Flags]
    public enum OnlineMeetingProperties
    {
        None = 0,
        InstantMeeting = 1,
        Recording = 2,
        Lobby = 4,
        SetPassword = 8,
        ServerGeneratedPassword = 16,
        InviteOnlineMeetingAccount = 32
    }
    }
