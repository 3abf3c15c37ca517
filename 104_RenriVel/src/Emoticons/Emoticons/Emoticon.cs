/*
 * Models one emoticon. The text forms list starts empty and is filled in place. The image, image
 * list key and Unicode character have internal setters, so only this assembly sets them.
 */
using System.Collections.Generic;
using System.Drawing;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.Emoticons.Emoticons
{
    public class Emoticon
    {
        public Emoticon()
        {
            this.StringRepresentations = new List<string>();
        }

        public List<string> StringRepresentations { get; } 
        public Bitmap Image { get; internal set; } 
        public ImageList ImageList { get; internal set; }
        public string ImageKey { get; internal set; }
        public string UnicodeChar { get; internal set; }
    }
}
