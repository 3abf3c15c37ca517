using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Wizard;

/// <summary>
/// The band at the top of a wizard page: a bold title, a description under it and an optional
/// image on the right. Its colours come from the theme (ThemeSetter).
/// </summary>
public class Header : UserControl
{
    private readonly Label labelTitle;
    private readonly Label labelDescription;
    private readonly PictureBox pictureBox;

    public Header()
    {
        labelTitle = new Label { AutoSize = false, Dock = DockStyle.Top, Height = 22, Padding = new Padding(8, 6, 8, 0) };
        labelTitle.Font = new Font(Font, FontStyle.Bold);
        labelDescription = new Label { AutoSize = false, Dock = DockStyle.Fill, Padding = new Padding(16, 2, 8, 4) };
        pictureBox = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.CenterImage, Visible = false };
        Controls.Add(labelDescription);
        Controls.Add(labelTitle);
        Controls.Add(pictureBox);
        Dock = DockStyle.Top;
        Height = 64;
    }

    /// <summary>The header's title.</summary>
    [DefaultValue(""), Localizable(true)]
    public string Title
    {
        get { return labelTitle.Text; }
        set { labelTitle.Text = value; }
    }

    /// <summary>The text under the title.</summary>
    [DefaultValue(""), Localizable(true)]
    public string Description
    {
        get { return labelDescription.Text; }
        set { labelDescription.Text = value; }
    }

    /// <summary>The image shown on the right when ShowImage is set.</summary>
    [DefaultValue(null)]
    public Image? Image
    {
        get { return pictureBox.Image; }
        set { pictureBox.Image = value; }
    }

    /// <summary>Whether the image is shown.</summary>
    [DefaultValue(false)]
    public bool ShowImage
    {
        get { return pictureBox.Visible; }
        set { pictureBox.Visible = value; }
    }
}
