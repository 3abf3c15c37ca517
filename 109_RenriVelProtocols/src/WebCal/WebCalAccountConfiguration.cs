/*
 * Serializable settings for a web calendar account, whose only state of its own is the UID of a
 * binding configuration; it also creates the WebCalAccount.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.WebCal
{
	[Serializable]
	public sealed class WebCalAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
	{
		private string bindingConfigurationUID;
		
		public WebCalAccountConfiguration() { }

		public WebCalAccountConfiguration(String accountName, bool enabled, int priority)
			: base(accountName, String.Empty, String.Empty, false, enabled, priority)
		{
		}

		public String BindingConfigurationUID
		{
			get { return bindingConfigurationUID; }
			// Raises the change notification only when the value actually differs.
			set {
				if (bindingConfigurationUID != value)
				{
					bindingConfigurationUID = value;
					OnPropertyChanged("BindingConfigurationUID");
				}
			}
		}

		public CredentialsModelTypes AccountCredentialsModel
		{
			// Credentials always come from the binding account; assigned values are ignored.
			get { return CredentialsModelTypes.UseBindingAccount; }
			set { }
		}

		public override AccountType AccountType
		{
			get { return AccountType.Calendar; }
		}

		public override string ProtocolName
		{
			get { return "Web Calendar"; }
		}

		/// <summary>
		/// The roaming data store is not passed on to the account.
		/// </summary>
		public override IAccount CreateAccount(DataStore dataStore, DataStore? roamingDataStore, RenriVel.Accounts.IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			return new WebCalAccount(dataStore, bindingAccount, this, interactionController);
		}
	}
}
