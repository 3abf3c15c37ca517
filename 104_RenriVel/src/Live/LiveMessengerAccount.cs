using System.Net.Sockets;
using System.Xml.XPath;

using RenriVel.Accounts;
using RenriVel.Jabber;

using jabber;
using jabber.protocol.client;
using jabber.client;
using jabber.protocol.rsm;
using jabber.protocol.oauth;
using jabber.protocol.iq;

namespace RenriVel.Live
{
	/// <summary>
	/// Live Messenger account class for Jabber server access
	/// </summary>
	public class LiveMessengerAccount : Jabber.JabberAccount
	{
		/// <summary>
		/// Used to initialize the account from the derived class constructor
		/// </summary>
		internal LiveMessengerAccount(ILiveMessengerAccountConfiguration config) : base(config) { }

		/// <summary>
		/// Returns null when the underlying Jabber configuration does not implement
		/// ILiveMessengerAccountConfiguration, so callers cast-check the result.
		/// </summary>
		public ILiveMessengerAccountConfiguration LiveMessengerConfiguration
		{
			get
			{
				return JabberConfiguration as ILiveMessengerAccountConfiguration;
			}
		}

		public override Accounts.OptionsControl CreateOptionsControl()
		{
			return new OptionsControl(this);
		}

		/// <summary>
		/// Only the contact list capability is advertised; other IM features are not offered for
		/// this account type.
		/// </summary>
		public override IMAccountCapabilities Capabilities
		{
			get
			{
				return IMAccountCapabilities.ContactList;
			}
		}

		/// <summary>
		/// Credentials are never prompted for; the account relies on the stored access token
		/// instead.
		/// </summary>
		public override bool AskForCredentials
		{
			get { return false; }
		}
	}
}
