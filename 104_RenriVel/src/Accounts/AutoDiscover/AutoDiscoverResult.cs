/*
 * Outcome of one auto-discovery attempt: a status plus, where relevant, a found configuration, a
 * note, a URI, a host, an OAuth provider name and an opaque provider status. Each factory method
 * fills only the fields that belong to its status. The static instances carry a status alone.
 * Setters are private, so no instance changes after creation, and WithProviderStatus builds a copy
 * instead.
 */
using System;

namespace RenriVel.Accounts.AutoDiscover
{
	public class AutoDiscoverResult
	{
		public static AutoDiscoverResult CreateSuccess(IAccountConfiguration identity, string note = null, object providerStatus = null)
		{
			return new AutoDiscoverResult()
			{
				Status = AutoDiscoverStatus.OK,
				Identity = identity,
				Note = note,
				ProviderStatus = providerStatus
			};
		}

		public static AutoDiscoverResult CreateUnauthorized(Uri uri = null, string note = null, string oauthProviderName = null, object providerStatus = null)
		{
			return new AutoDiscoverResult()
			{
				Status = AutoDiscoverStatus.Unauthorized,
				Uri = uri,
				Note = note,
				OAuthProviderName = oauthProviderName,
				ProviderStatus = providerStatus
			};
		}

		public static AutoDiscoverResult CreateRedirect(Uri uri, object providerStatus = null)
		{
			return new AutoDiscoverResult()
			{
				Status = AutoDiscoverStatus.Redirect,
				Uri = uri,
				ProviderStatus = providerStatus
			};
		}

		public static AutoDiscoverResult CreateSeeOther(string host, object providerStatus = null)
		{
			return new AutoDiscoverResult()
			{
				Status = AutoDiscoverStatus.SeeOther,
				Host = host,
				ProviderStatus = providerStatus
			};
		}

		/// <summary>
		/// These shared instances are handed to every caller. They can be reused because nothing
		/// outside the class can change them.
		/// </summary>
		public static AutoDiscoverResult NotFound { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.NotFound };
		public static AutoDiscoverResult NotSupported { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.NotSupported };
		public static AutoDiscoverResult UserAborted { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.UserAborted };
		/// <summary>
		/// Unlike CreateUnauthorized, this shared instance carries no Uri, note or OAuth provider
		/// name.
		/// </summary>
		public static AutoDiscoverResult Unauthorized { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.Unauthorized };
		public static AutoDiscoverResult DomainNotFound { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.DomainNotFound };
		public static AutoDiscoverResult Retry { get; } = new AutoDiscoverResult() { Status = AutoDiscoverStatus.Retry };

		public AutoDiscoverStatus Status { get; private set; }
		public IAccountConfiguration Identity { get; private set; }
		public string Note { get; private set; }
		public Uri Uri { get; private set; }

		public AutoDiscoverResult WithProviderStatus(object providerStatus)
		{
			// This compares object references. Passing the status already held returns the same
			// instance, so WithProviderStatus(null) on NotFound yields NotFound itself. Any other
			// value gets a copy with every field kept.
			if (providerStatus == this.ProviderStatus)
				return this;
			return new AutoDiscoverResult()
			{
				Status = this.Status,
				Identity = this.Identity,
				Note = this.Note,
				Uri = this.Uri,
				ProviderStatus = providerStatus,
				Host = this.Host,
				OAuthProviderName = this.OAuthProviderName
			};
		}

		public object ProviderStatus { get; private set; }
		public string Host { get; private set; }
		public string OAuthProviderName
		{
			get; private set;
		}
	}
}
