/*
 * Declares asynchronous address lookup, where results and completion details arrive through a
 * callback rather than a return value.
 */
namespace RenriVel.Accounts
{
    using System;

    using RenriVel.Commands;

    public interface IAddressLookupAccount
    {
        void LookupAddressesAsync(AddressType addressType, string searchText, System.Threading.CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed);
    }
}
