/*
 * Whether a mass-mail variable is general or recipient-specific.
 */
namespace RenriVel.UI.MassMail;

public enum VariableType
{
    General,
    RecipientSpecific,
}
