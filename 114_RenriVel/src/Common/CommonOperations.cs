/*
 * Static handlers that apply mail actions (read state, snooze, stop watching, flag, pin and reply
 * watching) to the selection carried in a params object. Each handler returns at once when the
 * selection is empty, so no hooks, animations or visibility callbacks fire. The read, flag and pin
 * handlers wrap their work in try/finally so that SideEffectAfter runs even when the change
 * throws. The licence-gated handlers check the gate only when they set a value, so clearing still
 * works while the feature is restricted. The reply-watching handlers change only items that carry
 * the Sent flag, and then update the notification folder visibility.
 */
using RenriVel.Abstractions.Licensing;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.UI;
using RenriVel.UI.Commands;
using System;
using System.Linq;

namespace RenriVel.Common;

public static class CommonOperations
{
    /// <summary>
    /// A single item has its flag set directly. Larger selections go through ForEachFolder and each
    /// folder's MailItems, optionally inside a long operation labelled Controls_base.Read.
    /// </summary>
    public static void MarkAsRead(MarkAsReadParams command, ILongOperationService longOperationService)
    {
        // An empty selection skips both side-effect hooks as well as the change.
        if (command.Items.Count == 0)
        {
            return;
        }

        try
        {
            // SideEffectBefore is called inside the try, so SideEffectAfter still runs if
            // SideEffectBefore throws.
            command.SideEffectBefore?.Invoke();

            if (command.Items.Count == 1)
            {
                // The one-item path flips the bit on the item itself and bypasses both the folder
                // batch and the long operation.
                command.Items[0].Flags |= MailFlags.HasBeenRead;
            }
            else
            {
                if (command.WrapIntoLongOperation)
                {
                    // SideEffectAfter runs as soon as InitOperation returns. Whether the wrapped
                    // work has finished by then depends on the service.
                    longOperationService.InitOperation(Controls_base.Read, () =>
                    {
                        command.Items.ForEachFolder((f, i) =>
                        {
                            f.MailItems.MarkAsRead(i);
                        });
                    });
                }
                else
                {
                    command.Items.ForEachFolder((f, i) =>
                    {
                        f.MailItems.MarkAsRead(i);
                    });
                }
            }
        }
        finally
        {
            command.SideEffectAfter?.Invoke();
        }
    }

