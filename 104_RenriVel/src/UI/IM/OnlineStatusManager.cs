/*
 * Maps instant-messaging presence to icons and colours. A static constructor fills two tables
 * once: per-service bitmaps keyed by the service value shifted left 16 bits plus 7, and per-status
 * ImageLists that each hold seven sizes from 16 to 128 pixels. A separate typing list is kept
 * outside the status table. Callers either resolve a contact and IM address to an account and ask
 * it for the current status, or pass a status directly; the bitmap overloads then ask the chosen
 * list for an image suited to a Size. Statuses missing from the table fall back to the Offline
 * list, and services missing from the service table fall back to the Unknown entry.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using System.Collections.Generic;
using System.Drawing;
using IMOnlineStatus = RenriVel.IM.OnlineStatus;
using OnlineStatus = RenriVel.Resources.IM.OnlineStatus;

namespace RenriVel.UI.IM
{
    /// <summary>
    /// Manager for Xmpp online status.
    /// </summary>
    public class OnlineStatusManager
    {
        /// <summary>
        /// Service icon table; keys are ((int)IMType &lt;&lt; 16) + 7, so an IMType value of 3
        /// gives 3 * 65536 + 7 = 196615. It is filled once in the static constructor and only read
        /// afterwards.
        /// </summary>
        static readonly Dictionary<int, Bitmap> serviceBitmaps;
        /// <summary>
        /// Status icon lists keyed by the int value of IMOnlineStatus. Snooze and Unknown have no
        /// entry, so lookups for them fall through to the Offline list in GetOnlineStatusImageList.
        /// </summary>
        static readonly Dictionary<int, ImageList> onlineImageLists;
        /// <summary>
        /// Shown instead of a status icon while a contact is composing. It is not in
        /// onlineImageLists, so a plain status lookup never returns it.
        /// </summary>
        static readonly ImageList typingImageList;

        /// <summary>
        /// Runs once before the class is first used. Dictionary.Add throws on a duplicate key, so
        /// registering the same service or status twice makes type initialization fail, and every
        /// later call into this class then throws TypeInitializationException.
        /// </summary>
        static OnlineStatusManager()
        {
            onlineImageLists = new Dictionary<int, ImageList>();
            serviceBitmaps = new Dictionary<int, Bitmap>();
            // Every lookup must build its key with the same shift and low value, or TryGetValue
            // misses and the Unknown icon is used instead.
            serviceBitmaps.Add(((int)IMType.ICQ << 16) + 7, OnlineStatus.icq_online);
            serviceBitmaps.Add(((int)IMType.AIM << 16) + 7, OnlineStatus.aim_online);
            serviceBitmaps.Add(((int)IMType.GoogleTalk << 16) + 7, OnlineStatus.gtalk_online);
            serviceBitmaps.Add(((int)IMType.IRC << 16) + 7, OnlineStatus.irc_online);
            serviceBitmaps.Add(((int)IMType.MSN << 16) + 7, OnlineStatus.msn_online);
            serviceBitmaps.Add(((int)IMType.Yahoo << 16) + 7, OnlineStatus.yahoo_online);
            serviceBitmaps.Add(((int)IMType.Jabber << 16) + 7, OnlineStatus.jabber_online);
            serviceBitmaps.Add(((int)IMType.Unknown << 16) + 7, OnlineStatus.Online_16);

            // Online images
            ImageList onlineImageList = new ImageList();
            // Each size is registered with a delegate that reads the resource property rather than
            // with the bitmap itself, so the resource is fetched only when the ImageList invokes
            // the delegate; every list below follows the same pattern.
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_16; }, ImageListSize.Size16x16);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_20; }, ImageListSize.Size20x20);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_24; }, ImageListSize.Size24x24);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_32; }, ImageListSize.Size32x32);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_48; }, ImageListSize.Size48x48);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_64; }, ImageListSize.Size64x64);
            onlineImageList.AddImage(delegate { return OnlineStatus.Online_128; }, ImageListSize.Size128x128);

            // Offline images
            ImageList offlineImageList = new ImageList();
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_16; }, ImageListSize.Size16x16);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_20; }, ImageListSize.Size20x20);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_24; }, ImageListSize.Size24x24);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_32; }, ImageListSize.Size32x32);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_48; }, ImageListSize.Size48x48);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_64; }, ImageListSize.Size64x64);
            offlineImageList.AddImage(delegate { return OnlineStatus.Offline_128; }, ImageListSize.Size128x128);

            // Away images
            ImageList awayImageList = new ImageList();
            awayImageList.AddImage(delegate { return OnlineStatus.Away_16; }, ImageListSize.Size16x16);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_20; }, ImageListSize.Size20x20);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_24; }, ImageListSize.Size24x24);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_32; }, ImageListSize.Size32x32);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_48; }, ImageListSize.Size48x48);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_64; }, ImageListSize.Size64x64);
            awayImageList.AddImage(delegate { return OnlineStatus.Away_128; }, ImageListSize.Size128x128);

            // Dnd images
            ImageList dndImageList = new ImageList();
            dndImageList.AddImage(delegate { return OnlineStatus.DND_16; }, ImageListSize.Size16x16);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_20; }, ImageListSize.Size20x20);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_24; }, ImageListSize.Size24x24);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_32; }, ImageListSize.Size32x32);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_48; }, ImageListSize.Size48x48);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_64; }, ImageListSize.Size64x64);
            dndImageList.AddImage(delegate { return OnlineStatus.DND_128; }, ImageListSize.Size128x128);

            // Notavailable images
            ImageList naImageList = new ImageList();
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_16; }, ImageListSize.Size16x16);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_20; }, ImageListSize.Size20x20);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_24; }, ImageListSize.Size24x24);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_32; }, ImageListSize.Size32x32);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_48; }, ImageListSize.Size48x48);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_64; }, ImageListSize.Size64x64);
            naImageList.AddImage(delegate { return OnlineStatus.Notavailable_128; }, ImageListSize.Size128x128);

            // Unauthorized images
            ImageList unauthorizedImageList = new ImageList();
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_16; }, ImageListSize.Size16x16);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_20; }, ImageListSize.Size20x20);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_24; }, ImageListSize.Size24x24);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_32; }, ImageListSize.Size32x32);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_48; }, ImageListSize.Size48x48);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_64; }, ImageListSize.Size64x64);
            unauthorizedImageList.AddImage(delegate { return OnlineStatus.Unauthorized_128; }, ImageListSize.Size128x128);

            // FreeForChat images
            ImageList freeForChatImageList = new ImageList();
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_16; }, ImageListSize.Size16x16);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_20; }, ImageListSize.Size20x20);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_24; }, ImageListSize.Size24x24);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_32; }, ImageListSize.Size32x32);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_48; }, ImageListSize.Size48x48);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_64; }, ImageListSize.Size64x64);
            freeForChatImageList.AddImage(delegate { return OnlineStatus.FreeForChat_128; }, ImageListSize.Size128x128);

            // Typing images
            typingImageList = new ImageList();
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_16; }, ImageListSize.Size16x16);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_20; }, ImageListSize.Size20x20);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_24; }, ImageListSize.Size24x24);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_32; }, ImageListSize.Size32x32);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_48; }, ImageListSize.Size48x48);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_64; }, ImageListSize.Size64x64);
            typingImageList.AddImage(delegate { return OnlineStatus.Typing_128; }, ImageListSize.Size128x128);

            // Only these seven statuses get a list. The order of the Add calls does not matter,
            // but each key may appear only once.
            onlineImageLists.Add((int)IMOnlineStatus.Online, onlineImageList);
            onlineImageLists.Add((int)IMOnlineStatus.Offline, offlineImageList);
            onlineImageLists.Add((int)IMOnlineStatus.Away, awayImageList);
            onlineImageLists.Add((int)IMOnlineStatus.DoNotDisturb, dndImageList);
            onlineImageLists.Add((int)IMOnlineStatus.NotAvailable, naImageList);
            onlineImageLists.Add((int)IMOnlineStatus.NotAuthorized, unauthorizedImageList);
            onlineImageLists.Add((int)IMOnlineStatus.FreeForChat, freeForChatImageList);
        }

        /// <summary>
        /// Gets the Xmpp service icon bitmap.
        /// </summary>
        /// <returns>ListBox line icon.</returns>
        public static Bitmap GetOnlineStatusBitmapForService(Sharp.Xmpp.Jid jid)
        {
            // The service key string is discarded; callers that need it use the overload with the
            // out parameter.
            string _;
            return GetOnlineStatusBitmapForService(jid, out _);
        }

        /// <summary>
        /// Gets the Xmpp service icon bitmap.
        /// </summary>
        /// <returns>ListBox line icon.</returns>
        public static Bitmap GetOnlineStatusBitmapForService(Sharp.Xmpp.Jid jid, out string key)
        {
            // Starts as Unknown, but every branch below overwrites it, so the service is always
            // one of ICQ, AIM, Yahoo, MSN or Jabber.
            IMType service = IMType.Unknown;
            // Domains are tested in a fixed order and the first match wins, so a domain that
            // passes both the "icq" and the "aim" test is reported as ICQ.
            if (RenriVel.IM.Utils.TestForServiceString(jid.Domain, "icq"))
            {
                key = "icq";
                service = IMType.ICQ;
            }
            else if (RenriVel.IM.Utils.TestForServiceString(jid.Domain, "aim"))
            {
                key = "aim";
                service = IMType.AIM;
            }
            else if (RenriVel.IM.Utils.TestForServiceString(jid.Domain, "yahoo"))
            {
                key = "yahoo";
                service = IMType.Yahoo;
            }
            else if (RenriVel.IM.Utils.TestForServiceString(jid.Domain, "msn"))
            {
                key = "msn";
                service = IMType.MSN;
            }
            else
            {
                // Any domain that matches none of the four service strings, including an ordinary
                // XMPP server, is treated as Jabber.
                key = "jabber";
                service = IMType.Jabber;
            }

            // Uses the same key formula as the table. All five services chosen above were
            // registered by the constructor, so the Unknown fallback below is reached only if the
            // table changes.
            if (serviceBitmaps.TryGetValue(((int)service << 16) + 7, out Bitmap img))
            {
                return img;
            }

            // Throws KeyNotFoundException if the Unknown entry is ever removed from the table.
            return serviceBitmaps[((int)IMType.Unknown << 16) + 7];
        }

        /// <summary>
        /// Picks the user's IM account and contact item that fit this contact and IM entry, then
        /// looks up the live status through that account and the item's PrimaryIM rather than the
        /// im argument. If no account, item or primary IM is found, Unknown is used, which the
        /// status table resolves to the Offline list.
        /// </summary>
        public static ImageList GetOnlineStatusImageList(IContact contact, ContactIM im)
        {
            ContactItem contactItem;
            IIMAccount lcAccount = RenriVel.IM.Common.GetSuitableIMAccount(contact, im, out contactItem);
            
            if (lcAccount != null && contactItem != null && contactItem.PrimaryIM != null)
            {
                return GetOnlineStatusImageList(lcAccount, contactItem.PrimaryIM);
            }

            return GetOnlineStatusImageList(IMOnlineStatus.Unknown);
        }

        /// <summary>
        /// Shortcut for the account-based lookup followed by picking the image for the requested
        /// size.
        /// </summary>
        public static Image GetOnlineStatusBitmap(IIMAccount imAccount, ContactIM im, Size size)
        {
            return GetOnlineStatusImageList(imAccount, im).GetSuitableImageForSize(size);
        }

        /// <summary>
        /// With both an account and an IM address, asks the account for that address's status, and
        /// replaces a snoozed status with Snooze whatever its underlying value. Snooze has no list
        /// in the table, so a snoozed contact shows the Offline icons; a null account or address
        /// also ends on the Offline list through Unknown.
        /// </summary>
        public static ImageList GetOnlineStatusImageList(IIMAccount imAccount, ContactIM im)
        {
            if (imAccount != null && im != null)
            {
                var onlineStatus = imAccount.GetUinOnlineStatus(im);
                return GetOnlineStatusImageList(onlineStatus.Snoozed ? IMOnlineStatus.Snooze : onlineStatus.Status);
            }
            return GetOnlineStatusImageList(IMOnlineStatus.Unknown);
        }

        /// <summary>
        /// Picks the image for the given size from the list for status, with unlisted statuses
        /// falling back to Offline.
        /// </summary>
        public static Image GetOnlineStatusBitmap(IMOnlineStatus status, Size size)
        {
            return GetOnlineStatusImageList(status).GetSuitableImageForSize(size);
        }

        /// <summary>
        /// The typing icon needs all three conditions: includeChatState set, a status other than
        /// Offline or Unknown, and a ChatState of Composing. For example, an Away contact who is
        /// composing shows the typing icon, while an Offline contact who is composing keeps the
        /// Offline icon.
        /// </summary>
        public static Image GetOnlineStatusBitmap(ExtendedOnlineStatus status, Size size, bool includeChatState)
        {
            return includeChatState && status.Status != IMOnlineStatus.Offline && status.Status != IMOnlineStatus.Unknown && status.ChatState == ChatStateType.Composing
                ? typingImageList.GetSuitableImageForSize(size)
                : GetOnlineStatusBitmap(status.Status, size);
        }

        /// <summary>
        /// Ignores the chat state entirely and behaves like the three-argument overload with
        /// includeChatState false.
        /// </summary>
        public static Image GetOnlineStatusBitmap(ExtendedOnlineStatus status, Size size) 
            => GetOnlineStatusBitmap(status.Status, size);

        /// <summary>
        /// Every other status method here ends in this lookup. Unlisted values such as Unknown and
        /// Snooze return the Offline list instead of null, so callers need no null check.
        /// </summary>
        public static ImageList GetOnlineStatusImageList(IMOnlineStatus status)
        {
            if (onlineImageLists.TryGetValue((int)status, out ImageList img))
            {
                return img;
            }

            // The indexer throws KeyNotFoundException only if the Offline entry is missing from
            // the table.
            return onlineImageLists[(int)IMOnlineStatus.Offline];
        }

        /// <summary>
        /// Online and FreeForChat share one colour. Every status not named here, including Offline,
        /// Unknown and Snooze, gets the default colour.
        /// </summary>
        public static Color GetOnlineStatusColor(IMOnlineStatus status)
        {
            switch (status)
            {
                case IMOnlineStatus.Online:
                case IMOnlineStatus.FreeForChat:
                    return Color.FromArgb(0x88, 0xBF, 0x2E);
                case IMOnlineStatus.Away:
                    return Color.FromArgb(0xFF, 0xCD, 0x25);
                case IMOnlineStatus.NotAvailable:
                    return Color.FromArgb(0xFF, 0x63, 0x25);
                case IMOnlineStatus.DoNotDisturb:
                    return Color.FromArgb(0xFA, 0x4D, 0x34);
                default:
                    return Color.FromArgb(0xAA, 0xAA, 0xAA);
            }
        }
    }
}
