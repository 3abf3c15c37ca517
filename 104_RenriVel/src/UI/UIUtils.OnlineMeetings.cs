using System.Windows.Forms;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Opens the settings at the online meeting providers; with <paramref name="notSet"/> it
        /// first tells the user that no provider is set up yet.
        /// </summary>
        public static void OpenOnlineMeetingProvidersSettings(IWin32Window owner, bool notSet = false)
        {
            if (notSet)
            {
                Common.UI.MessageBox.Show(owner, Resources.UI.Controls_base.OnlineMeetingNotSetTaskDialogDescription,
                    Resources.UI.Controls_base.OnlineMeetingNotSetTaskDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            UISettingsManager.ShowSettings("OnlineMeetings");
        }
    }
}
