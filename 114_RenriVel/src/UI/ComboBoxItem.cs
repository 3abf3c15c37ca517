/*
 * Holds one selectable combo-box entry with an id, a display name, an enabled flag and a check
 * state, compared by id.
 */
namespace RenriVel.UI
{
    public class ComboBoxItem : IUICheckableItem
    {
        public bool Enabled { get; set; } = true;

        public ComboBoxItem(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        /// <summary>
        /// Leaves Id and DisplayName unset so a subclass can supply them by overriding the virtual
        /// getters.
        /// </summary>
        protected ComboBoxItem()
        {
        }

        public UICheckState State { get; set; }

        public virtual string Id { get; }
        public virtual string DisplayName { get; }


        public override bool Equals(object obj)
        {
            // Equal when hash codes match; a null obj yields false.
            return GetHashCode() == obj?.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Falls back to DisplayName when Id is null, then to 0.
            return Id?.GetHashCode() ?? DisplayName?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Id + " (" + DisplayName + ")";
        }
    }
}
