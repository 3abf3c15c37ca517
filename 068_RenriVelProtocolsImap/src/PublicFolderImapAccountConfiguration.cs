/*
 * Configures a public-folder IMAP subaccount from a name, a namespace and either a binding account
 * or a binding configuration, all passed unchanged to the base class.
 */
namespace RenriVel.Protocols.Imap
{
    public class PublicFolderImapAccountConfiguration
        : ImapSubaccountConfiguration
    {
        public PublicFolderImapAccountConfiguration() { }

        public PublicFolderImapAccountConfiguration(
            string accountName,
            ImapAccount bindingAccount,
            RenriVel.Imap.Base.Namespace @namespace)
            : base(accountName, bindingAccount, @namespace)
        { }

        public PublicFolderImapAccountConfiguration(
            string accountName,
            ImapAccountConfiguration bindingConfig,
            RenriVel.Imap.Base.Namespace @namespace)
            : base(accountName, bindingConfig, @namespace)
        { }

        /// <summary>
        /// Returns a blank instance of this subtype, so base-class code that creates new instances
        /// through this hook gets a public-folder configuration.
        /// </summary>
        protected override ImapAccountConfiguration CreateInstance()
        {
            return new PublicFolderImapAccountConfiguration();
        }
    }
}
