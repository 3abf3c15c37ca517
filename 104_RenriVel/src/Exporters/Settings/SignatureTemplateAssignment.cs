/*
 * Plain data holder linking an email address and a primary address to a signature template type.
 */
namespace RenriVel.Exporters.Settings
{
    class SignatureTemplateAssignment
    {
        public string EmailAddress { get; set; }

        public SignatureTemplateType SignatureTemplateType { get; set; }

        public string PrimaryEmailAddress { get; set; }
    }
}
