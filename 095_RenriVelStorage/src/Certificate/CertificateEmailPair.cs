using System;

namespace RenriVel.Storage.Certificate
{
    /// <summary>An email address paired with the priority of its match to a certificate.</summary>
    public class CertificateEmailPair
    {
        /// <summary>Initializes from the specified item.</summary>
        /// <param name="item">The item.</param>
        public CertificateEmailPair(CertificateEmailPair item) : this(item.Email, item.Priority) { }

        /// <summary>Initializes from the specified email.</summary>
        /// <param name="email">The email.</param>
        /// <param name="priority">The priority.</param>
        public CertificateEmailPair(string email, CertificateEmailPairPriorities priority)
        {
            // The email is stored as given, with no null or format check.
            Email = email;
            // Declaration order sets the rank, so comparing underlying values orders priorities.
            // Inserting or reordering members changes that ranking.
            Priority = priority;
        }

        /// <summary>
        /// Both properties have private setters, so a pair never changes after construction. Build
        /// a new pair to change the email or priority.
        /// </summary>
        public string Email { get; private set; }
        public CertificateEmailPairPriorities Priority { get; private set; }
    }

    /// <summary>Priorities for certificate email pair matching; first value has lowest priority, last has highest priority</summary>
    [Serializable]
    public enum CertificateEmailPairPriorities
    {
        /// <summary>Default</summary>
        None,

        /// <summary>
        /// Between None and Used. No meaning for this value is given, so rank it by position alone:
        /// it outranks None and is outranked by every later value.
        /// </summary>
        Minimal,

        /// <summary>The email is in the certificate database, but not in its corresponding pair</summary>
        Used,

        /// <summary>The email is in the certificate database, but not in its corresponding pair, and the email matches that of the sender</summary>
        UsedMatchesSender,

        /// <summary>The email is in the certificate database and in its corresponding pair</summary>
        Preferred,

        /// <summary>The email is in the certificate database and in its corresponding pair, and the email matches that of the sender</summary>
        PreferredMatchesSender,

        /// <summary>The email is in the certificate database and in its corresponding pair, as selected by the user</summary>
        UserSelected,
    };
}
