/*
 * Holds the settings of one imported account in protected fields that subclasses fill, and exposes
 * them through read-only properties. Subclasses turn it into current account objects through
 * Update, which gets maps from stored numeric ids to GUIDs.
 */
using RenriVel.Accounts;
using System;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts;

[Serializable]
internal abstract class AccountConfiguration
{
    /// <summary>
    /// Not written when the object is serialized; normal construction sets it to an empty string.
    /// </summary>
    [NonSerialized]
    public string id;
    protected bool deleted;
    protected string accountName;
    protected string username;
    protected string password;
    protected bool passwordIsSet;
    protected bool enabled = true;
    protected int priority;
    protected bool enableLog;

    /// <summary>
    /// Strings start empty rather than null, enabled starts true, the other flags start false and
    /// priority starts at zero.
    /// </summary>
    protected AccountConfiguration()
    {
        this.id = string.Empty;
        this.accountName = string.Empty;
        this.username = string.Empty;
        this.password = string.Empty;
    }

    public bool Deleted => this.deleted;

    public string AccountName => this.accountName;

    public string Username => this.username;

    public string Password => this.password;

    public bool PasswordIsSet => this.passwordIsSet;

    public bool Enabled => this.enabled;

    public int Priority => this.priority;

    public bool EnableLog => this.enableLog;

    public abstract string BindingConfigurationUID { get; }

    /// <summary>
    /// Returns a sequence because one imported account can become several current configurations.
    /// </summary>
    public abstract IEnumerable<IAccountConfiguration> Update(IdToGuidMaps idMaps);

    /// <summary>
    /// Copies the imported notification settings into the new account's own collection with
    /// ApplyFrom. It returns the same account, so a constructor expression can be wrapped in one
    /// call.
    /// </summary>
    protected T UpdateNotificationSettings<T>(T account, NotificationSettingCollection notifications)
        where T : RenriVel.Accounts.IAccountConfigurationWithNotificationSettings
    {
        account.NotificationSettings.ApplyFrom(notifications);
        return account;
    }
}
