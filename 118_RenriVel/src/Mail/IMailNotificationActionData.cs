/*
 * Gives a mail notification action its read-only name.
 */
namespace RenriVel.Mail {
    public interface IMailNotificationActionData {
        string Name { get; }
    }
}
