namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// Defines the ITIP method type supported: PUBLISH, REQUEST, REFRESH, COUNTER, DECLINECOUNTER,
    /// ADD, CANCEL, REPLY and Invalid (this application has no specific use for this).
    /// The all/instance designate whether the method is to be applied to an entire
    /// recurring series of scheduing objects or a single instance of the scheduling object.
    /// </summary>
    public enum ItipType
    {
        /// <summary>
        /// PUBLISH - all.
        /// </summary>
        PublishAll,
        /// <summary>
        /// PUBLISH - instance.
        /// </summary>
        PublishInstance,
        /// <summary>
        /// REQUEST - all.
        /// </summary>
        RequestAll,
        /// <summary>
        /// REQUEST - instance.
        /// </summary>
        RequestInstance,
        /// <summary>
        /// REFRESH - all.
        /// </summary>
        RefreshAll,
        /// <summary>
        /// REFRESH - instance.
        /// </summary>
        RefreshInstance,
        /// <summary>
        /// CANCEL - all.
        /// </summary>
        CancelAll,
        /// <summary>
        /// CANCEL - instance.
        /// </summary>
        CancelInstance,
        /// <summary>
        /// ADD.
        /// </summary>
        Add,
        /// <summary>
        /// REPLY.
        /// </summary>
        Reply,
        /// <summary>
        /// COUNTER - all.
        /// </summary>
        CounterAll,
        /// <summary>
        /// COUNTER - instance.
        /// </summary>
        CounterInstance,
        /// <summary>
        /// DECLINECOUNTER - all.
        /// </summary>
        DeclineCounterAll,
        /// <summary>
        /// DECLINECOUNTER - instance.
        /// </summary>
        DeclineCounterInstance,
        /// <summary>
        /// Unsupported.
        /// </summary>
        UnsupportedItipMessage,
        /// <summary>
        /// An acknowledgement of an earlier iTIP message; it belongs to no scheduling account.
        /// </summary>
        Acknowledgement
    }
    }
