/*
 * Supplies an account configuration, signals account changes and applies edited configurations
 * back.
 */
using RenriVel.Accounts;
using System;

namespace RenriVel.UI.Controls
{
    public interface IAccountConfigurationSource
    {
        IAccountConfiguration AccountConfiguration { get; }
        event EventHandler AccountChanged;
        void ApplyChanges(IAccountConfiguration accountConfigurations);
    }
}
