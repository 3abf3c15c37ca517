namespace RenriVel.Storage.Application
{
    /// <summary>
    /// How a mail or conversation view is built beyond its query and sorting: by default a view
    /// may also search on the server, NoServerSearch keeps it to the local store.
    /// </summary>
    public record ViewModifiers
    {
        public static ViewModifiers Default { get; } = new ViewModifiers();

        public static ViewModifiers NoServerSearch { get; } = new ViewModifiers { ServerSearch = false };

        /// <summary>
        /// Whether the view may add results that a server search finds.
        /// </summary>
        public bool ServerSearch { get; init; } = true;

        /// <summary>Where pinned items are grouped in the view; None keeps them in date order among the others.</summary>
        public PinnedItemsPosition PinnedPosition { get; init; } = PinnedItemsPosition.None;
    }
}
