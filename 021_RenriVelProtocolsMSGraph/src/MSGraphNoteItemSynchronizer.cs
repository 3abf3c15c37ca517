/*
 * Reads the OneNote pages of one section from Microsoft Graph into the note synchronizer context.
 * The public Synchronize lists pages modified after the timestamp kept in the context and walks
 * the results in batches of twenty. Each batch goes to the private Synchronize, which matches
 * pages by id and version. For each page it converts, ConvertFromGraphItem makes a separate
 * request for the body. The newest modification time seen is then stored back, so the next run
 * asks only for later changes.
 */
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Note;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Utils;
using Microsoft.Graph;
using Microsoft.Graph.Me.MailFolders.Item.Messages;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.MSGraph
{
    internal class MSGraphNoteItemSynchronizer : MSGraphItemSynchronizer<NoteItem, INoteRepositoryItem, OnenotePage>
    {

        public MSGraphNoteItemSynchronizer(MSGraphAccount account):base(account)
        {


        }


        /// <summary>
        /// Only folders whose CustomType is "section" are handled, and the folder's UniqueId serves
        /// as the section id; every Graph call blocks on its task, so this runs synchronously.
        /// </summary>
        protected override void Synchronize(IItemSynchronizeContext<NoteItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            if(folder.CustomType != "section")
            {
                return;
            }
            DateTime? lastModified = GetLastModified(synchronizeContext);
            var type = SynchronizationType.Full;

            var noteCache = new List<OnenotePage>(20);
            
            var graphNote = UserItemRequestBuilder.Onenote.Sections[((UniqueId)folder.dataObject.UniqueId).ToString()].Pages.GetAsync(c =>
            {
                if (lastModified.HasValue)
                {
                    c.QueryParameters.Filter = $"lastModifiedDateTime gt {lastModified.Value.ToUniversalTime():O}";

                }
            
            }).ConfigureAwait(false).GetAwaiter().GetResult();

            if(graphNote == null)
            {
                return;
            }

            // A filtered listing holds only changed pages, so every batch is Partial; without a
            // filter the first batch goes through as Full and later ones as Partial.
            if (lastModified.HasValue)
            {
                type = SynchronizationType.Partial;
            }
            
            
            PageIterator<OnenotePage, OnenotePageCollectionResponse>.CreatePageIterator(GraphServiceClient, graphNote, n =>
            {

                noteCache.Add(n);

                // Count > 19 flushes at exactly 20 pages, and Clear lets the same list hold the
                // next batch.
                if (noteCache.Count > 19)
                {
                    //sync
                    Synchronize(synchronizeContext, folder, type, noteCache, cancellationToken);
                    
                    // Max skips pages without a time and gives null only if none has one;
                    // lastModified only moves forward, even when pages arrive out of order.
                    var maxModified = noteCache.Max(e => e.LastModifiedDateTime);
                    if (maxModified != null && (lastModified == null || maxModified.Value.ToUniversalTime().DateTime > lastModified))
                    {
                        lastModified = maxModified.Value.ToUniversalTime().DateTime;
                    }
                    noteCache.Clear();
                    type = SynchronizationType.Partial;
                }

                return true;

            }).IterateAsync(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

            // Flushes the final batch of fewer than 20 pages; an empty listing makes no call and
            // leaves lastModified unchanged before it is stored.
            if (noteCache.Count > 0)
            {
                //sync
                Synchronize(synchronizeContext, folder, type, noteCache, cancellationToken);

                var maxModified = noteCache.Max(n => n.LastModifiedDateTime);
                if (maxModified != null && (lastModified == null || maxModified.Value.ToUniversalTime().DateTime > lastModified))
                {
                    lastModified = maxModified.Value.ToUniversalTime().DateTime;
                }
            }
            (synchronizeContext as IItemContext).ContentVersionId = lastModified?.ToBinary();

        }

        /// <summary>
        /// ContentVersionId holds the DateTime.ToBinary form; anything that is not a long, null
        /// included, means no earlier run and leads to an unfiltered listing.
        /// </summary>
        private DateTime? GetLastModified(IItemSynchronizeContext<NoteItem> synchronizeContext)
        {
            if((synchronizeContext as IItemContext).ContentVersionId is not long lModified)
            {
                return null; 
            }
            return DateTime.FromBinary(lModified);
        }

        private void Synchronize(IItemSynchronizeContext<NoteItem> synchronizeContext, Folder folder, SynchronizationType synchronizationType, List<OnenotePage> notes, CancellationToken cancellationToken)
        {

            if (!notes.Any())
            {
                return;
            }

            // Versions are the UTC modification time as text, and a page carrying an "@removed"
            // key in AdditionalData is treated as deleted; conversion runs only through the last
            // delegate.
            synchronizeContext.Synchronize(synchronizationType, notes, e => (UniqueId)e.Id, e => (VersionId)e.LastModifiedDateTime.GetValueOrDefault().UtcDateTime.ToString(), null, e => e.AdditionalData?.ContainsKey("@removed") ?? false, graphNote =>
            {


                return graphNote.SelectMany(n => ConvertFromGraphItem(folder, n));

            });

        }


        /// <summary>
        /// Being an iterator, this sends the content request only when the result is enumerated; a
        /// null stream reads as an empty body, and each page yields exactly one NoteItem.
        /// </summary>
        protected override IEnumerable<NoteItem> ConvertFromGraphItem(Folder folder, OnenotePage p)
        {

            using StreamReader reader = new StreamReader(UserItemRequestBuilder.Onenote.Pages[p.Id].Content.GetAsync().ConfigureAwait(false).GetAwaiter().GetResult() ?? Stream.Null, new UTF8Encoding());

            var note = new NoteComposer();

            note.Title = p.Title;
            

            note.UniqueId = p.Id;
            // Uses the same text form as the version selector in Synchronize, so both compare
            // equal; a missing time becomes the default value.
            note.VersionId = p.LastModifiedDateTime.GetValueOrDefault().UtcDateTime.ToString();
            note.LastModified = p.LastModifiedDateTime.GetValueOrDefault().UtcDateTime;

            note.Body = reader.ReadToEnd();

            yield return new NoteItem(note, false);


        }

        /// <summary>
        /// Deleting, uploading, converting back to a page and single-item fetches all throw
        /// NotSupportedException.
        /// </summary>
        protected override void Delete(IItemDeleteContext<NoteItem> deleteContext, Folder folder, IEnumerable<NoteItem> items, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }



        protected override OnenotePage ConvertToGraphItem(NoteItem graphItem)
        {
            throw new NotSupportedException();
        }

        protected override Task<(OnenotePage, string[]?)> UploadItemAsync(Folder folder, NoteItem item, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        protected override Task<OnenotePage?> GetSingleItemAsync(Folder folder, string uniqueId, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        protected override RequestInformation GetSingleItemRequest(Folder folder, string uniqueId)
        {
            throw new NotSupportedException();
        }

        public override bool SupportsRepair => false;
    }
}
