/*
 * Runs account autodiscovery by asking a sequence of providers in turn until one gives a final
 * answer. PerformAutodiscoveryAsync is the outer loop. It calls PerformAutodiscoveryLoopOnlyAsync
 * repeatedly with one LoopStatus, which holds the provider enumerator, the current provider, its
 * last result, the redirect count and the host permission. Because that state survives between
 * calls, a later call resumes at the same provider instead of starting over. The inner loop
 * handles redirects, host prompts and moving to the next provider itself, and returns to the outer
 * loop for credential prompts, retries and final results.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Storage;

namespace RenriVel.Accounts.AutoDiscover
{
    using ICredentials = System.Net.ICredentials;

    /// <summary>
    /// Scans for mail, LDAP and CardDAV accounts
    /// </summary>
    public class AutoDiscover
    {
        /// <summary>
        /// Resumable cursor over the providers, shared by every inner call of one run; a null
        /// Provider means the next step advances the enumerator, a non-null one means the same
        /// provider is asked again with its last result.
        /// </summary>
        public class LoopStatus : IDisposable
        {
            /// <summary>
            /// Created from the providers on the first inner call and owned here; Reset and Dispose
            /// both dispose it.
            /// </summary>
            IEnumerator<Provider?>? enumerator;
            AutoDiscoverResult? result;
            Provider? provider;
            /// <summary>
            /// Passed to the provider as allowHost for one call and then cleared, unless
            /// AllowUriAllTheSame is set, in which case it keeps its value and later SeeOther
            /// results show no prompt.
            /// </summary>
            bool allowUri;
            bool allowUriAllTheSame;
            /// <summary>
            /// Counts Redirect results from the current provider; zeroed whenever a new provider is
            /// taken.
            /// </summary>
            int redirectCount;

            public LoopStatus()
            {
                this.Reset();
            }

            /// <summary>
            /// Disposes any enumerator before clearing the fields, so the next inner call starts
            /// again from the first provider.
            /// </summary>
            public void Reset()
            {
                if (this.enumerator != null)
                    this.enumerator.Dispose();

                this.enumerator = null;
                this.result = null;
                this.provider = null;
                this.allowUri = false;
                this.allowUriAllTheSame = false;
                this.redirectCount = 0;
            }

            public IEnumerator<Provider?>? Enumerator { get => this.enumerator; set => this.enumerator = value; }
            public AutoDiscoverResult? Result { get => this.result; set => this.result = value; }
            public Provider? Provider { get => this.provider; set => this.provider = value; }
            public bool AllowUri { get => this.allowUri; set => this.allowUri = value; }
            public bool AllowUriAllTheSame { get => this.allowUriAllTheSame; set => this.allowUriAllTheSame = value; }
            public int RedirectCount { get => this.redirectCount; set => this.redirectCount = value; }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the enumerator holds a resource; with disposing false nothing is released.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (this.enumerator != null)
                    {
                        this.enumerator.Dispose();
                        this.enumerator = null;
                    }
                }
            }
        }

        /// <summary>
        /// Performs an account setup via an Auto/ConfigDiscover sequence
        /// </summary>
        public async Task<(AutoDiscoverResult result, bool savePass)> PerformAutodiscoveryAsync(
            MailAddress autodiscoveryAddress,
            IEnumerable<Provider> providers,
            Action<AutoDiscoverProgress> progressCallback,
            CancellationToken token,
            bool savePassword,
            IAutoDiscoverController controller,
            IInteractionController interactionController)
        {
            AutoDiscoverResult result = AutoDiscoverResult.NotFound;
            // The first provider call goes out without credentials; only an Unauthorized answer
            // replaces them with ones the user enters.
            ICredentials? credentials = null;
            var savePass = savePassword;
            var unauthorizedCount = 0;

            // One LoopStatus for the whole run, so a call made after a credential prompt resumes
            // at the provider that asked for it; using disposes its enumerator when the method
            // exits.
            using var loopStatus = new LoopStatus();

            try
            {
                // PerformAutodiscoveryLoopAsync loop
                var finished = false;
                while (!finished)
                {
                    result = await this.PerformAutodiscoveryLoopOnlyAsync(
                        loopStatus,
                        autodiscoveryAddress,
                        providers,
                        progressCallback,
                        token,
                        controller,
                        credentials,
                        interactionController);

                    // Evaluate (without AllowUri)
                    switch (result.Status)
                    {
                        case AutoDiscoverStatus.Unauthorized:
                            var abort = false;

                            // Post-increment: the first three Unauthorized answers see counts 0, 1
                            // and 2 and prompt for credentials; the fourth sees 3 and ends the
                            // run, returning that Unauthorized result.
                            if (unauthorizedCount++ >= 3)
                            {
                                finished = true;
                            }
                            else
                            {
                                // ask the UI for new credentials
                                var (ok, newUsername, newPassword, newSavePassword) = controller.OnRequestCredentials(
                                    autodiscoveryAddress.Address,
                                    savePass,
                                    token);

                                // A declined prompt ends the run with the Unauthorized result.
                                if (ok)
                                {
                                    // The new credentials apply to every later provider call in
                                    // this run, including the provider that asked for them.
                                    credentials = new NetworkCredential(
                                        newUsername,
                                        newPassword);
                                    // The user's choice replaces the caller's savePassword in the
                                    // returned tuple.
                                    savePass = newSavePassword;
                                }
                                else
                                    abort = true;

                                if (abort)
                                    finished = true;
                            }
                            break;

                        // If the controller agrees, the loop asks the same provider again with the
                        // same credentials, because a Retry result leaves loopStatus.Provider set.
                        case AutoDiscoverStatus.Retry:
                            if (!controller.OnRetryWithDifferentCredentials(token))
                                finished = true;
                            break;

                        // OK, NotSupported, DomainNotFound, UserAborted, SiteCertificateNotTrusted
                        // and NotFound end the run with that result; the inner loop reports
                        // cancellation as NotFound.
                        default:
                            finished = true;
                            break;
                    }
                }

                return (result, savePass);
            }
            finally
            {
            }
        }

        public static ICredentials? CreateDefaultCredentials(string username, string password)
        {
            if((password != null) && (password.Length > 0))
            {
                var boundary = username.IndexOf('\\');
                if(boundary != -1)
                    return new NetworkCredential(username.Substring(boundary + 1), password, username.Substring(0, boundary));
                else
                    return new NetworkCredential(username, password);
            }
            else
                return null;
        }

        /// <summary>
        /// Performs the actual AutoDiscoverLoop without taking global config info into consideration
        /// </summary>
        public async Task<AutoDiscoverResult> PerformAutodiscoveryLoopOnlyAsync(
            LoopStatus loopStatus,
            MailAddress autodiscoveryAddress,
            IEnumerable<Provider> providers,
            Action<AutoDiscoverProgress> progressCallback,
            CancellationToken token,
            IAutoDiscoverController controller,
            ICredentials? credentials,
            IInteractionController interactionController)
        {
            // Only the first call of a run creates the enumerator; later calls continue with it,
            // so providers already passed over are not asked again.
            if (loopStatus.Enumerator == null)
            {
                loopStatus.Enumerator = providers.GetEnumerator();
                loopStatus.Enumerator.Reset();
            }

            for(;;)
            {
                // Cancellation is reported as NotFound rather than thrown, both before and after
                // each provider call.
                if (token.IsCancellationRequested)
                    return AutoDiscoverResult.NotFound;

                // Provider is null at the start and after a NotFound or a fourth redirect; running
                // out of providers ends with NotFound.
                if (loopStatus.Provider == null)
                {
                    if (!loopStatus.Enumerator.MoveNext())
                        return AutoDiscoverResult.NotFound;

                    // not found for the next provider -> start from scratch
                    loopStatus.Provider = loopStatus.Enumerator.Current;

                    // Progress is reported once per provider, when it is taken, not on each
                    // redirect or retry.
                    progressCallback(controller.GetProgressRunning(loopStatus.Provider));

                    loopStatus.RedirectCount = 0;
                    // An empty result is handed to the new provider as lastResult, so it sees
                    // nothing from the previous provider.
                    loopStatus.Result = new AutoDiscoverResult();
                }

                // The provider's previous answer (a Redirect, SeeOther or Unauthorized result, for
                // example) goes back as lastResult so it can continue from there; allowHost
                // carries the permission from the last SeeOther prompt.
                loopStatus.Result = await loopStatus.Provider.TryCreateAccountAsync(
                    new AutoDiscoverRequest(autodiscoveryAddress,
                        lastResult: loopStatus.Result, credentials: credentials, allowHost: loopStatus.AllowUri),
                    progressCallback,
                    interactionController,
                    token);

                // Enforces the one-step lifetime of AllowUri.
                if (!loopStatus.AllowUriAllTheSame)
                    loopStatus.AllowUri = false;

                if (token.IsCancellationRequested)
                    return AutoDiscoverResult.NotFound;

                // Every status except Redirect, SeeOther and NotFound returns without clearing
                // Provider, so a further call with the same LoopStatus asks the same provider
                // again.
                switch (loopStatus.Result.Status)
                {
                    case AutoDiscoverStatus.OK:
                        /* finished */
                        return loopStatus.Result;

                    case AutoDiscoverStatus.Unauthorized:
                        /* notify the caller that it is time to ask the user for new credentials */
                        return loopStatus.Result;

                    case AutoDiscoverStatus.NotSupported:
                        /* provider not applicable */
                        return loopStatus.Result;

                    case AutoDiscoverStatus.Retry:
                    case AutoDiscoverStatus.DomainNotFound:
                    case AutoDiscoverStatus.UserAborted:
                    case AutoDiscoverStatus.SiteCertificateNotTrusted:
                        return loopStatus.Result;

                    // Counts 0, 1 and 2 loop back to the same provider with the redirect as
                    // lastResult; the fourth Redirect (count 3) drops the provider and the next
                    // one is taken.
                    case AutoDiscoverStatus.Redirect:
                        /* a provider wants to redirect us to a different address */
                        if (loopStatus.RedirectCount++ >= 3)
                            loopStatus.Provider = null;
                        break;

                    case AutoDiscoverStatus.SeeOther:
                        /* a provider wants to redirect us to a different address */
                        var cancelled = false;
                        // Once AllowUriAllTheSame is set, the earlier answer stands: no prompt,
                        // and AllowUri keeps its value.
                        if (!loopStatus.AllowUriAllTheSame)
                        {
                            var host = loopStatus.Result.Host;
                            // A SeeOther without a host cannot be shown to the user, so it is
                            // treated as cancelled and gives UserAborted.
                            if (!String.IsNullOrWhiteSpace(host) )
                            {
                                // We must handle AllowUri correctly (AllowUri setting only lasts for one step)
                                var (userAnswer, userWantsToVerify) = controller.OnSendCredentialsPrompt(
                                    host,
                                    token);
                                switch(userAnswer)
                                {
                                    // Yes sets allowHost for the next call; with userWantsToVerify
                                    // the choice lasts for the rest of the run.
                                    case IAutoDiscoverController.SendCredentialsResult.Yes:
                                        if(userWantsToVerify)
                                            loopStatus.AllowUriAllTheSame = true;
                                        loopStatus.AllowUri = true;
                                        break;
                                    
                                    // No leaves allowHost false; with userWantsToVerify later
                                    // SeeOther results skip the prompt and keep it false.
                                    case IAutoDiscoverController.SendCredentialsResult.No:
                                        if(userWantsToVerify)
                                            loopStatus.AllowUriAllTheSame = true;
                                        loopStatus.AllowUri = false;
                                        break;
                                    
                                    case IAutoDiscoverController.SendCredentialsResult.Cancel:
                                        cancelled = true;
                                        break;
                                    
                                    default:
                                        throw new InvalidOperationException();
                                }
                            }
                            else
                            {
                                cancelled = true;
                            }
                        }

                        if (token.IsCancellationRequested)
                            return AutoDiscoverResult.NotFound;

                        // Keeps the provider's data but marks it UserAborted, which makes the
                        // outer loop end the run.
                        if (cancelled)
                            return loopStatus.Result.WithStatus(AutoDiscoverStatus.UserAborted);

                        break;

                    case AutoDiscoverStatus.NotFound:
                        /* try the next provider */
                        loopStatus.Provider = null;
                        break;

                    // Any status not listed above throws instead of being treated as a failure.
                    default:
                        throw new InvalidOperationException();
                }
            }
        }
    }
}
