/*
 * Verification content adding no fields of its own.
 */
namespace RenriVel.Protocols.Matrix;

public class VerificationDoneContent : VerificationContent
{
}
