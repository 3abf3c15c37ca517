/*
 * Gathers the chat messages for each of a history owner's Skype names into one sortable,
 * filterable view. LoadAsync runs the Skype queries on a worker thread. Load yields nothing when
 * Skype is not attached, on a SkypeException or on cancellation. Otherwise it yields exactly one
 * view of the kept messages, sorted by date, with the text filter applied to the message body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using System.Windows;
using System.Threading;
using RenriVel.SkypeInterop;
using NSkype;

namespace RenriVel.UI.History.Provider.Modules
{
    public class SkypeChatProvider : BaseHistoryProvider<ICommunicationItem>
    {
        /// <summary>
        /// Runs the Skype queries on a worker thread; cancelling the enumeration stops them.
        /// </summary>
        public override IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsync(HistoryRequest<ICommunicationItem> request) => LoadAsyncInternal(request);

        private async IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsyncInternal(HistoryRequest<ICommunicationItem> request, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
        {
            // The whole list is built on the worker thread before anything is yielded. A token
            // cancelled before the task starts makes the await throw OperationCanceledException.
            // ConfigureAwait(false) keeps the yields off the caller's context.
            foreach (var view in await System.Threading.Tasks.Task.Run(() => Load(request, token).ToList(), token).ConfigureAwait(false))
            {
                yield return view;
            }
        }

        public IEnumerable<ICollectionView<ICommunicationItem>> Load(HistoryRequest<ICommunicationItem> request, CancellationToken token)
        {
            if (SkypeListener.Instance.Attached)
            {
                List<SkypeChatItem> result = new List<SkypeChatItem>();
                try
                {
                    foreach (String skypeName in request.Owner.SkypeNames)
                    {
                        List<ChatMessage> list = SkypeListener.Instance.GetChatMessages(skypeName);
                        foreach (ChatMessage item in list)
                        {
                            // Messages with an empty body and sidebar-moderator messages never
                            // enter the history; NSkype names no sidebar-moderator type and reads
                            // it, as every type it does not name, as Unknown.
                            if (item.Body != String.Empty && item.Type != ChatMessageType.Unknown)
                            {
                                // A message counts as incoming when its sender id equals the Skype
                                // name being queried. For queried name N, a message from N is
                                // incoming and a message from any other sender is outgoing.
                                result.Add(new SkypeChatItem(item, item.FromId == skypeName));
                            }

                            // The check comes after the add, so one more message may join the
                            // list, but a cancelled run yields no view at all.
                            if (token.IsCancellationRequested)
                            {
                                yield break;
                            }
                        }
                    }
                }
                catch (SkypeException)
                {
                    // Messages already read for earlier names are dropped along with the failing
                    // query.
                    yield break;
                }

                var data = new ListCollectionView<SkypeChatItem>(result,
                    request.Dispatcher, m => new SortKey(m, new IComparable[] { m.Date }),
                    m =>
                    {
                        // The body must contain the filter text. The predicate is true when the
                        // body does not match or the direction is not requested, and false only
                        // for a matching body in a requested direction.
                        if (m.Summary.Contains(request.Filter))
                        {
                            if (m.IsIncoming && !request.ListIncoming)
                            {
                                return true;
                            }

                            if (!m.IsIncoming && !request.ListOutgoing)
                            {
                                return true;
                            }

                            return false;
                        }

                        return true;
                    },
                    (a, b) => a.Value.CompareTo(b.Value));

                // The adapter exposes the SkypeChatItem view as a view of ICommunicationItem for
                // the base provider.
                yield return new CollectionViewAdapter<SkypeChatItem, ICommunicationItem>(data);
            }
        }
    }
}
