namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// The company name box of the contact editor: a plain-text suggestion box whose typed text stays as entered.
    /// </summary>
    public class ControlContactCompanyTextBox : ControlTextSuggestionTextBox
    {
        public ControlContactCompanyTextBox()
        {
            AutoselectSuggestion = false;
        }
    }
}
