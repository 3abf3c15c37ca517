/*
 * Turns the finished Skype calls for each of a history owner's Skype names into one sortable,
 * filterable view. LoadAsync runs Load on a worker thread and lists its whole result there, so
 * every Skype query is done before the first view is yielded. Load yields nothing when Skype is
 * not attached, when a query throws SkypeException or when the token is cancelled. Otherwise it
 * yields exactly one view.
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
    public class SkypeCallsProvider : BaseHistoryProvider<ICommunicationItem>
    {
        /// <summary>
        /// Runs the Skype queries on a worker thread; cancelling the enumeration stops them.
        /// </summary>
        public override IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsync(HistoryRequest<ICommunicationItem> request) => LoadAsyncInternal(request);

        private async IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsyncInternal(HistoryRequest<ICommunicationItem> request, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
        {
            // The token comes through EnumeratorCancellation, from WithCancellation on the
            // caller's enumeration. If it is cancelled before the task starts, the task is
            // cancelled and the await throws OperationCanceledException. ConfigureAwait(false)
            // lets the yields run off the caller's context.
            foreach (var view in await System.Threading.Tasks.Task.Run(() => Load(request, token).ToList(), token).ConfigureAwait(false))
            {
                yield return view;
            }
        }

        public IEnumerable<ICollectionView<ICommunicationItem>> Load(HistoryRequest<ICommunicationItem> request, CancellationToken token)
        {
            if (SkypeListener.Instance.Attached)
            {
                List<SkypeCallItem> result = new List<SkypeCallItem>();
                try
                {
                    foreach (String skypeName in request.Owner.SkypeNames)
                    {
                        List<Call> list = SkypeListener.Instance.GetCalls(skypeName);
                        foreach (Call item in list)
                        {
                            // Cancellation is checked before each call is examined, so stopping
                            // early throws away every call gathered so far rather than yielding a
                            // partial view.
                            if (token.IsCancellationRequested)
                            {
                                yield break;
                            }

                            //Only call over ended call
                            if (item.Status == CallStatus.Finished)
                            {
                                // Only the incoming peer-to-peer and incoming PSTN types count as
                                // incoming; every other call type is treated as outgoing.
                                bool isIncoming = item.Type == CallType.IncomingP2p ||
                                    item.Type == CallType.IncomingPstn;
                                result.Add(new SkypeCallItem(item, isIncoming));
                            }
                        }
                    }
                }
                catch (SkypeException)
                {
                    // A Skype failure for any name drops the whole result, including calls already
                    // read for earlier names.
                    yield break;
                }

                var data = new ListCollectionView<SkypeCallItem>(result,
                    request.Dispatcher, m => new SortKey(m, new IComparable[] { m.Date }),
                    m =>
                    {
                        // Summary is the fixed call resource string, so the filter text matches
                        // either all calls or none. The predicate is true when the text is absent
                        // or the call's direction is not requested, and false only for a match in
                        // a requested direction. For example, an incoming call with ListIncoming
                        // false gives true.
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

                // The adapter presents the SkypeCallItem view as a view of ICommunicationItem, the
                // item type the base provider works with.
                yield return new CollectionViewAdapter<SkypeCallItem, ICommunicationItem>(data);
            }
        }
    }
}
