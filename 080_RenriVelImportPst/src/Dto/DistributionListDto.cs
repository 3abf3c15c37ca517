/*
 * Holds a distribution-list item read from a PST file. The static Mappers table pairs each
 * property tag with a setter that casts the tag's value into a DistributionListDto field. The
 * constructor copies the source item's identity, attachments, recipients and properties through
 * PstItem.
 */
using System;
using System.Collections.Generic;
using XstReader;

namespace RenriVel.Import.Pst.Dto
{
    public class DistributionListDto : PstItem
    {
        /// <summary>
        /// Hard casts throw if a value has a different type, and unboxing a null for the uint or
        /// DateTime entries throws. Entries that use as store null instead.
        /// </summary>
        internal static readonly PropertyGetters<DistributionListDto> Mappers = new PropertyGetters<DistributionListDto>
        {
            { EpropertyTag.MessageClass, (m, val) => m.MessageClass = (string)val },
            { EpropertyTag.InternetCodePage, (m, val) => m.InternetCodePage = (uint)val },
            { EpropertyTag.Subject, (m, val) => m.Subject = NormalizeSubject((string)val) },
            { EpropertyTag.Categories, (m, val) => m.Categories = (string[])val },
            { EpropertyTag.HtmlBody, (m, val) =>
                {
                    // The HTML body may come as bytes or as a string; as keeps whichever type
                    // matches and leaves the other field null.
                    m.BodyHtml = val as byte[];
                    m.BodyHtmlString = val as string;
                }
            },
            { EpropertyTag.RtfCompressed, (m, val) => m.BodyRtf = val as byte[] },
            { EpropertyTag.Body, (m, val) => m.Body = val as string },
            { EpropertyTag.Sensitivity, (m, val) => m.Sensitivity = (Sensitivity)(uint)val },
            { EpropertyTag.CreationTime, (m, val) => m.CreationTime = GetLocalTime((DateTime)val) },
            // Distribution List only properties
            { EpropertyTag.DlStreamOneOffMembers, (m, val) => m.OneOffMembers = ((List<byte[]>)val) },
            { EpropertyTag.DlStreamAddressBookEntryId, (m, val) => m.Stream = val as byte[] },
            { EpropertyTag.DlStreamMembers, (m, val) => m.Members = ((List<byte[]>)val) }
        };


        public DistributionListDto(MapiItem item, XstFile file) : base(item, file) { }

        public Sensitivity Sensitivity { get; set; }

        public DateTime CreationTime { get; set; }

        public List<byte[]> OneOffMembers { get; set; }

        public List<byte[]> Members { get; set; }

        public byte[] Stream { get; set; }
    }
}
