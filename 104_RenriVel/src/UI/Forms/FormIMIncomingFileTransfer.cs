/*
 * Shows one incoming file transfer offer, held in a FileTransferInfo, and lets the user accept or
 * decline it. The constructor fills the labels and proposes a save path under the incoming files
 * directory, which Browse or direct editing can replace. Accept hands that path and the offer's
 * Data to the file transfer manager, while Decline hands back only the Data; both then close the
 * form. The online status image is rebuilt on load and on every DPI change.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.Accounts.IM;
using RenriVel.UI.IM;
using RenriVel.Utils;
using RenriVel.Common.UI;
using static RenriVel.Resources.UI.Mail;
using static RenriVel.Resources.UI.Forms;
using RenriVel.IM;
using FileTransferType = RenriVel.IM.FileTransferType;

namespace RenriVel.UI.Forms;

public partial class FormIMIncomingFileTransfer : BorderlessBaseForm
{
	#region Properties

	/// <summary>
	/// Set only by the public constructor, and every property and handler reads it, so the private
	/// constructor alone leaves it null.
	/// </summary>
	private FileTransferInfo info;

	public ContactIM From
	{
		get
		{
			return info.From;
		}
	}

	public DateTime Date
	{
		get
		{
			return info.Date;
		}
	}

	public FileTransferType Type
	{
		get
		{
			return info.Type;
		}
	}

	public String FileName
	{
		get
		{
			return info.FileName;
		}
	}

	public String Description
	{
		get
		{
			return info.Description;
		}
	}

	public Object Data
	{
		get
		{
			return info.Data;
		}
	}
	#endregion

	private FormIMIncomingFileTransfer()
	{
		InitializeComponent();

		this.toolStripLookButtonProfile.ImageList = MultiResImageResources.Details;
	}

	public FormIMIncomingFileTransfer(FileTransferInfo info)
		: this()
	{
		this.info = info;

		this.labelUIN.Text = info.From.SpecificUin;
		this.labelFrom.Text = info.From.DisplayName;

		this.labelDate.Text = info.Date.ToString();
		this.selectableLabelFile.Text = info.FileName;
		this.textDescription.Text = info.Description;

		String incomingFilesDir = Program.Settings.GetIncomingFilesDir(Utils.Utils.GetDownloadsPath());

		// Path.GetFileName drops any directory part of the sender's name, so "docs/report.pdf"
		// becomes "report.pdf" inside the incoming files directory.
		this.textFileName.Text = Path.Combine(incomingFilesDir, Path.GetFileName(info.FileName));
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		this.setImage();
	}

	protected override void OnDpiChanged(EventArgs e)
	{
		base.OnDpiChanged(e);

		this.setImage();
	}

	private void setImage()
	{
		// The 16x16 size is scaled for this form's current DPI, which is why OnDpiChanged calls
		// this again.
		this.pictureOnlineStatus.Image = OnlineStatusManager.GetOnlineStatusBitmap(info.Account, info.From, ScaleUtils.Scale(this, new System.Drawing.Size(16, 16)));
	}

	private void buttonBrowse_Click(Object sender, EventArgs e)
	{
		using (SaveFileDialog dialog = new SaveFileDialog())
		{
			dialog.FileName = Path.GetFileName(info.FileName);
			dialog.Filter = String.Format(@"{0} (*.*)|*.*", AllFiles);
			dialog.RestoreDirectory = true;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					this.textFileName.Text = dialog.FileName;
				}
				catch (PathTooLongException)
				{
					RenriVel.Common.UI.MessageBox.Show(this, SpecifiedPathTooLong, Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}

	private void buttonAccept_Click(Object sender, EventArgs args)
	{
		// The text box value is sent as it stands, including any manual edits.
		RenriVel.IM.IMManager.Instance.FileTransferManager.IncomingFileAccepted(info.Account, this.textFileName.Text, info.Data);

		this.Close();
	}

	private void buttonDecline_Click(Object sender, EventArgs e)
	{
		// Also runs when Escape is pressed, since this button is the form's CancelButton.
		RenriVel.IM.IMManager.Instance.FileTransferManager.IncomingFileDeclined(info.Account, info.Data);
		this.Close();
	}

	private void toolStripLookButtonProfile_ButtonClicked(object sender, EventArgs e)
	{
		RenriVel.IM.IMManager.ShowProfile(info.Account, info.From.SpecificUin);
	}

	#region Disposing
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	#endregion
}
