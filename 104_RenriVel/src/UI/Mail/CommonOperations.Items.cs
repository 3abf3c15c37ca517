using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.UI.CommandPalette;
using RenriVel.UI.Controls.ControlMessageDetail;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region read, flag, pin, snooze

        /// <summary>
        /// Marks mails as read. A list's batch runs as a long operation; <paramref name="withSync"/>
        /// runs it at once.
        /// </summary>
        public static void MarkAsRead(IList<MailItem> mails, bool withSync = false)
        {
            RenriVel.Common.CommonOperations.MarkAsRead(
                new MarkAsReadParams(mails.ToList()) { WrapIntoLongOperation = !withSync },
                Program.LongOperationService);
        }

        /// <summary>Marks mails as unread, the same way as <see cref="MarkAsRead"/>.</summary>
        public static void MarkAsUnread(IList<MailItem> mails, bool withSync = false)
        {
            RenriVel.Common.CommonOperations.MarkAsUnread(
                new MarkAsUnreadParams(mails.ToList()) { WrapIntoLongOperation = !withSync },
                Program.LongOperationService);
        }

        /// <summary>Flags the mails, or unflags them all when any is flagged.</summary>
        public static void Flag(IList<MailItem> mails, bool allowUndo, Action<string, bool>? animation = null)
        {
            RenriVel.Common.CommonOperations.ToggleFlag(
                new ToggleFlagParams(mails.ToList()) { AllowUndo = allowUndo, Animation = animation },
                Program.LongOperationService);
        }

        /// <summary>Pins the mails, or unpins them all when any is pinned.</summary>
        public static void Pin(IList<MailItem> mails, bool allowUndo, Action<string, bool>? animation = null)
        {
            RenriVel.Common.CommonOperations.TogglePin(
                new TogglePinParams(mails.ToList()) { AllowUndo = allowUndo, Animation = animation },
                Program.LongOperationService);
        }

        /// <summary>
        /// Snoozes the mails until <paramref name="snoozeUntil"/> (null: wakes them). Every main mail
        /// window then shows its Snoozed folder, or hides it once emptied by a wake.
        /// </summary>
        public static void Snooze(IList<MailItem> mails, DateTime? snoozeUntil, IWin32Window owner, Action<string, bool>? animation = null)
        {
            var gate = new LicensedFeatureGate();
            RenriVel.Common.CommonOperations.Snooze(
                new SnoozeParams(mails.ToList(), snoozeUntil)
                {
                    ShowLicenseRestriction = () => gate.ShowRestrictedFeatureMessage(owner, RenriVel.Abstractions.Licensing.LicensedFeature.Snooze),
                    Animation = animation,
                    UpdateSnoozedFolderVisibility = snoozed =>
                    {
                        foreach (var mdiParent in UIUtils.FindMainForms(ItemType.Mail))
                        {
                            if (snoozed)
                                mdiParent.ShowSpecialFolder(SpecialFolderType.Snoozed);
                            else
                                mdiParent.HideSpecialFolderIfEmpty(SpecialFolderType.Snoozed);
                        }
                    }
                },
                gate);
        }

        /// <summary>Snoozes the message shown in a message detail.</summary>
        public static void Snooze(MailDisplayInfo info, DateTime? snoozeUntil, IWin32Window owner)
        {
            if (info.MailItem is MailItem mail)
                Snooze(new List<MailItem> { mail }, snoozeUntil, owner);
        }

        #endregion

        #region the shared mail operations bound to this program

        public static bool IsUnsafeContentWhitelistedAddress(string address)
        {
            return BaseCommonOperations.IsUnsafeContentWhitelistedAddress(address, Program.AccountManager);
        }

        public static bool IsUnsafeContentWhitelistedContact(string address)
        {
            return BaseCommonOperations.IsUnsafeContentWhitelistedContact(address, Program.AccountManager);
        }

        public static void CreateSearchFolderFromMailAddress(MailAddress address)
        {
            BaseCommonOperations.CreateSearchFolderFromMailAddress(address, Program.AccountManager);
        }

        /// <summary>Stores a copy of the mail with a new subject; returns the new mail.</summary>
        public static MailItem ChangeSubject(MailItem mail, string newSubject, CancellationToken cancellationToken)
        {
            return BaseCommonOperations.ChangeSubjectAsync(mail, newSubject, cancellationToken);
        }

        /// <summary>Stores a copy of the mail without the attachments; returns the new mail.</summary>
        public static MailItem RemoveAttachments(MailItem mail, IEnumerable<Attachment> attachments, CancellationToken cancellationToken)
        {
            return BaseCommonOperations.RemoveAttachments(mail, attachments, cancellationToken);
        }

        public static string GenerateFileName(IMail mail)
        {
            return BaseCommonOperations.GenerateFileName(mail);
        }

        /// <summary>The display handler of the mail's best body, as the settings prefer it.</summary>
        public static IDisplayHandler? GetBestDisplayHandler(MailView view, out IMimePart? mimePart, out IBody? bestBody)
        {
            return BaseCommonOperations.GetBestDisplayHandler(view, Program.Settings, out mimePart, out bestBody);
        }

        /// <summary>A new, empty folder under the temporary path.</summary>
        public static string GetTempDirectory()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        #endregion

        #region icons

        /// <summary>
        /// The icon telling a mail's state: unread, forwarded, replied to, or read.
        /// </summary>
        public static Image? GetMailIcon(MailItem mail, Size size)
        {
            ImageList image = mail.IsUnread ? MultiResImageResources.Unread
                : mail.Flags.HasFlag(MailFlags.Forwarded) ? MultiResImageResources.Forward
                : mail.Flags.HasFlag(MailFlags.RepliedTo) ? MultiResImageResources.Reply
                : MultiResImageResources.Read;
            return image.GetSuitableImageForSize(size);
        }

        /// <summary>
        /// The icon telling a mail's state, in <paramref name="tintColor"/> (the unread icon keeps
        /// its colour). <paramref name="owner"/> is the list or behaviour asking.
        /// </summary>
        public static Image? GetMailIcon(object owner, MailItem mail, Size size, Color tintColor)
        {
            if (mail.IsUnread)
                return MultiResImageResources.Unread.GetSuitableImageForSize(size);

            ImageList image = mail.Flags.HasFlag(MailFlags.Forwarded) ? MultiResImageResources.Forward
                : mail.Flags.HasFlag(MailFlags.RepliedTo) ? MultiResImageResources.Reply
                : MultiResImageResources.Read;
            return image.GetSuitableImageForSizeRecolored(null, size, Color.Black, tintColor);
        }

        #endregion
    }
}
