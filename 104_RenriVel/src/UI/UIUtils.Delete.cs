using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Themes;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Whether the "fuse" modifier (Shift) is held now: with it a delete goes through without
        /// asking first.
        /// </summary>
        public static bool IsFusePressed => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        /// <summary>
        /// Whether the key event carries the "fuse" modifier (Shift).
        /// </summary>
        public static bool IsFuseModifierPressed(KeyEventArgs e) => e.Shift;

        /// <summary>
        /// The folder's own colour; a folder without one gets the first preset colour, or
        /// <see cref="Color.Empty"/> when <paramref name="defaultIfNone"/> is false.
        /// </summary>
        public static Color GetFolderColor(Folder folder, bool defaultIfNone = true)
        {
            if (folder?.Color is int argb)
                return Color.FromArgb(argb);
            return defaultIfNone ? ColorPreset.Default.BaseColor : Color.Empty;
        }

        /// <summary>
        /// Asks whether the named item of <paramref name="itemType"/> may be deleted, unless the
        /// settings say not to ask for that kind of item.
        /// </summary>
        public static bool AllowDelete(ItemType itemType, string itemName)
        {
            bool ask = itemType switch
            {
                ItemType.Mail => Program.Settings.AskBeforeDeletingMail,
                ItemType.Contact => Program.Settings.AskBeforeDeletingContact,
                ItemType.Event => Program.Settings.AskBeforeDeletingEvent,
                ItemType.Task => Program.Settings.AskBeforeDeletingTask,
                ItemType.Note => Program.Settings.AskBeforeDeletingNote,
                _ => true
            };
            return !ask || Common.UI.MessageBox.Show(FindTopLevelForm(),
                string.Format("{0} \"{1}\"?", Resources.UI.Controls_base.AreYouSureYouWantToDelete, itemName),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static bool AllowDeleteMails(IEnumerable mails, bool permanently = false, bool ask = true)
        {
            return AllowDeleteMails(FindTopLevelForm(), mails, permanently, ask);
        }

        /// <summary>
        /// Asks whether the mails (a list or a single item) may be deleted, or deleted for good when
        /// <paramref name="permanently"/>; the matching setting can turn the question off.
        /// </summary>
        public static bool AllowDeleteMails(IWin32Window owner, object mails, bool permanently = false, bool ask = true)
        {
            if (!ask || !(permanently ? Program.Settings.AskBeforeDeletingMailPermanently : Program.Settings.AskBeforeDeletingMail))
                return true;
            int count = mails is IEnumerable list ? list.Cast<object>().Count() : 1;
            if (count == 0)
                return false;
            return Common.UI.MessageBox.Show(owner,
                string.Format("{0} ({1})?", Resources.UI.Controls_base.AreYouSureYouWantToDelete, count),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// The reminder lead times offered in lists, from five minutes to two weeks, with their
        /// titles; without <paramref name="includeDays"/> the list ends at 18 hours.
        /// </summary>
        public static IEnumerable<(string, TimeSpan)> EnumReminderOptions(bool includeDays)
        {
            TimeSpan[] advances =
            {
                new TimeSpan(0, 5, 0), new TimeSpan(0, 10, 0), new TimeSpan(0, 15, 0), new TimeSpan(0, 20, 0),
                new TimeSpan(0, 30, 0), new TimeSpan(0, 45, 0), new TimeSpan(1, 0, 0), new TimeSpan(1, 30, 0),
                new TimeSpan(2, 0, 0), new TimeSpan(3, 0, 0), new TimeSpan(4, 0, 0), new TimeSpan(5, 0, 0),
                new TimeSpan(6, 0, 0), new TimeSpan(7, 0, 0), new TimeSpan(8, 0, 0), new TimeSpan(9, 0, 0),
                new TimeSpan(10, 0, 0), new TimeSpan(11, 0, 0), new TimeSpan(12, 0, 0), new TimeSpan(18, 0, 0),
                new TimeSpan(1, 0, 0, 0), new TimeSpan(2, 0, 0, 0), new TimeSpan(3, 0, 0, 0), new TimeSpan(4, 0, 0, 0),
                new TimeSpan(7, 0, 0, 0), new TimeSpan(14, 0, 0, 0)
            };
            foreach (TimeSpan advance in advances)
            {
                if (!includeDays && advance.Days > 0)
                    yield break;
                yield return (global::RenriVel.Utils.DateTimeUtils.TimeSpanToString(advance), advance);
            }
        }
    }
}
