using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a text box, with sample text or empty with its placeholder.
    /// </summary>
    public class TextBoxVisualizer : GenericControlVisualizer<ControlTextBox>
    {
        /// <summary>
        /// Text box variant
        /// </summary>
        public enum TextBoxType
        {
            /// <summary>
            /// A text box holding sample text
            /// </summary>
            Normal,
            /// <summary>
            /// An empty text box showing its placeholder
            /// </summary>
            WithPlaceholder
        }

        private readonly TextBoxType type;

        public TextBoxVisualizer(TextBoxType type)
        {
            this.type = type;
        }

        /// <inheritdoc/>
        protected override ControlTextBox CreateControl()
        {
            var textBox = new ControlTextBox { Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 250) };

            if (type == TextBoxType.WithPlaceholder)
                textBox.PlaceholderText = Resources.Visualizers.SampleText;
            else
                textBox.Text = Resources.Visualizers.SampleText;

            return textBox;
        }
    }
}
