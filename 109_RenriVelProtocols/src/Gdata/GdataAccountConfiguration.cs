/*
 * Serializable base configuration for Google accounts. It adds a binding configuration UID and a
 * credentials model to AccountConfiguration. Both setters raise PropertyChanged only when the
 * stored value actually changes, so assigning the same value twice notifies once.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Gdata
{
    [Serializable]
    public abstract class GdataAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        /// <summary>
        /// Protected, so derived configurations can write the field directly and bypass the change
        /// notification that the setter raises.
        /// </summary>
        protected string bindingConfigurationUID;
        CredentialsModelTypes accountCredentialsModel;

        protected GdataAccountConfiguration() { }

        protected GdataAccountConfiguration(string accountName, string userName, bool enabled, int priority)
            : base(accountName, userName, "", false, enabled, priority)
        {
        }

        protected GdataAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
            : base(accountName, credentials, enabled, priority)
        {
        }

        public string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set
            {
                // Equal values, including two nulls, leave the field alone and raise nothing.
                if(bindingConfigurationUID != value)
                {
                    bindingConfigurationUID = value;
                    OnPropertyChanged("BindingConfigurationUID");
                }
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get{ return accountCredentialsModel; }

            set
            {
                if(accountCredentialsModel != value) 
                {
                    accountCredentialsModel = value;
                    OnPropertyChanged("AccountCredentialsModel");
                }
            }
        }
    }


}
