/*
 * Maps an OAuth provider name to the settings needed to sign in: authorization and token
 * endpoints, requested scopes, redirect URI, client key and secret, extra login query text, and
 * whether PKCE code challenges or Basic authentication on the token request apply. Every member
 * branches on the providerName string given to the constructor, using exact ordinal ==
 * comparisons, so a name must match one of the listed strings character for character. Subclasses
 * supply the client keys and secrets, the Zoom redirect URI, and may switch Outlook.com to the
 * older Live login flow. Unknown names fall through to null for endpoints, scopes, key and secret,
 * and to defaults for the remaining members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Accounts
{
	public abstract class OAuthHelperBase
    {
        /// <summary>
        /// Provider names are compared by exact string equality, so these values, including the
        /// trailing dot in the AOL name, must match what callers pass in.
        /// </summary>
        protected const string DropboxProviderName = "Dropbox";
        protected const string OneDriveProviderName = "OneDrive";
        protected const string GoogleDriveProviderName = "Google Drive";
        protected const string AolProviderName = "Aol.";
        protected const string ZoomProviderName = "Zoom";
        protected const string MicrosoftTeamsProviderName = "Microsoft Teams";
        protected const string WebexProviderName = "Webex";
        protected const string GoToMeetingProviderName = "GoToMeeting";
        protected const string VivomeetingsProviderName = "Vivomeetings";
        /// <summary>
        /// Set once by the constructor and read by every branching member below.
        /// </summary>
        protected string providerName;

        protected abstract string GoogleApplicationKey { get; }
        protected abstract string GoogleDriveAplicationKey { get; }
        protected abstract string YahooApplicationKey { get; }
        protected abstract string YahooSecretKey { get; }
        protected abstract string AOLApplicationKey { get; }
        protected abstract string AolSecretKey { get; }
        protected abstract string DropboxApplicationKey { get; }
        protected abstract string DropboxSecretKey { get; }
        protected abstract string ZoomApplicationKey { get; }
        protected abstract string ZoomSecretKey { get; }
        protected abstract string MicrosoftOnlineKey { get; }
        protected abstract string WebexApplicationKey { get; }
        protected abstract string WebexSecterKey { get; }
        protected abstract string GoToMeetingApplicationKey { get; }
        protected abstract string GoToMeetingSecterKey { get; }
        protected abstract string VivomeetingsApplicationKey { get; }
        protected abstract string VivomeetingsSecterKey { get; }
        protected abstract Uri GetZoomSuccessUri(string applicationProtocol);
        /// <summary>
        /// When true, "Windows Live Hotmail" uses the older Live endpoints and wl.* scopes instead
        /// of the Microsoft identity platform v2.0 endpoints and Outlook scopes.
        /// </summary>
        protected virtual bool UseOldOutlookComFlow => false;

        protected OAuthHelperBase(string providerName)
        {
            this.providerName = providerName;
        }

        /// <summary>
        /// Lists the thirteen names the members below handle; any other name, or different casing,
        /// returns false.
        /// </summary>
        public static bool CanCreate(string providerName)
        {
            return     providerName == "Gmail"
                    || providerName == "Windows Live Hotmail"
                    || providerName == "Yahoo! Mail"
                    || providerName == "Microsoft Online"
                    || providerName == AolProviderName
                    || providerName == DropboxProviderName
                    || providerName == OneDriveProviderName
                    || providerName == GoogleDriveProviderName
                    || providerName == ZoomProviderName
                    || providerName == MicrosoftTeamsProviderName
                    || providerName == WebexProviderName
                    || providerName == GoToMeetingProviderName
                    || providerName == VivomeetingsProviderName;
        }

        [SuppressMessage("Globalization", "CA1304:指定 CultureInfo", Justification = "<保留>")]
        public Uri LoginUri {
            get {
                // Google mail and Google Drive share one authorization endpoint.
                if (providerName == "Gmail" || providerName == GoogleDriveProviderName)
                    return new Uri("https://accounts.google.com/o/oauth2/auth");
                else if (providerName == "Windows Live Hotmail" && UseOldOutlookComFlow)
                    return new Uri("https://login.live.com/oauth20_authorize.srf");
                else if (providerName == "Microsoft Online" ||
                         providerName == OneDriveProviderName ||
                         providerName == MicrosoftTeamsProviderName ||
                         providerName == "Windows Live Hotmail")
                    return new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/authorize");
                else if (providerName == "Yahoo! Mail")
                    return new Uri("https://api.login.yahoo.com/oauth2/request_auth");
                else if (providerName == AolProviderName)
                    return new Uri("https://api.login.aol.com/oauth2/request_auth");
                else if (providerName == DropboxProviderName)
                    return new Uri("https://www.dropbox.com/oauth2/authorize");
                else if (providerName == ZoomProviderName)
                    return new Uri("https://zoom.us/oauth/authorize");
                else if (providerName == WebexProviderName)
                    return new Uri("https://webexapis.com/v1/authorize");
                else if (providerName == GoToMeetingProviderName)
                    return new Uri("https://authentication.logmeininc.com/oauth/authorize");
                else if (providerName == VivomeetingsProviderName)
                    return new Uri("https://app.portal.vivomeetings.com/oauth/authorize");
                else
                    return null;
            }
        }

        [SuppressMessage("Globalization", "CA1304:指定 CultureInfo", Justification = "<保留>")]
        public string[] Scopes {
            get {
                // Gmail asks for mail, calendar, tasks, contacts, directory, talk, mail settings
                // and Drive access plus the OpenID email and openid scopes in one request.
                if (providerName == "Gmail") {
                    return new string[] {"https://mail.google.com/",
                                         "https://www.googleapis.com/auth/calendar",
                                         "https://www.googleapis.com/auth/tasks",
                                         "https://www.googleapis.com/auth/contacts",
                                         "https://www.googleapis.com/auth/directory.readonly",
                                         "https://www.googleapis.com/auth/googletalk",
                                         "https://www.googleapis.com/auth/gmail.settings.basic",
                                         "https://www.googleapis.com/auth/drive",
                                         "email",
                                         "openid"
                                        };
                }
                else if (providerName == "Microsoft Online")
                {
                    // Microsoft Online requests Exchange Web Services access, with offline_access
                    // so a refresh token is returned.
                    return new string[] {"EWS.AccessAsUser.All",
                                         "offline_access",
                                         "email",
                                         "openid"
                                        };

                }
                else if (providerName == "Windows Live Hotmail")
                {
                    // Outlook.com scopes depend on the flow: the old one uses wl.* names, the new
                    // one full resource URIs for IMAP, SMTP send and Exchange ActiveSync.
                    if (UseOldOutlookComFlow)
                    {
                        return new string[] {"wl.imap",
                                             "wl.offline_access",
                                             "wl.activesync",
                                             "email",
                                             "openid"
                                            };
                    }
                    else
                    {
                        return new string[] {"https://outlook.office.com/IMAP.AccessAsUser.All",
                                             "https://outlook.office.com/SMTP.Send",
                                             "https://outlook.office.com/EAS.AccessAsUser.All",
                                             "offline_access",
                                             "email",
                                             "openid"
                                            };
                    }
                }
                else if (providerName == "Yahoo! Mail")
                {
                    // Yahoo and AOL request the same three scope names.
                    return new string[] {"mail-w",
                                         "sdct-w",
                                         "ycal-w"
                                        };
                }
                else if (providerName == AolProviderName)
                {
                    return new string[] {"mail-w",
                                         "sdct-w",
                                         "ycal-w"
                                        };
                }
                else if (providerName == DropboxProviderName)
                {
                    return new string[] {"account_info.read",
                                         "files.metadata.read",
                                         "files.content.write",
                                         "files.content.read",
                                         "sharing.write"
                                        };
                }
                else if (providerName == OneDriveProviderName)
                {
                    return new string[] {"offline_access",
                                         "Files.ReadWrite.All",
                                         "User.Read",
                                        };
                }
                else if (providerName == GoogleDriveProviderName)
                {
                    return new string[] {"https://www.googleapis.com/auth/drive",
                                         "email",
                                         "openid"
                                        };
                }
                else if (providerName == ZoomProviderName)
                {
                    // Zoom and GoToMeeting return an empty array, not null, so a known provider
                    // with no scopes stays distinguishable from an unknown name, which returns
                    // null.
                    return new string[] { };
                }
                else if (providerName == MicrosoftTeamsProviderName)
                {
                    return new string[] {"offline_access",
                                         "User.Read",
                                         "Calendars.ReadWrite",
                                        };
                }
                else if (providerName == WebexProviderName)
                {
                    return new string[] {"spark:people_read",
                                         "meeting:schedules_read",
                                         "meeting:schedules_write",
                                        };
                }
                else if (providerName == GoToMeetingProviderName)
                {
                    return new string[] { };
                }
                else if (providerName == VivomeetingsProviderName)
                {
                    return new string[] {"read",
                                         "write",
                                        };
                }
                else
                    return null;
            }
        }

        [SuppressMessage("Globalization", "CA1304:指定 CultureInfo", Justification = "<保留>")]
        public Uri TokenUri {
            get {
                // Same branch order as LoginUri, with the old-flow Hotmail check again ahead of
                // the Microsoft group so the two endpoints stay paired.
                if (providerName == "Gmail" || providerName == GoogleDriveProviderName)
                    return new Uri("https://www.googleapis.com/oauth2/v4/token");
                else if (providerName == "Windows Live Hotmail" && UseOldOutlookComFlow)
                    return new Uri("https://login.live.com/oauth20_token.srf");
                else if (providerName == "Microsoft Online" ||
                         providerName == OneDriveProviderName ||
                         providerName == MicrosoftTeamsProviderName ||
                         providerName == "Windows Live Hotmail")
                    return new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/token");
                else if (providerName == "Yahoo! Mail")
                    return new Uri("https://api.login.yahoo.com/oauth2/get_token");
                else if (providerName == AolProviderName)
                    return new Uri("https://api.login.aol.com/oauth2/get_token");
                else if (providerName == DropboxProviderName)
                    return new Uri("https://api.dropboxapi.com/oauth2/token");
                else if (providerName == ZoomProviderName)
                    return new Uri("https://zoom.us/oauth/token");
                else if (providerName == WebexProviderName)
                    return new Uri("https://webexapis.com/v1/access_token");
                else if (providerName == GoToMeetingProviderName)
                    return new Uri("https://authentication.logmeininc.com/oauth/token");
                else if (providerName == VivomeetingsProviderName)
                    return new Uri("https://app.portal.vivomeetings.com/oauth/token");
                else
                    return null;
            }
        }

        [SuppressMessage("Globalization", "CA1304:指定 CultureInfo", Justification = "<保留>")]
        public Uri GetSuccessUri(string applicationProtocol)
        {
            if (providerName == "Windows Live Hotmail" ||
                providerName == "Microsoft Online" ||
                providerName == OneDriveProviderName ||
                providerName == MicrosoftTeamsProviderName)
                return new Uri(applicationProtocol + "://oauth", UriKind.Absolute);
            else if (providerName == "Yahoo! Mail" ||
                     providerName == AolProviderName ||
                     providerName == DropboxProviderName ||
                     providerName == WebexProviderName ||
                     providerName == GoToMeetingProviderName ||
                     providerName == VivomeetingsProviderName)
                return new Uri("https://www.mailapp.example/oauth/redirect/" + applicationProtocol + "/");
            else if (providerName == ZoomProviderName)
                return GetZoomSuccessUri(applicationProtocol);
            else
                return new Uri(applicationProtocol + ":/oauth", UriKind.Absolute);
        }

        /// <summary>
        /// Selects the client key supplied by the subclass; the four Microsoft providers share
        /// MicrosoftOnlineKey, while Google Drive has a key separate from Gmail.
        /// </summary>
        public string DeveloperKey {
            get {
                if (providerName == "Gmail")
                    return GoogleApplicationKey;
                else if (providerName == "Windows Live Hotmail" ||
                         providerName == "Microsoft Online" ||
                         providerName == OneDriveProviderName ||
                         providerName == MicrosoftTeamsProviderName)
                    return MicrosoftOnlineKey;
                else if (providerName == "Yahoo! Mail")
                    return YahooApplicationKey;
                else if (providerName == AolProviderName)
                    return AOLApplicationKey;
                else if (providerName == DropboxProviderName)
                    return DropboxApplicationKey;
                else if (providerName == GoogleDriveProviderName)
                    return GoogleDriveAplicationKey;
                else if (providerName == ZoomProviderName)
                    return ZoomApplicationKey;
                else if (providerName == WebexProviderName)
                    return WebexApplicationKey;
                else if (providerName == GoToMeetingProviderName)
                    return GoToMeetingApplicationKey;
                else if (providerName == VivomeetingsProviderName)
                    return VivomeetingsApplicationKey;
                else
                    return null;
            }
        }

        /// <summary>
        /// Only Yahoo, AOL, Dropbox, Zoom, Webex, GoToMeeting and Vivomeetings have a client
        /// secret; Gmail, Google Drive, the Microsoft providers and unknown names return null.
        /// </summary>
        public string DeveloperSecret {
            get {
                if (providerName == "Yahoo! Mail")
                    return YahooSecretKey;
                else if (providerName == AolProviderName)
                    return AolSecretKey;
                else if (providerName == DropboxProviderName)
                    return DropboxSecretKey;
                else if (providerName == ZoomProviderName)
                    return ZoomSecretKey;
                else if (providerName == WebexProviderName)
                    return WebexSecterKey;
                else if (providerName == GoToMeetingProviderName)
                    return GoToMeetingSecterKey;
                else if (providerName == VivomeetingsProviderName)
                    return VivomeetingsSecterKey;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returned text starts with "&amp;" so it can be appended to a login query string that
        /// already has parameters; other providers get an empty string, which appends nothing.
        /// </summary>
        public string AdditionalLoginQueryParameters {
            get {
                // Asks Dropbox for offline access so a refresh token is issued.
                if (providerName == DropboxProviderName)
					return "&token_access_type=offline";
				else
                    return string.Empty;
			}
        }

        /// <summary>
        /// Every provider except Zoom, unknown names included, is reported as supporting code
        /// challenges.
        /// </summary>
        public bool SupportsCodeChallenge => providerName != ZoomProviderName;

        /// <summary>
        /// Only GoToMeeting needs the client credentials sent as HTTP Basic authentication on the
        /// token request.
        /// </summary>
        public bool TokenRequestRequiresBasicAuthentication => providerName == GoToMeetingProviderName;
    }
}
