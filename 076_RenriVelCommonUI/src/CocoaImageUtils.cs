using System.Drawing;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RenriVel.Common.UI
{
	//a utility class for working with NSImages
	public class CocoaImageUtils 
	{
	    //convert an NSImage to a .NET Bitmap.
	    //<remarks>Uses an in-memory PNG representation of the image to avoid graphic corruption.
        //Based on http://stackoverflow.com/q/13358474 </remarks>
		public static Bitmap BitmapFromNSImageViaPNG (NSImage source)
		{
			// An empty rect lets AsCGImage choose the image's own bounds.
			CGRect imageRect = new CGRect (0f, 0f, 0f, 0f);

			var cgImage = source.AsCGImage (ref imageRect, null, null);
			var rep = new NSBitmapImageRep (cgImage);

			// ensure we have the right size
			rep.Size = source.Size;
			return new Bitmap (rep.RepresentationUsingTypeProperties (NSBitmapImageFileType.Png, new NSDictionary ()).AsStream ());
		}
    }
}
