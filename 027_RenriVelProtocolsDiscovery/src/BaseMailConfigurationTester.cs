/*
 * Holds the mail address and interaction controller that mail-protocol testers are built with, and
 * derives login name candidates from that address. The address is set once in the constructor and
 * is then read through Address. The parameterless GenerateUsernames reads Address and passes it to
 * the static overload, so instance and static callers get the same two-entry array. The
 * interaction controller is only stored here, for derived testers to use.
 */
#nullable enable annotations
#nullable disable warnings

// Ignore Spelling: imap Microsoft

using System.Buffers;
using RenriVel.Accounts;
using RenriVel.Mail;



namespace RenriVel.Protocols.Discovery
{
    /// <summary>
    /// Derives from ConfigurationTester and repeats its constraint on TConfiguration so that base
    /// type can be closed over the same argument, which gives every mail tester the untyped casting
    /// wrappers and the subdomain candidate helpers.
    /// </summary>
    public abstract class BaseMailConfigurationTester<TConfiguration>
        : ConfigurationTester<TConfiguration>
        where TConfiguration : class , IBindableAccountConfiguration
    {
        //===============================================================================================================================================
        #region Constructors
        //===============================================================================================================================================

        protected BaseMailConfigurationTester ( MailAddress mailAddress , IInteractionController interactionController )
        {
            // Neither argument is checked for null; a null address is only noticed later, when
            // GenerateUsernames dereferences it.
            this.mailAddress = mailAddress;
            this.interactionController = interactionController;
        }
        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Methods
        //===============================================================================================================================================

        public string[] GenerateUsernames ( )
        {
            // Goes through the Address property rather than the field, so both overloads see the
            // same value.
            return GenerateUsernames ( Address );
        }

        public static string[] GenerateUsernames ( MailAddress mailAddress )
        {
            // Always returns exactly two entries, the Address value first and the User value
            // second; if the two are equal the array holds the same string twice, because nothing
            // removes duplicates.
            return [mailAddress.Address , mailAddress.User];
        }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties - Public
        //===============================================================================================================================================

        public MailAddress Address => mailAddress;

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Fields - Non-Public
        //===============================================================================================================================================

        private readonly MailAddress mailAddress;

        /// <summary>
        /// Protected and readonly so derived testers can reach the controller but cannot replace
        /// it; this class never reads it itself.
        /// </summary>
        protected readonly IInteractionController interactionController;

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }
}
