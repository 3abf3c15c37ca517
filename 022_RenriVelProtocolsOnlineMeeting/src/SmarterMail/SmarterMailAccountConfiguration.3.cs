using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net.Http;
using System.Net.Http.Json;

using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
/// <summary>
/// Represents a SmarterMail client online meetings account
/// configuration.
/// </summary>
public class SmarterMailAccountConfiguration : OnlineMeetingProviderConfigurationBase, IBindableAccountConfiguration
    {
    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether online meetings are
    /// enabled.
    /// </summary>
    /// <value>A value indicating whether online meetings are
    /// enabled.</value>
    public bool OnlineMeetingEnabled
        {
        get => this.onlineMeetingEnabled;
        set
            {
            // Returning early when the value is unchanged means listeners are only notified of
            // real changes, and setting the same value twice raises no event.
            if (this.onlineMeetingEnabled == value)
                {
                return;
                }
            this.onlineMeetingEnabled = value;
            // The field is assigned before the notification, so handlers that read the property
            // see the new value.
            OnPropertyChanged(nameof(OnlineMeetingEnabled));
            }
        }

    /// <inheritdoc/>
    public override string AccountName { get => "SmarterMail"; set { } }

    /// <summary>
    /// Gets or sets the local account identifier that the
    /// configuration is bound to.
    /// </summary>
    /// <value>The local account identifier that the configuration
    /// is bound to.</value>
    public string BindingConfigurationUID
        {
        get => this.bindingConfigurationUID;
        set
            {
            // The string comparison is ordinal and case-sensitive. Assigning an identical
            // identifier raises no change notification.
            if (this.bindingConfigurationUID == value)
                {
                return;
                }
            this.bindingConfigurationUID = value;
            // The notification follows the assignment so that handlers observe the new binding.
            OnPropertyChanged(nameof(BindingConfigurationUID));
            }
        }

    /// <inheritdoc/>
    public CredentialsModelTypes AccountCredentialsModel { get => CredentialsModelTypes.Client; set { } }

    #endregion

    #region Overridden Methods

    /// <inheritdoc/>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
        IBindingAccount bindingAccount, IInteractionController interactionController) =>
        new SmarterMailOnlineMeetingProvider(interactionController, bindingAccount, this);

    /// <inheritdoc/>
    public override bool Equals(object other) => Equals(other as SmarterMailAccountConfiguration);

    /// <summary>
    /// Determines if another account configuration instance has
    /// the same value as this one.
    /// </summary>
    /// <param name="other">The account configuration to test
    /// against.</param>
    /// <returns><c>True</c> if the objects are the same; otherwise
    /// <c>false</c> if the object are not the same.</returns>
    public bool Equals(SmarterMailAccountConfiguration other)
        {
        // A null argument ends up here, and so does any object that is not a
        // SmarterMailAccountConfiguration, because the object overload casts it with "as". Both
        // cases compare as unequal.
        if (other == null)
            {
            return false;
            }

        // Only the user name and server root decide equality, so two configurations that differ in
        // OnlineMeetingEnabled or BindingConfigurationUID still compare as equal.
        return Credentials.Username == other.Credentials.Username &&
            ServerRoot == other.ServerRoot;
        }

    /// <inheritdoc/>
    public override int GetHashCode() => HashCode.Combine(AccountName, Credentials, ServerRoot);

    #endregion
    }
}
