namespace RenriVel.UI
{
    /// <summary>
    /// An entry of a check list (e.g. a multi-select combo box): an id, the name it shows, its
    /// check state and whether it can be changed.
    /// </summary>
    public interface IUICheckableItem
    {
        string Id { get; }

        string DisplayName { get; }

        UICheckState State { get; set; }

        bool Enabled { get; }
    }
}
