namespace RenriVel.Protocols.CalDav;

/// <summary>
/// Null in either property means the capability is unknown; being a record, instances compare by
/// value.
/// </summary>
internal record PrincipalProperties
{
    /// <summary>
    /// The CALDAV:conference-support property can be used by a principal to indicate capability to support online conferencing.
    /// </summary>
    public bool? ConferenceSupport { get; set; }

    /// <summary>
    /// The calendar-recording-support property can be used by a principal to indicate capability to support access control rules related to online conferencing recording.
    /// </summary>
    public bool? RecordingSupport { get; set; }
}
