using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Shows the picture of a contact; a click lets the user choose a picture file. Setting Avatar
    /// (also to null, which removes the picture) raises AvatarChanged.
    /// </summary>
    public class ControlChooseAvatar : UserControl
    {
        private readonly PictureBox pictureAvatar;
        private Image avatar;

        public ControlChooseAvatar()
        {
            pictureAvatar = new PictureBox
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.Zoom,
                Cursor = Cursors.Hand
            };
            pictureAvatar.Click += (s, e) => ChoosePicture();
            Controls.Add(pictureAvatar);
            Size = new Size(64, 64);
        }

        public event EventHandler AvatarChanged;

        /// <summary>The contact's picture; null when it has none.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Avatar
        {
            get => avatar;
            set
            {
                avatar = value;
                pictureAvatar.Image = value;
                AvatarChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Lets the user pick a picture file; a cancelled dialog keeps the picture.</summary>
        public void ChoosePicture()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp|*.*|*.*" })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    using (var image = Image.FromFile(dialog.FileName))
                        Avatar = new Bitmap(image);
                }
            }
        }
    }
}
