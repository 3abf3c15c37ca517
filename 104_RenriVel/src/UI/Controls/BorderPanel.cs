namespace RenriVel.UI.Controls;

public class BorderPanel : System.Windows.Forms.Panel
{
    /// <summary>
    /// The constructor adds nothing to Panel's defaults.
    /// </summary>
    public BorderPanel()
    {
    }
}
