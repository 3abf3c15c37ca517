using System;
using System.IO;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.UI.Mail.ImageHandlers;
using InternetProtocol;

namespace RenriVel.Utils
{
    public sealed class HtmlImageFileRewriterHandler : HtmlImageRewriterHandler
	{
		private readonly string mailUri;
		private readonly IMail mail;
		public string ImageDir { get; set; }

        public HtmlImageFileRewriterHandler(string mailUri) => this.mailUri = mailUri;

        public HtmlImageFileRewriterHandler(IMail mail) => this.mail = mail;

        protected override bool OnProcessImage(string url, System.Drawing.Size size, out string newUrl)
        {
            // Assigned first so every false return leaves the URL as it was.
            newUrl = url;

            IImageHandler imageHandler = null;
            if (mail != null)
            {
                imageHandler = new MsgImageHandler(url, mail);
            }
            else
            {
                string src = url;

                // cid: references are made absolute against the mail URI. Without a mail URI they
                // match neither prefix below and get no handler.
                if (src.StartsWith("cid:") && !string.IsNullOrEmpty(mailUri))
                {
                    src = MsgProtocol.CreateAbsoluteUrl(mailUri, src);
                }

                // A handler is created only for these two prefixes followed by at least 36 more
                // characters.
                if (src?.StartsWith("msg://dummy_compose/") == true && src.Length >= "msg://dummy_compose/".Length + 36)
                {
                    imageHandler = ImageHandlerFactory.GetImageHandler(src);
                }
                else if (src?.StartsWith("msg://dummy_read/") == true && src.Length >= "msg://dummy_read/".Length + 36)
                {
                    imageHandler = ImageHandlerFactory.GetImageHandler(src);
                }
            }

            if (imageHandler != null)
            {
                try
                {
                    var ext = Path.GetExtension(imageHandler.GetName());
                    string imagePath = null;
                    if (string.IsNullOrEmpty(ImageDir))
                    {
                        // The random name's own extension is dropped and the handler's extension
                        // is used instead.
                        imagePath = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ext, false);
                    }
                    else
                    {
                        if (!Directory.Exists(ImageDir))
                        {
                            Directory.CreateDirectory(ImageDir);
                        }

                        imagePath = Path.Combine(ImageDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ext);
                    }
                    Stream imageDataStream = imageHandler.GetDataStream();
                    if (imageDataStream != null)
                    {
                        try
                        {
                            // A copy error is held until the using block has closed the file, then
                            // rethrown to reach the catches below.
                            Exception error = null;
                            using (FileStream fs = System.IO.File.Open(imagePath, FileMode.Create))
                            {
                                try
                                {
                                    Utils.CopyStream(imageDataStream, fs, null);
                                }
                                catch (Exception err)
                                {
                                    error = err;
                                }
                            }
                            if (error != null)
                            {
                                throw error;
                            }
                            // ok
                            newUrl = "file://" + imagePath;
                            return true;
                        }
                        catch (PathTooLongException) { }
                        finally
                        {
                            // The handler closes its stream whether or not the copy succeeded.
                            imageHandler.CloseDataStream(imageDataStream);
                        }
                    }
                }
                catch (Exception) { }
            }
            // Reached when there is no handler, no data stream, a too-long path, or any caught
            // exception.
            return false;
        }
    }
}
