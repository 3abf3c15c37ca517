/*
 * Defines the dialog's two search modes; the panel-switch buttons set searchType, and SearchString
 * uses it to pick its text source.
 */
namespace RenriVel.UI.Forms
{
    using System.Windows.Forms;
    using RenriVel.Mail;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Query;
    using RenriVel.UI.Controls;

    public partial class formSearch : ThemeForm
    {
        public enum SearchTypeEnum
        {
            /// <summary>
            /// Simple comes first, so it is the value searchType holds until a panel-switch button
            /// changes it.
            /// </summary>
            Simple, Advanced
        }
    }
}
