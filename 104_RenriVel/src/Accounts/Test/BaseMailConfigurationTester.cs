using RenriVel.Mail;
using System.Diagnostics.CodeAnalysis;
using Sasl;

namespace RenriVel.Accounts.Test
{
    /// <summary>
    /// Provides a base class for configuration testers of mailbox-based account configurations.
    /// </summary>
    /// <typeparam name="TConfiguration">The type of the configuration object.</typeparam>
    public abstract class BaseMailConfigurationTester<TConfiguration> : ConfigurationTester<TConfiguration>
        where TConfiguration : class,IAccountConfiguration
    {
        private readonly MailAddress mailAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMailConfigurationTester{T}"/> class.
        /// </summary>
        /// <param name="mailAddress">The e-mail account address to test.</param>
        protected BaseMailConfigurationTester(MailAddress mailAddress)
        {
            // Not checked for null; a null address only fails once GenerateUsernames is called.
            this.mailAddress = mailAddress;
        }

        /// <summary>
        /// Gets the mail address associated with this object.
        /// </summary>
        public MailAddress Address
        {
            get { return mailAddress; }
        }

        /// <summary>
        /// Creates a list of usernames for the given e-mail address.
        /// </summary>
        /// <returns>The usernames that can be deduced from the given e-mail address.</returns>
        public string[] GenerateUsernames()
        {
            return GenerateUsernames(Address);
        }

        /// <summary>
        /// Creates a list of usernames for the given e-mail address.
        /// </summary>
        /// <param name="mailAddress">The mail address for which to extract the username.</param>
        public static string[] GenerateUsernames(MailAddress mailAddress)
        {
            // Address comes before User, so a caller trying them in order tries Address first.
            // Nothing removes repeats, so if both are equal the same name appears twice.
            return new[] { mailAddress.Address, mailAddress.User };
        }
    }
}
