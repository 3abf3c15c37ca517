using System;
using System.Windows.Forms;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    /// <summary>
    /// The program's icon in the notification area: a click brings the program to the front.
    /// </summary>
    public class GUITrayIcon : IDisposable
    {
        private readonly NotifyIcon notifyIcon;

        public GUITrayIcon()
        {
            this.notifyIcon = new NotifyIcon
            {
                Icon = BrandingUtils.ApplicationIcon,
                Text = BrandingUtils.BrandName,
                Visible = true,
            };
            this.notifyIcon.MouseClick += NotifyIcon_MouseClick;
            Instance = this;
        }

        /// <summary>
        /// The tray icon of the program, or null when it shows none.
        /// </summary>
        public static GUITrayIcon? Instance { get; private set; }

        /// <summary>
        /// Shows the main window again (restored when it was minimized or hidden) and activates it.
        /// </summary>
        public void ActivateApplication()
        {
            var form = Program.Context?.MainForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            form.ShowInTaskbar = true;
            form.Show();
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            form.Activate();
        }

        private void NotifyIcon_MouseClick(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ActivateApplication();
            }
        }

        public void Dispose()
        {
            this.notifyIcon.MouseClick -= NotifyIcon_MouseClick;
            this.notifyIcon.Visible = false;
            this.notifyIcon.Dispose();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    /// <summary>
    /// Ties a main window to the tray icon: with "minimize to tray" a minimized window leaves the
    /// taskbar and is brought back from the icon.
    /// </summary>
    public class GUITrayIconAdapter : IDisposable
    {
        private readonly formMain form;
        private readonly GUITrayIcon trayIcon;

        public GUITrayIconAdapter(formMain form, GUITrayIcon trayIcon)
        {
            this.form = form;
            this.trayIcon = trayIcon;
            this.form.Resize += Form_Resize;
        }

        private void Form_Resize(object? sender, EventArgs e)
        {
            if (this.form.WindowState == FormWindowState.Minimized && Program.Settings.MinimizeToTray)
            {
                this.form.Hide();
            }
        }

        public void Dispose()
        {
            this.form.Resize -= Form_Resize;
        }
    }
}
