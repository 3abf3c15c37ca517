using RenriVel.Imap.Base;
namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Represents a configuration for a delegated IMAP account, extending the functionality of an IMAP subaccount configuration.
    /// </summary>
    public class DelegatedImapAccountConfiguration : ImapSubaccountConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatedImapAccountConfiguration"/> class with default values.
        /// </summary>
        public DelegatedImapAccountConfiguration() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatedImapAccountConfiguration"/> class
        /// with specified account name, bound IMAP account, and namespace.
        /// </summary>
        /// <param name="accountName">The name of the account.</param>
        /// <param name="bindingAccount">The bound IMAP account.</param>
        /// <param name="namespace">The namespace of the account.</param>
        public DelegatedImapAccountConfiguration(string accountName, ImapAccount bindingAccount, Namespace @namespace) :
            base(accountName, bindingAccount, @namespace) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatedImapAccountConfiguration"/> class
        /// with specified account name, bound IMAP account configuration, and namespace.
        /// </summary>
        /// <param name="accountName">The name of the account.</param>
        /// <param name="bindingConfig">The bound IMAP account configuration.</param>
        /// <param name="namespace">The namespace of the account.</param>
        public DelegatedImapAccountConfiguration(string accountName, ImapAccountConfiguration bindingConfig, Namespace @namespace) :
            base(accountName, bindingConfig, @namespace) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DelegatedImapAccountConfiguration"/> class.
        /// </summary>
        /// <returns>A new instance of <see cref="ImapAccountConfiguration"/>.</returns>
        protected override ImapAccountConfiguration CreateInstance()
        {
            // Overriding this makes the base class build a delegated configuration rather than a
            // plain one wherever it creates a fresh instance. Any new subclass must override it
            // again, or it gets the parent's type back.
            return new DelegatedImapAccountConfiguration();
        }
    }
}
