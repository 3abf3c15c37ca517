namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// <see cref="ItipMessageItem"/> type.
    /// </summary>
    public enum ItipMessageItemType
    {
        /// <summary>
        /// PUBLISH - Add or Update.
        /// </summary>
        PublishAdd,
        /// <summary>
        /// PUBLISH - Update.
        /// </summary>
        PublishUpdate,
        /// <summary>
        /// REQUEST - Invite.
        /// </summary>
        RequestInvite,
        /// <summary>
        /// REQUEST - Reschedule.
        /// </summary>
        RequestReschedule,
        /// <summary>
        /// REQUEST - Update.
        /// </summary>
        RequestUpdate,
        /// <summary>
        /// CANCEL.
        /// </summary>
        Cancel,
        /// <summary>
        /// Incoming unhandled ITIP type. <see cref="ItipActionType"/> will specify as client REQUEST/CANCEL.
        /// </summary>
        Add,
        /// <summary>
        /// REPLY.
        /// </summary>
        Reply,
        /// <summary>
        /// REPLY - Delegated.
        /// </summary>
        ReplyDelegated,
        /// <summary>
        /// REFRESH.
        /// </summary>
        Refresh,
        /// <summary>
        /// COUNTER.
        /// </summary>
        Counter,
        /// <summary>
        /// DECLINECOUNTER.
        /// </summary>
        DeclineCounter,
        /// <summary>
        /// Outdated sequence number.
        /// </summary>
        Outdated,
        /// <summary>
        /// Identical sequence.
        /// </summary>
        Identical,
        /// <summary>
        /// Invalid message.
        /// </summary>
        Invalid
    }
    }
