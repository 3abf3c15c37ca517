/*
 * Abstract, member-less base class that AccountWithNoStateDto derives from.
 */
namespace RenriVel.Push.Api.Contracts;

public abstract class AccountDtoBase {
    protected AccountDtoBase() { }
}
