namespace RenriVel.Resources.Importers
{
    // The file importers' (EML, MSG, Facebook, Google) progress and error texts, in their plain English form:
    // the first commit has no resources for them.
    internal static class Eml
    {
        internal static string ImportingFromFolder => "Import from a folder";
        internal static string ImportingFolder0Completed123 => "Importing {0}: {1} of {2} done ({3:0.#} per second)";
        internal static string Completed => "Completed";
        internal static string AnErrorOccurredDuringThe => "An error occurred during the import: ";
        internal static string Error => "Error";
    }
}
