/*
 * Launches two companion programs after checking that each is installed. Both install-path
 * properties return null, so IsFileSyncInstalled and IsTeamChatInstalled are false and each Start
 * method throws InvalidOperationException before any launch. When a path is available, the program
 * is started by path. Any launch exception is shown as an error message box over the given owner
 * window instead of propagating.
 */
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Utils
{
    internal static class ZaltaVexIntegration
    {
        static string FileSyncInstallPath => null;
        public static bool IsFileSyncInstalled => FileSyncInstallPath != null;

        public static void StartFileSync(IWin32Window owner)
        {
            string fsPath = FileSyncInstallPath;
            if (fsPath == null)
                throw new InvalidOperationException("File sync is not installed");

            try
            {
                Process.Start(fsPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, Controls_base.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void StartTeamChat(IWin32Window owner)
        {
            string tcPath = TeamChatInstallPath;
            if (tcPath == null)
                throw new InvalidOperationException("Team Chat is not installed");

            try
            {
                Process.Start(tcPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, Controls_base.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        static string TeamChatInstallPath => null;
        public static bool IsTeamChatInstalled => TeamChatInstallPath != null;
    }
}
