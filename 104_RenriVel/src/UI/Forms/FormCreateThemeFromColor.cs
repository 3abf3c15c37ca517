/*
 * Collects a theme name from the text box and a color that is the swatch panel's background, which
 * a click on the panel changes through a color dialog.
 */
using RenriVel.Common.UI;

namespace RenriVel.UI.Forms;

public partial class FormCreateThemeFromColor : BorderlessBaseForm
{
    public string ThemeName => textThemeName.Text;

    public Color ThemeColor => panelColor.BackColor;

    public FormCreateThemeFromColor()
    {
        InitializeComponent();
    }

    private void panelColor_Click(object sender, EventArgs e)
    {
        var color = panelColor.BackColor;

        // The dialog starts from the panel's current color, and the panel changes only when the
        // dialog returns OK.
        if (CommonUIUtils.ShowColorDialog(this, ref color) == DialogResult.OK)
            panelColor.BackColor = color;
    }
}
