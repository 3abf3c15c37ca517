/*
 * Adapts an import target for the desktop UI by wrapping it in UIImportTarget together with the
 * application-wide Program.Settings.
 */
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Import;
using RenriVel.Common.UI;
using RenriVel.Import.Thunderbird;
using RenriVel.Import.GalleFen;
using RenriVel.Resources.UI;
using RenriVel.Logging;

namespace RenriVel.UI.Importers
{
    internal class DesktopUIImportTarget : UIImportTarget
    {
        public DesktopUIImportTarget(IImportTarget importTarget) : base(importTarget, Program.Settings)
        { }
    }

}
