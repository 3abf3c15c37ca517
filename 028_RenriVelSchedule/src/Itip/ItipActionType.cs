namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// ITIP action type. Specifies the ITIP action for <see cref="ItipMessageObject"/>
    /// </summary>
    public enum ItipActionType
    {
        /// <summary>
        /// REQUEST.
        /// </summary>
        Request,
        /// <summary>
        /// REQUEST - Schedule Agent == Client - refer to the iCalendar organizer for scheduling.
        /// </summary>
        RequestAttendee,
        /// <summary>
        /// REQUEST - Import into a store.
        /// </summary>
        ImportRequest,
        /// <summary>
        /// REPLY ACCEPT.
        /// </summary>
        ReplyAccept,
        /// <summary>
        /// REPLY DECLINE.
        /// </summary>
        ReplyDecline,
        /// <summary>
        /// REPLY TENTATIVE.
        /// </summary>
        ReplyTentative,
        /// <summary>
        /// REPLY DELEGATE.
        /// </summary>
        ReplyDelegate,
        /// <summary>
        /// REPLY COMPLETED.
        /// </summary>
        ReplyCompleted,
        /// <summary>
        /// REPLY IN-PROCESS.
        /// </summary>
        ReplyInProcess,
        /// <summary>
        /// COUNTER.
        /// </summary>
        Counter,
        /// <summary>
        /// DECLINECOUNTER.
        /// </summary>
        DeclineCounter,
        /// <summary>
        /// DECLINECOUNTER - Organizer processing.
        /// </summary>
        DeclineCounterProcess,
        /// <summary>
        /// CANCEL.
        /// </summary>
        Cancel,
        /// <summary>
        /// CANCEL - Schedule Agent == Client - refer to the iCalendar organizer for scheduling.
        /// </summary>
        CancelAttendee,
        /// <summary>
        /// REFRESH.
        /// </summary>
        Refresh,
        /// <summary>
        /// REMOVE.
        /// </summary>
        Remove,
        /// <summary>
        /// ACCEPT-COUNTER - Organizer processing. 
        /// </summary>
        AcceptCounter,

        // The actions only the schedule item and the iMIP processor take.
        Add,
        PollStatus,
        CreateItem,
        Drop,
        None,
        ReplyDelegating,
        Update,
        /// <summary>
        /// The organizer's request that is only read (no scheduling message goes out for it).
        /// </summary>
        RequestRead,
        /// <summary>
        /// The organizer publishes the item (METHOD:PUBLISH) without asking for replies.
        /// </summary>
        RequestPublish,
    }
}
