namespace RenriVel.Settings
{
    /// <summary>
    /// Instances of this class contain settings for an association of a <see cref="Template"/> and @see EmailAddress
    /// </summary>
    public class SignatureTemplateAssignment
    {
        /// <summary>
        /// Holds the email address of this assignment.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Decides whether PrimaryEmailAddress is meaningful for this address.
        /// </summary>
        public SignatureTemplateType SignatureTemplateType { get; set; }

        /// <summary>
        /// If <see cref="SignatureTemplateType"/> is AlternateSignature, then this property holds a reference to a primary email address.
        /// </summary>
        public string PrimaryEmailAddress { get; set; }
    }
}
