namespace RenriVel.UI
{
    /// <summary>
    /// The check state of an item in a check list; Partial when only some of what it stands for is
    /// checked.
    /// </summary>
    public enum UICheckState
    {
        Unchecked,
        Checked,
        Partial
    }

    /// <summary>
    /// An item of a check list, told apart by its Id.
    /// </summary>
    public interface IUICheckableItem
    {
        string Id { get; }

        string DisplayName { get; }

        UICheckState State { get; set; }

        bool Enabled { get; }
    }
}
