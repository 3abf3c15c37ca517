/*
 * Caches rendered avatar images per contact and mail address, and per pixel size, so that the UI
 * does not redraw the same avatar again and again. GetAvatar serves a cached image or renders and
 * stores a new one, and all access to the map goes through one lock. Events from
 * DesktopAvatarManager drop the affected entries and then raise AvatarUpdated so the UI can ask
 * again. Images handed out stay owned by the cache and are disposed by Clear, RemoveFromCache or
 * Dispose.
 */
using RenriVel.Avatar;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenriVel.UI
{
    internal class UIAvatarImageCache : IDisposable
    {
        public event EventHandler AvatarUpdated;

        /// <summary>
        /// Outer key is the contact and address pair; the inner map holds one rendered image per
        /// requested size.
        /// </summary>
        private readonly Dictionary<CacheKey, Dictionary<Size, Image>> cache = new Dictionary<CacheKey, Dictionary<Size, Image>>();
        private readonly object locker = new object();
        private readonly DesktopAvatarManager avatarManager;

        public UIAvatarImageCache(DesktopAvatarManager avatarManager)
        {
            this.avatarManager = avatarManager;
            // Both subscriptions are removed in Dispose, which keeps the manager from holding on
            // to a disposed cache.
            avatarManager.AvatarUpdated += AvatarManager_AvatarUpdated;
            avatarManager.CacheCleared += AvatarManager_CacheCleared;
        }

        private void AvatarManager_CacheCleared(object sender, EventArgs e)
        {
            Clear();
            AvatarUpdated?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Empties the size map of each key whose address is in e.Emails but keeps the key, so the
        /// next GetAvatar for it takes the existing-map branch. Keys with no email are never
        /// touched here.
        /// </summary>
        private void AvatarManager_AvatarUpdated(object sender, AvatarUpdatedEventArgs e)
        {
            lock (locker)
            {
                foreach (var pair in cache)
                {
                    var address = pair.Key.Email?.Address;
                    if (address != null && e.Emails.Contains(address))
                    {
                        pair.Value.Clear();
                    }
                }
            }

            AvatarUpdated?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// A hit needs both the key and the exact size: a cached 32x32 image does not serve a
        /// request for 48x48, which renders and adds a second entry under the same key.
        /// </summary>
        public Image GetAvatar(ContactItem contact, MailAddress email, Size avatarSize)
        {
            var cacheKey = new CacheKey(contact, email);
            var address = email?.Address;

            lock (locker)
            {
                if (cache.TryGetValue(cacheKey, out var sizeAndImage) && sizeAndImage.TryGetValue(avatarSize, out var image))
                {
                    return image;
                }

                // The avatar object is disposed once this block ends, but the image taken from it
                // is kept in the cache.
                using (var avatar = AvatarHelper.GetAvatarWithFallback(contact, address, avatarManager, email?.Name))
                {
                    var createdImage = avatar.GetImage(avatarSize);

                    // A null map here means the key was missing; a map that exists but lacks this
                    // size, or was emptied by an update, gets the new image added.
                    if (sizeAndImage != null)
                    {
                        sizeAndImage[avatarSize] = createdImage;
                    }
                    else
                    {
                        cache[cacheKey] = new Dictionary<Size, Image>
                        {
                            {
                                avatarSize,
                                createdImage
                            }
                        };
                    }

                    return createdImage;
                }
            }
        }

        /// <summary>
        /// Disposes every stored image before emptying the map, so images returned earlier must not
        /// be used after this.
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                foreach (var pair in cache)
                {
                    foreach (var imagePair in pair.Value)
                    {
                        imagePair.Value.Dispose();
                    }
                }
                cache.Clear();
            }
        }

        /// <summary>
        /// Builds the key from the string form of the address, or null, and then disposes and drops
        /// every size stored for it.
        /// </summary>
        public void RemoveFromCache(ContactItem contact, string email)
        {
            var cacheKey = new CacheKey(contact, email != null ? MailAddress.Create(email) : null);
            if (cache.TryGetValue(cacheKey, out var sizeAndImage))
            {
                foreach (var pair in sizeAndImage)
                {
                    pair.Value.Dispose();
                }
                cache.Remove(cacheKey);
            }
        }

        public void Dispose()
        {
            // Unsubscribing first keeps an event from refilling or raising after the images are
            // released.
            avatarManager.CacheCleared -= AvatarManager_CacheCleared;
            avatarManager.AvatarUpdated -= AvatarManager_AvatarUpdated;
            Clear();
        }

        [System.Diagnostics.DebuggerDisplay("{Contact} - {Email}")]
        private class CacheKey
        {
            public readonly ContactItem Contact;
            public readonly MailAddress Email;

            public CacheKey(ContactItem contact, MailAddress email)
            {
                Contact = contact;
                Email = email;
            }

            /// <summary>
            /// Two keys match when both fields match through the static Equals, so a null field
            /// equals only a null field.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is CacheKey key)
                {
                    return Equals(Contact, key.Contact) && Equals(Email, key.Email);
                }

                return base.Equals(obj);
            }

            /// <summary>
            /// With both fields set, the two hashes are combined by XOR; with one field set, that
            /// field's hash alone is used.
            /// </summary>
            public override int GetHashCode()
            {
                if (Contact != null && Email != null)
                {
                    return Contact.GetHashCode() ^ Email.GetHashCode();
                }
                else if (Contact != null)
                {
                    return Contact.GetHashCode();
                }
                else if (Email != null)
                {
                    return Email.GetHashCode();
                }

                return base.GetHashCode();
            }
        }
    }
}
