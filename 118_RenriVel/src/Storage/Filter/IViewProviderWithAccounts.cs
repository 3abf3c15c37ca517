/*
 * Exposes the accounts behind a view provider as an ISet, so each account appears only once.
 */
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;

namespace RenriVel.Storage.Filter {

    public interface IViewProviderWithAccounts {
        ISet<IAccount> Accounts { get; }
    }
}
