namespace RenriVel.UI
{
    /// <summary>
    /// Check state of an item in a check list: unchecked, checked, or partly checked (some of several
    /// items it stands for are checked).
    /// </summary>
    public enum UICheckState
    {
        Unchecked,
        Checked,
        Partial
    }
}
