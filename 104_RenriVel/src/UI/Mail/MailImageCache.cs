using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Common.UI;
using RenriVel.Mail;
using MimePart = RenriVel.Mail.MailComposer.MimePart;
using RenriVel.Streams;

namespace RenriVel.UI.Mail
{
	public class MailImageCache: IDisposable
	{
		/// <summary>
		/// Still null while AddStandardImages runs inside the constructor, so the ReplaceMessage
		/// calls are skipped until AddMessage assigns it.
		/// </summary>
		private readonly string mailId;
		private IMail mail;
		private MimePart mainMailPart;

		/// <summary>
		/// Keys in insertion order, one for each image subpart; RemoveKeyInternal removes from both
		/// together.
		/// </summary>
		private List<string> usedKeys = new List<string>();
		private object syncLock = new object() ;

		public MailImageCache()
		{
			mainMailPart = new MimePart(Stream.Null);
			mainMailPart.MediaType = "multipart/mixed";
			AddStandardImages();

			// Creating cached mail
			MailAddress invalidMailAddress = MailAddress.Invalid;
			// The envelope holds only placeholders: the minimum date, an empty string, invalid
			// addresses, empty collections and a random message id.
			mail = new MailComposer(new MailEnvelope(DateTime.MinValue, "", invalidMailAddress, invalidMailAddress, invalidMailAddress,
				new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(),
				new MessageIdCollection(), new MessageIdCollection(), MessageId.Random), mainMailPart);
			mailId = InternetProtocol.MsgProtocol.AddMessage(mail, new MailView(mail, null), null);
		}

		private void AddStandardImages()
		{
			// A Graphics for the screen lets each multi-resolution resource pick its variant for
			// the scaled 16- and 24-pixel sizes.
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				Size smallIconSize = DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16));
				Size bigIconSize = DisplaySettingsManager.Instance.ScaleSize(new Size(24, 24));
				AddImage("arrow_down", ImageResources.More.GetSuitableImageForSize(g, smallIconSize));
				AddImage("arrow_down_gray", ImageResources.MoreGray.GetSuitableImageForSize(g, smallIconSize));

				AddImage("warning", MultiResImageResources.ErrorOutline.GetSuitableImageForSize(g, smallIconSize));
				AddImage("info", MultiResImageResources.Info.GetSuitableImageForSize(g, smallIconSize));
				AddImage("sign", MultiResImageResources.Sign.GetSuitableImageForSize(g, smallIconSize));
				AddImage("encrypt", MultiResImageResources.Encrypt.GetSuitableImageForSize(g, smallIconSize));
				AddImage("dots_gray", MultiResImageResources.DotsGray.GetSuitableImageForSize(g, bigIconSize));
				AddImage("dots", MultiResImageResources.Dots.GetSuitableImageForSize(g, bigIconSize));
				AddImage("resize_up", Properties.Resources.resize_up);
				AddImage("resize_down", Properties.Resources.resize_down);
				AddImage("reply_gray", MultiResImageResources.ReplyConversationGray.GetSuitableImageForSize(g, smallIconSize));
				AddImage("reply", MultiResImageResources.ReplyConversation.GetSuitableImageForSize(g, smallIconSize));
				AddImage("translate", MultiResImageResources.Translate.GetSuitableImageForSize(g, smallIconSize));
				AddImage("attachment", MultiResImageResources.AttachmentGray.GetSuitableImageForSize(g, smallIconSize));
				AddImage("flag", MultiResImageResources.Flag.GetSuitableImageForSize(g, smallIconSize));
				AddImage("important", MultiResImageResources.ImportanceGray.GetSuitableImageForSize(g, smallIconSize));
				AddImage("key", MultiResImageResources.Password.GetSuitableImageForSize(g, smallIconSize));

				// Inverted variants use the base key plus "_inverted", the suffix that ContainsKey
				// and GetImageUrl append when inverted is true.
				AddImage("warning_inverted", MultiResImageResources.ErrorOutline.GetSuitableImageForSize(g, smallIconSize).MakeInvertedImage());
				AddImage("info_inverted", MultiResImageResources.Info.GetSuitableImageForSize(g, smallIconSize).MakeInvertedImage());
				AddImage("sign_inverted", MultiResImageResources.Sign.GetSuitableImageForSize(g, smallIconSize).MakeInvertedImage());
				AddImage("translate_inverted", MultiResImageResources.Translate.GetSuitableImageForSize(g, smallIconSize).MakeInvertedImage());
				AddImage("key_inverted", MultiResImageResources.Password.GetSuitableImageForSize(g, smallIconSize).MakeInvertedImage());

