/*
 * Holds the server, login, optional key and binding identifier of a licensing account, loaded from
 * arguments or from an NRBF ClassRecord. The credentials model is fixed rather than stored.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [System.Serializable]
    public class LicensingAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
    {
        /// <summary>
        /// loginName becomes the base username. Key is not a parameter, so accounts built here have
        /// a null Key.
        /// </summary>
        public LicensingAccountConfiguration(string accountName, string server, string loginName, string password, bool passwordIsSet, bool enabled, int priority)
            : base(accountName, loginName, password, passwordIsSet, enabled, priority)
        {
            this.server = server;
        }

        internal LicensingAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            server = record.GetStringValue("server");
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
            key = record.HasMember("key") ? record.GetString("key") : null;
        }

        private string server; //settings

        private string key;

        public string Server { get { return this.server; } }
        public string Key { get { return this.key; } }

        protected string bindingConfigurationUID;

        public string BindingConfigurationUID { get { return this.bindingConfigurationUID; } set { this.bindingConfigurationUID = value; } }

        /// <summary>
        /// Always returns UseBindingAccount, whatever the record holds; no field backs it.
        /// </summary>
        public CredentialsModelTypes AccountCredentialsModel
        { get { return CredentialsModelTypes.UseBindingAccount; } }
    }
}
