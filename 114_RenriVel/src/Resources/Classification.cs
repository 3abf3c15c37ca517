namespace RenriVel.Resources
{
    /// <summary>
    /// The mail classification texts, in their plain English form (the first commit has no .resx).
    /// </summary>
    internal static class Classification
    {
        /// <summary>{0}: the folder's path without its account root.</summary>
        internal static string ClassifyingMessages => "Classifying messages in {0}";
    }
}
