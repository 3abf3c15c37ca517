/*
 * Lets the user view and edit a subject line inside a header. The `Subject` setter trims the value
 * and shows the `Controls_base.NoSubject` placeholder when it is empty, while `originalSubject`
 * keeps the last accepted value. On focus, the enter, leave and key handlers compare the box text
 * with that value. Depending on the result they clear or restore the placeholder, revert the text,
 * or raise `SubjectChanged`. The subject font is a semibold font scaled from the control's own
 * font by the active theme's factor. It is rebuilt on theme change, on font change and when the
 * text box handle is created.
 */
namespace RenriVel.UI.Controls
{
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Themes;
    using RenriVel.Common.UI.Controls;
    using RenriVel.Resources.UI;

    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// A Header for a control. Can contains one or multiple lines of text.
    /// </summary>
    public partial class controlHeader : AutomationViewUserControl
    {
        /// <summary>
        /// Last accepted subject, kept empty while the placeholder is shown; the leave handler
        /// compares the box text with it to detect edits.
        /// </summary>
        private string originalSubject = string.Empty;
        /// <summary>
        /// Occurs when the <see cref="Subject"/> is changed.
        /// </summary>
        public event EventHandler<SubjectChangedEventArgs> SubjectChanged;

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Subject"/> is readonly or not.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the main Text of the control. For example the Subject of an email.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Subject
        {
            get
            {
                return textSubject.Text;
            }

            set
            {
                // Null, empty and whitespace-only values become empty, and other values are
                // trimmed, so "  Hi " becomes "Hi"; the field is assigned here so an empty value
                // is recorded as empty.
                string text = originalSubject = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (text != string.Empty)
                {
                    textSubject.Text = text;
                    // Read back from the text box so the leave handler compares like with like.
                    originalSubject = textSubject.Text;
                }
                else
                {
                    // The placeholder is displayed while `originalSubject` stays empty, which is
                    // how the focus handlers recognise it.
                    textSubject.Text = Controls_base.NoSubject;
                }
            }
        }

        /// <summary>
        /// The padding to the right.
        /// </summary>
        [DefaultValue(5)]
        public int HeaderRightPadding { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="controlHeader"/> class.
        /// </summary>
        public controlHeader()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            ShowInAutomationControlView = false;
            // The font is applied only once the text box has a handle; this covers the case
            // `OnFontChanged` skips.
            textSubject.HandleCreated += TextSubject_HandleCreated;

            if (!UIUtils.DesignMode)
            {
                // The theme manager holds this control through the handler, so `Dispose` removes
                // it again.
                ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void Instance_ThemeChanged(object sender, EventArgs e)
        {
            setSubjectFont();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (AutoSize)
            {
                // With a text box height of 24 and vertical padding of 4 + 4, the header becomes
                // 32 high.
                Height = textSubject.Height + Padding.Vertical;
            }

            if (textSubject.Dock == DockStyle.None)
            {
                // Placed by hand because the text box is not docked, so with `Width` 300,
                // `Padding.Left` 5 and `Margin.Left` 3 it gets `Left` 8 and `Width` 292.
                textSubject.Left = Padding.Left + textSubject.Margin.Left;
                textSubject.Width = Width - Padding.Left - textSubject.Margin.Left;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!UIUtils.DesignMode)
            {
                PerformLayout();
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The disabled back colour is copied too, so a disabled box still blends with the
            // header.
            textSubject.BackColor = textSubject.DisabledBackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            textSubject.ForeColor = ForeColor;
        }

        private void OnSubjectChanged(SubjectChangedEventArgs e)
        {
            SubjectChanged?.Invoke(this, e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Before both handles exist, the font is left for `TextSubject_HandleCreated` to set.
            if (IsHandleCreated && textSubject.IsHandleCreated)
            {
                setSubjectFont();
            }
        }

        private void TextSubject_HandleCreated(object sender, EventArgs e)
        {
            setSubjectFont();
        }

        private void setSubjectFont()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

            // A non-positive theme factor falls back to the default theme's factor.
            float factor = theme.ItemHeaderFontSizeFactor > 0 ? theme.ItemHeaderFontSizeFactor : DefaultColorTheme.Instance.ItemHeaderFontSizeFactor;

            // The factor is a percentage, so a 9 pt font with factor 150 gives 13.5 pt.
            float fontsize = (this.Font.SizeInPoints * factor) / 100;

            Font font = FontCache.TryCreateSemiboldFont(this.Font.FontFamily.Name, fontsize);

            textSubject.Font = font;
        }

        private void textSubject_Enter(object sender, EventArgs e)
        {
            // The placeholder is cleared only when no real subject exists, so typing starts in an
            // empty box.
            if (originalSubject == string.Empty && textSubject.Text == Controls_base.NoSubject)
            {
                textSubject.Text = string.Empty;
            }

            textSubject.ShowEllipsis = false;
        }

        private void textSubject_Leave(object sender, EventArgs e)
        {
            textSubject.ShowEllipsis = true;

            // Nothing to do when the placeholder is still shown for an empty subject.
            if (textSubject.Text == Controls_base.NoSubject && string.IsNullOrEmpty(originalSubject))
            {
                return;
            }

            // The text differs from the last accepted subject, so it was edited.
            if (textSubject.Text != originalSubject && originalSubject != null)
            {
                if (ReadOnly)
                {
                    // only allow text to be changed by code:
                    Subject = originalSubject;
                }
                else
                {
                    // Listeners get the new text first; the placeholder itself is then stored as
                    // an empty subject.
                    OnSubjectChanged(new SubjectChangedEventArgs(textSubject.Text));
                    originalSubject = textSubject.Text == Controls_base.NoSubject ? string.Empty : textSubject.Text;
                }
            }
            else if (originalSubject == string.Empty)
            {
                // Reached when the box is left empty with no subject, so the placeholder is shown
                // again.
                textSubject.Text = Controls_base.NoSubject;
            }
        }

        private void textSubject_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape discards the edit; with an empty original the box stays empty until
                // leaving restores the placeholder.
                textSubject.Text = originalSubject;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                ((Control)Parent.EnsureNotNull().GetContainerControl().EnsureNotNull()).SelectNextControl(this, true, true, true, true);
            }
        }
    }

    /// <summary>
    /// Represents SubjectChanged event args.
    /// </summary>
    public class SubjectChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new <see cref="Subject"/> text.
        /// </summary>
        public string Subject { get; private set; }

        /// <summary>
        /// Initializes a new instance of <see cref="SubjectChangedEventArgs"/>.
        /// </summary>
        /// <param name="subject">New <see cref="Subject"/> text.</param>
        public SubjectChangedEventArgs(string subject)
        {
            // Holds the box text as it was when focus left, which can be empty.
            Subject = subject;
        }
    }
}
