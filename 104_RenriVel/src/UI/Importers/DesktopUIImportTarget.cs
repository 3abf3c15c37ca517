using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Tables.Fts;
using RenriVel.Import;
using RenriVel.Common.UI;
using RenriVel.Import.Thunderbird;
using RenriVel.Import.GalleFen;
using RenriVel.Import.Outlook;
using RenriVel.Resources.UI;
using RenriVel.Logging;
using RenriVel.Import.UnAs;

namespace RenriVel.UI.Importers
{
    /// <summary>
    /// Passes the application settings to the base class, so callers only supply the wrapped
    /// target.
    /// </summary>
    internal class DesktopUIImportTarget : UIImportTarget
    {
        public DesktopUIImportTarget(IImportTarget importTarget) : base(importTarget, Program.Settings)
        { }
    }

}
