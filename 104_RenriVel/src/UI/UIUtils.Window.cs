using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using System.Collections.Generic;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        public const int HWND_BROADCAST = 0xffff;
        public const int WM_SETTINGCHANGE = 0x001A;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Raised when the program lost activation to another application.
        /// </summary>
        public static event EventHandler ApplicationDeactivated;

        public static void OnApplicationDeactivated()
        {
            ApplicationDeactivated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// The nearest parent control of type <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetParent<T>(Control control) where T : Control
        {
            for (var parent = control?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Shows the form over the middle of <paramref name="owner"/> (a shown form is only brought
        /// to the front).
        /// </summary>
        public static void ShowCenteredOn(Form form, Form owner)
        {
            if (form.Visible)
            {
                form.Activate();
                return;
            }
            if (owner != null)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 2);
                form.Show(owner);
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Show();
            }
        }

        /// <summary>
        /// The date and time in the user's short date and time formats.
        /// </summary>
        public static string DateTimeToString(DateTime dateTime)
        {
            return dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
        }

        /// <summary>
        /// Whether the folder is the Spam folder or lies under it.
        /// </summary>
        public static bool IsFolderSpamFolder(Folder folder)
        {
            return folder.SpecialType == SpecialFolderType.Spam || folder.IsSpamSubfolder;
        }

        /// <summary>
        /// Places the controls so that their vertical centres line up with the reference control's.
        /// </summary>
        public static void CenterVertically(Control reference, IEnumerable<Control> controls)
        {
            int center = reference.Top + reference.Height / 2;
            foreach (Control control in controls)
            {
                if (control != reference)
                    control.Top = center - control.Height / 2;
            }
        }
    }
}
