// Stand-in for the PDF conversion of previewed files: the system preview panel (PreviewPanel) and the
// document converters it relies on do not run here, so a saved file is handed on as it is.
using System;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        /// <summary>
        /// Helpers of the content shown in the preview panel.
        /// </summary>
        public static class PreviewWrapper
        {
            /// <summary>
            /// Hands the saved file at path to completed, converted to PDF where the preview panel
            /// cannot show its format; no converter exists here, so the path comes back unchanged.
            /// </summary>
            public static void ConvertToPdfIfNecessary(string path, Action<string, Exception> completed)
            {
                completed(path, null);
            }
        }
    }
}
