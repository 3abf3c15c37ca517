/*
 * Enumerates three signature template kinds, with New as the zero default value.
 */
namespace RenriVel.Settings;

public enum SignatureTemplateType
{
    New = 0,
    Reply = 1,
    Forward = 2,
}
