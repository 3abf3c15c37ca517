// Replacement for UTType/UTTypes of Xamarin.Mac's UniformTypeIdentifiers (macOS type identifiers),
// with the types the attachment text extractor (009 ItemIndexer) asks about: a type is found from a
// file extension by a fixed table, conforms to itself and its parents (e.g. public.vcard to
// public.data), and an unknown extension gets a dynamic "dyn." type, as on macOS.
using System;
using System.Collections.Generic;

namespace UniformTypeIdentifiers
{
    public sealed class UTType
    {
        private readonly UTType? parent;

        internal UTType(string identifier, UTType? parent)
        {
            Identifier = identifier;
            this.parent = parent;
        }

        public string Identifier { get; }

        /// <summary>
        /// A type here has at most one parent, so conformance follows a single chain, while macOS
        /// types may conform to several parents at once.
        /// </summary>
        public bool ConformsTo(UTType type)
        {
            for (UTType? t = this; t != null; t = t.parent)
                if (t.Identifier == type.Identifier) return true;
            return false;
        }

        public static UTType? CreateFromExtension(string filenameExtension)
        {
            if (string.IsNullOrEmpty(filenameExtension)) return null;
            return UTTypes.ByExtension.TryGetValue(filenameExtension, out var type)
                ? type
                : new UTType("dyn." + filenameExtension.ToLowerInvariant(), UTTypes.Data);
        }

        /// <summary>
        /// Only the extension table is searched, so identifiers such as public.text, public.content
        /// or public.item give null here, though macOS resolves them.
        /// </summary>
        public static UTType? CreateFromIdentifier(string identifier)
        {
            foreach (var type in UTTypes.ByExtension.Values)
                if (type.Identifier == identifier) return type;
            return null;
        }

        public override string ToString() => Identifier;
    }

    public static class UTTypes
    {
        public static readonly UTType Item = new UTType("public.item", null);
        public static readonly UTType Data = new UTType("public.data", Item);
        public static readonly UTType Content = new UTType("public.content", Data);
        public static readonly UTType Text = new UTType("public.text", Content);
        public static readonly UTType PlainText = new UTType("public.plain-text", Text);
        public static readonly UTType Html = new UTType("public.html", Text);
        public static readonly UTType Xml = new UTType("public.xml", Text);
        public static readonly UTType Rtf = new UTType("public.rtf", Text);
        public static readonly UTType Pdf = new UTType("com.adobe.pdf", Content);
        public static readonly UTType EmailMessage = new UTType("public.email-message", Content);
        public static readonly UTType VCard = new UTType("public.vcard", Text);
        public static readonly UTType CalendarEvent = new UTType("public.calendar-event", Content);
        public static readonly UTType Image = new UTType("public.image", Content);
        public static readonly UTType Audio = new UTType("public.audio", Content);
        public static readonly UTType Video = new UTType("public.movie", Content);
        public static readonly UTType Archive = new UTType("public.archive", Data);
        public static readonly UTType Database = new UTType("public.database", Data);
        public static readonly UTType DiskImage = new UTType("public.disk-image", Data);
        public static readonly UTType Spreadsheet = new UTType("public.spreadsheet", Content);
        public static readonly UTType Presentation = new UTType("public.presentation", Content);

        internal static readonly Dictionary<string, UTType> ByExtension = new Dictionary<string, UTType>(StringComparer.OrdinalIgnoreCase)
        {
            ["pdf"] = Pdf,
            ["eml"] = EmailMessage,
            ["vcf"] = VCard, ["vcard"] = VCard,
            ["ics"] = CalendarEvent, ["vcs"] = CalendarEvent,
            ["txt"] = PlainText, ["text"] = PlainText,
            ["html"] = Html, ["htm"] = Html,
            ["xml"] = Xml,
            ["rtf"] = Rtf,
            ["doc"] = new UTType("com.microsoft.word.doc", Content),
            ["docx"] = new UTType("org.openxmlformats.wordprocessingml.document", Content),
            ["odt"] = new UTType("org.oasis-open.opendocument.text", Content),
            ["xls"] = Spreadsheet, ["xlsx"] = Spreadsheet, ["ods"] = Spreadsheet,
            ["ppt"] = Presentation, ["pptx"] = Presentation, ["odp"] = Presentation,
            ["png"] = Image, ["jpg"] = Image, ["jpeg"] = Image, ["gif"] = Image, ["bmp"] = Image, ["tif"] = Image, ["tiff"] = Image, ["heic"] = Image,
            ["mp3"] = Audio, ["wav"] = Audio, ["ogg"] = Audio, ["flac"] = Audio, ["aac"] = Audio, ["m4a"] = Audio, ["wma"] = Audio, ["opus"] = Audio,
            ["mp4"] = Video, ["mov"] = Video, ["avi"] = Video, ["mkv"] = Video, ["wmv"] = Video, ["mpg"] = Video, ["mpeg"] = Video, ["3gp"] = Video, ["flv"] = Video,
            ["zip"] = Archive, ["rar"] = Archive, ["7z"] = Archive, ["tar"] = Archive, ["gz"] = Archive, ["bz2"] = Archive, ["xz"] = Archive,
            ["db"] = Database, ["sqlite"] = Database, ["mdb"] = Database,
            ["dmg"] = DiskImage, ["iso"] = DiskImage, ["img"] = DiskImage,
        };
    }
}
