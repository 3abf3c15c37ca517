/*
 * Asks an IceWarp server to create an instant online meeting for a CalDAV account and returns its
 * join link wrapped in an OnlineMeetingInfo. It posts the account's user name and password to the
 * server's team chat API, then requests a conference under one of two endpoints depending on
 * whether login succeeded. After a successful login it sends the session token with the meeting
 * request and then logs out. Every failure is returned as an OnlineMeetingInfo carrying a message
 * string rather than thrown.
 */
using System;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp.Objects;
using RenriVel.Protocols.CalDav.Resources;
using RenriVel.Resources.Protocols;

namespace RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp
{
    internal static class IceWarpOnlineMeeting
    {
        /// <summary>
        /// Returns either the parsed absolute meeting URL or an OnlineMeetingInfo holding an error
        /// text; the caller has to tell these apart from the result itself.
        /// </summary>
        internal static async Task<OnlineMeetingInfo> ScheduleIceWarpInstantMeeting(CalDavAccount account, CancellationToken cancellationToken)
        {
            try
            {
                using var httpClient = account.Controller.CreateHttpClient(null, account.LoggingWriter, account.EnableAuthLog, true, false, null, true);
                var host = new Uri(account.CalDavConfiguration.Host);
                httpClient.BaseAddress = new Uri($"{host.Scheme}://{host.Host}/teamchatapi/");
                // Missing credentials do not stop the call: user name and password are then sent
                // as empty strings.
                var clientCredentials = account.Credentials?.GetClientCredential();

                using var authFormContent = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("username", clientCredentials?.AuthenticationIdWithDomain ?? string.Empty),
                    new KeyValuePair<string, string>("password", clientCredentials?.Password ?? string.Empty)
                });
                using (var authResponse = await httpClient.PostAsync("iwauthentication.login.plain", authFormContent, cancellationToken).ConfigureAwait(false))
                {
                    var authObject = await authResponse.Content.ReadFromJsonAsync(CalDavIceWarpJsonSourceGenerationContext.Default.AuthenticationResponse, cancellationToken: cancellationToken).ConfigureAwait(false);
                    if (authObject == null)
                    {
                        return new OnlineMeetingInfo("ERROR URL");
                    }

                    MeetNowResponse meetNow;
                    // When login is not OK, the meeting is requested from conferences.meetFree
                    // without a token; only the OK branch uses conferences.meetNow with the token.
                    if (!authObject.Ok)
                    {
                        using var meetFormContent = new FormUrlEncodedContent(new[] {
                            new KeyValuePair<string, string>("name", CalDav_base.IceWarpInstantMeetingName),
                        });
                        using var meetNowResponse = await httpClient.PostAsync("conferences.meetFree", meetFormContent, cancellationToken).ConfigureAwait(false);
                        meetNow = await meetNowResponse.Content.ReadFromJsonAsync(CalDavIceWarpJsonSourceGenerationContext.Default.MeetNowResponse, cancellationToken: cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        using var meetFormContent = new FormUrlEncodedContent(new[] {
                            new KeyValuePair<string, string>("token", authObject.Token),
                            new KeyValuePair<string, string>("name", CalDav_base.IceWarpInstantMeetingName),
                        });
                        using var meetNowResponse = await httpClient.PostAsync("conferences.meetNow", meetFormContent, cancellationToken).ConfigureAwait(false);
                        meetNow = await meetNowResponse.Content.ReadFromJsonAsync(CalDavIceWarpJsonSourceGenerationContext.Default.MeetNowResponse, cancellationToken: cancellationToken).ConfigureAwait(false);

                        // Logout runs only in the branch that obtained a token, after the meeting
                        // response has already been read, and its result is not inspected.
                        using var logoutFormContent = new FormUrlEncodedContent(new[] {
                            new KeyValuePair<string,string>("token", authObject.Token)
                        });
                        using var logoutResponse = await httpClient.PostAsync("iwauthentication.logout", logoutFormContent, cancellationToken).ConfigureAwait(false);
                    }

                    // The meeting URL must parse as an absolute URI; a relative or empty URL falls
                    // through to the "No meeting URL" message.
                    if (meetNow is not null and { Ok: true } && Uri.TryCreate(meetNow.Conference.MeetingUrl, UriKind.Absolute, out var meetUri))
                    {
                        return (OnlineMeetingInfo)meetUri;
                    }

                    return new OnlineMeetingInfo("No meeting URL was provided");
                }
            }
            catch (Exception ex)
            {
                return new OnlineMeetingInfo(ex.Message);
            }
        }
    }
}
