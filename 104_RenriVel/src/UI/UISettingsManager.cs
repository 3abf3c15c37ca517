/*
 * Keeps at most one settings window open and opens it on a named tab, or switches the open window
 * to that tab and brings it back to the front. Every entry point either reuses the open form or
 * creates, wires and shows a new one and records it. SettingsChanged is raised when the form
 * applies changes and again when it closes, if it closed with OK or its widget lists changed.
 */
using System;
using RenriVel.Common.UI;
using RenriVel.Accounts;
using RenriVel.UI.Forms;
using System.Windows.Forms;

namespace RenriVel.UI
{
    public static class UISettingsManager
    {
        public static event EventHandler SettingsChanged;

        public static void ShowSettings()
        {
            ShowSettings(string.Empty);
        }

        /// <summary>
        /// The tab control name is "tab" plus the given name, so "NotificationsGeneral" selects
        /// "tabNotificationsGeneral".
        /// </summary>
        public static void ShowSettings(string tabName)
        {
            if (openedForm != null)
            {
                openedForm.SwitchToTabPanel("tab" + tabName);
                CommonUIUtils.Restore(openedForm);
            }
            else
            {
                // A new form receives the bare name and is wired before Show, so an apply or a
                // close is never missed.
                var form = new formSettings(tabName);
                form.AppliedChanges += formSettings_ApplyChanges;
                form.FormClosed += Form_FormClosed;

                openedForm = form;
                form.Show();
            }
        }

        public static void ShowGeneralSettingsOnNotifications()
        {
            if (openedForm != null)
            {
                openedForm.SwitchToTabPanel("tabNotificationsGeneral");
                CommonUIUtils.Restore(openedForm);
            }
            else
            {
                var form = new formSettings("NotificationsGeneral");
                form.AppliedChanges += formSettings_ApplyChanges;
                form.FormClosed += Form_FormClosed;

                openedForm = form;
                form.Show();
            }
        }

        public static void ShowMailSettingsOnNotifications(IAccount acc)
        {
            if (openedForm != null)
            {
                openedForm.SwitchToTabPanel("tabNotificationsMail");
                // An open form is given the account directly, after the tab switch.
                openedForm.SetNotificationsMailAccount(acc);
                CommonUIUtils.Restore(openedForm);
            }
            else
            {
                var form = new formSettings("NotificationsMail");
                form.AppliedChanges += formSettings_ApplyChanges;
                // A new form gets the account in its Load handler, which runs once the form loads
                // after Show, not in the constructor.
                form.Load += (s, e) =>
                {
                    form.SetNotificationsMailAccount(acc);
                };
                form.FormClosed += Form_FormClosed;

                openedForm = form;
                form.Show();
            }
        }

        public static void ShowChatSettingsOnNotifications(IAccount acc)
        {
            if (openedForm != null)
            {
                openedForm.SwitchToTabPanel("tabNotificationsChat");
                openedForm.SetNotificationsChatAccount(acc);
                CommonUIUtils.Restore(openedForm);
            }
            else
            {
                var form = new formSettings("NotificationsChat");
                form.AppliedChanges += formSettings_ApplyChanges;
                form.Load += (s, e) =>
                {
                    form.SetNotificationsChatAccount(acc);
                };
                form.FormClosed += Form_FormClosed;

                openedForm = form;
                form.Show();
            }
        }

        /// <summary>
        /// The only record of the open window; it is cleared in Form_FormClosed, so the next call
        /// builds a new form.
        /// </summary>
        private static formSettings openedForm = null;

        /// <summary>
        /// Clearing the field first lets a later call open a fresh form. A close that is not OK
        /// still counts as a change when any widget was added, removed or changed.
        /// </summary>
        private static void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            openedForm = null;
            if (((Form)sender).DialogResult == DialogResult.OK)
            {
                SettingsChanged?.Invoke(sender, EventArgs.Empty);
            }
            else if (sender is formSettings formSettings)
            {
                if (formSettings.RemovedWidgets.Count > 0 || formSettings.AddedWidgets.Count > 0 || formSettings.ChangedWidgets.Count > 0)
                {
                    SettingsChanged?.Invoke(sender, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised on every apply, so a form that applied changes and then closed with OK raises
        /// SettingsChanged twice.
        /// </summary>
        static void formSettings_ApplyChanges(object sender, EventArgs e)
        {
            SettingsChanged?.Invoke(sender, EventArgs.Empty);
        }
    }
}
