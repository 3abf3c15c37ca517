// The start of the theme editor program (RenriVelThemeEditor.exe /dblocation <profile> [theme]): RenriVel.exe's
// theme editor mode, whose window (RenriVel.ThemeEditor.UI.FormThemeEditor) hosts the theme editor classes.
using System.Linq;

namespace RenriVel.ThemeEditorApp
{
    public static class Program
    {
        [System.STAThread]
        public static int Main(string[] args)
        {
            return RenriVel.Program.Main(new[] { "/themeeditor" }.Concat(args).ToArray());
        }
    }
}
