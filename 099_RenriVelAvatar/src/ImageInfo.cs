/*
 * Holds an image's format name, its original pixel size and the size it ends up with. The shorter
 * constructors set the final size either to a finalSize square or to the original size.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace RenriVel.Avatar;

public readonly struct ImageInfo
{
	public string Type { get; }

	public Size OriginalSize { get; }
	
	public Size Size { get; }

	
	public ImageInfo(string type, int originalWidth, int originalHeight, int finalWidth, int finalHeight)
	{
		this.Type = type;
		this.OriginalSize = new Size(originalWidth, originalHeight);
		this.Size = new Size(finalWidth, finalHeight);
	}

	public ImageInfo(string type, int originalWidth, int originalHeight, int finalSize)
		: this(type, originalWidth, originalHeight, finalSize, finalSize)
	{
		
	}
	
	public ImageInfo(string type, int originalWidth, int originalHeight)
		: this(type, originalWidth, originalHeight, originalWidth, originalHeight)
	{
		
	}

	public int MaxOriginalSize => Math.Max(this.OriginalSize.Width, this.OriginalSize.Height);

	/// <summary>
	/// One pixel of difference is allowed, so 33x32 is not cropped while 34x32 is; Square needs
	/// exact equality.
	/// </summary>
	public bool Cropped => Math.Abs(this.OriginalSize.Width - this.OriginalSize.Height) > 1;
	
	public bool Square => this.OriginalSize.Width == this.OriginalSize.Height;
}
