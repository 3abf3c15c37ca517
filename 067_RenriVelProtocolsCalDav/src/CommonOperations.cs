using System;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Schedule.OnlineMeeting;

namespace RenriVel.Protocols.CalDav
{
    /// <summary>
    /// Builds the online-meeting request URI that <see cref="Schedule.ScheduleUtils.GetOnlineMeetingOptionsFromUri"/> reads back.
    /// </summary>
    internal static class CommonOperations
    {
        internal static Uri BuildUriWithParameters(Uri baseUri, OnlineMeetingOptions options)
        {
            string uri = baseUri.OriginalString + "?properties=" + Uri.EscapeDataString(options.OnlineMeetingProperties.ToString());
            if (options.RequestedPassword != null)
            {
                uri += "&password=" + Uri.EscapeDataString(options.RequestedPassword);
            }

            return new Uri(uri, UriKind.Absolute);
        }

        /// <summary>
        /// Lets the user pick a default folder of the given type; a pick of another type shows the error and opens the
        /// dialog again. False when the user cancels.
        /// </summary>
        internal static bool ShowDefaultFolderDialog(IWin32Window owner, IAccount account, Folder currentFolder, FolderType type, string error, out Folder folder)
        {
            using (var dialog = new RenriVel.UI.Forms.formSelectFolder(currentFolder, type, false, false))
            {
                while (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    if (dialog.SelectedFolder != null && (dialog.SelectedFolder.Type & type) == 0)
                    {
                        RenriVel.Common.UI.MessageBox.Show(error, RenriVel.Mail.Resources.Mail_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }

                    folder = dialog.SelectedFolder;
                    return true;
                }

                folder = null;
                return false;
            }
        }
    }
}
