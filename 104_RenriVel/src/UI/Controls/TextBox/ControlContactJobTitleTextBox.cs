namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// The job title box of the contact editor: a plain-text suggestion box whose typed text stays as entered.
    /// </summary>
    public class ControlContactJobTitleTextBox : ControlTextSuggestionTextBox
    {
        public ControlContactJobTitleTextBox()
        {
            AutoselectSuggestion = false;
        }
    }
}
