/*
 * Maps a provider name, fixed at construction, to everything an OAuth sign-in needs: the
 * authorization and token endpoints, the requested scopes, the redirect address, the client key
 * and secret, and a few per-provider flags. Every instance member branches on the stored
 * providerName using exact, case-sensitive string matches, so callers pass one of the names that
 * CanCreate accepts. Subclasses supply the keys, the application protocol for redirect addresses
 * and the Zoom and Slack redirect addresses through abstract members. They can also switch Windows
 * Live Hotmail to its older endpoints and scopes by overriding UseOldOutlookComFlow. After
 * sign-in, DisableAccountsWithoutScopes turns off Gmail sub-accounts whose scopes were not
 * granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Accounts.Mail;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Abstract: a concrete subclass supplies the keys and redirect details, and each instance
    /// serves one provider name.
    /// </summary>
    public abstract class OAuthHelperBase
    {
        /// <summary>
        /// Provider names are matched verbatim. Windows Live Hotmail, Microsoft Online and Yahoo!
        /// Mail appear only as literals in the switches below, so a new name must be added to every
        /// switch as well as to CanCreate.
        /// </summary>
        public const string GmailProviderName = "Gmail";
        protected const string DropboxProviderName = "Dropbox";
        protected const string OneDriveProviderName = "OneDrive";
        protected const string GoogleDriveProviderName = "Google Drive";
        protected const string AolProviderName = "Aol.";
        protected const string ZoomProviderName = "Zoom";
        protected const string MicrosoftTeamsProviderName = "Microsoft Teams";
        protected const string MicrosoftTeamsChatProviderName = "Microsoft Teams Chat";
        protected const string WebexProviderName = "Webex";
        protected const string GoToMeetingProviderName = "GoToMeeting";
        protected const string SlackProviderName = "Slack";
        protected const string FastMailProviderName = "fastmail.fm";
        protected const string LeitzCloudProviderName = "LeitzCloud";
        protected const string VBoxxCloudProviderName = "vBoxxCloud";
        /// <summary>
        /// These POP3 and IMAP names are public, unlike most provider names, so other code can pass
        /// or compare them.
        /// </summary>
        public const string MicrosoftOnlinePOP3 = "Microsoft Online POP3";
        public const string MicrosoftOnlineIMAP = "Microsoft Online IMAP";
        public const string GmailPOP3 = "Gmail POP3";
        protected const string MSGraphProviderName = "MSGraph";

        /// <summary>
        /// Google scopes that Scopes adds according to the account type flags. The calendar and
        /// contacts groups below also serve as the test sets in DisableAccountsWithoutScopes.
        /// </summary>
        public const string GoogleMailScope = "https://mail.google.com/";
        public const string GoogleEventScope = "https://www.googleapis.com/auth/calendar";
        public const string GoogleTaskScope = "https://www.googleapis.com/auth/tasks";
        public const string GoogleDriveScope = "https://www.googleapis.com/auth/drive.file";
        public const string GoogleContactsScope = "https://www.googleapis.com/auth/contacts";
        public const string GoogleDirectoryScope = "https://www.googleapis.com/auth/directory.readonly";
        public const string GoogleOtherContactsScope = "https://www.googleapis.com/auth/contacts.other.readonly";
        public const string GoogleSettingsScope = "https://www.googleapis.com/auth/gmail.settings.basic";
        public const string GoogleDriveCloudStorageScope = "https://www.googleapis.com/auth/drive";
        /// <summary>
        /// Set once by the constructor and read by every instance member to choose endpoints,
        /// scopes and keys.
        /// </summary>
        protected string providerName;

        /// <summary>
        /// Client identifiers and secrets come from the subclass. Only the getter matching
        /// providerName is read, through DeveloperKey or DeveloperSecret.
        /// </summary>
        protected abstract string GoogleApplicationKey { get;  }
        /// <summary>
        /// When true, cloud storage accounts request full Drive access instead of the narrower
        /// per-file scope.
        /// </summary>
        protected abstract bool GoogleDriveFullScopeSupport { get; }
        protected abstract string YahooApplicationKey { get;  }
        protected abstract string AOLApplicationKey { get;  }
        protected abstract string DropboxApplicationKey { get;  }
        protected abstract string DropboxSecretKey { get;  }
        protected abstract string ZoomApplicationKey { get;  }
        protected abstract string ZoomSecretKey { get; }
        protected abstract string MicrosoftOnlineKey { get; }
        protected abstract string WebexApplicationKey { get; }
        protected abstract string WebexSecretKey { get; }
        protected abstract string GoToMeetingApplicationKey { get; }
        protected abstract string GoToMeetingSecretKey { get; }
        protected abstract string SlackApplicationKey { get; }
        protected abstract string SlackSecretKey { get; }

        protected abstract string FastMailApplicationKey { get; }
        protected abstract string LeitzCloudApplicationKey { get; }
        protected abstract string LeitzCloudSecretKey { get; }
        protected abstract string VBoxxCloudApplicationKey { get; }
        protected abstract string VBoxxCloudSecretKey { get; }

        /// <summary>
        /// Scheme used to build most redirect addresses in GetSuccessUri.
        /// </summary>
        protected abstract string ApplicationProtocol { get; }
        /// <summary>
        /// Zoom and Slack redirect addresses come wholly from the subclass rather than from
        /// ApplicationProtocol.
        /// </summary>
        protected abstract Uri GetZoomSuccessUri();
        protected abstract Uri GetSlackSuccessUri();
        /// <summary>
        /// Each read builds a new array, so a caller that changes the result does not affect later
        /// calls.
        /// </summary>
        public static string[] GoogleCalendarScopes { get { return new[] { GoogleEventScope, GoogleTaskScope, GoogleDriveScope }; } }
        public static string[] GoogleContactsScopes { get { return new[] { GoogleContactsScope, GoogleDirectoryScope, GoogleOtherContactsScope }; } }

        /// <summary>
        /// Alias through which Google Drive shares the Gmail client key.
        /// </summary>
        protected string GoogleDriveAplicationKey { get { return GoogleApplicationKey; } }

        /// <summary>
        /// The default of false keeps Windows Live Hotmail on the Microsoft common v2.0 endpoints
        /// and Outlook scopes. A subclass returning true switches it to separate endpoints and
        /// wl-prefixed scopes in LoginUri, TokenUri and Scopes together.
        /// </summary>
        protected virtual bool UseOldOutlookComFlow { get { return false; } }

        /// <summary>
        /// Protected, so instances come only from subclasses. The name is not checked here, so an
        /// unsupported name shows up later as an exception from the lookup members.
        /// </summary>
        protected OAuthHelperBase(string providerName)
        {
            this.providerName = providerName;
        }


        /// <summary>
        /// Lists the names the instance members recognise. A name outside this list makes LoginUri,
        /// TokenUri, DeveloperKey and Scopes throw InvalidOperationException.
        /// </summary>
        public static bool CanCreate(string providerName)
        {
            switch (providerName)
            {
                case GmailProviderName:
                case "Windows Live Hotmail":
                case "Microsoft Online":
                case AolProviderName:
                case ZoomProviderName:
                case DropboxProviderName:
                case GoogleDriveProviderName:
                case "Yahoo! Mail":
                case GoToMeetingProviderName:
                case WebexProviderName:
                case SlackProviderName:
                case FastMailProviderName:
                case MicrosoftOnlinePOP3:
                case MicrosoftOnlineIMAP:
                case MSGraphProviderName:
                case OneDriveProviderName:
                case MicrosoftTeamsProviderName:
                case MicrosoftTeamsChatProviderName:
                case LeitzCloudProviderName:
                case VBoxxCloudProviderName:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for four providers: Gmail, Yahoo! Mail, Aol. and fastmail.fm. Every other name,
        /// including null, gives false.
        /// </summary>
        public static bool NeedsReauthorizeV9ToV10(string providerName)
        {
            if(providerName == GmailProviderName||
                providerName == "Yahoo! Mail" ||
                providerName == AolProviderName ||
                providerName == FastMailProviderName)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Authorization endpoint for providerName. Gmail and Google Drive share one endpoint, and
        /// the Microsoft-hosted providers share the common v2.0 endpoint. Any name outside
        /// CanCreate throws InvalidOperationException.
        /// </summary>
        public virtual Uri LoginUri
        {
            get
            {
                switch (providerName)
                {
                    case GmailProviderName:
                    case GoogleDriveProviderName:
                        return new Uri("https://accounts.google.com/o/oauth2/auth?prompt=consent&enable_granular_consent=true");
                    case "Windows Live Hotmail":
                        // With the default flow this jumps to the shared Microsoft case, so
                        // Hotmail uses the same endpoint as Microsoft Online.
                        if (UseOldOutlookComFlow)
                            return new Uri("https://login.live.com/oauth20_authorize.srf");
                        else
                            goto case MicrosoftTeamsChatProviderName;
                    case "Microsoft Online":
                    case OneDriveProviderName:
                    case MicrosoftTeamsChatProviderName:
                    case MicrosoftTeamsProviderName:
                    case MicrosoftOnlinePOP3:
                    case MicrosoftOnlineIMAP:
                    case MSGraphProviderName:
                        return new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/authorize");
                    case "Yahoo! Mail":
                        return new Uri("https://api.login.yahoo.com/oauth2/request_auth");
                    case AolProviderName:
                        return new Uri("https://api.login.aol.com/oauth2/request_auth");
                    case DropboxProviderName:
                        return new Uri("https://www.dropbox.com/oauth2/authorize");
                    case ZoomProviderName:
                        return new Uri("https://zoom.us/oauth/authorize");
                    case WebexProviderName:
                        return new Uri("https://webexapis.com/v1/authorize");
                    case GoToMeetingProviderName:
                        return new Uri("https://authentication.logmeininc.com/oauth/authorize");
                    case SlackProviderName:
                        return new Uri("https://slack.com/oauth/authorize");
                    case FastMailProviderName:
                        return new Uri("https://api.fastmail.com/oauth/authorize");
                    case LeitzCloudProviderName:
                        return new Uri("https://web.leitz-cloud.com/oauth/authorize");
                    case VBoxxCloudProviderName:
                        return new Uri("https://web.vboxx.nl/oauth/authorize");
                }
                throw new InvalidOperationException("Unknown provider");
            }
        }

        /// <summary>
        /// Builds the scope list to request. Only the two Google providers vary it by account type
        /// flags; every other provider gets a fixed list, and Zoom, GoToMeeting, LeitzCloud and
        /// vBoxxCloud get an empty one. A name outside CanCreate throws InvalidOperationException.
        /// </summary>
        public string[] Scopes(AccountType accountType)
        {
            if(providerName == GmailProviderName || providerName == GoogleDriveProviderName)
            {
                // The identity scopes are always requested, and each flag set on accountType adds
                // its group. For example, Mail | Calendar yields email, openid, profile, the mail
                // scope, then the event, task and drive.file scopes.
                var googleScopes = new List<string> { "email", "openid", "profile" };
                if(accountType.HasFlag(AccountType.Mail))
                {
                    googleScopes.Add(GoogleMailScope);
                }
                if (accountType.HasFlag(AccountType.Calendar))
                {
                    googleScopes.AddRange(GoogleCalendarScopes);
                }
                if (accountType.HasFlag(AccountType.Contact))
                {
                    googleScopes.AddRange(GoogleContactsScopes);
                }
                if(accountType.HasFlag(AccountType.Rules))
                {
                    googleScopes.Add(GoogleSettingsScope);
                }
                // Calendar already brings drive.file, so without full Drive support the scope is
                // added only when no calendar flag put it there, avoiding a duplicate. With full
                // support, the wider drive scope is added alongside any drive.file already
                // present.
                if (accountType.HasFlag(AccountType.CloudStorage))
                {
                    if(GoogleDriveFullScopeSupport)
                    {
                        googleScopes.Add(GoogleDriveCloudStorageScope);
                    }
                    else if(!googleScopes.Contains(GoogleDriveScope))
                    {
                        googleScopes.Add(GoogleDriveScope);
                    }
                }
                return googleScopes.ToArray();
            }
            else if(providerName == "Microsoft Online")
            {
                return new[] { "EWS.AccessAsUser.All", "offline_access", "email", "openid", "profile" };
            }
            else if(providerName == "Windows Live Hotmail")
            {
                // Hotmail's scopes follow the same UseOldOutlookComFlow switch as its endpoints,
                // so the two stay in step.
                if(UseOldOutlookComFlow)
                    return new[] { "wl.imap", "wl.offline_access", "wl.activesync", "email", "openid" };
                else
                    return new[] { "https://outlook.office.com/IMAP.AccessAsUser.All", "https://outlook.office.com/SMTP.Send", "https://outlook.office.com/EAS.AccessAsUser.All", "offline_access", "email", "openid", "profile" };
            }
            else if(providerName == "Yahoo! Mail")
            {
                // Yahoo! Mail and Aol. request identical scope lists.
                return new[] { "mail-w", "sdct-w", "ycal-w", "openid", "email", "profile" };
            }
            else if (providerName == AolProviderName)
            {
                return new[] { "mail-w", "sdct-w", "ycal-w", "openid", "email", "profile" };
            }
            else if(providerName == DropboxProviderName)
            {
                return new[] { "account_info.read", "files.metadata.read", "files.content.write", "files.content.read", "sharing.write" };
            }
            else if(providerName == OneDriveProviderName)
            {
                return new[] { "offline_access", "Files.ReadWrite.All", "User.Read" };
            }
            else if(providerName == ZoomProviderName)
            {
                // An empty array rather than null; GoToMeeting, LeitzCloud and vBoxxCloud do the
                // same.
                return new string[0];
            }
            else if(providerName == MicrosoftTeamsProviderName)
            {
                return new[] { "offline_access", "User.Read", "Calendars.ReadWrite", "OnlineMeetings.ReadWrite" };
            }
            else if (providerName == MicrosoftTeamsChatProviderName)
            {
                // Teams chat asks for the widest Graph set in this method, covering chats,
                // channels, teams, presence, files and contacts.
                return new[] { "offline_access", "User.Read", "Chat.Read", "User.ReadBasic.All", "Files.ReadWrite.All", "Team.ReadBasic.All", "Channel.ReadBasic.All", "ChannelMember.ReadWrite.All", "TeamMember.ReadWrite.All", "ChannelMessage.Read.All", "ChannelMessage.ReadWrite", "ChannelSettings.ReadWrite.All", "TeamSettings.ReadWrite.All", "Chat.ReadWrite", "ChannelMessage.Send", "People.Read", "Contacts.ReadWrite", "Channel.Create", "Channel.Delete.All", "Presence.Read.All", "Presence.ReadWrite" };
            }
            else if (providerName == WebexProviderName)
            {
                return new[] { "spark:people_read", "meeting:schedules_read", "meeting:schedules_write" };
            }
            else if(providerName == GoToMeetingProviderName)
            {
                return new string[0];
            }
            else if (providerName == SlackProviderName)
            {
                return new[] { "identify", "client" };
            }
            else if (providerName == FastMailProviderName)
            {
                // FastMail asks for JMAP scopes alongside its own IMAP, SMTP, CalDAV and CardDAV
                // protocol scopes.
                return new[]
                {
                    "urn:ietf:params:jmap:core",
                    "urn:ietf:params:jmap:mail",
                    "urn:ietf:params:jmap:submission",
                    "urn:ietf:params:jmap:calendars",
                    "urn:ietf:params:jmap:contacts",
                    "https://www.fastmail.com/dev/mail",
                    "https://www.fastmail.com/dev/submission",
                    "https://www.fastmail.com/dev/calendars",
                    "https://www.fastmail.com/dev/protocol-imap",
                    "https://www.fastmail.com/dev/protocol-smtp",
                    "https://www.fastmail.com/dev/protocol-caldav",
                    "https://www.fastmail.com/dev/protocol-carddav"
                };
            }
            else if (providerName == MicrosoftOnlinePOP3)
            {
                return new[] { "https://outlook.office.com/POP.AccessAsUser.All", "https://outlook.office.com/SMTP.Send", "offline_access", "email", "openid", "profile" };
            }
            else if(providerName == MicrosoftOnlineIMAP)
            {
                return new[] { "https://outlook.office.com/IMAP.AccessAsUser.All", "https://outlook.office.com/SMTP.Send", "offline_access", "email", "openid", "profile" };
            }
            else if (providerName == MSGraphProviderName)
            {
                // MSGraph covers mail, calendars, tasks, contacts and notes, including shared
                // mailboxes and calendars.
                return new[] { "User.Read", "User.ReadBasic.All", "MailboxSettings.ReadWrite", "Mail.ReadWrite", "Mail.ReadWrite.Shared", "Mail.Send", "Mail.Send.Shared", "Calendars.ReadWrite", "Calendars.ReadWrite.Shared", "Tasks.ReadWrite", "Contacts.ReadWrite", "ShortNotes.ReadWrite", "offline_access", "email", "openid" };
            }
            else if(providerName == LeitzCloudProviderName)
            {
                return new string[0];
            }
            else if(providerName == VBoxxCloudProviderName)
            {
                return new string[0];
            }
            // Reached for any name that no branch matched, including null.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Runs on the thread pool and acts only for Gmail when the configuration is a
        /// MailAccountConfiguration; otherwise the task completes with no changes. Sub-accounts are
        /// only ever disabled here, never re-enabled. A null grantedScopes makes the returned task
        /// end with an ArgumentNullException once a check reaches it.
        /// </summary>
        public Task DisableAccountsWithoutScopes(IAccountConfiguration configuration, string[] grantedScopes)
        {
            return Task.Run(() =>
            {
                if(providerName == GmailProviderName)
                {
                    if (configuration is MailAccountConfiguration multiAccountConfiguration)
                    {
                        foreach (var accountConfiguration in multiAccountConfiguration.AccountConfigurations)
                        {
                            // The Mail, Contact and Rules checks compare the account type exactly,
                            // while the Calendar check matches any type that contains the Calendar
                            // flag.
                            if(accountConfiguration.AccountType == AccountType.Mail &&
                                !grantedScopes.Contains(GoogleMailScope))
                            {
                                accountConfiguration.Enabled = false;
                            }
                            // Any one scope from the calendar group (event, task or drive.file)
                            // keeps a calendar account enabled. The contacts group works the same
                            // way.
                            if (accountConfiguration.AccountType.HasFlag(AccountType.Calendar) &&
                                !grantedScopes.Intersect(GoogleCalendarScopes).Any())
                            {
                                accountConfiguration.Enabled = false;
                            }
                            if (accountConfiguration.AccountType == AccountType.Contact &&
                                !grantedScopes.Intersect(GoogleContactsScopes).Any())
                            {
                                accountConfiguration.Enabled = false;
                            }
                            if (accountConfiguration.AccountType == AccountType.Rules &&
                                !grantedScopes.Contains(GoogleSettingsScope)
                                )
                            {
                                accountConfiguration.Enabled = false;
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Token endpoint, chosen by the same grouping as LoginUri, including the Hotmail jump to
        /// the shared Microsoft case. Unknown names throw InvalidOperationException.
        /// </summary>
        public virtual Uri TokenUri
        {
            get
            {
                switch (providerName)
                {
                    case GmailProviderName:
                    case GoogleDriveProviderName:
                        return new Uri("https://www.googleapis.com/oauth2/v4/token");
                    case "Windows Live Hotmail":
                        if (UseOldOutlookComFlow)
                            return new Uri("https://login.live.com/oauth20_token.srf");
                        else
                            goto case MicrosoftTeamsChatProviderName;
                    case MicrosoftTeamsChatProviderName:
                    case "Microsoft Online":
                    case OneDriveProviderName:
                    case MicrosoftTeamsProviderName:
                    case MicrosoftOnlinePOP3:
                    case MicrosoftOnlineIMAP:
                    case MSGraphProviderName:
                        return new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/token");
                    case "Yahoo! Mail":
                        return new Uri("https://api.login.yahoo.com/oauth2/get_token");
                    case AolProviderName:
                        return new Uri("https://api.login.aol.com/oauth2/get_token");
                    case DropboxProviderName:
                        return new Uri("https://api.dropboxapi.com/oauth2/token");
                    case ZoomProviderName:
                        return new Uri("https://zoom.us/oauth/token");
                    case WebexProviderName:
                        return new Uri("https://webexapis.com/v1/access_token");
                    case GoToMeetingProviderName:
                        return new Uri("https://authentication.logmeininc.com/oauth/token");
                    case SlackProviderName:
                        return new Uri("https://slack.com/api/oauth.access");
                    case FastMailProviderName:
                        // fastmail.fm points at a refresh path rather than a token path.
                        // IsSingleUseRefreshToken also singles out this provider.
                        return new Uri("https://api.fastmail.com/oauth/refresh");
                    case LeitzCloudProviderName:
                        return new Uri("https://web.leitz-cloud.com/oauth/token");
                    case VBoxxCloudProviderName:
                        return new Uri("https://web.vboxx.nl/oauth/token");
                }
                throw new InvalidOperationException("Unknown provider");
            }
        }

        /// <summary>
        /// Redirect address, built in three shapes. The Microsoft-hosted providers and FastMail get
        /// the protocol followed by ://oauth. The web-redirect group gets a fixed web address with
        /// the protocol as its last path segment. Zoom and Slack defer to the subclass.
        /// </summary>
        public Uri GetSuccessUri()
        {
            switch (providerName)
            {
                case "Windows Live Hotmail":
                case MicrosoftTeamsChatProviderName:
                case "Microsoft Online":
                case OneDriveProviderName:
                case MicrosoftTeamsProviderName:
                case FastMailProviderName:
                case MicrosoftOnlinePOP3:
                case MicrosoftOnlineIMAP:
                case MSGraphProviderName:
                    // UriKind.Absolute makes the constructor throw UriFormatException if the
                    // protocol does not form a valid absolute address.
                    return new Uri(ApplicationProtocol + "://oauth", UriKind.Absolute);
                case GoToMeetingProviderName:
                case DropboxProviderName:
                case WebexProviderName:
                case LeitzCloudProviderName:
                case VBoxxCloudProviderName:
                    return new Uri("https://www.product.example/oauth/redirect/" + ApplicationProtocol + "/");
                case SlackProviderName:
                    return GetSlackSuccessUri();
                case ZoomProviderName:
                    return GetZoomSuccessUri();
            }
            // Every other name, including Gmail, Google Drive, Yahoo! Mail, Aol. and unknown
            // names, gets the single-slash form: the protocol followed by :/oauth. Unlike the
            // other lookups, this method never throws for an unknown name.
            return new Uri(ApplicationProtocol + ":/oauth", UriKind.Absolute);
        }

        /// <summary>
        /// Client identifier for providerName. Every Microsoft-hosted provider shares
        /// MicrosoftOnlineKey, and Google Drive shares the Gmail key. Names outside CanCreate throw
        /// InvalidOperationException.
        /// </summary>
        public string DeveloperKey
        {
            get
            {
                switch (providerName)
                {
                    case GmailProviderName:
                        return GoogleApplicationKey;
                    case "Windows Live Hotmail":
                    case MicrosoftTeamsChatProviderName:
                    case "Microsoft Online":
                    case OneDriveProviderName:
                    case MicrosoftTeamsProviderName:
                    case MicrosoftOnlinePOP3:
                    case MicrosoftOnlineIMAP:
                    case MSGraphProviderName:
                        return MicrosoftOnlineKey;
                    case "Yahoo! Mail":
                        return YahooApplicationKey;
                    case AolProviderName:
                        return AOLApplicationKey;
                    case DropboxProviderName:
                        return DropboxApplicationKey;
                    case GoogleDriveProviderName:
                        return GoogleDriveAplicationKey;
                    case ZoomProviderName:
                        return ZoomApplicationKey;
                    case WebexProviderName:
                        return WebexApplicationKey;
                    case GoToMeetingProviderName:
                        return GoToMeetingApplicationKey;
                    case SlackProviderName:
                        return SlackApplicationKey;
                    case FastMailProviderName:
                        return FastMailApplicationKey;
                    case LeitzCloudProviderName:
                        return LeitzCloudApplicationKey;
                    case VBoxxCloudProviderName:
                        return VBoxxCloudApplicationKey;
                }
                throw new InvalidOperationException("Unknown provider");
            }
        }

        /// <summary>
        /// Client secret for the seven providers listed. Google, Microsoft, Yahoo! Mail, Aol.,
        /// FastMail and unknown names get null rather than an exception.
        /// </summary>
        public string DeveloperSecret
        {
            get
            {
                switch (providerName)
                {
                    case DropboxProviderName:
                        return DropboxSecretKey;
                    case ZoomProviderName:
                        return ZoomSecretKey;
                    case WebexProviderName:
                        return WebexSecretKey;
                    case GoToMeetingProviderName:
                        return GoToMeetingSecretKey;
                    case SlackProviderName:
                        return SlackSecretKey;
                    case LeitzCloudProviderName:
                        return LeitzCloudSecretKey;
                    case VBoxxCloudProviderName:
                        return VBoxxCloudSecretKey;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Extra text appended to the login query. It starts with an ampersand so it follows
        /// parameters already present. Only Dropbox gets a value, asking for offline token access;
        /// every other provider gets an empty string.
        /// </summary>
        public string AdditionalLoginQueryParameters
        {
            get
            {
                if(providerName == DropboxProviderName)
                {
                    return "&token_access_type=offline";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True only for GoToMeeting and Zoom; false for all others, including unknown names.
        /// </summary>
        public bool TokenRequestRequiresOnlyBasicAuthentication
        {
            get
            { 
                switch(providerName)
                {
                    case GoToMeetingProviderName:
                    case ZoomProviderName:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only Gmail gets this option, whereas NeedsReauthorizeV9ToV10 also covers Yahoo! Mail,
        /// Aol. and fastmail.fm.
        /// </summary>
        public bool ShowReauthorizeButton
        {
            get
            {
                return providerName == GmailProviderName;
            }
        }

        /// <summary>
        /// Static, so it can be checked from a provider name alone. True only for fastmail.fm.
        /// </summary>
        public static bool IsSingleUseRefreshToken(string providerName)
        {
            return providerName == FastMailProviderName;
        }
    }
}
