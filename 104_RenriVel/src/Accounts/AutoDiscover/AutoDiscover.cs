/*
 * Runs autodiscovery providers in order for a mail address until one gives a final answer.
 * PerformAutodiscoveryLoopOnly walks the providers with a LoopStatus that keeps the enumerator,
 * the current provider, its last result, a redirect count and the user's host-permission answer,
 * so a call that returns Unauthorized or Retry can be resumed with the same provider.
 * PerformAutodiscovery drives that loop: on Unauthorized it asks for a login and tries again with
 * the new credentials, on Retry it asks whether to repeat, and any other status ends the search.
 * The static provider array fixes the default order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Licensing;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Mail;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Smtp;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;

namespace RenriVel.Accounts.AutoDiscover
{
    using ICredentials = System.Net.ICredentials;

    /// <summary>
    /// Immutable progress report; the loop sends one with Forms.Running in both status fields when
    /// it starts each provider.
    /// </summary>
    public class AutoDiscoverProgress
    {
        private readonly Provider provider;
        private readonly string status;
        private readonly string simpleStatus;

        public AutoDiscoverProgress(Provider provider, string status, string simpleStatus)
        {
            this.provider = provider;
            this.status = status;
            this.simpleStatus = simpleStatus;
        }

        public Provider Provider => provider;

        public string Status => status;

        public string SimpleStatus => simpleStatus;
    }

    /// <summary>
    /// Immutable input for one provider call. LastResult is that provider's previous result (a
    /// fresh AutoDiscoverResult on the first call), and AllowHost carries LoopStatus.AllowUri.
    /// </summary>
    public class AutoDiscoverRequest
    {
        public AutoDiscoverRequest(MailAddress mailAddress, AutoDiscoverResult lastResult = null, ICredentials credentials = null, bool allowHost = false)
        {
            MailAddress = mailAddress;
            LastResult = lastResult;
            Credentials = credentials;
            AllowHost = allowHost;
        }

        public MailAddress MailAddress { get; }

        public AutoDiscoverResult LastResult { get; }

        public ICredentials Credentials { get; }

        public bool AllowHost { get; }
    }
    
    public sealed class AutoDiscover
    {
        #region Nested types

        /// <summary>
        /// Carries position and choices between calls to PerformAutodiscoveryLoopOnly. Reset
        /// disposes the enumerator and clears everything, so the next call starts again from the
        /// first provider.
        /// </summary>
        public class LoopStatus : IDisposable
        {
            private IEnumerator<Provider> enumerator;
            private AutoDiscoverResult result;
            private Provider provider;
            /// <summary>
            /// AllowUri is a one-call permission for a host offered through SeeOther.
            /// AllowUriAllTheSame keeps that answer for every later call.
            /// </summary>
            private bool allowUri;
            private bool allowUriAllTheSame;
            /// <summary>
            /// Counts the Redirect results from the current provider and is set back to 0 when a
            /// new provider starts.
            /// </summary>
            private int redirectCount;

            public LoopStatus()
            {
                Reset();
            }

            public void Reset()
            {
                enumerator?.Dispose();

                enumerator = null;
                result = null;
                provider = null;
                allowUri = false;
                allowUriAllTheSame = false;
                redirectCount = 0;
            }

            public IEnumerator<Provider> Enumerator
            {
                get => enumerator;
                set => enumerator = value;
            }

            public AutoDiscoverResult Result
            {
                get => result;
                set => result = value;
            }

            public Provider Provider
            {
                get => provider;
                set => provider = value;
            }

            public bool AllowUri
            {
                get => allowUri;
                set => allowUri = value;
            }

            public bool AllowUriAllTheSame
            {
                get => allowUriAllTheSame;
                set => allowUriAllTheSame = value;
            }

            public int RedirectCount
            {
                get => redirectCount;
                set => redirectCount = value;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                        enumerator = null;
                    }
                }
            }
        }

        #endregion

        public static Provider[] Providers => providers;

        public static AutoDiscoverStatus PerformAutodiscovery(MailAddress autodiscoveryAddress, IEnumerable<Provider> providers, Action<AutoDiscoverProgress> progressCallback, CancellationToken token, out AutoDiscoverResult resultOut, ref bool savePasswordOut, Form parentForm)
        {
            return PerformAutodiscovery(autodiscoveryAddress, providers, progressCallback, token, out resultOut, ref savePasswordOut, parentForm, null);
        }

        /// <summary>
        /// Starts without credentials when password is null. The same LoopStatus is used for every
        /// round, so a retry resumes with the provider that asked for it. savePasswordOut is
        /// written only when the method ends.
        /// </summary>
        public static AutoDiscoverStatus PerformAutodiscovery(MailAddress autodiscoveryAddress, IEnumerable<Provider> providers, Action<AutoDiscoverProgress> progressCallback, CancellationToken token, out AutoDiscoverResult resultOut, ref bool savePasswordOut, Form parentForm, string password)
        {
            AutoDiscoverStatus status = AutoDiscoverStatus.NotFound;
            AutoDiscoverResult result = null;

            bool savePassword = savePasswordOut;
            int retryCount = 0;
            
            using (var loopStatus = new LoopStatus())
            {          
                bool loop = false;
                var credentials = CreateDefaultCredentials(autodiscoveryAddress.Address, password);

                while (!loop)
                {
                    status = PerformAutodiscoveryLoopOnly(loopStatus, autodiscoveryAddress, providers, progressCallback, token, out result, parentForm, credentials);
                    switch (status)
                    {
                        case AutoDiscoverStatus.Unauthorized:
                            bool abort = false;

                            // retryCount is 0, 1 and 2 on the first three Unauthorized results, so
                            // the user is prompted up to three times; the fourth Unauthorized ends
                            // the search with that status.
                            if (retryCount++ >= 3)
                            {
                                loop = true;
                                break;
                            }
                            
                            Marshalling.SafeInvoke(parentForm, new MethodInvoker(delegate
                            {
                                if (token.IsCancellationRequested)
                                {
                                    abort = true;
                                    return;
                                }

                                using (var login = new formLogin(Forms.Autodiscover, Forms.Autodiscover, null))
                                {
                                    login.SavePassword = savePassword;
                                    login.UserName = autodiscoveryAddress.Address;
                                    if (login.ShowDialog(parentForm) == DialogResult.OK)
                                    {
                                        // The login dialog's user name is used as typed, without
                                        // the domain split done by CreateDefaultCredentials.
                                        credentials = new NetworkCredential(login.UserName, login.Password);
                                        savePassword = login.SavePassword;
                                    }
                                    else
                                        abort = true;
                                }
                            }));

                            if (abort)
                            {
                                loop = true;
                                break;
                            }

                            // Loops back with the same LoopStatus, so the provider that returned
                            // Unauthorized is called again with the new credentials and its
                            // previous result.
                            continue;

                        case AutoDiscoverStatus.Retry:
                            bool repeat = false;
                            Marshalling.SafeInvoke(parentForm, new MethodInvoker(delegate
                            {
                                if (token.IsCancellationRequested)
                                    return;

                                if (Common.UI.MessageBox.Show(parentForm, Forms.AutoconfigurationServerDetectedCredentialsRejectedText, Forms.AutoconfigurationServerDetectedCredentialsRejectedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    repeat = true;
                            }));

                            // A No answer, or a cancelled token, which skips the question, ends
                            // the search with the Retry status.
                            if (!repeat)
                                loop = true;

                            continue;
                        
                        // OK, NotFound, NotSupported, DomainNotFound and UserAborted all end the
                        // search and are returned as they are.
                        default:
                            loop = true;
                            break;
                    }
                }
            }

            savePasswordOut = savePassword;
            resultOut = result;
            return status;
        }

        public static ICredentials CreateDefaultCredentials(string username, string password)
        {
            if (password != null)
            {
                int index = username.IndexOf('\\');
                if (index != -1)
                    return new NetworkCredential(username.Substring(index + 1), password, username.Substring(0, index));

                return new NetworkCredential(username, password);
            }
            
            return null;
        }

        public static AutoDiscoverStatus PerformAutodiscoveryLoopOnly(LoopStatus loopStatus, MailAddress autodiscoveryAddress, IEnumerable<Provider> providers, Action<AutoDiscoverProgress> progressCallback, CancellationToken token, out AutoDiscoverResult resultOut, Form parentForm, string username, string password)
        {
            return PerformAutodiscoveryLoopOnly(loopStatus, autodiscoveryAddress, providers, progressCallback, token, out resultOut, parentForm, CreateDefaultCredentials(username, password));
        }

        public static AutoDiscoverStatus PerformAutodiscoveryLoopOnly(LoopStatus loopStatus, MailAddress autodiscoveryAddress, IEnumerable<Provider> providers, Action<AutoDiscoverProgress> progressCallback, CancellationToken token, out AutoDiscoverResult resultOut, Form parentForm, ICredentials credentials)
        {
            // The provider enumerator is created only on the first call; later calls continue from
            // the current provider or move to the next one.
            if (loopStatus.Enumerator == null)
            {
                loopStatus.Enumerator = providers.GetEnumerator();
                loopStatus.Enumerator.Reset();
            }

            while (true)
            {
                // Cancellation is reported as NotFound with a null result, not as UserAborted.
                if (token.IsCancellationRequested)
                {
                    resultOut = null;
                    return AutoDiscoverStatus.NotFound;
                }

                // A new provider is taken only when none is current. NotFound, and a provider
                // whose redirects ran out, clear it.
                if (loopStatus.Provider == null)
                {
                    if (!loopStatus.Enumerator.MoveNext())
                    {
                        resultOut = null;
                        return AutoDiscoverStatus.NotFound;
                    }
                
                    loopStatus.Provider = loopStatus.Enumerator.Current;
                    progressCallback(new AutoDiscoverProgress(loopStatus.Provider, Forms.Running, Forms.Running));

                    loopStatus.RedirectCount = 0;
                    loopStatus.Result = new AutoDiscoverResult();
                }

                // The provider's previous result is passed back in, and the returned result
                // replaces it.
                loopStatus.Result = loopStatus.Provider.TryCreateAccount(new AutoDiscoverRequest(autodiscoveryAddress, loopStatus.Result, credentials, loopStatus.AllowUri), progressCallback, token);
                // Unless the user chose the same answer for all hosts, permission to use an
                // offered host lasts for this one call only.
                if (!loopStatus.AllowUriAllTheSame)
                    loopStatus.AllowUri = false;

                if (token.IsCancellationRequested)
                {
                    resultOut = null;
                    return AutoDiscoverStatus.NotFound;
                }
                
                switch (loopStatus.Result.Status)
                {
                    case AutoDiscoverStatus.OK:
                    case AutoDiscoverStatus.Unauthorized:
                    case AutoDiscoverStatus.NotSupported:
                    case AutoDiscoverStatus.Retry:
                    case AutoDiscoverStatus.DomainNotFound:
                    case AutoDiscoverStatus.UserAborted:
                        // These statuses go back to the caller with the provider still current, so
                        // a later call resumes with it.
                        resultOut = loopStatus.Result;
                        return loopStatus.Result.Status;

                    case AutoDiscoverStatus.Redirect:
                        // RedirectCount is 0, 1 and 2 on the first three Redirect results, so the
                        // same provider is called again up to three times; the fourth Redirect
                        // moves on to the next provider.
                        if (loopStatus.RedirectCount++ < 3)
                            continue;

                        loopStatus.Provider = null;
                        break;

                    case AutoDiscoverStatus.SeeOther:
                        bool cancelled = false;

                        // The dialog asks whether to use Result.Host. With the verification box
                        // ticked, Yes or No is kept for later SeeOther results, which then skip
                        // the dialog. Closing the dialog any other way throws
                        // InvalidOperationException.
                        if (!loopStatus.AllowUriAllTheSame)
                        {
                            Marshalling.SafeInvoke(parentForm, new MethodInvoker(delegate
                            {
                                if (token.IsCancellationRequested)
                                    return;

                                var task = new TaskDialog();
                                task.WindowTitle = Forms.AuthenticationRequiredTitle;
                                task.Content = string.Format(Forms.AuthenticationRequiredContent, loopStatus.Result.Host);
                                task.MainIcon = MessageBoxIcon.Question;
                                task.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No | TaskDialogCommonButtons.Cancel;
                                task.DefaultButton = (int)DialogResult.Yes;
                                task.VerificationFlagChecked = false;
                                task.VerificationText = Forms.AuthenticationRequiredVerification;

                                switch ((DialogResult)task.Show(parentForm))
                                {
                                    case DialogResult.Yes:
                                        if (task.VerificationFlagChecked)
                                            loopStatus.AllowUriAllTheSame = true;

                                        loopStatus.AllowUri = true;
                                        break;

                                    case DialogResult.No:
                                        if (task.VerificationFlagChecked)
                                            loopStatus.AllowUriAllTheSame = true;

                                        loopStatus.AllowUri = false;
                                        break;

                                    case DialogResult.Cancel:
                                        cancelled = true;
                                        break;

                                    default:
                                        throw new InvalidOperationException();
                                }
                            }));
                        }
                        
                        if (token.IsCancellationRequested)
                        {
                            resultOut = null;
                            return AutoDiscoverStatus.NotFound;
                        }

                        // After Yes or No, the same provider runs again with its SeeOther result
                        // as LastResult; Cancel returns UserAborted together with that result.
                        if (!cancelled)
                            continue;

                        resultOut = loopStatus.Result;
                        return AutoDiscoverStatus.UserAborted;

                    case AutoDiscoverStatus.NotFound:
                        loopStatus.Provider = null;
                        break;

                    // A status not handled above is treated as an error.
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// The search order: DomainVerifier first and MailSettingsProvider last, with AppleProvider
        /// fifth.
        /// </summary>
        private static readonly Provider[] providers =
        {
            new DomainVerifier(),
            new XmlProviderServices(),
            new Office365Provider(),
            new XmlProviderAutodiscover(),
            new AppleProvider(),
            new MailSettingsProvider()
        };
    }
}
