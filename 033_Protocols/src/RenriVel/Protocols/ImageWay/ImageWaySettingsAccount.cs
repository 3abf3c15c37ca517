#nullable enable

namespace RenriVel.Protocols.ImageWay
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using System.Xml;
    using HtmlConversion;
    using RenriVel.Accounts;
    using RenriVel.Accounts.Rules;
    using RenriVel.Commands;
    using RenriVel.Mail;
    using RenriVel.Protocols.Common;
    using RenriVel.Protocols.ElroRix.Classes;
    using RenriVel.Storage.Data;
    using RenriVel.Sync;

    /// <summary>
    /// Defines the methods and properties of ImageWay settings account for RenriVel.
    /// </summary>
    public class ImageWaySettingsAccount : AccountBase, IAutomaticRepliesAccount, IMailForwarderAccount
    {
        private HttpClient? httpClient;
        
        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWaySettingsAccount"/> class.
        /// </summary>
        /// <param name="bindingAccount">
        /// IBindingAccount of this ImageWaySettingsAccount.
        /// </param>
        /// <param name="configuration">
        /// Stored configuration of this ImageWaySettingsAccount.
        /// </param>
        /// <param name="controller">
        /// Controller to interact with ImageWaySettingsAccount.
        /// </param>
        public ImageWaySettingsAccount(IBindingAccount bindingAccount,
            ImageWaySettingsAccountConfiguration configuration, IInteractionController controller)
            : base(bindingAccount, configuration, controller)
        {
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Only a change to EnableLog rebuilds the client, because the protocol log is attached
        /// when the client is created. Other configuration changes leave the current client in
        /// place.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ImageWaySettingsAccountConfiguration.EnableLog))
            {
                this.RecreateHttpClient();
            }
        }

        /// <summary>
        /// Called from GoOnlineInt and on EnableLog changes. Each call replaces the client, so a
        /// request already in flight may still be using the disposed one.
        /// </summary>
        [MemberNotNull(nameof(httpClient))]
        private void RecreateHttpClient()
        {
            httpClient?.Dispose();
            // The protocol log and the auth-log flag are read here, at creation time. Later
            // changes only take effect through this method.
            httpClient = Controller.CreateHttpClient(null,
                Controller.GetProtocolLog(Configuration),
                BindingAccount?.EnableAuthLog == true,
                true, false, null, true);
            // Requests pass a relative "?query" URI, which resolves against this base and replaces
            // only its query part. Every call therefore goes to user.cgi.
            httpClient.BaseAddress = new Uri("https://mail.imageway.com/cgi/user.cgi");
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the account type of ImageWay settings account.
        /// </summary>
        public override AccountType AccountType => AccountType.Mail;

        /// <summary>
        /// Gets a value indicating whether this IAccount allows setting server side vacation/out of office automatic replies settings.
        /// </summary>
        public bool SupportsAutomaticReplies => true;

        /// <summary>
        /// Gets a IAutomaticRepliesSupportedFeatures, which specifies this IAutomaticRepliesAccount supported features.
        /// </summary>
        public AutomaticRepliesSupportedFeatures SupportedFeatures => new AutomaticRepliesSupportedFeatures
        {
            HasSubject = true,
            RequiresSubject = true,
            SpecificEndDate = true,
            Options = new Dictionary<int, string>
            {
                { 0, Resources.Base.AutomaticRepliesSettingDisabled },
                { 1, Resources.Base.AutomaticRepliesSettingOnceEver },
                { 2, Resources.Base.AutomaticRepliesSettingOnceEvery2Minutes },
                { 3, Resources.Base.AutomaticRepliesSettingOnceADay },
                { 4, Resources.Base.AutomaticRepliesSettingOnceAWeek },
                { 5, Resources.Base.AutomaticRepliesSettingOnceAMonth }
            },
            SupportsHTML = false,
            ReplyOnlyIfSentToMe = true,
            ReplyOnlyToFriends = true,
            ReplyOnlyToLocalUsers = true,
            OnlyExternalReply = true,
            DeleteOriginalMessage = true
        };

        /// <summary>
        /// Gets a value indicating whether this IAccount allows server side rules management.
        /// </summary>
        public bool SupportsServerRules => true;

        /// <summary>
        /// Gets a value indicating whether this IRulesAccount allows disabling of rules.
        /// </summary>
        /// <returns>
        /// Value indicating whether this IRulesAccount allows disabling of rules.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public bool SupportsRuleDisable => throw new NotImplementedException();

        /// <summary>
        /// Gets a value indicating whether this IRulesAccount allows moving of rule.
        /// </summary>
        /// <returns>
        /// Value indicating whether this IRulesAccount allows moving of rule.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public bool SupportsRuleMove => throw new NotImplementedException();

        /// <summary>
        /// Gets a value indicating whether this IRulesAccount allows execution of server rules.
        /// </summary>
        /// <returns>
        /// Value indicating whether this IRulesAccount supports server side execution.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public bool SupportsRuleExecution => throw new NotImplementedException();

        /// <summary>
        /// Gets SieveConversionOptions which contains sieve conversion options as if they were set on the server.
        /// </summary>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public SieveConversionOptions SieveConversionOptions => throw new NotImplementedException();

        /// <summary>
        /// Gets a value indicating whether ImageWay supports mail forwarding.
        /// </summary>
        public bool SupportsMailForwarderSettings => true;

        #endregion

        #region events

        /// <summary>
        /// Occurs when IRule has been added.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleAdded;

        /// <summary>
        /// Occurs when IRule has been removed.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleRemoved;

        /// <summary>
        /// Occurs when IRule has been changed.
        /// </summary>
        public event EventHandler<RuleEventArgs>? RuleChanged;

        #endregion

        #region methods

        /// <summary>
        /// Deletes the rule.
        /// </summary>
        /// <param name="rule">
        /// IRule to delete.
        /// </param>
        /// <param name="completed">
        /// Method that is called after deletion has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the rules.
        /// </summary>
        /// <param name="completed">
        /// Method to be called after operation has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>?> completed, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when the account has no credentials, or when the password is missing and
        /// re-entering it fails. Every public operation treats null as Aborted.
        /// </summary>
        private Credentials? GetCredentials()
        {
            Credentials? credentials = Credentials;
            if (credentials == null)
            {
                return null;
            }

            // Asks for the password only when none is stored. A stored but wrong password is
            // handled later, through the "Login failed" response.
            if ((!credentials.PasswordIsSet) && (!Controller.ReacquireCredentials(credentials, string.Empty,
                CancellationToken.None, false)))
            {
                return null;
            }
            
            return credentials;
        }

        /// <summary>
        /// Only values are URL-encoded; keys are sent as written, so they must stay URL-safe
        /// literals. Example: "a b" becomes "a+b", and with key "Subject" gives "Subject=a+b".
        /// Pairs are joined with "&amp;".
        /// </summary>
        private static string CreateQueryStringFromDictionary(Dictionary<string, string> dict)
        {
            IEnumerable<string> list = dict.Select(p => string.Format("{0}={1}", p.Key, HttpUtility.UrlEncode(p.Value)));
            return String.Join("&", list);
        }

        /// <summary>
        /// A single GET logs in and loads the forwarding and vacation settings together. The
        /// credentials travel in the query string of every request.
        /// </summary>
        private async Task<AutomaticRepliesResponse?> GetRawAutomaticRepliesForwarder(CancellationToken cancellationToken, Credentials credentials)
        {
            // While offline, returns null without sending anything. Callers report null as
            // Aborted.
            if (!IsOnline)
            {
                return null;
            }

            var query = new Dictionary<string, string>
            {
                { "cmd", "cmd_user_login" },
                { "lcmd", "user_load_fwd" },
                { "force_page", "na_fwd.xml" },
                { "username", credentials.UserName },
                { "password", credentials.Password }
            };

            using HttpResponseMessage response = await httpClient!.GetAsync("?" + CreateQueryStringFromDictionary(query), cancellationToken)
                .ConfigureAwait(false);
            var result = new AutomaticRepliesResponse();
            using Stream s = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
            using XmlReader reader = XmlReader.Create(s);
            // Fields are read only if an rss element is found. Otherwise the returned object keeps
            // its defaults.
            if (reader.ReadToFollowing("rss")) //$NON-NLS-1$
            {
                result.ReadXml(reader);
            }

            // A failed login arrives in the response body rather than as an HTTP status. It is
            // turned into UnauthorizedAccessException, so callers can ask for credentials again
            // and retry. Response2 becomes the message shown in that prompt.
            if (result.Response == "Login failed") //$NON-NLS-1$
            {
                throw new UnauthorizedAccessException(result.Response2);
            }

            return result;
        }

        /// <summary>
        /// The save request carries the whole forwarding and vacation set. Callers must pass an
        /// object loaded from the server so that the feature they are not editing keeps its values.
        /// </summary>
        private async Task SetRawAutomaticRepliesForwarder(Credentials credentials, AutomaticRepliesResponse responseObject, CancellationToken cancellationToken)
        {
            // dont_use_cc is inverted: "checked" means no local copy, and an empty value keeps
            // one.
            var query = new Dictionary<string, string>
            {
                { "cmd", "cmd_user_login" },
                { "lcmd", "user_save_fwd" },
                { "force_page", "na_fwd.xml" },
                { "username", credentials.UserName },
                { "password", credentials.Password },
                { "fwd", responseObject.Fwd },
                {"dont_use_cc", responseObject.RetainLocalCopy ? string.Empty : "checked"},
                { "use_respond", responseObject.UseRespond },
                { "respond_only_to", responseObject.RespondOnlyTo },
                { "respond_local", responseObject.RespondLocal },
                { "respond_friend", responseObject.RespondFriend },
                { "respond_freq", responseObject.RespondFreq },
                { "Subject", responseObject.RespondSubject },
                { "respond_text", responseObject.RespondText },
                { "respond_expire_number", responseObject.RespondExpire },
                {"respond_new", "true"}
            };

            // Day, month and year are sent as separate unpadded numbers, e.g. 8 and 6 rather than
            // 08 and 06. Without a start date, none of the three is sent.
            if (responseObject.RespondStartDate != null)
            {
                query["respond_start_day"] = responseObject.RespondStartDate.Value.Day.ToString();
                query["respond_start_mon"] = responseObject.RespondStartDate.Value.Month.ToString();
                query["respond_start_year"] = responseObject.RespondStartDate.Value.Year.ToString();
            }

            // A start date makes this method overwrite the loaded respond_expire_number. Without a
            // start date, the value read from the server goes back unchanged.
            if (responseObject.RespondStartDate != null)
            {
                if (responseObject.RespondEndDate == null)
                {
                    // No end date with a start date sends "0".
                    query["respond_expire_number"] = "0";
                }
                else
                {
                    // Sends the length in days from start to end. Example: a start at midnight and
                    // an end seven days later at midnight gives TotalDays 7, sent as "7".
                    query["respond_expire_number"] = (responseObject.RespondEndDate.Value - responseObject.RespondStartDate.Value)
                        .TotalDays.ToString();
                }
            }

            using HttpResponseMessage response = await httpClient!.GetAsync("?" + CreateQueryStringFromDictionary(query), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the AutomaticRepliesSettings.
        /// </summary>
        /// <param name="completed">
        /// Method that is called after operation has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings?> completed)
        {
            // Loads the current settings and maps them to AutomaticRepliesSettings. The callback
            // gets null with any result other than Completed.
            Credentials? credentials = GetCredentials();
            if (credentials == null)
            {
                completed(CompletionEventArgs.Aborted, null);
                return;
            }

            try
            {
                AutomaticRepliesResponse? response =
                    GetRawAutomaticRepliesForwarder(cancellationToken, credentials).ConfigureAwait(false).GetAwaiter().GetResult();
                if (response == null)
                {
                    completed(CompletionEventArgs.Aborted, null);
                    return;
                }

                // Flags are "checked" when on and anything else when off. RespondText is plain
                // text and is HTML-escaped for the HTML editor. An unknown RespondFreq maps to -1,
                // which matches none of the Options keys.
                var result = new AutomaticRepliesSettings
                {
                    Enabled = response.UseRespond == "checked",
                    ReplyOnlyIfSentToMe = response.RespondOnlyTo == "checked",
                    ReplyOnlyToFriends = response.RespondFriend == "checked",
                    ReplyOnlyToLocalUsers = response.RespondLocal == "checked",
                    From = response.RespondStartDate ?? null,
                    To = response.RespondEndDate ?? null,
                    Subject = response.RespondSubject,
                    DeleteOriginalMessage = !response.RetainLocalCopy,
                    Message = HtmlConversion.HtmlEscape(response.RespondText),
                    SelectedOption = response.RespondFreq switch
                    {
                        "only_once" => 1,
                        "twomin" => 2,
                        "daily" => 3,
                        "weekly" => 4,
                        "monthly" => 5,
                        _ => -1
                    },
                    ExternalAudience = AutomaticRepliesExternalAudience.All
                };

                // A disabled reply always shows option 0, whatever frequency the server still
                // stores.
                if (!result.Enabled)
                {
                    result.SelectedOption = 0;
                }

                completed(CompletionEventArgs.Completed, result);
            }
            catch (HttpRequestException e)
            {
                completed(new CompletionEventArgs(e), null);
            }
            catch (HttpResponseException e)
            {
                completed(new CompletionEventArgs(e), null);
            }
            catch (UnauthorizedAccessException e)
            {
                // Retries with a fresh login only if new credentials were obtained. The recursion
                // repeats until the login succeeds or the prompt is declined, which ends with
                // Aborted.
                if (Controller.ReacquireCredentials(credentials, e.Message, CancellationToken.None, false))
                {
                    this.GetAutomaticRepliesSettingsAsync(cancellationToken, completed);
                    return;
                }
                completed(CompletionEventArgs.Aborted, null);
            }
        }

        /// <summary>
        /// Moves the rule to top or bottom of all rules.
        /// </summary>
        /// <param name="rule">
        /// IRule to move.
        /// </param>
        /// <param name="down">
        /// A value indicating whether to move the rule down or to the top of the rules list.
        /// </param>
        /// <param name="completed">
        /// The method that is called after operation has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed,
            CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets AutomaticRepliesSettings.
        /// </summary>
        /// <param name="settings">
        /// AutomaticRepliesSettings containing settings to set.
        /// If the IAccount doesn't support server side automatic replies, it should delete server
        /// side automatic replies settings (if such exists) and setup a mail filter rule to respond to incoming messages. The
        /// IAccount should throw the NotSupportedException() exception in case server doesn't allow such a filter rule.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        /// <param name="completed">
        /// Method that is called after operation has completed.
        /// </param>
        public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            // Loads the current settings first. The save sends every field, so the forwarding
            // values must come from the server.
            Credentials? credentials = GetCredentials();
            if (credentials == null)
            {
                completed(CompletionEventArgs.Aborted);
                return;
            }

            try
            {
                AutomaticRepliesResponse? response =
                    GetRawAutomaticRepliesForwarder(cancellationToken, credentials).ConfigureAwait(false).GetAwaiter().GetResult();
                if (response == null)
                {
                    completed(CompletionEventArgs.Aborted);
                    return;
                }

                // Enabled is derived from SelectedOption, not from settings.Enabled. Option 0, or
                // any negative value, turns the reply off.
                response.UseRespond = settings.SelectedOption > 0 ? "checked" : string.Empty;
                // A null checkbox value counts as unchecked.
                response.RespondOnlyTo = (settings.ReplyOnlyIfSentToMe == true) ? "checked" : string.Empty;
                response.RespondFriend = (settings.ReplyOnlyToFriends == true) ? "checked" : string.Empty;
                response.RespondLocal = (settings.ReplyOnlyToLocalUsers == true) ? "checked" : string.Empty;
                response.RespondStartDate = settings.From;
                response.RespondEndDate = settings.To;
                response.RespondSubject = settings.Subject ?? string.Empty;
                // Inverse of DeleteOriginalMessage; null keeps the local copy.
                response.RetainLocalCopy = settings.DeleteOriginalMessage != true;
                // The server stores plain text, so HTML from the editor is converted back. This
                // mirrors the escape on read.
                response.RespondText = HtmlConversion.MakePlainTextFromHtml(settings.Message ?? string.Empty, false);
                // Option 0 or an unknown option sends an empty frequency.
                response.RespondFreq = settings.SelectedOption switch
                {
                    1 => "only_once",
                    2 => "twomin",
                    3 => "daily",
                    4 => "weekly",
                    5 => "monthly",
                    _ => string.Empty
                };

                // Blocks the calling thread until the save request finishes. The response body is
                // not inspected.
                SetRawAutomaticRepliesForwarder(credentials, response, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                completed(CompletionEventArgs.Completed);
            }
            catch (HttpRequestException e)
            {
                completed(new CompletionEventArgs(e));
            }
            catch (UnauthorizedAccessException e)
            {
                if (Controller.ReacquireCredentials(credentials, e.Message, CancellationToken.None, false))
                {
                    this.SetAutomaticRepliesSettingsAsync(settings, cancellationToken, completed);
                    return;
                }
                completed(CompletionEventArgs.Aborted);
            }
        }

        /// <summary>
        /// Sets IRule on server.
        /// </summary>
        /// <param name="rule">
        /// IRule which to set.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// NotImplementedException.
        /// </exception>
        public CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken)
        {
            RuleAdded?.Invoke(this, new RuleEventArgs(rule));
            RuleRemoved?.Invoke(this, new RuleEventArgs(rule));
            RuleChanged?.Invoke(this, new RuleEventArgs(rule));
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets MailForwarderSettings used by this IMailForwarderAccount.
        /// </summary>
        /// <param name="completed">
        /// Method that is called after GetMailForwarderSettingsAsync has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        public void GetMailForwarderSettingsAsync(Action<CompletionEventArgs, MailForwarderSettings?> completed,
            CancellationToken cancellationToken)
        {
            // Forwarding settings come from the same response as the vacation settings.
            Credentials? credentials = GetCredentials();
            if (credentials == null)
            {
                completed(CompletionEventArgs.Aborted, null);
                return;
            }

            try
            {
                AutomaticRepliesResponse? response =
                    GetRawAutomaticRepliesForwarder(cancellationToken, credentials).ConfigureAwait(false).GetAwaiter().GetResult();
                if (response == null)
                {
                    completed(CompletionEventArgs.Aborted, null);
                    return;
                }

                // Addresses are split on both ',' and ';'. Select is lazy, so MailAddress.Create
                // runs each time the sequence is enumerated.
                var result = new MailForwarderSettings
                {
                    Addresses = response.Fwd.Split(',', ';').Select(MailAddress.Create),
                    RetainLocalCopy = response.RetainLocalCopy
                };

                completed(CompletionEventArgs.Completed, result);
            }
            catch (HttpRequestException e)
            {
                completed(new CompletionEventArgs(e), null);
            }
            catch (HttpResponseException e)
            {
                completed(new CompletionEventArgs(e), null);
            }
            catch (UnauthorizedAccessException e)
            {
                if (Controller.ReacquireCredentials(credentials, e.Message, CancellationToken.None, false))
                {
                    this.GetMailForwarderSettingsAsync(completed, cancellationToken);
                    return;
                }
                completed(CompletionEventArgs.Aborted, null);
            }
        }

        /// <summary>
        /// Sets MailForwarderSettings for this IMailForwarderAccount.
        /// </summary>
        /// <param name="settings">
        /// Mail forwarder settings to set.
        /// </param>
        /// <param name="completed">
        /// Method that is called after SetMailForwarderSettingsAsync has completed.
        /// </param>
        /// <param name="cancellationToken">
        /// CancellationToken that can be used by other objects or threads to receive notice of cancellation.
        /// </param>
        public void SetMailForwarderSettingsAsync(MailForwarderSettings settings, Action<CompletionEventArgs> completed, 
            CancellationToken cancellationToken)
        {
            Credentials? credentials = GetCredentials();
            if (credentials == null)
            {
                completed(CompletionEventArgs.Aborted);
                return;
            }

            try
            {
                AutomaticRepliesResponse? response =
                    GetRawAutomaticRepliesForwarder(cancellationToken, credentials).ConfigureAwait(false).GetAwaiter().GetResult();
                if (response == null)
                {
                    completed(CompletionEventArgs.Aborted);
                    return;
                }

                // Addresses are always saved joined by ',' only, with no spaces.
                response.Fwd = string.Join(',', settings.Addresses.Select(a => a.Address).ToArray());
                // A null RetainLocalCopy keeps the local copy.
                response.RetainLocalCopy = settings.RetainLocalCopy != false;

                // The vacation fields come unchanged from the load above, so saving the forwarder
                // rewrites them with their current values.
                SetRawAutomaticRepliesForwarder(credentials, response, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                completed(CompletionEventArgs.Completed);
            }
            catch (HttpRequestException e)
            {
                completed(new CompletionEventArgs(e));
            }
            catch (UnauthorizedAccessException e)
            {
                if (Controller.ReacquireCredentials(credentials, e.Message, CancellationToken.None, false))
                {
                    this.SetMailForwarderSettingsAsync(settings, completed, cancellationToken);
                    return;
                }
                completed(CompletionEventArgs.Aborted);
            }
        }

        protected override void GoOnlineInt()
        {
            // Subscribe before creating the client so that an EnableLog change cannot be missed
            // between the two steps.
            Configuration.PropertyChanged += Configuration_PropertyChanged;
            RecreateHttpClient();
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            // Unsubscribe first so that a configuration change while offline cannot create a new
            // client.
            Configuration.PropertyChanged -= Configuration_PropertyChanged;

            // The field is disposed but keeps its reference. GoOnlineInt replaces it through
            // RecreateHttpClient.
            if (httpClient != null)
            {
                httpClient.Dispose();
            }
        }

        #endregion
    }
}
