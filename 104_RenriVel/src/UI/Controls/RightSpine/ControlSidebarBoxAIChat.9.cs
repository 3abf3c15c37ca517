/*
 * Turns a clicked link in the AI chat sidebar into an attachment and shows a detail balloon for it
 * under the link. A local attachment id is resolved to a file path and wrapped in an
 * AttachmentComposer. A mail attachment id is fetched asynchronously. The file type then picks a
 * mail, PDF or generic attachment balloon, which is queued onto the control's thread.
 */
using RenriVel.AI.Chat;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.DetailControls;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.Controls.RightSpine
{
	public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
	{
		private delegate string MailAttachmentIdHtmlAddedScriptGenerator(Attachment attachment, string iconUrl, string sizeStr);

		private async Task Item_MailLinkClick(object item, Rectangle linkRect)
		{
			// Stays null when a local id has no resolvable path or the item is neither link type,
			// and then nothing is shown.
			IAttachmentBase attachment = null;
			if (item is AppLinks.LocalAttachmentId localAttachmentId1)
			{
				if (validationUtils.TryGetAttachmentPath(localAttachmentId1, out var attachmentPath))
				{
					attachment = new AttachmentComposer(AttachmentType.Local, Path.GetFileName(attachmentPath), null, attachmentPath, null, null);
				}
			}
			else if (item is AppLinks.MailAttachmentId mailAttachmentId1)
			{
				attachment = await mailAttachmentId1.GetAttachmentAsync();
			}
			if (attachment != null)
			{
				// The name comes from IAttachment.Filename or else Attachment.FileName, so either
				// attachment shape can be classified; if it is neither, null is passed.
				UIUtils.FileItemType itemType = UIUtils.GetItemType((attachment as IAttachment)?.Filename ?? (attachment as Attachment)?.FileName);
				// Suppressing flow keeps the queued delegate from capturing the current execution
				// context; disposing the handle in the finally block restores flow on this thread.
				AsyncFlowControl asyncFlowControl = ExecutionContext.SuppressFlow();
				try
				{
					Marshalling.SafeBeginInvokeNoCheck(this, delegate
					{
						// Checked when the delegate runs, not when it is queued, because the
						// control may be disposed or the balloon cancelled in between.
						if (!(base.IsDisposed || base.Disposing || baloonCancelledCheck))
						{
							if (itemType == UIUtils.FileItemType.Email || itemType == UIUtils.FileItemType.OutlookMessage)
							{
								SafeBeginInvokeShowBalloon<ControlBalloonMailDetail>(attachment, webBrowser, linkRect, BalloonAlignment.Bottom, null, false);
							}
							else if (ControlBalloonPdfAttachmentDetail.IsPdf(attachment))
							{
								SafeBeginInvokeShowBalloon<ControlBalloonPdfAttachmentDetail>(attachment, webBrowser, linkRect, BalloonAlignment.Bottom, null, false);
							}
							else
							{
								SafeBeginInvokeShowBalloon<ControlBalloonAttachmentDetail>(attachment, webBrowser, linkRect, BalloonAlignment.Bottom, null, false);
							}
						}
					});
				}
				finally
				{
					asyncFlowControl.Dispose();
				}
			}
		}
	}
}
