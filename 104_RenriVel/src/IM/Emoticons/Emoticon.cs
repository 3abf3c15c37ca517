/*
 * Holds one emoticon: the text sequences that stand for it, a single bitmap or an image list, and
 * the key its image is registered under. The constructors only start the representation list; the
 * image fields are set within the assembly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using RenriVel.Common.UI.ImageList;

namespace RenriVel.IM.Emoticons
{
	public class Emoticon
	{

		public Emoticon()
		{
			this.StringRepresentations = new List<string>();
		}

		public Emoticon(Bitmap image)
		{
			this.StringRepresentations = new List<string>();
			this.Image = image;
		}

		public Emoticon(Bitmap image, string representation)
		{
			this.StringRepresentations = new List<string>();
			this.StringRepresentations.Add(representation);
			this.Image = image;
		}

		public List<string> StringRepresentations
		{
			get; private set;
		}

		public Bitmap Image {
			get; internal set;
		}

		public RenriVel.Common.UI.ImageList.ImageList ImageList
		{
			get; internal set;
		}

		public string ImageKey
		{
			get; internal set;
		}

	}

}
