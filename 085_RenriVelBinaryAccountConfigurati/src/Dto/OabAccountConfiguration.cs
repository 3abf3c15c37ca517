/*
 * Holds the server, binding identifier, credentials model and first-use flag of an offline address
 * book account. It is built from arguments, or from an NRBF ClassRecord after the base has read
 * the shared fields.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [System.Serializable]
    public sealed class OabAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
    {
        /// <summary>
        /// Creates a new <code>OfflineAddressBook</code> account with the given parameters
        /// </summary>
        /// <param name="password">Password, if not set no password is used</param>
        /// <param name="server">Server to connect to for downloading the OAB</param>
        public OabAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled,
            string server, int priority, bool firstUse) : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            // The public constructor leaves BindingConfigurationUID null and
            // AccountCredentialsModel at the enum's zero value.
            this.server = server;
            this.firstUse = firstUse;
        }

        internal OabAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            server = record.GetStringValue("server");
            // Passes true as the second argument, the same value the field initializer gives.
            firstUse = record.GetBoolValue("firstUse", true);
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
            // Read without a HasMember guard, unlike bindingConfigurationUID.
            accountCredentialsModel = record.GetEnum<CredentialsModelTypes>("accountCredentialsModel");
        }

        private string server; //settings

        public string Server { get { return this.server; } }

        private string bindingConfigurationUID; //settings

        public string BindingConfigurationUID
        { get { return this.bindingConfigurationUID; } set { this.bindingConfigurationUID = value; } }

        private CredentialsModelTypes accountCredentialsModel;

        public CredentialsModelTypes AccountCredentialsModel
        { get { return this.accountCredentialsModel; } }

        /// <summary>
        /// Starts true; both constructors overwrite it, so the initializer only stands until a
        /// constructor body runs.
        /// </summary>
        private bool firstUse = true;
        public bool FirstUse
        { get { return this.firstUse; } }
    }
}
