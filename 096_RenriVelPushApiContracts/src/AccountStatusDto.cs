/*
 * Pairs an account id with its error records, both non-null by default.
 */
namespace RenriVel.Push.Api.Contracts;

public class AccountStatusDto {
    public AccountId                 Email    { get; set; } = AccountId.Empty;
    public ErrorRecordDto[]          ErrorLog { get; set; } = [];
}
