/*
 * Shows a thumbnail preview of a mail attachment in a balloon, with buttons to open and save it.
 * SetValue looks up a static thumbnail cache keyed by file name, preview size and byte size; on a
 * miss it shows a blank bitmap and starts a background worker. The worker copies the content to a
 * temporary file, builds a thumbnail and deletes the file. The completion handler, on the UI
 * thread, caches the result and repaints only if the result still matches the attachment now
 * shown. attachmentLoading and reloadAttachment keep one worker run at a time and queue a rerun
 * when the attachment changes mid-load.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CSharpTest.Net.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.UI.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Forms.BalloonForms
{
	/// <summary>
	/// A balloon form to be used in association with the <see cref="BalloonDetail"/> class
	/// to show a preview of an attachment together with buttons to open and save it.
	/// </summary>
	public class FormBalloonAttachmentDetail : FormBalloonDetail
	{
		// Static MembersDeclaration and Initialization
		private class ThumbnailKey
		{
			public string FileName;
			public Size Dimensions;
			public long Size;

			public ThumbnailKey(Attachment a, Size dimensions)
			{
				// A null RawFileName falls back to a fixed name, so GetHashCode in the comparer
				// never sees a null name.
				FileName = a.RawFileName ?? "attachment.bin";
				Dimensions = dimensions;
				Size = a.Size;
			}
		}

		private class ThumbnailKeyComparer : IEqualityComparer<ThumbnailKey>
		{
			public bool Equals(ThumbnailKey x, ThumbnailKey y)
			{
				return x.FileName == y.FileName && x.Dimensions == y.Dimensions && x.Size == y.Size;
			}

			public int GetHashCode(ThumbnailKey key)
			{
				// Hashing only the name stays consistent with Equals, because equal keys have
				// equal names. Keys differing only in size share a hash but still compare unequal.
				return key.FileName.GetHashCode();
			}
		}

		/// <summary>
		/// ThumbnailCacheLimit is a const, so it can be used here before its declaration. The table
		/// is shared by every instance and is ordered by insertion.
		/// </summary>
		private static LurchTable<ThumbnailKey, Bitmap> ThumbnailCache =
			new LurchTable<ThumbnailKey, Bitmap>(
				LurchTableOrder.Insertion, ThumbnailCacheLimit, new ThumbnailKeyComparer());
		
		// Members Declaration and Initialization
		private BackgroundWorker backgroundWorker;

		protected Attachment attachment;
		protected Rectangle imageRect;

		private bool attachmentLoading;
		private bool reloadAttachment;

		private const int ThumbnailCacheLimit = 100;

		private Bitmap bitmapPreview = null;

		protected Size maxPreviewSize = new Size(165, 165);

		/// <summary>
		/// Placeholder shown while a thumbnail loads. SetValue compares it by reference to decide
		/// whether to repaint.
		/// </summary>
		private Bitmap EmptyBitmap;

		/// <summary>
		/// OnLayout returns early until InitializeComponent has run, so it never reads
		/// flowLayoutPanelButtons before it exists.
		/// </summary>
		private bool initialized = false;

		protected Size normalFormSize = new System.Drawing.Size(230, 140);
		private ThumbnailKey currentKey;

		protected FlowLayoutPanelEx flowLayoutPanelButtons;
		protected ControlToolStripButton toolStripLookButtonOpen;
		protected ControlToolStripButton toolStripLookButtonSave;

		private System.ComponentModel.IContainer components = null;

		// Constructors
		public FormBalloonAttachmentDetail()
			: base()
		{
			InitializeComponent();

			this.initialized = true;

			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker_DoWork);

            // Both sizes are scaled before EmptyBitmap is created, so the placeholder matches the
            // scaled preview size.
            normalFormSize = new Size(DisplaySettingsManager.Instance.Scale(normalFormSize.Width), DisplaySettingsManager.Instance.Scale(normalFormSize.Height));
			maxPreviewSize = new Size(DisplaySettingsManager.Instance.Scale(maxPreviewSize.Width), DisplaySettingsManager.Instance.Scale(maxPreviewSize.Height));

			this.EmptyBitmap = new System.Drawing.Bitmap(maxPreviewSize.Width, maxPreviewSize.Height);
		}

		protected override void Dispose(bool disposing)
		{
			// Cancels any running load; the completion handler also returns at once if the form is
			// disposed.
			if (disposing) this.backgroundWorker.CancelAsync();
			
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override bool SetValue(object value)
		{
			// Reference comparison: setting the same object again returns false and does no reload
			// or repaint.
			if (attachment == value) return false;

			Bitmap newBitmapPreview = null;
			this.attachment = value as Attachment;
			if (attachment != null)
			{
				try
				{
					currentKey = new ThumbnailKey(attachment, maxPreviewSize);
				}
				catch (IOException)
				{
					// The attachment stays assigned, but the preview and cache are left as they
					// were.
					return false;
				}
				
				ThumbnailCache.TryGetValue(currentKey, out newBitmapPreview);
				// On a cache miss, any running load is asked to cancel. A new run starts only if
				// none is active; otherwise reloadAttachment asks the completion handler to start
				// another.
				if (newBitmapPreview == null)
				{
					this.backgroundWorker.CancelAsync();
					this.PixelAnchorPosition = base.Width / 4;
					if (!this.attachmentLoading)
					{
						this.attachmentLoading = true;
						this.reloadAttachment = false;
						this.backgroundWorker.RunWorkerAsync(this.attachment);
					}
					else
					{
						this.reloadAttachment = true;
					}
				}
			}

			this.ClientSize = this.normalFormSize;
			// With no attachment or no cached thumbnail yet, the blank placeholder is painted.
			newBitmapPreview = newBitmapPreview ?? this.EmptyBitmap;

			if (this.bitmapPreview != newBitmapPreview)
			{
				this.bitmapPreview = newBitmapPreview;
				this.Invalidate();
			}

			return base.SetValue(value);
		}

		private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			Attachment bAttachment = e.Argument as Attachment;

			// The temporary name is unique and keeps the attachment's extension.
			string tempFilePath = TemporaryFilesManager.GetTemporaryFileName(Guid.NewGuid().ToString() + Path.GetExtension(bAttachment.FileName));
			if (!String.IsNullOrEmpty(tempFilePath))
			{
				try
				{
					if (bAttachment is MimePartAttachment)
					{
						try
						{
							using (Stream targetFile = new FileStream(tempFilePath, FileMode.Create))
							using (Stream sourceStream = bAttachment.ContentStream)
							{
								// A false return from CopyStream marks the run cancelled, so no
								// thumbnail is built.
								e.Cancel = !Utils.Utils.CopyStream(sourceStream, targetFile, this.backgroundWorker);
							}
						}
						catch (ObjectDisposedException)
						{
							e.Cancel = true;
						}
					}

					if (e.Cancel == false)
					{
						Image thumb = CG.Core.ThumbnailUtility.Create(tempFilePath, maxPreviewSize.Width, maxPreviewSize.Height);
						// An Image that is not a Bitmap is copied into a new Bitmap.
						Bitmap thumbBitmap = thumb as Bitmap ?? new Bitmap(thumb);

						// The attachment is paired with the thumbnail so the completion handler
						// can build its cache key.
						e.Result = new Tuple<Attachment, Bitmap>(bAttachment, thumbBitmap);
					}
				}
				catch
				{
				}
				finally
				{
					// Runs whether the thumbnail succeeded or not; delete errors are ignored, as
					// are errors above, which leave Result null.
					try
					{
						File.Delete(tempFilePath);
					}
					catch
					{
					}
				}
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (this.IsDisposed) return;

			// Only a run that finished uncancelled, with no cancel pending, stores its result.
			if (e.Cancelled == false && backgroundWorker.CancellationPending == false)
			{
				var result = e.Result as Tuple<Attachment, Bitmap>;
				if (result != null)
				{
					// note that file name for the attachments dragged from
					// outlook are often lost; this can lead to cache
					// sporadically returning the mismatching bitmaps when the
					// same attachment is displayed again but the name of the
					// file is different
					ThumbnailKey key = null;
					try
					{
						key = new ThumbnailKey(result.Item1, maxPreviewSize);
					}
					catch (ObjectDisposedException)
					{
					}

					if (key != null)
					{
						ThumbnailCache.TryAdd(key, result.Item2);
						// A late result for an earlier attachment is still cached, but it is drawn
						// only when it matches currentKey.
						if (new ThumbnailKeyComparer().Equals(key, currentKey))
						{
							bitmapPreview = result.Item2;
							Invalidate();
						}
					}
				}

				// Without a queued reload the loading flag clears; otherwise one more run loads
				// the current attachment.
				if (!reloadAttachment)
				{
					attachmentLoading = false;
				}
				else
				{
					reloadAttachment = false;
					backgroundWorker.RunWorkerAsync(attachment);
				}
			}
			else
			{
            	// A cancelled run is restarted for whatever attachment is current.
            	backgroundWorker.RunWorkerAsync(attachment);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (attachment != null && bitmapPreview != null)
			{
				Size scaledImageSize = CommonPaintUtils.GetScaledImageSize(bitmapPreview.Size, this.imageRect.Size);
				// The image is centred horizontally and aligned to the top. For example, with an
				// area 200 wide and a scaled width of 150, it starts 25 pixels in.
				Rectangle displayRect = new Rectangle(imageRect.Left + (imageRect.Width - scaledImageSize.Width) / 2, imageRect.Top, 
					scaledImageSize.Width, scaledImageSize.Height);
				e.Graphics.DrawImage(bitmapPreview, displayRect);  
				e.Graphics.DrawRectangle(SystemPens.ControlDark, displayRect);
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			if (!this.initialized) return;

			// The preview area spans from the left padding to the button panel. With no
			// attachment, it shrinks to 1×1.
			Size size = new Size(this.flowLayoutPanelButtons.Left - this.ClientPadding.Horizontal, this.ClientSize.Height - this.ClientPadding.Vertical);

			this.imageRect = this.attachment != null ? 
				new Rectangle(
					base.Padding.Left,
					base.Padding.Top,
					size.Width,
					size.Height
				) : new Rectangle(base.Padding.Left, base.Padding.Top, 1, 1);
		}

		private void toolStripLookButtonOpen_ButtonClicked(object sender, EventArgs e)
		{
	        if (attachment != null)
	        {
		        // The sender address is passed only when AdditionalInfo is an IMail; otherwise it
		        // is null.
		        string fromAddress = (this.AdditionalInfo as IMail)?.Envelope.From.Address;

		        CommonOperations.OpenAttachment(FindDialogsOwner(), this.attachment, fromAddress);
	        }
		}

		private void toolStripLookButtonSave_ButtonClicked(object sender, EventArgs e)
		{
	        if (attachment != null)
	        {
	        	// The save task is discarded, so the click handler returns without awaiting it.
	        	_ = CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), attachment);
            }
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonAttachmentDetail));
			this.flowLayoutPanelButtons = new FlowLayoutPanelEx();
			this.toolStripLookButtonOpen = new ControlToolStripButton();
			this.toolStripLookButtonSave = new ControlToolStripButton();
			this.flowLayoutPanelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanelButtons
			// 
			resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
			this.flowLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonOpen);
			this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonSave);
			this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
			// 
			// toolStripLookButtonOpen
			// 
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
			this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
			this.toolStripLookButtonOpen.Click += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
			// 
			// toolStripLookButtonSave
			// 
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
			this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
			this.toolStripLookButtonSave.Click += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
			// 
			// FormBalloonAttachmentDetail
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientPadding = new System.Windows.Forms.Padding(7, 7, 2, 7);
			this.Controls.Add(this.flowLayoutPanelButtons);
			this.ForeColor = System.Drawing.Color.FromArgb(41, 41, 41);
			this.FormAlignment = BalloonDetail.BalloonAlignment.Bottom;
			this.Name = "FormBalloonAttachmentDetail";
			this.flowLayoutPanelButtons.ResumeLayout(false);
			this.flowLayoutPanelButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
