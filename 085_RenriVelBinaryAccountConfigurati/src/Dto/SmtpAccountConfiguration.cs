/*
 * Describes an SMTP account: host, port, TLS mode, credential model and an optional binding UID,
 * on top of the shared account fields. It is built either from explicit values or from a
 * deserialized NRBF class record, which goes through the base class first. When no account name is
 * stored, the host stands in as the display name.
 */
using RenriVel.Accounts;
using System;
using System.Formats.Nrbf;
using System.Text;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public sealed class SmtpAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        private string host;
        private int port;
        private TlsType sSL;

        private string bindingConfigurationUID;

        private CredentialsModelTypes accountCredentialsModel;

        /// <summary>
        /// bindingConfigurationUID is not set here, so it stays null until a caller assigns it.
        /// </summary>
        public SmtpAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel) : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;

            this.accountCredentialsModel = accountCredentialsModel;
        }

        /// <summary>
        /// The base constructor reads the shared fields first; this one then reads the SMTP
        /// members. host, sSL and accountCredentialsModel pass fallbacks, but port is read with no
        /// fallback.
        /// </summary>
        internal SmtpAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            host = record.GetStringValue("host", "");
            port = record.GetInt32("port");
            sSL = record.GetEnum<TlsType>("sSL", default(TlsType));

            accountCredentialsModel = record.GetEnum<CredentialsModelTypes>("accountCredentialsModel", CredentialsModelTypes.UseAccountDefaults);

            // A record without bindingConfigurationUID leaves the account unbound, with a null
            // UID.
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
        }

        /// <summary>
        /// Falls back to Host when the base name is null or empty; for example, an empty name with
        /// host "mail.example.org" yields "mail.example.org".
        /// </summary>
        public override string AccountName
        {
            get
            {
                string accountName = base.AccountName;

                if (!String.IsNullOrEmpty(accountName))
                {
                    return accountName;
                }

                return Host;
            }
        }

        public string Host
        {
            get { return host; }
        }

        public int Port
        {
            get { return port; }
        }

        public TlsType SSL
        {
            get { return sSL; }
        }

        public string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set
            {
                bindingConfigurationUID = value;
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return accountCredentialsModel; }
        }
    }
}
