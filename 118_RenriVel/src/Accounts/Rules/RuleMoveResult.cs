/*
 * Three outcomes of moving a rule: OK, unsupported, or failed.
 */
namespace RenriVel.Accounts.Rules;

public enum RuleMoveResult
{
    OK, NotSupported, Failed
}
