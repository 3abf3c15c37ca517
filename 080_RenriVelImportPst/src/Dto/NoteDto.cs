/*
 * Maps a PST note item onto NoteDto. Each Mappers entry casts a property value into the subject,
 * categories, creation time or one of the body fields. CreationTime is shifted to local time, and
 * the subject passes through NormalizeSubject, which drops the first two characters when the
 * subject starts with character code 1.
 */
using System;
using XstReader;

namespace RenriVel.Import.Pst.Dto
{
    public class NoteDto : PstItem
    {
        internal static readonly PropertyGetters<NoteDto> Mappers = new PropertyGetters<NoteDto>
        {
            {EpropertyTag.MessageClass, (m, val) => m.MessageClass = (string) val},
            {EpropertyTag.InternetCodePage, (m, val) => m.InternetCodePage = (uint) val},
            {EpropertyTag.Subject, (m, val) => m.Subject = NormalizeSubject((string)val)},
            {EpropertyTag.CreationTime, (m, val) => m.CreationTime = GetLocalTime((DateTime)val)},
            {EpropertyTag.Categories, (m, val) => m.Categories = (string[])val},
            {EpropertyTag.HtmlBody, (m, val) =>
                {
                    m.BodyHtml = val as byte[];
                    m.BodyHtmlString = val as string;
                }
            },
            {EpropertyTag.RtfCompressed, (m, val) => m.BodyRtf = val as byte[]},
            {EpropertyTag.Body, (m,val) => m.Body = val as string}
        };


        public NoteDto(MapiItem item, XstFile file) : base(item, file) { }

        public DateTime CreationTime { get; set; }
    }
}
