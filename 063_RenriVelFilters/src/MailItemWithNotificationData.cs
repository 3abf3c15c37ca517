/*
 * Pairs a mail item with an optional notification sound file name and actions JSON.
 */
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters;

public record MailItemWithNotificationData(MailItem MailItem, string? SoundFileName, string? ActionsJson);
