namespace RenriVel.Resources
{
    /// <summary>
    /// The mail classification texts, in their plain English form (the first commit has no .resx).
    /// </summary>
    internal static class Classification
    {
        /// <summary>{0}: the folder's path without its account root.</summary>
        internal static string ClassifyingMessages => "Classifying messages in {0}";

        /// <summary>The question bar of the main window while mail of the folder waits to be classified.</summary>
        internal static string SomeMessagesNotClassified => "Some messages in this folder are not classified yet";

        /// <summary>The link of that question bar, showing the unclassified messages.</summary>
        internal static string ShowUnclassifiedMessages => "Show unclassified messages";
    }
}
