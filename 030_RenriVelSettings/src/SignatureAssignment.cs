/*
 * Plain data holders that tie an email address and its primary address to a signature position, a
 * template type, or both.
 */
using RenriVel.Accounts.Mail;

namespace RenriVel.Settings;

public class SignaturePositionAssignment
{
    public string EmailAddress { get; set; }
    public string PrimaryEmailAddress { get; set; }
    public SignaturePosition SignaturePosition { get; set; }
}

/// <summary>
/// Carries both the template type and the position, which the other two classes hold separately.
/// </summary>
public class SignatureAssignment
{
    public string EmailAddress { get; set; }
    public SignatureTemplateType SignatureTemplateType { get; set; }
    public SignaturePosition Position { get; set; }
    public string PrimaryEmailAddress { get; set; }
}

/// <summary>
/// Same as SignatureAssignment but without a position.
/// </summary>
public class TemplateAssignment
{
    public string EmailAddress { get; set; }
    public SignatureTemplateType SignatureTemplateType { get; set; }
    public string PrimaryEmailAddress { get; set; }
}