				// Both images can be disposed once AddImage returns, because AddImages has already
				// saved them as PNG into the part's stream.
				using (Image img = Properties.Resources.user_gray)
				{
					using (Image img2 = AvatarPaintUtils.PrepareAvatarImage(img, AvatarHelper.ScaledStandardAvatarDimension))
					{
						AddImage("avatar_empty", img2);
					}
				}
			}
		}

		public void AddOrReplaceImage(string key, Image image)
		{
			// Holding the lock across removal and addition keeps other callers from seeing the key
			// missing in between.
			lock (syncLock)
			{
				RemoveImageIfExists(key);
				AddImage(key, image);
			}
		}

		public void AddImage(string key, Image image)
		{
			Dictionary<string, Image> dict = new Dictionary<string, Image>();
			dict.Add(key, image);
			AddImages(dict);
		}

		public void AddImages(Dictionary<string, Image> images)
		{
			lock (syncLock)
			{
				Dictionary<string, Image> addImages = new Dictionary<string, Image>();
				foreach (var kvp in images)
				{
					// Keys already present are skipped rather than replaced. ContainsKey takes the
					// same lock again on this thread.
					if (!ContainsKey(kvp.Key))
					{
						addImages.Add(kvp.Key, kvp.Value);
					}
				}

				if (addImages.Count == 0) return;

				foreach (var kvp in addImages)
				{
					ScatteredMemoryStream ms = new ScatteredMemoryStream();
					kvp.Value.Save(ms, ImageFormat.Png);
					// Rewound so the MIME part reads the PNG from its first byte.
					ms.Seek(0, SeekOrigin.Begin);

					MimePart imagePart = new MimePart(ms);
					// Example: key "info" gives the ASCII bytes 69 6E 66 6F and the ContentId
					// "aW5mbw==", the same value that RemoveKeyInternal and GetImageUrl compute.
					imagePart.ContentId = Convert.ToBase64String(Encoding.ASCII.GetBytes(kvp.Key));
					imagePart.MediaType = "image/png";

					this.mainMailPart.Subparts.Add(imagePart);

					usedKeys.Add(kvp.Key);
				}

				// Replace message
				if (!string.IsNullOrEmpty(mailId))
				{
					InternetProtocol.MsgProtocol.ReplaceMessage(mailId, mail, new MailView(mail, this.syncLock));
				}
			}
		}

		public void RemoveImageIfExists(string key)
		{
			lock (syncLock)
			{
				if (!this.usedKeys.Contains(key)) return;

				RemoveKeyInternal(key);

				// Replace message
				if (!string.IsNullOrEmpty(mailId))
				{
					InternetProtocol.MsgProtocol.ReplaceMessage(mailId, mail, new MailView(mail, this.syncLock));
				}
			}
		}

		public void RemoveImages(string keyPrefix)
		{
			lock (syncLock)
			{
				string key = null;
				// Rescans from the start after each removal. An empty prefix matches every key and
				// clears the cache. The message is republished even when nothing matched.
				while ((key = usedKeys.FirstOrDefault(x => x.StartsWith(keyPrefix))) != null)
				{
					RemoveKeyInternal(key);
				}

				// Replace message
				if (!string.IsNullOrEmpty(mailId))
				{
					InternetProtocol.MsgProtocol.ReplaceMessage(mailId, mail, new MailView(mail, this.syncLock));
				}
			}
		}

		private void RemoveKeyInternal(string key)
		{
			string contentId = Convert.ToBase64String(Encoding.ASCII.GetBytes(key));
			// Single throws unless exactly one subpart has this ContentId, so the key must be in
			// usedKeys.
			int partIndex = this.mainMailPart.Subparts.Select((part, index) => new {part, index})
				.Single(x => x.part.ContentId == contentId).index;

			this.mainMailPart.Subparts.RemoveAt(partIndex);
			this.usedKeys.Remove(key);
		}

		public bool ContainsKey(string key, bool inverted = false)
		{
			lock (syncLock)
			{
				if (inverted)
					key += "_inverted";
				return this.usedKeys.Contains(key);
			}
		}

		public string GetImageUrl(string key, bool inverted = false)
		{
			if (inverted)
				key += "_inverted";

			return String.Format("msg://{0}/cid:{1}", mailId, Convert.ToBase64String(Encoding.ASCII.GetBytes(key)));
		}

		public void Dispose()
		{
			InternetProtocol.MsgProtocol.RemoveMessage(mailId);
		}

		/// <summary>
		/// Calls are compiled out unless DEBUG is defined. Deletes the file first, then copies one
		/// key's subpart into it byte by byte.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public void WriteToFile(string key, string file)
		{
			string contentId = Convert.ToBase64String(Encoding.ASCII.GetBytes(key));
			int partIndex = this.mainMailPart.Subparts.Select((part, index) => new { part, index })
				.Single(x => x.part.ContentId == contentId).index;

			File.Delete(file);
			using (var fs = new FileStream(file, FileMode.OpenOrCreate))
			{
				using (Stream stream = this.mainMailPart.Subparts[partIndex].ContentStream)
				{
					int b;
					while ((b = stream.ReadByte()) != -1)
						fs.WriteByte((byte)b);
				}
			}
		}

		/// <summary>
		/// Calls are compiled out unless DEBUG_AVATARS is defined, and the body is empty.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_AVATARS")]
		public void DebugLog(string msg)
		{
		}
	}
}
