/*
 * Adds two change events, typed as plain EventHandler, to the partial security settings reader
 * interface.
 */
using System;
using RenriVel.Security;

namespace RenriVel.Settings;

public partial interface ISecuritySettingsReader
{
    event EventHandler PGPPassphraseRememberChanged;

    event EventHandler BiometricsRequiredForPasswordsAccessChanged;
}
