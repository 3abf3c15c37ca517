/*
 * Search text box that shows an image in a picture box hosted inside it, set and read through the
 * Image property.
 */
using RenriVel.Common.UI.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.TextBox;

public class ControlSearchTextBoxWithImage : ControlSearchTextBox
{
    private PictureBoxEx pictureBox;

    public Image Image
    {
        get { return pictureBox.Image; }
        set { pictureBox.Image = value; }
    }

    public ControlSearchTextBoxWithImage()
    {
        pictureBox = new PictureBoxEx();
        pictureBox.ImageAlign = ContentAlignment.MiddleLeft;
        // 5 pixels of space above and below the image, none at the sides.
        pictureBox.Margin = new Padding(0, 5, 0, 5);
        pictureBox.TabStop = false;

        Controls.Add(pictureBox);
        // Index 0 puts the picture box at the front of the z-order among the box's child controls.
        Controls.SetChildIndex(pictureBox, 0);

        ContainedControl = pictureBox;
    }
}
