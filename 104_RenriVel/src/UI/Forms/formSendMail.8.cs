/*
 * Handles pasting and dropping data into the mail compose window, and keeps its sign and encrypt
 * buttons in step with the chosen sender address. PasteFromDataObject tests the data against each
 * known format in a fixed order. The first format that matches becomes attachments, inline images
 * or recipients. CanPasteFromDataObject runs similar tests without changing anything.
 * UpdateCryptoUI sets button visibility and check state from the sender's preset and the mail
 * being answered, then starts a background worker that finds the sender's signing and encryption
 * certificates; if the worker is busy, the address is parked in PendingCertificateSelectionAddress
 * for RunPendingCertificateSelection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Contact;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Security;
using RenriVel.ErrorReporter;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Schedule;
using RenriVel.VObject;
using RenriVel.Common.UI;
using RenriVel.Utils;
using MessageBox = RenriVel.Common.UI.MessageBox;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

namespace RenriVel.UI.Forms
{
    public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
    {
        /// <summary>
        /// Returns true once a branch has taken the data, even when some items failed and an error
        /// was shown. The file-promise branch falls through to return false; its files reach the
        /// form later through PasteFromFilePromise's callback.
        /// </summary>
        public bool PasteFromDataObject(IDataObject dataObject)
        {
            // Attachments that are already in controlAttachments (compared with ==) are skipped,
            // so pasting the same attachment twice adds it only once.
            if (MailAttachmentDataObject.IsMailAttachmentDataObject(dataObject))
            {
                // AddAttachments sits inside the try, so any of the three caught exceptions drops
                // the whole batch: clones gathered before the failure are not added.
                try
                {
                    var attachments = new List<RenriVel.Mail.Attachment>();
                    foreach (var attachment in MailAttachmentDataObject.GetAttachments(dataObject))
                    {
                        bool found = false;
                        foreach (var currentAttachment in controlAttachments.Attachments)
                        {
                            if (currentAttachment == attachment)
                            {
                                found = true;
                                break;
                            }
                        }

                        if(!found)
                        {
                            var clone = CreateAttachmentClone(attachment);
                            if (clone != null)
                                attachments.Add(clone);
                        }
                    }
                    AddAttachments(attachments);
                }
                catch (NotDownloadedException exception)
                {
                    MessageBox.Show(this, exception.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                catch (ObjectDisposedException exception)
                {
                    MessageBox.Show(this, exception.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                catch (IOException exception)
                {
                    MessageBox.Show(this, exception.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                // When the data also carries the generic attachment format, control falls through,
                // so the AttachmentDataObject branch below processes the same data as well.
                if (!AttachmentDataObject.IsAttachmentDataObject(dataObject))
                    return true;
            }

            if (AttachmentDataObject.IsAttachmentDataObject(dataObject))
            {
                List<FileDescriptor> fileDescriptors = null;
                try
                {
                    // If the descriptor list cannot be read, an error is shown and the paste is
                    // still reported as handled.
                    fileDescriptors = AttachmentDataObject.GetFileDescriptors(AttachmentDataObject.GetAttachments(dataObject));
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, Resources.UI.Forms.ErrorAddingAttachmentTitle + Environment.NewLine + e.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }

                foreach (var fileDescriptor in fileDescriptors)
                {
                    try
                    {
                        Stream stream = null;
                        string filename = null;
                        // Each descriptor is opened on its own; one that fails is reported and
                        // skipped, and the remaining files are still added.
                        try
                        {
                            stream = fileDescriptor.GetStream();
                            filename = fileDescriptor.Name;
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(this, Resources.UI.Forms.ErrorAddingAttachmentTitle + Environment.NewLine + e.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }

                        var mimePart = new MimePart(stream);
                        
                        // The media type comes from the file extension. Types under message or
                        // multipart are replaced with application/octet-stream, so such a file is
                        // attached as opaque bytes rather than as a MIME container.
                        mimePart.MediaType = filename.MimeTypeFromFilename();
                        if (mimePart.ContentType.Type == "message" || mimePart.ContentType.Type == "multipart")
                            mimePart.MediaType = "application/octet-stream";
                        mimePart.Name = filename;
                        mimePart.ContentDisposition = new ContentDisposition("attachment");
                        mimePart.ContentDisposition.FileName = mimePart.Name;
                        mimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
                        // For text parts the charset is detected from the content itself and
                        // written into the Content-Type header.
                        if (mimePart.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                        {
                            using (var contentStream = mimePart.ContentStream)
                            {
                                mimePart.CharSet = CharsetEncoding.GetEncoding(contentStream, true).HeaderName;
                            }
                        }
                        AddAttachment(mimePart);
                    }
                    catch (IOException ex)
                    {
                        // An IOException while building one part is reported for that file only;
                        // the loop continues with the next descriptor.
                        MessageBox.Show(this, Resources.UI.Forms.ErrorAddingAttachmentTitle + Environment.NewLine + ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                return true;
            }

            if (MailDataObject.IsMailDataObject(dataObject, false))
            {
                var newAttachments = new List<RenriVel.Mail.Attachment>();
                var attachments = MailDataObject.GetMails(dataObject).ToArray();
                // Each dropped mail is wrapped as an attachment inside a long operation labelled
                // OpeningAttachment. A mail that throws IOException is reported on the UI thread
                // through Marshalling.SafeInvoke and left out, and the other mails are still
                // collected.
                Program.LongOperationService.InitOperation(Resources.UI.Mail.OpeningAttachment, () =>
                {
                    foreach (var mail in attachments)
                    {
                        try
                        {
                            newAttachments.Add((RenriVel.Mail.Attachment)RenriVel.Mail.Attachment.Create(mail));
                        }
                        catch (IOException exception)
                        {
                            Marshalling.SafeInvoke(this, () =>
                            {
                                MessageBox.Show(this,
                                    string.Format(Resources.UI.Forms.AttachingMessagesError, mail.Envelope.Subject.Trim(),
                                        exception.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            });
                        }
                    }
                });
                AddAttachments(newAttachments);
                return true;
            }

            // Each schedule object is written as a UTF-8 iCalendar part, built with the maximum
            // calendar scope. GenerateFilename gives it its file name.
            if (ScheduleDataObject.IsScheduleDataObject(dataObject, false))
            {
                foreach (var scheduleObject in ScheduleDataObject.GetScheduleObjects(dataObject))
                {
                    var mimePart = new MimePart(Encoding.UTF8.GetBytes(scheduleObject.GetCalendar(CalendarScope.Maximum, ScheduleConvertOptions.None).Compose()));
                    mimePart.MediaType = "text/calendar";
                    mimePart.CharSet = "utf-8";
                    mimePart.Name = RenriVel.UI.Schedule.CommonOperations.GenerateFilename(scheduleObject);
                    mimePart.ContentDisposition = new ContentDisposition("attachment");
                    mimePart.ContentDisposition.FileName = mimePart.Name;
                    mimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
                    AddAttachment(mimePart);
                }

                return true;
            }

            if (ContactDataObject.IsContactDataObject(dataObject, false))
            {
                // While the contact selection form is shown, the drop goes to the
                // ControlContactTextBox under the mouse. The loop starts at the form and calls
                // GetChildAtPoint again and again, turning the screen position into each control's
                // client coordinates. It stops at a contact text box or where no child lies under
                // the pointer.
                if (formSelectContactShown)
                {
                    Point point = Control.MousePosition;
                    Control control = this;
                    while (control != null && !(control is ControlContactTextBox))
                    {
                        var clientPoint = control.PointToClient(point);
                        control = control.GetChildAtPoint(clientPoint);
                    }

                    var contactTextBox = control as ControlContactTextBox;
                    if(contactTextBox != null)
                    {
                        foreach (var contact in ContactDataObject.GetContacts(dataObject))
                        {
                            // Only ContactItem entries can be added to the text box; other contact
                            // types in the drop are ignored on this path.
                            if(contact is Storage.Application.Contact.ContactItem contactItem)
                            {
                                contactTextBox.AddContact(contactItem, false);
                            }
                        }

                        return true;
                    }
                }
                
                // Reached when no selection form is shown or no contact text box lies under the
                // pointer. Each contact is attached as a vCard 3.0 file named from its caption
                // through CreateValidFilename; for example, a caption of Sales Team gives Sales
                // Team.vcf.
                foreach (var contact in ContactDataObject.GetContacts(dataObject))
                {
                    var mimePart = new MimePart(Encoding.UTF8.GetBytes(contact.GetCard(new Version(3, 0)).Compose()));
                    mimePart.MediaType = "text/directory";
                    mimePart.CharSet = "utf-8";
                    mimePart.ContentType.Parameters["profile"] = "vCard";
                    mimePart.Name = (contact.Caption + ".vcf").CreateValidFilename();
                    mimePart.ContentDisposition = new ContentDisposition("attachment");
                    mimePart.ContentDisposition.FileName = mimePart.Name;
                    mimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
                    AddAttachment(mimePart);
                }

                return true;
            }

            // Each note is attached as a UTF-8 text/x-vnote part named from its title plus .note,
            // made valid as a file name.
            if (NoteDataObject.IsNoteDataObject(dataObject, false))
            {
                foreach (var note in NoteDataObject.GetNotes(dataObject))
                {
                    var mimePart = new MimePart(Encoding.UTF8.GetBytes(note.vNote.Compose()))
                    {
                        MediaType = "text/x-vnote",
                        CharSet = "utf-8",
                        Name = (note.Title + ".note").CreateValidFilename(),
                        ContentTransferEncoding = ContentTransferEncoding.Base64
                    };
                    mimePart.ContentDisposition = new ContentDisposition("attachment") { FileName = mimePart.Name };
                    AddAttachment(mimePart);
                }

                return true;
            }

            // A file promise is tested before plain file data.
            if (FileDataObject.IsFilePromise(dataObject))
            {
                PasteFromFilePromise(dataObject);
            }
            else if (FileDataObject.IsFileDataObject(dataObject))
            {
                string[] attachments = null;
                try
                {
                    // Dropped files are first copied to temporary files. On failure the error is
                    // shown and reported silently, attachments stays null, and the method returns
                    // false.
                    attachments = FileDataObject.SaveFilesToTemp(this, dataObject);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, Resources.UI.Forms.ErrorAddingAttachmentTitle + Environment.NewLine + ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
                }

                if (attachments != null)
                {
                    AddFilesAsAttachmentsOrAsImages(attachments);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the result of ReceivePromisedFiles. Each promised file is handed to the callback
        /// one path at a time, and the callback ignores files that arrive after the form is
        /// disposed.
        /// </summary>
        bool PasteFromFilePromise(IDataObject dataObject, bool pasteImagesToBrowser = true)
        {
            return FileDataObject.ReceivePromisedFiles(dataObject, path =>
            {
                if(IsDisposed)
                    return;

                AddFilesAsAttachmentsOrAsImages(new[] { path }, pasteImagesToBrowser);
            });
        }

        /// <summary>
        /// When pasteImagesToBrowser is true, files with an image extension are inserted into the
        /// message body through the editor's browser. All other files, and all images when the flag
        /// is false, are attached in one AddAttachments call. For example, with a.png and b.pdf and
        /// the default flag, a.png goes inline and b.pdf is attached.
        /// </summary>
        void AddFilesAsAttachmentsOrAsImages(IEnumerable<string> attachments, bool pasteImagesToBrowser = true)
        {
            var attachmentsList = new List<string>();
            foreach (var attachment in attachments)
            {
                if (BaseUtils.IsImage(Path.GetExtension(attachment)) && pasteImagesToBrowser)
                    controlMessageEditor.WebBrowser.InsertImage(attachment);
                else
                    attachmentsList.Add(attachment);
            }

            if (attachmentsList.Count > 0)
                AddAttachments(attachmentsList);
        }

        /// <summary>
        /// Uses the same format checks as PasteFromDataObject, with the second argument passed
        /// differently for mail, schedule and contact data. File and file-promise data are not
        /// tested here.
        /// </summary>
        bool CanPasteFromDataObject(IDataObject dataObject)
        {
            if (MailAttachmentDataObject.IsMailAttachmentDataObject(dataObject))
                return true;

            if (AttachmentDataObject.IsAttachmentDataObject(dataObject))
                return true;

            if (MailDataObject.IsMailDataObject(dataObject))
                return true;

            if (ScheduleDataObject.IsScheduleDataObject(dataObject))
                return true;

            if (ContactDataObject.IsContactDataObject(dataObject))
                return true;

            if (NoteDataObject.IsNoteDataObject(dataObject, true))
                return true;

            return false;
        }

        /// <summary>
        /// preventCryptoUiUpdate lets callers suppress the whole refresh. The buttons are shown
        /// when the sender's effective preset holds an S/MIME or PGP encryption thumbprint or a
        /// signing thumbprint; failing that, UpdateCryptoVisibility may still show them from the
        /// stored preset flags.
        /// </summary>
        void UpdateCryptoUI()
        {
            if (preventCryptoUiUpdate)
                return;

            bool visible = false;

            if (SelectedAddress != MailAddress.Invalid)
            {
                var preset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);
                visible = preset.HasSmimeEncryptionCertificateThumbprint || preset.HasPgpEncryptionCertificateThumbprint || preset.HasSigningCertificateThumbprint;
            }

            UpdateCryptoVisibility(visible);
            UpdateCryptoCheckState();

            pendingCertificateUpdate.Reset();
            // Only one certificate load runs at a time. A busy worker is asked to cancel, and the
            // current address is parked for RunPendingCertificateSelection; an idle worker starts
            // a load for this address at once.
            if (certificateLoader.IsBusy)
            {
                certificateLoader.CancelAsync();
                PendingCertificateSelectionAddress = SelectedAddress;
            }
            else
            {
                certificateLoader.RunWorkerAsync(new CertificateLoaderPayload
                {
                    SelectedAddress = SelectedAddress
                });
            }
        }

        /// <summary>
        /// A visible value of true passes through unchanged. Otherwise the preset stored in
        /// MailConfiguration for the sender address decides: the buttons appear if it asks to
        /// encrypt or sign. With no stored preset they stay hidden. Sign and Encrypt are always
        /// shown or hidden together.
        /// </summary>
        void UpdateCryptoVisibility(bool visible)
        {
            if (visible == false)
            {
                var preset = SelectedAccount.MailConfiguration.SigningEncryptionPresets.ContainsKey(SelectedAddress.Address)
                    ? SelectedAccount.MailConfiguration.SigningEncryptionPresets[SelectedAddress.Address]
                    : null;

                visible = preset != null && (preset.EncryptMessages || preset.SignMessages);
            }

            if (visible)
            {
                stripButton_Sign.Visibility = ToolStripItemVisibility.Show;
                stripButton_Encrypt.Visibility = ToolStripItemVisibility.Show;
            }
            else
            {
                stripButton_Sign.Visibility = ToolStripItemVisibility.Hide;
                stripButton_Encrypt.Visibility = ToolStripItemVisibility.Hide;
            }
        }

        /// <summary>
        /// encryptSignCheckedChanging is true while UpdateCryptoCheckState sets the buttons from
        /// code. Only a user click therefore marks signing as manually changed, and only the first
        /// such click calls updateLastChangeTime.
        /// </summary>
        void StripButton_Sign_CheckedChanged(object sender, EventArgs e)
        {
            if (!encryptSignCheckedChanging)
            {
                if (!signingButtonManuallyChanged)
                {
                    signingButtonManuallyChanged = true;
                    updateLastChangeTime();
                }
            }
        }

        /// <summary>
        /// Every check change, including changes made by code, runs the recipient certificate
        /// check, which returns early while encryption is off.
        /// </summary>
        void StripButton_Encrypt_CheckedChanged(object sender, EventArgs e)
        {
            if (!encryptSignCheckedChanging)
            {
                if (!encryptionButtonManuallyChanged)
                {
                    encryptionButtonManuallyChanged = true;
                }
            }

            CheckEncryptionCertificates();
        }

        /// <summary>
        /// Preset defaults are applied first. Then, for any response type other than Draft, an
        /// encrypted source mail forces encryption on, and an encrypted and signed one forces
        /// signing too. The decoded crypto info is checked before the stored mail flags.
        /// encryptSignCheckedChanging must be cleared on every exit, so each early return resets
        /// it.
        /// </summary>
        void UpdateCryptoCheckState()
        {
            encryptSignCheckedChanging = true;

            UpdateCryptoCheckStateBasedOnPreset();

            if (sendResponseType != SendResponseType.Draft)
            {
                var cryptoDecoder = decodedMail as ICryptographicDecoder;
                if (cryptoDecoder != null && cryptoDecoder.Info.IsEncrypted)
                {
                    stripButton_Encrypt.Checked = true;
                    if (cryptoDecoder.Info.IsSigned)
                    {
                        stripButton_Sign.Checked = true;
                        encryptSignCheckedChanging = false;
                        return;
                    }
                }

                var storageMailItem = decodedMail as MailItem;
                if (storageMailItem != null && storageMailItem.Flags.HasFlag(RenriVel.Storage.MailFlags.IsEncrypted))
                {
                    stripButton_Encrypt.Checked = true;
                    if (storageMailItem.Flags.HasFlag(RenriVel.Storage.MailFlags.IsSigned))
                    {
                        stripButton_Sign.Checked = true;
                        encryptSignCheckedChanging = false;
                        return;
                    }
                }
            }

            encryptSignCheckedChanging = false;
        }

        /// <summary>
        /// A preset flag that is on always checks its button. A flag that is off unchecks the
        /// button only if the user has not toggled it, so a manual choice survives a change of
        /// sender. An invalid sender address leaves both buttons unchanged.
        /// </summary>
        void UpdateCryptoCheckStateBasedOnPreset()
        {
            if (SelectedAddress != MailAddress.Invalid)
            {
                var preset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);
                if (preset.SignMessages)
                {
                    stripButton_Sign.Checked = true;
                }
                else if (!signingButtonManuallyChanged)
                {
                    stripButton_Sign.Checked = false;
                }

                if (preset.EncryptMessages)
                {
                    stripButton_Encrypt.Checked = true;
                }
                else if (!encryptionButtonManuallyChanged)
                {
                    stripButton_Encrypt.Checked = false;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Signing and encryption certificates are found with full
        /// validation at the current UTC time. Duplicates with the same thumbprint, kind, issuer
        /// and subject are removed, and the lists are ordered with non-PGP first (false sorts
        /// before true), then by newest NotBefore. Both lists go back in the same payload object.
        /// </summary>
        void certificateLoader_DoWork(object? sender, DoWorkEventArgs e)
        {
            var payload = (CertificateLoaderPayload)e.Argument;

            // The work ends as cancelled when the form is disposed, when the application is
            // shutting down, or when reading the security manager throws ObjectDisposedException.
            if (IsDisposed || Marshalling.ShuttingDown)
            {
                e.Cancel = true;
                return;
            }

            SecurityManager securityManager;
            try
            {
                securityManager = Program.SecurityManager;
            }
            catch (ObjectDisposedException)
            {
                e.Cancel = true;
                return;
            }

            var signingCertificates = securityManager
                .TryFindCertificatesByEmail(payload.SelectedAddress,
                    CertificateValidationOptions.FullValidation,
                    CertificateFindType.Both,
                    CertificateUseIntent.Signing,
                    DateTime.UtcNow)
                .Select(fc => fc.Certificate)
                .GroupBy(g => new
                {
                    g.Thumbprint,
                    g.IsPgpCertificate,
                    g.Issuer,
                    g.Subject
                })
                .Select(g => g.First())
                .OrderBy(c => c.IsPgpCertificate)
                .ThenByDescending(c => c.NotBefore)
                .ToList();

            // Cancellation is checked between the two lookups, so a superseded address skips the
            // encryption search.
            if (certificateLoader.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            var encryptCertificates = securityManager
                .TryFindCertificatesByEmail(payload.SelectedAddress,
                    CertificateValidationOptions.FullValidation,
                    CertificateFindType.Both,
                    CertificateUseIntent.Encryption,
                    DateTime.UtcNow)
                .Select(fc => fc.Certificate)
                .GroupBy(g => new
                {
                    g.Thumbprint,
                    g.IsPgpCertificate,
                    g.Issuer,
                    g.Subject
                })
                .Select(g => g.First())
                .OrderBy(c => c.IsPgpCertificate)
                .ThenByDescending(c => c.NotBefore)
                .ToList();

            payload.SigningCertificates = signingCertificates;
            payload.EncryptionCertificates = encryptCertificates;

            e.Result = payload;
        }

        /// <summary>
        /// The parked address is taken and cleared before the load starts, so the next
        /// UpdateCryptoUI sees no pending request. The worker must be idle when this runs, because
        /// RunWorkerAsync on a busy BackgroundWorker throws InvalidOperationException.
        /// </summary>
        void RunPendingCertificateSelection()
        {
            var pendingAddress = PendingCertificateSelectionAddress;
            PendingCertificateSelectionAddress = null;

            certificateLoader.RunWorkerAsync(new CertificateLoaderPayload
            {
                SelectedAddress = pendingAddress
            });
        }

        /// <summary>
        /// A copy of an attachment dragged from another mail, with its content read into memory so
        /// that it does not depend on the mail it came from. The stream is released with the form.
        /// </summary>
        private Attachment? CreateAttachmentClone(Attachment attachment)
        {
            // Save writes the whole attachment into the memory stream, and rewinding to 0 lets the
            // new attachment read it from the start. temporaryStreams maps the clone to its
            // stream.
            var stream = new MemoryStream();
            attachment.Save(stream);
            stream.Position = 0;
            var clone = RenriVel.UI.Attachments.BaseCommonOperations.CreateAttachmentFromStream(stream, attachment.FileName, attachment.ContentType, null);
            temporaryStreams[clone] = stream;
            return clone;
        }

        /// <summary>
        /// While encryption is on, looks up the recipients' encryption certificates in the
        /// background; sending waits on pendingCertificateRequests until every lookup has ended.
        /// </summary>
        private void CheckEncryptionCertificates()
        {
            if (!stripButton_Encrypt.Checked || signingEncryptionComposeProcess == null)
                return;

            // The envelope and the compose process are captured on the UI thread before the
            // background task starts.
            var envelope = CreateEnvelope(false);
            var process = signingEncryptionComposeProcess;
            // pendingCertificateStatusRequests counts running checks. Only the first of several
            // overlapping checks resets the wait handle, and only the last to finish sets it. For
            // example, two quick toggles move the count 0→1 (reset), 1→2, then 2→1 and 1→0 (set).
            if (System.Threading.Interlocked.Increment(ref pendingCertificateStatusRequests) == 1)
                pendingCertificateRequests.Reset();

            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    await process.CheckCertificateStatusAsync(envelope, encryptionCertificatesStatus, System.Threading.CancellationToken.None);
                }
                finally
                {
                    // Because the decrement sits in finally, the count drops and the handle can be
                    // set even when CheckCertificateStatusAsync throws.
                    if (System.Threading.Interlocked.Decrement(ref pendingCertificateStatusRequests) == 0)
                        pendingCertificateRequests.Set();
                }
            });
        }
    }
}
