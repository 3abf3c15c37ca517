/*
 * Builds a three-row table of check boxes, a read-only path box and a browse button, and exposes
 * their states as properties for a settings page. Check-state changes and a completed file choice
 * both raise Changed. The path box and button are enabled only while the sound setting resolves to
 * playing, which is recomputed whenever the sound check box, AllowOverride or
 * PlaySoundDefaultChecked changes. A file picked in the dialog first goes through
 * BeforeSoundFileChanged, where a handler can rewrite or cancel it before it is stored.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// The basic choices of a notification: show a popup, show a taskbar icon, play a sound, and
    /// the sound file. With <see cref="AllowOverride"/> the check boxes have a third, indeterminate
    /// state meaning "as the default"; the *DefaultChecked properties tell what the default is.
    /// </summary>
    public class ControlNotificationSettingsBasics : UserControl
    {
        /// <summary>
        /// Carries the sound file the user chose; a handler may correct the path or cancel the
        /// change.
        /// </summary>
        public class SoundPathEventArgs : CancelEventArgs
        {
            /// <summary>
            /// SoundPath starts as the dialog's file name; Cancel, inherited from CancelEventArgs,
            /// starts false.
            /// </summary>
            public SoundPathEventArgs(string soundPath)
            {
                SoundPath = soundPath;
            }

            public string SoundPath { get; set; }
        }

        private readonly TableLayoutPanel table;
        private readonly CheckBox checkBoxDisplayPopup;
        private readonly CheckBox checkBoxDisplayTaskbarIcon;
        private readonly CheckBox checkBoxPlaySound;
        private readonly System.Windows.Forms.TextBox textBoxSoundFile;
        private readonly Button buttonBrowseSound;

        private bool allowOverride;
        private bool displayPopupDefaultChecked;
        private bool displayTaskbarIconDefaultChecked;
        /// <summary>
        /// playSoundDefaultChecked is read by UpdateSoundFileEnabled to decide whether an
        /// indeterminate sound box counts as playing.
        /// </summary>
        private bool playSoundDefaultChecked;

        public ControlNotificationSettingsBasics()
        {
            checkBoxDisplayPopup = new CheckBox { Text = "Display a popup", AutoSize = true, Anchor = AnchorStyles.Left };
            checkBoxDisplayTaskbarIcon = new CheckBox { Text = "Show an icon in the taskbar", AutoSize = true, Anchor = AnchorStyles.Left };
            checkBoxPlaySound = new CheckBox { Text = "Play a sound", AutoSize = true, Anchor = AnchorStyles.Left };
            // Read-only, so the path changes only through the browse dialog or the SoundFile
            // property.
            textBoxSoundFile = new System.Windows.Forms.TextBox { ReadOnly = true, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            buttonBrowseSound = new Button { Text = "...", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Anchor = AnchorStyles.Left };

            // Three columns: auto-sized check boxes on the left, the path box taking all of the
            // remaining width, and the auto-sized browse button on the right.
            table = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 3,
                RowCount = 3,
            };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.Controls.Add(checkBoxDisplayPopup, 0, 0);
            // The first two check boxes span all three columns; only the sound row puts the path
            // box and button beside its check box.
            table.SetColumnSpan(checkBoxDisplayPopup, 3);
            table.Controls.Add(checkBoxDisplayTaskbarIcon, 0, 1);
            table.SetColumnSpan(checkBoxDisplayTaskbarIcon, 3);
            table.Controls.Add(checkBoxPlaySound, 0, 2);
            table.Controls.Add(textBoxSoundFile, 1, 2);
            table.Controls.Add(buttonBrowseSound, 2, 2);
            Controls.Add(table);
            // AutoSize with GrowAndShrink lets the control follow the table's size in both
            // directions.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            checkBoxDisplayPopup.CheckStateChanged += CheckBox_CheckStateChanged;
            checkBoxDisplayTaskbarIcon.CheckStateChanged += CheckBox_CheckStateChanged;
            checkBoxPlaySound.CheckStateChanged += CheckBox_CheckStateChanged;
            buttonBrowseSound.Click += ButtonBrowseSound_Click;
            // Sets the initial enabled state: the sound box starts unchecked, so the path box and
            // button start disabled.
            UpdateSoundFileEnabled();
        }

        /// <summary>
        /// Raised when the user changes any of the choices.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised before a sound file chosen by the user is taken.
        /// </summary>
        public event EventHandler<SoundPathEventArgs> BeforeSoundFileChanged;

        /// <summary>
        /// Whether each choice may be left as the default (the indeterminate check state).
        /// </summary>
        [DefaultValue(false)]
        public bool AllowOverride
        {
            get => allowOverride;
            set
            {
                allowOverride = value;
                // ThreeState lets a click cycle through the indeterminate state; the path box's
                // enabled state is then recomputed.
                checkBoxDisplayPopup.ThreeState = value;
                checkBoxDisplayTaskbarIcon.ThreeState = value;
                checkBoxPlaySound.ThreeState = value;
                UpdateSoundFileEnabled();
            }
        }

        [DefaultValue(true)]
        public bool ShowDisplayPopup
        {
            get => checkBoxDisplayPopup.Visible;
            // Hiding the check box does not change its CheckState, so DisplayPopup still reports
            // and accepts a value.
            set => checkBoxDisplayPopup.Visible = value;
        }

        [DefaultValue(true)]
        public bool ShowTaskbarIcon
        {
            get => checkBoxDisplayTaskbarIcon.Visible;
            set => checkBoxDisplayTaskbarIcon.Visible = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState DisplayPopup
        {
            // Assigning a different state fires the check box's CheckStateChanged, so Changed is
            // raised for changes made from code as well as by the user.
            get => checkBoxDisplayPopup.CheckState;
            set => checkBoxDisplayPopup.CheckState = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState DisplayTaskbarIcon
        {
            get => checkBoxDisplayTaskbarIcon.CheckState;
            set => checkBoxDisplayTaskbarIcon.CheckState = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState PlaySound
        {
            get => checkBoxPlaySound.CheckState;
            set => checkBoxPlaySound.CheckState = value;
        }

        /// <summary>
        /// Whether the default shows a popup (what the indeterminate state stands for).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayPopupDefaultChecked
        {
            get => displayPopupDefaultChecked;
            set => displayPopupDefaultChecked = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayTaskbarIconDefaultChecked
        {
            get => displayTaskbarIconDefaultChecked;
            set => displayTaskbarIconDefaultChecked = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PlaySoundDefaultChecked
        {
            get => playSoundDefaultChecked;
            set
            {
                playSoundDefaultChecked = value;
                // Recomputed here because an indeterminate sound box counts as playing only when
                // this default is true.
                UpdateSoundFileEnabled();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SoundFile
        {
            get => textBoxSoundFile.Text;
            // Null is turned into an empty string before it reaches the text box.
            set => textBoxSoundFile.Text = value ?? string.Empty;
        }

        private void CheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Only the sound box affects whether a file can be chosen, while every check box
            // change is reported through Changed.
            if (sender == checkBoxPlaySound)
                UpdateSoundFileEnabled();
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The sound file can be chosen while a sound plays: checked, or left to a default that
        /// plays.
        /// </summary>
        private void UpdateSoundFileEnabled()
        {
            // Example: Checked gives true; Indeterminate with PlaySoundDefaultChecked true gives
            // true; Indeterminate with it false, or Unchecked, gives false and disables both path
            // controls.
            bool soundPlays = checkBoxPlaySound.CheckState == CheckState.Checked
                || (checkBoxPlaySound.CheckState == CheckState.Indeterminate && playSoundDefaultChecked);
            textBoxSoundFile.Enabled = soundPlays;
            buttonBrowseSound.Enabled = soundPlays;
        }

        private void ButtonBrowseSound_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "Sound files (*.wav)|*.wav|All files (*.*)|*.*";
                // The current file, if any, preselects its folder and name in the dialog.
                if (!string.IsNullOrEmpty(SoundFile))
                {
                    try
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(SoundFile);
                        dialog.FileName = Path.GetFileName(SoundFile);
                    }
                    catch (ArgumentException)
                    {
                        // A stored path that is not a valid path leaves the dialog at its default.
                    }
                }

                // Closing the dialog without OK leaves the path unchanged and raises nothing.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                var args = new SoundPathEventArgs(dialog.FileName);
                // Handlers run before the path is stored and may replace args.SoundPath or set
                // Cancel.
                OnBeforeSoundFileChanged(args);
                if (args.Cancel)
                    return;

                // The stored path is whatever the handlers left in args; Changed is raised here by
                // hand because the text box's own edits are not wired to it.
                SoundFile = args.SoundPath;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Derived controls can override this to inspect or change the chosen path before any
        /// handlers see it.
        /// </summary>
        protected virtual void OnBeforeSoundFileChanged(SoundPathEventArgs e)
        {
            BeforeSoundFileChanged?.Invoke(this, e);
        }

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }
    }
}
