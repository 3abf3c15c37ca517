using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Colour picker of a local tag: a grid of preset swatches (the first one means no colour,
    /// Transparent), and a button for any other colour. A click on a swatch sets
    /// <see cref="SelectedColor"/> and closes the picker with OK; leaving it cancels.
    /// The pickers of the Gmail and Exchange labels derive from it with the palettes their
    /// servers accept, without the free colour.
    /// </summary>
    public class FormLocalLabelColorPicker : FormLabelColorPickerBase
    {
        private static readonly Color[] LocalPalette =
        {
            Color.Transparent,
            Color.FromArgb(0xE7, 0x4C, 0x3C), Color.FromArgb(0xE6, 0x7E, 0x22), Color.FromArgb(0xF1, 0xC4, 0x0F), Color.FromArgb(0x2E, 0xCC, 0x71),
            Color.FromArgb(0x1A, 0xBC, 0x9C), Color.FromArgb(0x34, 0x98, 0xDB), Color.FromArgb(0x9B, 0x59, 0xB6), Color.FromArgb(0xE8, 0x43, 0x93),
            Color.FromArgb(0x95, 0xA5, 0xA6), Color.FromArgb(0x7F, 0x8C, 0x8D), Color.FromArgb(0x34, 0x49, 0x5E), Color.FromArgb(0x00, 0x00, 0x00),
            Color.FromArgb(0xC0, 0x39, 0x2B), Color.FromArgb(0xD3, 0x54, 0x00), Color.FromArgb(0xF3, 0x9C, 0x12), Color.FromArgb(0x27, 0xAE, 0x60),
            Color.FromArgb(0x16, 0xA0, 0x85), Color.FromArgb(0x29, 0x80, 0xB9), Color.FromArgb(0x8E, 0x44, 0xAD), Color.FromArgb(0x6D, 0x4C, 0x41),
        };

        private const int Columns = 8;
        private const int SwatchSize = 20;
        private const int SwatchGap = 4;

        private readonly FlowLayoutPanel panel;

        public FormLocalLabelColorPicker() : this(LocalPalette, true)
        {
        }

        /// <param name="palette">The swatches offered; Transparent stands for no colour.</param>
        /// <param name="allowCustomColor">Whether a button offers any other colour.</param>
        protected FormLocalLabelColorPicker(Color[] palette, bool allowCustomColor)
        {
            StartPosition = FormStartPosition.Manual;
            Location = Cursor.Position;
            ShowInTaskbar = false;
            KeyPreview = true;

            panel = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Location = new Point(SwatchGap, SwatchGap),
                MaximumSize = new Size(Columns * (SwatchSize + 2 * SwatchGap), 0),
                Padding = Padding.Empty,
            };

            foreach (Color color in palette)
            {
                var swatch = new Button
                {
                    Size = new Size(SwatchSize, SwatchSize),
                    Margin = new Padding(SwatchGap),
                    FlatStyle = FlatStyle.Flat,
                    BackColor = color == Color.Transparent ? SystemColors.Window : color,
                    Text = color == Color.Transparent ? "\u2205" : string.Empty,
                    Tag = color,
                };
                swatch.FlatAppearance.BorderColor = SystemColors.ControlDark;
                swatch.Click += (_, _) => Choose((Color)swatch.Tag);
                panel.Controls.Add(swatch);
            }

            if (allowCustomColor)
            {
                var more = new Button
                {
                    AutoSize = true,
                    Margin = new Padding(SwatchGap),
                    Text = "\u2026",
                };
                more.Click += (_, _) =>
                {
                    using var dialog = new ColorDialog { Color = SelectedColor == Color.Transparent ? Color.Black : SelectedColor, FullOpen = true };
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Choose(dialog.Color);
                    }
                };
                panel.SetFlowBreak(panel.Controls[panel.Controls.Count - 1], true);
                panel.Controls.Add(more);
            }

            Controls.Add(panel);
        }

        /// <summary>The colour shown as chosen on opening, and the colour picked after OK.</summary>
        public Color SelectedColor { get; set; } = Color.Transparent;

        private void Choose(Color color)
        {
            SelectedColor = color;
            DialogResult = DialogResult.OK;
        }

        protected override void AdjustSizeToContent()
        {
            ClientSize = new Size(panel.PreferredSize.Width + 2 * SwatchGap, panel.PreferredSize.Height + 2 * SwatchGap);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Modal && DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
