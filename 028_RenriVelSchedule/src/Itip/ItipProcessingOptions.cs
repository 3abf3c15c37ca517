using System;
namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// iTip processing engine options.
    /// </summary>
    [Flags]
    public enum ItipProcessingOptions
    {
        /// <summary>
        /// Preview instead of suggest update.
        /// </summary>
        TwoStepAttendeeReply = 1,
        /// <summary>
        /// Bit flags; values must stay distinct powers of two so the options can be combined.
        /// </summary>
        ShowReplyUI = 2,
        DoNotSendReply = 4,
        /// <summary>
        /// The iTIP action comes from a change made here (not from a received message).
        /// </summary>
        LocallyProcessedItip = 8
    }
    }
