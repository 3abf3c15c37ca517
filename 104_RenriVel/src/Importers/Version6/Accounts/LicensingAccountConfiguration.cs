/*
 * Carries a version 6 licensing account and maps it in Update to one ZaltaVex settings account
 * configuration. The server and license key go along with the base name, credentials, enabled
 * state and priority. Deserialization fills the fields through the [Serializable] type and its
 * empty protected constructor.
 */
namespace RenriVel.Import.Version6.Accounts
{
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;
    using Licensing;

    [Serializable]
    internal class LicensingAccountConfiguration : AccountConfiguration
    {
        #region Properties

        protected string server;
        protected string key;
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;


        #endregion

        #region Construction

        protected LicensingAccountConfiguration()
        {
        }
        #endregion

        public string Server
        {
            get
            {
                return server;
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
        }

        public override string BindingConfigurationUID
        {
            get
            {
                return bindingConfigurationUID;
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                return accountCredentialsModel;
            }
        }

        /// <summary>
        /// Lazy single-item iterator. Server goes into the constructor and again into the
        /// initializer, which runs after the constructor, so the initializer's assignment is the
        /// one that stands.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            yield return new RenriVel.Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration(
                this.AccountName, 
                this.Server,
                new CredentialsConfiguration(SecretType.Password, this.Username, Sensitive.From(this.Password), this.PasswordIsSet), 
                this.Enabled, 
                this.Priority)
                {
                    // The credentials model is cast by underlying numeric value between the two
                    // enum types. A null or empty binding id gives a null binding instead of being
                    // parsed.
                    AccountCredentialsModel = (RenriVel.Accounts.CredentialsModelTypes)this.AccountCredentialsModel,
                    BindingConfigurationUID = string.IsNullOrEmpty(this.bindingConfigurationUID) ? null : idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID)),
                    Server = this.Server,
                    LicenseKey = this.Key
                };
        }

    }
}