    public static void MarkAsUnread(MarkAsUnreadParams command, ILongOperationService longOperationService)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        try
        {
            command.SideEffectBefore?.Invoke();

            if (command.Items.Count == 1)
            {
                // Only the HasBeenRead bit is cleared; every other flag bit is kept.
                command.Items[0].Flags &= ~MailFlags.HasBeenRead;
            }
            else
            {
                if (command.WrapIntoLongOperation)
                {
                    longOperationService.InitOperation(Controls_base.Read, () =>
                    {
                        command.Items.ForEachFolder((f, i) =>
                        {
                            f.MailItems.MarkAsUnread(i);
                        });
                    });
                }
                else
                {
                    command.Items.ForEachFolder((f, i) =>
                    {
                        f.MailItems.MarkAsUnread(i);
                    });
                }
            }
        }
        finally
        {
            command.SideEffectAfter?.Invoke();
        }
    }

    public static void Snooze(SnoozeParams command, ILicensedFeatureGate licensedFeatureGate)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        // A null Until skips the licence check, so unsnoozing works under a restriction. A
        // restricted snooze calls only ShowLicenseRestriction and changes nothing.
        if (command.Until.HasValue && licensedFeatureGate.IsRestricted(LicensedFeature.Snooze))
        {
            command.ShowLicenseRestriction?.Invoke();
            return;
        }

        command.Items.ForEachFolder((f, i) =>
        {
            // command.Until is passed through unchanged, including null.
            f.MailItems.Snooze(i, command.Until);
        });

        if (command.Until.HasValue)
        {
            command.Animation?.Invoke(Controls_base.MailSnoozed, false);
        }

        // Receives true when items were snoozed and false when Until was null.
        command.UpdateSnoozedFolderVisibility?.Invoke(command.Until.HasValue);
    }

    public static void StopWatching(StopWatchingParams command)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        PerformStopWatching(command);
        // Runs after the notifications are cleared, so the emptiness check sees the cleared items.
        command.HideNotificationFolderIfEmpty();
    }

    private static void PerformStopWatching(StopWatchingParams command)
    {
        foreach (var item in command.Items)
        {
            item.ClearNotifications();
        }
    }

    public static void ToggleFlag(ToggleFlagParams command, ILongOperationService longOperationService)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        try
        {
            command.SideEffectBefore?.Invoke();

            // If any item is flagged, the whole selection is unflagged. For example, one flagged
            // item out of three means all three end up unflagged.
            var flagged = command.Items.Any(m => m.Flagged);

            if (flagged)
            {
                new UnflagCommand(command.Items, command.AllowUndo, true, longOperationService).SetUndoIfPossibleAndExecute();
            }
            else
            {
                new FlagCommand(command.Items, command.AllowUndo, true, longOperationService).SetUndoIfPossibleAndExecute();
            }

            // The animation plays only when undo is allowed and a callback is set.
            if (command.Animation != null && command.AllowUndo)
            {
                command.Animation(flagged
                    ? Controls_base.MailUnflagged
                    : Controls_base.MailFlagged,
                    true);
            }
        }
        finally
        {
            command.SideEffectAfter?.Invoke();
        }
    }

    public static void TogglePin(TogglePinParams command, ILongOperationService longOperationService)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        try
        {
            command.SideEffectBefore?.Invoke();

            // Despite its name, this holds whether any item is pinned. A mixed selection is
            // unpinned.
            var flagged = command.Items.Any(m => m.IsPinned);

            if (flagged)
            {
                new UnpinCommand(command.Items, command.AllowUndo, true, longOperationService).SetUndoIfPossibleAndExecute();
            }
            else
            {
                new PinCommand(command.Items, command.AllowUndo, true, longOperationService).SetUndoIfPossibleAndExecute();
            }

            if (command.Animation != null && command.AllowUndo)
            {
                command.Animation(flagged
                    ? Controls_base.MailUnpinned
                    : Controls_base.MailPinned,
                    true);
            }
        }
        finally
        {
            command.SideEffectAfter?.Invoke();
        }
    }

    public static void WatchForNotReplied(WatchForNotRepliedParams command, ILicensedFeatureGate licensedFeatureGate)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        // Clearing with a null Until is never gated. A restricted request shows the gate's message
        // for OwnerWindow and changes nothing.
        if (command.Until.HasValue && licensedFeatureGate.IsRestricted(LicensedFeature.WatchForReply))
        {
            licensedFeatureGate.ShowRestrictedFeatureMessage(command.OwnerWindow, LicensedFeature.WatchForReply);
            return;
        }

        PerformWatchForNotReplied(command);
        // Visibility is set even when no item was Sent and nothing changed.
        command.SetNotificationFolderVisibility(command.Until.HasValue);
    }

    private static void PerformWatchForNotReplied(WatchForNotRepliedParams command)
    {
        // Items not sent (the Sent flag) are skipped without notice. The folder visibility is
        // still updated afterwards.
        foreach (var item in command.Items.Where(i => i.Flags.HasFlag(MailFlags.Sent)))
        {
            item.NotifyWhenNotReplied = command.Until;
        }
    }

    public static void WatchForReply(WatchForReplyParams command, ILicensedFeatureGate licensedFeatureGate)
    {
        if (command.Items.Count == 0)
        {
            return;
        }

        // Only StopWatching bypasses the gate.
        if (command.Mode != WatchForReplyMode.StopWatching && licensedFeatureGate.IsRestricted(LicensedFeature.WatchForReply))
        {
            licensedFeatureGate.ShowRestrictedFeatureMessage(command.OwnerWindow, LicensedFeature.WatchForReply);
            return;
        }

        PerformWatchForReply(command);
        command.SetNotificationFolderVisibility(command.Mode == WatchForReplyMode.StartWatching);
    }

    private static void PerformWatchForReply(WatchForReplyParams command)
    {
        // StartWatching stores DateTime.MinValue and every other mode stores null, which clears
        // the reply watch.
        DateTime? reminder = command.Mode switch
        {
            WatchForReplyMode.StartWatching => DateTime.MinValue,
            _ => null
        };

        foreach (var item in command.Items.Where(i => i.Flags.HasFlag(MailFlags.Sent)))
        {
            item.NotifyWhenReplied = reminder;
        }
    }
}
