/*
 * Extends the HTML editor with an attachment button, a privacy toggle and a separator placed at
 * the front of the inherited toolbar, and loads note HTML into the embedded browser. Attachments
 * flow from the button click or the InsertFileNeeded event into ShowBrowseFilesDialog, which
 * raises AttachmentsDialogSelected with the chosen files. For styling, OnLoad fills
 * internalCssStyles, LoadDocument records whether the HTML carries its own style block,
 * LoadStarted clears cssApplied, and the next non-Write DocumentChange cleans up styles and
 * appends the mail CSS once per load. Before OnLoad runs, internalCssStyles is empty, so that
 * cleanup protects no internal ids.
 */
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Mail;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.Note
{
	/// <summary>
	/// The control for editing the messages.
	/// </summary>
	public class ControlNoteEditor : ControlHtmlEditor
	{
		#region ControlNoteEditor

		/// <summary>
		/// Raised when the user clicks the message privacy class checkbox.
		/// </summary>
		public event EventHandler? PrivacyClassChanged;

		/// <summary>
		/// Raised after user has selected attachments from file browse dialog.
		/// This event handler can be used to add attachments to the editor.
		/// </summary>
		public event EventHandler<AttachmentsDialogSelectedEventArgs>? AttachmentsDialogSelected;

		/// <summary>
		/// Arguments for AttachmentsDialogSelected event.
		/// </summary>
		public class AttachmentsDialogSelectedEventArgs : EventArgs
		{
			/// <summary>
			/// Selected files that must added into the message.
			/// </summary>
			public string[] Filenames { get; set; } = [];
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the privacy class button is checked or not.
		/// </summary>
		[DefaultValue(false)]
		public bool PrivacyClassChecked
		{
			get => this.stripButton_PrivacyClass.Checked;
			set => this.stripButton_PrivacyClass.Checked = value;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ControlNoteEditor()
		{
			// Creates the three buttons and inserts them into Toolbar, so it must run before their
			// image lists and texts are set below.
			this.InitializeComponent();
			
			this.stripButton_Attachment.ImageList = RenriVel.MultiResImageResources.Attachment;
			this.stripButton_PrivacyClass.ImageList = RenriVel.MultiResImageResources.Encrypt;

			this.WebBrowser.DocumentChange += WebBrowser_DocumentChange;
			this.WebBrowser.LoadStarted += WebBrowser_LoadStarted;

			this.WebBrowser.InsertImagesAsBase64Encoded = true;

			// SetToolstripButtonsVisibility may later remove this subscription when attachments
			// are unsupported.
			this.InsertFileNeeded += this.ControlNoteEditor_InsertFileNeeded;

			// The group name matches the GroupKey given to all three items in InitializeComponent,
			// and index 0 makes it the first toolbar group.
			var group = new ToolStripItemGroup();
			group.GroupName = "group1";
			this.Toolbar.ItemGroups.Insert(0, group);

			this.stripButton_Attachment.Text = RenriVel.Resources.UI.Controls_base.AddAttachment;
			this.stripButton_PrivacyClass.Text = RenriVel.Resources.UI.Forms.Private;

			// Skipped in design mode, where the culture changer and theme lookup are not used.
			if (UIUtils.DesignMode == false)
			{
				// Unsubscribed in Dispose, so the singleton does not keep this control alive.
				Utils.CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;

				this.WebBrowser.DefaultBackColor
					= ThemeManager.Instance.GetActiveTheme(this).MailBackground;

				this.ShowInsertVariable = false;
			}
		}

		/// <summary>
		/// Sets the toolstrip buttons visibility.
		/// </summary>
		/// <param name="supportsAttachments">If true, supports attachments.</param>
		/// <param name="supportsPrivacyClass">If true, supports privacy class.</param>
		public void SetToolstripButtonsVisibility(bool supportsAttachments, bool supportsPrivacyClass)
		{
			this.stripButton_Attachment.Visibility
				= supportsAttachments ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;

			this.stripButton_PrivacyClass.Visibility
				= supportsPrivacyClass ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;

			// Shown if either button is shown; for example, (false, true) hides the attachment
			// button but shows the privacy button and the separator.
			this.strip_Separator.Visibility =
				(supportsAttachments || supportsPrivacyClass ?
				 ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide);

			// Removing first and then adding conditionally leaves at most one subscription however
			// often this is called.
			this.InsertFileNeeded -= this.ControlNoteEditor_InsertFileNeeded;
			if (supportsAttachments)
			{
				this.InsertFileNeeded += this.ControlNoteEditor_InsertFileNeeded;
			}
		}

		/// <summary>
		/// Shows the browse attachments dialog.
		/// </summary>
		public async void ShowBrowseFilesDialog()
		{
			// Stays empty when the dialog is cancelled or fails, and the event below is still
			// raised.
			var filenames = Array.Empty<string>();

			using (var dialog = new OpenFileDialog())
			{
				dialog.RestoreDirectory = true;
				dialog.CheckFileExists = true;
				dialog.CheckPathExists = true;
				dialog.Multiselect = true;

				try
				{
					// The caller of this async void method regains control at this await, before
					// any file is chosen.
					var result = await CommonUIUtils.ShowDialogAsync(dialog, this);
					if (result == DialogResult.OK)
					{
						filenames = dialog.FileNames;
					}
				}
				catch (InvalidOperationException x)
				{
					// Only InvalidOperationException is reported to the user; the method then
					// continues with an empty list.
					RenriVel.Common.UI.MessageBox.Show(
						this,
						string.Format(RenriVel.Resources.UI.Forms.OpeningFilesFailed, x.Message),
						RenriVel.Resources.UI.Forms.OpeningFilesFailedCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}

			// Handlers must accept an empty Filenames array, since this runs on cancel and on
			// failure too.
			var e = new AttachmentsDialogSelectedEventArgs()
			{
				Filenames = filenames
			};
			this.AttachmentsDialogSelected?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the PrivacyClassChanged event.
		/// </summary>
		private void stripButton_PrivacyClass_Click(object sender, EventArgs e)
		{
			// Forwards the button as sender, not this editor.
			this.PrivacyClassChanged?.Invoke(sender, e);
		}

		private void stripButton_Attachment_Click(object sender, EventArgs e)
		{
			this.ShowBrowseFilesDialog();
		}

		#region Overrides

		/// <summary>
		/// <see cref="Control.OnLoad(EventArgs)"/>
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// These ids are registered for cleanup here and are protected only during the one-time
			// cleanup in WebBrowser_DocumentChange.
			this.internalCssStyles = new[] 
			{
				MailCss.InternalCssId,
				this.WebBrowser.TableDesignStyleName,
				this.WebBrowser.TransparentSelectionStyleName
			};

			foreach (var id in this.internalCssStyles)
			{
				this.WebBrowser.CustomCleanupCssIds.Add(id);
			}

			// The send CSS id is marked as non-cleanup permanently.
			this.WebBrowser.CustomNonCleanupCssIds.Add(MailCss.SendCssId);

			this.WebBrowser.ChangeColorsWhenDark = true;
		}

		/// <summary>
		/// <see cref="Control.OnBackColorChanged(EventArgs)" />
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			var color = ThemeManager.Instance.GetActiveTheme(this).MailBackground;
			// Takes the color from the active theme rather than from the new BackColor; the
			// browser gets an opaque version, while DefaultBackColor keeps the raw theme color.
			this.WebBrowser.BackColor = CommonPaintUtils.EnsureOpaqueOnWindows(color);
			this.WebBrowser.DefaultBackColor = color;
			
			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// <see cref="Control.OnPaint(PaintEventArgs)"/>
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Draws a one-pixel line along the top edge in the theme's light line color;
			// base.OnPaint is not called.
			using (var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
			{
				e.Graphics.DrawLine(pen, 0, 0, this.Width, 0);
			}
		}

		/// <summary>
		/// <see cref="Control.Dispose(bool)"/>
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The culture unsubscription is nested here; InitializeComponent always assigns
			// components, so it runs on every disposing call.
			if (disposing && this.components != null)
			{
				this.components.Dispose();

				if (UIUtils.DesignMode == false)
				{
					Utils.CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;
				}
			}
			
			base.Dispose(disposing);
		}

		protected override void OnEmoticonInsert(object sender, EmoticonInsertEventArgs e)
		{
			// Uses the emoticon's first string representation and turns it into image HTML scaled
			// for this control before the base class inserts it.
			e.InsertText = Program.EmoticonManager.ReplaceStringEmoticonsWithImages(
				e.Emoticon.StringRepresentations[0], ScaleUtils.GetScaleFactor(this), false);

			base.OnEmoticonInsert(sender, e);
		}

		#endregion

		#region Handlers

		private void CultureChanger_CultureChanged(object? sender, EventArgs e)
		{
			this.stripButton_Attachment.Text = RenriVel.Resources.UI.Controls_base.AddAttachment;
			this.stripButton_PrivacyClass.Text = RenriVel.Resources.UI.Forms.Private;
		}

		private void ControlNoteEditor_InsertFileNeeded(object? sender, EventArgs e)
		{
			this.ShowBrowseFilesDialog();
		}

		#endregion

		#endregion

		#region Note contents

		/// <summary>
		/// Limits the CSS cleanup and append to the first qualifying document change after each
		/// load start.
		/// </summary>
		private bool cssApplied;

		string[] internalCssStyles = [];

		private bool appendCss;

		public void LoadDocument(string html)
		{
			// A case-insensitive match on the literal "<style>" tag chooses the append variant of
			// the mail CSS; a tag with attributes does not match.
			this.appendCss = html.Contains("<style>", StringComparison.OrdinalIgnoreCase);
			
			// Each load gets a fresh dummy URL from the message protocol.
			this.WebBrowser.Load(html, InternetProtocol.MsgProtocol.CreateUniqueDummyUrl());
		}

		/// <summary>
		/// <see cref="CefWebBrowser.LoadStarted"/>
		/// </summary>
		private void WebBrowser_LoadStarted(object? sender, LoadStartEventArgs e)
		{
			// Resetting the flag lets the next document change apply the CSS to the newly loaded
			// page.
			this.cssApplied = false;
		}

		/// <summary>
		/// <see cref="CefWebBrowserEx.DocumentChange"/>
		/// </summary>
		private void WebBrowser_DocumentChange(object? sender, CefWebBrowserEx.DocumentChangeEventArgs e)
		{
			// Write changes never trigger the CSS step.
			if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.Write)
				return;

			if (this.cssApplied)
				return;

			// Modify events are suspended so the cleanup and CSS append are not reported as edits;
			// Resume below must stay paired with this call.
			this.WebBrowser.SuspendModifyEvents(e.Frame);
			{
				// The internal ids are added as non-cleanup only for the CleanupStyles call and
				// removed right after, so they survive this cleanup alone.
				foreach (var id in this.internalCssStyles)
				{
					this.WebBrowser.CustomNonCleanupCssIds.Add(id);
				}

				this.WebBrowser.CleanupStyles();

				foreach (var id in this.internalCssStyles)
				{
					this.WebBrowser.CustomNonCleanupCssIds.Remove(id);
				}

				// An HTML that had its own style block gets the append variant; otherwise the
				// plain send variant is used.
				MailCss.AppendCss(this.WebBrowser, this.appendCss ?
					MailCssType.SendAppendWithSignature : MailCssType.SendWithSignature);
			}
			this.WebBrowser.ResumeModifyEvents(e.Frame);
			// Stays true until the next LoadStarted, so later edits do not re-run the cleanup.
			this.cssApplied = true;
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private ControlToolStripButton stripButton_Attachment;
		private ControlToolStripButton stripButton_PrivacyClass;
		private ControlToolStripSeparator strip_Separator;

		/// <summary>
		/// The attribute tells the compiler that these four fields are non-null after the call; the
		/// three items go to toolbar indices 0 to 2, ahead of the inherited items.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(components), nameof(strip_Separator), nameof(stripButton_Attachment), nameof(stripButton_PrivacyClass))]
		private void InitializeComponent()
		{
			stripButton_Attachment = new ControlToolStripButton();
			stripButton_PrivacyClass = new ControlToolStripButton();
			strip_Separator = new ControlToolStripSeparator();
			components = new System.ComponentModel.Container();
			SuspendLayout();

			// 
			// stripButton_Attachment
			// 
			stripButton_Attachment.GroupKey = "group1";
			stripButton_Attachment.Name = "stripButton_Attachment";
			stripButton_Attachment.Style = ButtonDisplayStyle.Image;
			stripButton_Attachment.Click += this.stripButton_Attachment_Click;
			//
			// stripButton_PrivacyClass
			// 
			stripButton_PrivacyClass.GroupKey = "group1";
			stripButton_PrivacyClass.Name = "stripButton_PrivacyClass";
			stripButton_PrivacyClass.CheckOnClick = true;
			stripButton_PrivacyClass.Style = ButtonDisplayStyle.Image;
			stripButton_PrivacyClass.Click += this.stripButton_PrivacyClass_Click;
			//
			// strip_Separator
			// 
			strip_Separator.GroupKey = "group1";
			strip_Separator.Name = "strip_Separator";
			// 
			// controlNoteEditor
			// 
			Name = "controlNoteEditor";
			ResumeLayout(false);
			PerformLayout();

			this.Toolbar.Items.Insert(0, stripButton_Attachment);
			this.Toolbar.Items.Insert(1, stripButton_PrivacyClass);
			this.Toolbar.Items.Insert(2, strip_Separator);
		}

		#endregion
	}
}
