/*
 * Single-method contract whose InitTheme takes no arguments and returns nothing.
 */
namespace RenriVel.Common.UI.Themes
{
    public interface IThemeSettingsLoader
    {
        void InitTheme();
    }
}
