using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts.AutoDiscover
{
	/// <summary>
	/// 		Provides a base for autodiscover providers.
	/// 	
	/// </summary>

	public abstract class Provider
    {
		/// <summary>
		/// 		Tries to create account configurations for the given e-mail using the current sources.
		/// 	
		/// </summary>
		/// <param name="progress">
		/// 		Progress of the autodiscover call.
		/// 	
		/// </param>
		/// <returns>
		/// 		SUCCESS or reason for failure.
		/// 	
		/// </returns>
        public abstract Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress, IInteractionController interactionController, CancellationToken token);

		/// <summary>
		/// 		Name of the autodiscover provider.
		/// 	
		/// </summary>

		public abstract string Name { get; }

		/// <summary>
		/// Returns the exchange host of the MX record with the lowest preference value, or null
		/// when the lookup fails or the domain has no MX records.
		/// </summary>
		protected static async Task<string> GetPreferredMxRecordAsync(string host)
		{
			netlib.Dns.Records.MXRecord[] mxRecords;

			// netlib's DnsService.GetMxRecords is synchronous and blocking.
			try
			{
                // The lookup is pushed onto a worker thread so the caller's async flow is not
                // blocked while DNS answers.
                IList<netlib.Dns.Records.MXRecord> records = await Task.Run(() => netlib.Dns.DnsServiceFactory.Create().GetMxRecords(host));

                mxRecords = records.ToArray();
            }
			catch (netlib.Dns.DnsException)
			{
				return null;
			}
			catch (NotSupportedException)
			{
				return null;
			}

			// -1 marks "no record chosen"; it stays -1 only when the record list is empty.
			int preferredRecord = -1;
			// Starting at Int32.MaxValue lets the first record always win the first comparison.
			// With preferences 20, 10, 10 the record at index 1 is picked, because the strict
			// less-than keeps the first of two equal values.
			int preferredRecordPreference = Int32.MaxValue;
			for (int recordNo = 0; recordNo < mxRecords.Length; recordNo++)
			{
				// we wanna take the lowest preference value mail server
				// source: http://en.wikipedia.org/wiki/MX_record
				if (mxRecords[recordNo].Preference < preferredRecordPreference)
				{
					preferredRecord = recordNo;
					preferredRecordPreference = mxRecords[recordNo].Preference;
				}
			}

			if (preferredRecord == -1) return null;

			return mxRecords[preferredRecord].Exchange;
		}

		/// <summary>
		/// 		Base constructor.
		/// 	
		/// </summary>

        protected Provider()
		{
		}

		/// <summary>
		/// Factories let the caller supply CalDAV and Jabber configurations; the XML provider skips
		/// those protocols when a factory is null.
		/// </summary>
		public delegate IBindableAccountConfiguration CreateCalDavConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string host, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings, int priority, string key);
		public delegate IBindableAccountConfiguration CreateJabberAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string host, int port, string serverDomain, bool useSSL, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings, int priority);
	}
}
