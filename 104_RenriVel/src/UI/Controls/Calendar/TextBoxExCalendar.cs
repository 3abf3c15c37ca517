/*
 * Shows hint text by putting the placeholder string into Text itself, drawn in its own colour, and
 * tracks this with IsPlaceholderActive. Focus, or erasing the last character, puts the placeholder
 * in. Any other key, or an edit reported through the hooked text-change callback, takes it out.
 * While the hint shows, a matching mouse message only focuses the box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.TextBoxEx;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// Represents a custom text box with placeholder functionality.
    /// </summary>
    public class TextBoxExCalendar : TextBoxEx
    {
        #region Fields

        /// <summary>
        /// True from SetUpTextBoxPlaceholder until RemoveTextBoxPlaceholder; while true, Text holds
        /// PlaceholderText rather than user input.
        /// </summary>
        public bool IsPlaceholderActive;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the hint text shown while the text box is empty.
        /// </summary>
        public string PlaceholderText { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the color of the placeholder text in the text box.
        /// </summary>
        [DefaultValue(typeof(Color), "System.Drawing.Color.Empty")]
        public Color PlaceholderTextColor { get; set; }

        /// <summary>
        /// Holds the ForeColor saved when the placeholder goes in, and restored when it comes out.
        /// </summary>
        private Color TextColor { get; set; }

        /// <summary>
        /// Gets the text from the text box, excluding the placeholder.
        /// </summary>
        public string TextWithoutPlaceholder => IsPlaceholderActive ? "" : Text;

        #endregion

        #region Events

        public event KeyEventHandler OnKeyDownHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxExCalendar"/> class.
        /// </summary>
        public TextBoxExCalendar()
        {
            // Hooks a non-public base property by reflection so edits pass through
            // OnShouldChangeTextsInRanges; if the property is absent, nothing is hooked.
            GetType()
                .GetProperty("ShouldChangeTextsInRanges", BindingFlags.Instance | BindingFlags.NonPublic)
                ?.SetValue(this, new Func<int[], string[], bool>(OnShouldChangeTextsInRanges));
        }

        #endregion

        #region Methods

        protected override void WndProc(ref Message m)
        {
            // While the hint shows, this message is answered here: the box takes focus, the result
            // depends on whether focusing succeeded, and the base handler never sees it.
            if (m.Msg == 0x0021 && CommonUIUtils.SignedHiWord(m.LParam) == 0x0201 && IsPlaceholderActive)
            {
                var res = Focus();
                m.Result = res ? (IntPtr)2 : (IntPtr)4;
                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // An empty box, or one still showing the hint, gets the placeholder again, which also
            // puts the caret at position 0.
            if (Text.IsNullOrEmpty())
            {
                SetUpTextBoxPlaceholder();
            }
            else if (IsPlaceholderActive)
            {
                SetUpTextBoxPlaceholder();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Deleting inside the hint is swallowed.
                if (Text == PlaceholderText)
                {
                    e.Handled = true;
                }
                else if (Text.Length <= 1)
                {
                    // Erasing the last character, for example Backspace on Text "5", shows the
                    // placeholder instead of leaving the box empty.
                    SetUpTextBoxPlaceholder();
                    e.Handled = true;
                }
            }
            else if (IsPlaceholderActive)
            {
                // Any other key clears the hint first, so the typed character lands in an empty
                // box in the normal colour.
                RemoveTextBoxPlaceholder();
            }

            // Subscribers get every key, after the placeholder handling and with e.Handled as set
            // above.
            OnKeyDownHandler?.Invoke(this, e);
        }

        protected virtual bool OnShouldChangeTextsInRanges(int[] ranges, string[] texts)
        {
            if (IsPlaceholderActive)
            {
                // The edit is refused, and after this call returns, the placeholder is replaced by
                // the inserted texts joined together, such as pasted text.
                BeginInvoke(new Action(() => { RemoveTextBoxPlaceholder(string.Join(string.Empty, texts)); }));

                return false;
            }

            return true;
        }

        private void SetUpTextBoxPlaceholder()
        {
            Text = PlaceholderText;
            // Saved before ForeColor is overwritten; otherwise the user's colour would be lost.
            TextColor = ForeColor;
            ForeColor = PlaceholderTextColor;
            SelectionStart = 0;
            SelectionLength = 0;
            IsPlaceholderActive = true;
        }

        private void RemoveTextBoxPlaceholder(string newText = "")
        {
            // Defaults to clearing the box, which is what a key press needs.
            Text = newText;
            ForeColor = TextColor;
            IsPlaceholderActive = false;
        }

        #endregion
    }
}
