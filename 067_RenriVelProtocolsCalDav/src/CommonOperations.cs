using System;
using RenriVel.Schedule.OnlineMeeting;

namespace RenriVel.Protocols.CalDav
{
    /// <summary>
    /// Builds the online-meeting request URI that <see cref="Schedule.ScheduleUtils.GetOnlineMeetingOptionsFromUri"/> reads back.
    /// </summary>
    internal static class CommonOperations
    {
        internal static Uri BuildUriWithParameters(Uri baseUri, OnlineMeetingOptions options)
        {
            string uri = baseUri.OriginalString + "?properties=" + Uri.EscapeDataString(options.OnlineMeetingProperties.ToString());
            if (options.RequestedPassword != null)
            {
                uri += "&password=" + Uri.EscapeDataString(options.RequestedPassword);
            }

            return new Uri(uri, UriKind.Absolute);
        }
    }
}
