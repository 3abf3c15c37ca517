/*
 * Describes how to join an online meeting: a link, optional dial-in details, or an error message
 * instead. DialInInformation groups a meeting id, an optional passcode and a list of numbers. Each
 * number records its country and whether it is toll-free. OnlineMeetingInfo is set only through
 * its constructors, and a bare Uri converts to it implicitly.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Accounts.OnlineMeeting;

public class DialInNumber
{
    public string CountryName
    {
        get;
        set;
    } = string.Empty;


    public bool TollFree { get; set; }

    public string Number
    {
        get;
        set;
    } = string.Empty;
}

public class DialInInformation
{
    public string MeetingId
    {
        get;
        set;
    } = string.Empty;

    public string? Passcode { get; set; }

    public List<DialInNumber> DialInNumbers { get; set; } = [];
}

public class OnlineMeetingInfo
{
    public Uri Uri { get; private set; }

    public DialInInformation DialInInformation { get; private set; }

    public string ErrorMessage { get; private set; }

    /// <summary>
    /// Error form: Uri and DialInInformation stay null, so callers can test ErrorMessage first.
    /// </summary>
    public OnlineMeetingInfo(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }

    public OnlineMeetingInfo(Uri onlineMeetingUri)
    {
        Uri = onlineMeetingUri;
    }

    public OnlineMeetingInfo(Uri onlineMeetingUri, DialInInformation dialInInformation)
        : this(onlineMeetingUri)
    {
        DialInInformation = dialInInformation;
    }

    /// <summary>
    /// Lets a method returning OnlineMeetingInfo simply return a Uri. The result has no dial-in
    /// details.
    /// </summary>
    public static implicit operator OnlineMeetingInfo(Uri onlineMeetingUri)
    {
        return new OnlineMeetingInfo(onlineMeetingUri);
    }
}
