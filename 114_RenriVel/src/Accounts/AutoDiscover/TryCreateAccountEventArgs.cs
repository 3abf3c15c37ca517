#nullable enable

using System;
using System.Net;

using RenriVel.Mail;
using static RenriVel.Accounts.AutoDiscover.XmlProviderAutodiscover;

namespace RenriVel.Accounts.AutoDiscover
{
    using ICredentials = System.Net.ICredentials;

    /// <summary>
    /// Arguments carrying data for the <see cref="Discoverable.TryCreateAccount"/> event.
    /// </summary>
	/// <seealso cref="Discoverable.TryCreateAccount"/>
    public class TryCreateAccountEventArgs : EventArgs
    {
        /// <summary>
        /// Raw Autodiscover response of the server.
        /// </summary>
        public AutodiscoverResponseXml Response { get; }

        /// <summary>
        /// Email address being autodiscovered.
        /// </summary>
        public MailAddress Email { get; }

        /// <summary>
        /// Credentials being used to make the autodiscover request.
        /// </summary>
        public ICredentials Credentials { get; }

        /// <summary>
        /// True if the autodiscover request was made as HTTP/1.1 NTLM or Negotiate.
        /// </summary>
        public bool IsInternal { get; }

        /// <summary>
        /// Determines whether the creation of the account was successful.
        /// </summary>
        public AutoDiscoverResult? Result { get; set; }

        /// <summary>
        /// Result starts as null and is meant to be set by an event handler to report the outcome.
        /// </summary>
        public TryCreateAccountEventArgs(AutodiscoverResponseXml response, MailAddress email, ICredentials credentials, bool isInternal)
        {
            Response = response;
            Email = email;
            Credentials = credentials;
            IsInternal = isInternal;
        }
    }
}
