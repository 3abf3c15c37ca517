/*
 * Serves one disk file to CEF: ProcessRequest opens it, GetResponseHeaders reports 200 with its
 * length and MIME type or 404 when opening failed, and Read copies it chunk by chunk until the
 * end, where Cancel closes it.
 */
using System;
using System.IO;
using RenriVel.Attachments;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
	/// <summary>
	/// Serves a file: request of the editor page from the local disk (status 404 when it cannot be read).
	/// </summary>
	public class FileResourceHandler : CefResourceHandler
	{
		private readonly string path;
		private Stream? stream;

		public FileResourceHandler(string path)
		{
			this.path = path;
		}

		protected override bool ProcessRequest(CefRequest request, CefCallback callback)
		{
			// Any failure to open leaves stream null, which the later calls turn into a 404 with
			// no body.
			try
			{
				stream = File.OpenRead(path);
			}
			catch (Exception)
			{
				stream = null;
			}
			// The headers are ready at once, so the request continues immediately.
			callback.Continue();
			return true;
		}

		protected override void GetResponseHeaders(CefResponse response, ref long responseLength, ref string redirectUrl)
		{
			if (stream == null)
			{
				response.Status = 404;
				response.StatusText = "Not Found";
				responseLength = 0;
				return;
			}
			response.Status = 200;
			response.StatusText = "OK";
			response.MimeType = FileExtensionContentTypeMap.MapFileNameToContentType(path);
			responseLength = stream.Length;
		}

		protected override bool Read(Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
		{
			bytesRead = 0;
			if (stream == null)
			{
				return false;
			}
			byte[] buffer = new byte[bytesToRead];
			bytesRead = stream.Read(buffer, 0, bytesToRead);
			response.Write(buffer, 0, bytesRead);
			if (bytesRead == 0)
			{
				// The whole file has been served.
				Cancel();
			}
			// Returning false ends the response.
			return bytesRead > 0;
		}

		protected override void Cancel()
		{
			stream?.Dispose();
			stream = null;
		}
	}
}
