using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace RenriVel.RestoreState
{
    /// <summary>
    /// Designer component that keeps a form's position, size and window state in the settings under
    /// <see cref="SettingsPath"/>: it puts them back when the form loads and stores them when it closes.
    /// </summary>
    [ProvideProperty("RestoreLocation", typeof(Form))]
    public class RealPosition : Component, ISupportInitialize, IExtenderProvider
    {
        private Form parent;
        private bool restoreLocation = true;
        private bool initializing;

        public RealPosition()
        {
        }

        public RealPosition(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>The form whose placement is kept.</summary>
        public Form Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                    return;
                if (parent != null)
                {
                    parent.Load -= Parent_Load;
                    parent.FormClosing -= Parent_FormClosing;
                }
                parent = value;
                if (parent != null && !initializing)
                    Attach();
            }
        }

        /// <summary>Settings key prefix the values are stored under.</summary>
        public string SettingsPath { get; set; }

        /// <summary>Whether the size is stored and restored besides the location.</summary>
        public bool SaveSize { get; set; } = true;

        /// <summary>Whether the window state (maximized) is stored and restored.</summary>
        public bool SaveWindowState { get; set; }

        public bool CanExtend(object extendee) => extendee is Form;

        public bool GetRestoreLocation(Form form) => restoreLocation;

        public void SetRestoreLocation(Form form, bool value)
        {
            restoreLocation = value;
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            if (parent != null)
                Attach();
        }

        private void Attach()
        {
            parent.Load -= Parent_Load;
            parent.FormClosing -= Parent_FormClosing;
            parent.Load += Parent_Load;
            parent.FormClosing += Parent_FormClosing;
        }

        private string KeyName(string key) => SettingsPath + "." + key;

        private int? ReadInt(string key)
        {
            var text = RenriVel.Program.Settings?.GetValue<string>(KeyName(key), null);
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : (int?)null;
        }

        private void WriteInt(string key, int value)
        {
            RenriVel.Program.Settings.SetValue(KeyName(key), value.ToString(CultureInfo.InvariantCulture));
        }

        private void Parent_Load(object sender, EventArgs e)
        {
            if (!restoreLocation || string.IsNullOrEmpty(SettingsPath) || RenriVel.Program.Settings == null)
                return;

            var left = ReadInt(Key.Left);
            var top = ReadInt(Key.Top);
            if (left == null || top == null)
                return;

            var bounds = parent.Bounds;
            bounds.Location = new Point(left.Value, top.Value);
            if (SaveSize)
            {
                var width = ReadInt(Key.Width);
                var height = ReadInt(Key.Height);
                if (width > 0 && height > 0)
                    bounds.Size = new Size(width.Value, height.Value);
            }

            // A position saved on a screen that is gone is not restored.
            if (!Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds)))
                return;

            parent.StartPosition = FormStartPosition.Manual;
            parent.Bounds = bounds;

            if (SaveWindowState && ReadInt(Key.WindowStateNative) == (int)FormWindowState.Maximized)
                parent.WindowState = FormWindowState.Maximized;
        }

        private void Parent_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.Cancel || string.IsNullOrEmpty(SettingsPath) || RenriVel.Program.Settings == null)
                return;

            // A maximized or minimized form keeps the bounds it had in the normal state.
            var bounds = parent.WindowState == FormWindowState.Normal ? parent.Bounds : parent.RestoreBounds;
            WriteInt(Key.Left, bounds.Left);
            WriteInt(Key.Top, bounds.Top);
            if (SaveSize)
            {
                WriteInt(Key.Width, bounds.Width);
                WriteInt(Key.Height, bounds.Height);
            }
            if (SaveWindowState)
                WriteInt(Key.WindowStateNative, (int)(parent.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : parent.WindowState));
        }
    }
}
