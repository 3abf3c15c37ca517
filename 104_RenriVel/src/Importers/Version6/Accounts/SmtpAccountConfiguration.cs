/*
 * Holds the stored settings of an SMTP account and converts them into the current SMTP account
 * configuration. Update yields one object whose username and password are wrapped in a
 * password-type credentials object. It casts the TLS and credentials enums by numeric value and
 * maps the stored binding id to a GUID through the account id map.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Smtp;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts
{
    [System.Serializable]
    internal class SmtpAccountConfiguration : AccountConfiguration
    {
        protected string host;
        protected int port;
        protected TlsType sSL;
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;

        protected SmtpAccountConfiguration()
        { }

        public string Host { get { return host; } }
        public int Port { get { return port; } }
        public TlsType SSL { get { return sSL; } }
        public override string BindingConfigurationUID { get { return bindingConfigurationUID; } }
        public CredentialsModelTypes AccountCredentialsModel { get { return accountCredentialsModel;} }

        public override System.Collections.Generic.IEnumerable<IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            // Unlike the POP3 and address book versions, credentials go in as one object, with the
            // password passed through Sensitive.From.
            yield return new RenriVel.Protocols.Smtp.SmtpAccountConfiguration
            (
                AccountName
                , new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet)
                , Enabled
                , Priority
                , Host
                , Port
                , (RenriVel.Accounts.TlsType)SSL
                , (RenriVel.Accounts.CredentialsModelTypes)accountCredentialsModel
            )
            {
                // Runs on enumeration; ulong.Parse throws on a null or non-numeric id before the
                // lookup happens.
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID))
            };
        }
    }
}
