/*
 * Holds the serializable settings of an offline address book account on top of the base account
 * settings: the server, a binding configuration id, a credentials model and a first-use flag. Each
 * setter raises PropertyChanged only when the new value differs from the stored one, so assigning
 * the same value again notifies nobody. The parameterless constructor leaves server null and
 * firstUse true. The other two constructors differ only in taking credentials as separate fields
 * or as one object. CreateAccount builds the live account around this configuration.
 */
using System;
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OfflineAddressBook {
	[Serializable]
	public sealed class OabAccountConfiguration: AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration, INotifyPropertyChanged {
		string bindingConfigurationUID;

		CredentialsModelTypes accountCredentialsModel;

		string server;

		public OabAccountConfiguration() { }

		public OabAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string server, int priority)
			: base(accountName, username, password, passwordIsSet, enabled, priority) {
			this.server = server;
		}

		public OabAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string server, int priority)
			: base(accountName, credentials, enabled, priority) {
			this.server = server;
		}
		//Constructor OabAccountConfiguration

		public string Server {
			get {
				return server;
			}
			set {
				// String inequality here compares text, so assigning equal text again raises no
				// event.
				if (server != value) {
					server = value;
					OnPropertyChanged("Server");
				}
			}
		}
		//Property Server

		public string BindingConfigurationUID {
			get {
				return bindingConfigurationUID;
			}
			set {
				if (bindingConfigurationUID != value) {
					bindingConfigurationUID = value;
					OnPropertyChanged("BindingConfigurationUID");
				}
			}
		}
		//Property BindingConfigurationUID

		public CredentialsModelTypes AccountCredentialsModel {
			get {
				return accountCredentialsModel;
			}
			set {
				if (accountCredentialsModel != value) {
					accountCredentialsModel = value;
					OnPropertyChanged("AccountCredentialsModel");
				}
			}
		}
		//Property AccountCredentialsModel

		private bool firstUse = true;

		/// <summary>
		/// Starts true, also after the parameterless constructor, until something sets it
		/// otherwise.
		/// </summary>
		public bool FirstUse {
			get {
				return firstUse;
			}
			set {
				if (firstUse != value) {
					firstUse = value;
					OnPropertyChanged("FirstUse");
				}
			}
		}
		//Property FirstUse

		public override AccountType AccountType {
			get {
				return AccountType.Contact;
			}
		}
		//Property AccountType

		public override string ProtocolName {
			get {
				return "Offline Address Book";
			}
		}
		//Property ProtocolName

		public override IAccount CreateAccount(DataStore dataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController) {
			// This configuration object itself is handed to the new account, so later property
			// changes here are seen through the account's configuration.
			return new OabAccount(dataStore, roamingDataStore, bindingAccount, this, interactionController);
		}
		//Function CreateAccount
	}
	//Class OabAccountConfiguration
}
//Namespace RenriVel.Protocols.OfflineAddressBook
