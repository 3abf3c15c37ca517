namespace RenriVel.Common.UI.Resources
{
    /// <summary>
    ///   The common UI controls' texts (context menu of selectable labels), in their plain English
    ///   form (the first commit has no .resx).
    /// </summary>
    internal static class Controls_base
    {
        internal static string Copy => "Copy";
        internal static string SelectAll => "Select All";
        internal static string DeselectAll => "Deselect All";
    }

    /// <summary>
    ///   The task dialog's button texts, in their plain English form (the first commit has no .resx).
    /// </summary>
    internal static class TaskDialog
    {
        internal static string Cancel => "Cancel";
        internal static string CloSe => "Close";
    }
}
