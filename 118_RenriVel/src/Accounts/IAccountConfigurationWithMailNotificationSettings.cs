using System.Collections.Immutable;
using System.Text.Json;

namespace RenriVel.Accounts;

/// <summary>
/// ImmutableHashSet cannot be changed in place, so updating the blacklist means assigning a new
/// set. Custom actions stay as raw JsonElement values.
/// </summary>
public interface IAccountConfigurationWithMailNotificationSettings : IAccountConfigurationWithNotificationSettings, IAccountConfiguration
{
	/// <summary>
	/// Set of classifications for which incoming new mail messages do not trigger notifications.
	/// </summary>
	ImmutableHashSet<RenriVel.Mail.Classification.MailClassification> NotificationsClassificationBlacklist { get; set; }

    /// <summary>
    /// Gets or sets the collection of custom notification actions to display in notifications.
    /// </summary>
    IReadOnlyList<JsonElement> CustomNotificationActions { get; set; }
}
