/*
 * Shows and edits an account's picture through two fields: avatar holds the account's own picture,
 * and avatarType tells which kind of picture the account uses. The Load methods fill these fields
 * from a stored configuration and only repaint. A choice in the menu goes through the Avatar
 * setter or SetBuiltInAvatar, which repaint and raise AvatarChanged. The Save overloads write the
 * fields back into a configuration, so a dialog loads first and saves once the user has chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Shows the picture of an account and lets the user choose another one: a built-in avatar, a
	/// picture file, the picture found for AvatarLookupEmail, or none. A click opens the choices.
	/// </summary>
	public class ControlChooseAccountAvatar : UserControl
	{
		#region Constants...

		/// <summary>
		/// AvatarType of an account with an own picture (see AccountAvatarCache).
		/// </summary>
		private const int CustomAvatarType = -1;

		#endregion Constants

		#region Fields...

		private readonly PictureBox pictureAvatar;
		private readonly ContextMenuStrip menuChoose;
		/// <summary>
		/// null: no picture; CustomAvatarType: avatar holds the picture; 0 or more: an index into
		/// AccountAvatarCache.AllAvatars.
		/// </summary>
		private int? avatarType;
		private Image avatar;

		#endregion Fields

		#region Constructors...

		public ControlChooseAccountAvatar()
		{
			pictureAvatar = new PictureBox
			{
				Dock = DockStyle.Fill,
				SizeMode = PictureBoxSizeMode.Zoom,
				Cursor = Cursors.Hand
			};
			pictureAvatar.Click += pictureAvatar_Click;
			Controls.Add(pictureAvatar);

			menuChoose = new ContextMenuStrip();
			menuChoose.Opening += menuChoose_Opening;

			Size = new Size(64, 64);
			ShowAvatar();
		}

		#endregion Constructors

		#region Events...

		public event EventHandler AvatarChanged;

		#endregion Events

		#region Properties...

		/// <summary>
		/// The account's own picture; null when it has a built-in avatar or none. Setting it
		/// makes the picture the account's own.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Avatar
		{
			get
			{
				return avatar;
			}
			set
			{
				avatar = value;
				// Clearing the picture also clears the type, so the account ends up with no
				// picture rather than a built-in one.
				avatarType = value != null ? CustomAvatarType : (int?)null;
				OnAvatarChanged();
			}
		}

		/// <summary>
		/// The e-mail address whose picture is offered among the choices.
		/// </summary>
		public string AvatarLookupEmail { get; set; }

		#endregion Properties

		#region Methods...

		public void LoadImageFromAccount(IAccount account)
		{
			if (account.Configuration is IAccountConfigurationWithAvatar configuration)
				Load(configuration.AvatarType, configuration.Avatar);
		}

		public void LoadImageFromAccountConfiguration(IAccountConfigurationWithAvatar configuration)
		{
			Load(configuration.AvatarType, configuration.Avatar);
		}

		public void LoadImageFromAccountConfiguration(AccountConfiguration configuration)
		{
			Load(configuration.AvatarType, configuration.Avatar);
		}

		public void SaveImageToAccountConfiguration(IAccountConfigurationWithAvatar configuration)
		{
			// A null avatarType fails both tests (a comparison with null is false) and takes the
			// last branch.
			if (avatarType == CustomAvatarType && avatar != null)
				AccountAvatarCache.SetAccountImage(configuration, avatar);
			else if (avatarType >= 0)
				AccountAvatarCache.SetAccountImage(configuration, avatarType.Value);
			else
			{
				configuration.Avatar = null;
				configuration.AvatarType = null;
			}
		}

		public void SaveImageToAccountConfiguration(AccountConfiguration configuration)
		{
			if (avatarType == CustomAvatarType && avatar != null)
				AccountAvatarCache.SetAccountImage(configuration, avatar);
			else if (avatarType >= 0)
			{
				configuration.Avatar = null;
				configuration.AvatarType = avatarType;
			}
			else
				AccountAvatarCache.SetAccountImage(configuration);
		}

		/// <summary>
		/// Takes the stored picture without raising AvatarChanged.
		/// </summary>
		private void Load(int? type, byte[] bytes)
		{
			avatarType = type;
			avatar = null;
			// A stored custom type without bytes falls back to no picture.
			if (type == CustomAvatarType && bytes != null)
			{
				// The image is copied into a new Bitmap because GDI+ needs an image's stream kept
				// open for as long as the image is used, and this stream is closed right after.
				using (var stream = new MemoryStream(bytes))
					avatar = new Bitmap(Image.FromStream(stream));
			}
			else if (type == CustomAvatarType)
			{
				avatarType = null;
			}

			ShowAvatar();
		}

		private void SetBuiltInAvatar(int index)
		{
			avatar = null;
			avatarType = index;
			OnAvatarChanged();
		}

		private void OnAvatarChanged()
		{
			ShowAvatar();
			AvatarChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Without an own picture or a built-in number the first built-in avatar is shown.
		/// </summary>
		private void ShowAvatar()
		{
			if (avatar != null)
				pictureAvatar.Image = avatar;
			else if (!UIUtils.DesignMode)
			{
				var all = AccountAvatarCache.AllAvatars;
				// An index outside the list falls back to the first avatar: avatarType 5 with 3
				// avatars shows all[0].
				int index = avatarType >= 0 && avatarType < all.Count ? avatarType.Value : 0;
				pictureAvatar.Image = all.Count > 0 ? all[index] : null;
			}
		}

		private void pictureAvatar_Click(object sender, EventArgs e)
		{
			menuChoose.Show(pictureAvatar, new Point(0, pictureAvatar.Height));
		}

		private void menuChoose_Opening(object sender, CancelEventArgs e)
		{
			// The menu is rebuilt on each opening, so it follows the current avatars,
			// AvatarLookupEmail and AvatarManager.
			menuChoose.Items.Clear();

			var all = AccountAvatarCache.AllAvatars;
			for (int i = 0; i < all.Count; i++)
			{
				// Each lambda needs its own copy, since the loop variable i is shared by all
				// iterations.
				int index = i;
				menuChoose.Items.Add(new ToolStripMenuItem("Avatar " + (i + 1), all[i], (s, a) => SetBuiltInAvatar(index)));
			}

			menuChoose.Items.Add(new ToolStripSeparator());
			menuChoose.Items.Add(new ToolStripMenuItem("Choose picture...", null, menuChoosePicture_Click));

			if (!string.IsNullOrEmpty(AvatarLookupEmail) && Program.AvatarManager != null)
				menuChoose.Items.Add(new ToolStripMenuItem("Use picture of " + AvatarLookupEmail, null, menuLookup_Click));

			menuChoose.Items.Add(new ToolStripMenuItem("No picture", null, (s, a) => Avatar = null));
			e.Cancel = false;
		}

		private void menuChoosePicture_Click(object sender, EventArgs e)
		{
			using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp" })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// Image.FromFile keeps the file locked until the image is disposed; the copy
					// lets the file go.
					using (var image = Image.FromFile(dialog.FileName))
						Avatar = new Bitmap(image);
				}
			}
		}

		private void menuLookup_Click(object sender, EventArgs e)
		{
			var image = Program.AvatarManager.TryFindAvatarMaybeAsync(AvatarLookupEmail, true).Image;
			// When no picture is found, the current choice stays as it is.
			if (image != null)
				Avatar = new Bitmap(image);
		}

		protected override void Dispose(bool disposing)
		{
			// menuChoose is not among Controls, so it is disposed here; the base call disposes
			// pictureAvatar with the other child controls.
			if (disposing)
				menuChoose.Dispose();

			base.Dispose(disposing);
		}

		#endregion Methods
	}
}
