/*
 * Sends commands to another process through the distributed notification center. Each command is
 * posted with the bundle identifier as its object. It carries a fresh message id and this
 * process's own key, so that answers come back to the observer that Resume registers. A posted id
 * stays in receipts until a "Receipt" notification naming it removes that id. Callers that require
 * a receipt pump the AppKit event loop until that happens, or until receiptTimeout passes and a
 * TimeoutException is thrown. PickThemeGroup waits on a background task for a response and sends
 * heartbeats that the other side must acknowledge. Suspend drops the observer and signals
 * cancelEvent to end that wait.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using Foundation;

namespace RenriVel.Interop
{
    public class AppleDNCClient : IRenriVelApplication
    {
        /// <summary>
        /// Object of every outgoing notification, so the receiving side can filter on the bundle
        /// identifier.
        /// </summary>
        readonly string renriVelReceiverKey = NSBundle.MainBundle.BundleIdentifier!;
        /// <summary>
        /// Bundle identifier plus this process id, for example the identifier followed by ".1234"
        /// for process 1234. Replies addressed to it reach only this process.
        /// </summary>
        readonly string thisProcessReceiverKey = $"{NSBundle.MainBundle.BundleIdentifier!}.{NSProcessInfo.ProcessInfo.ProcessIdentifier}";
        readonly string messageIdKey = "messageId";
        /// <summary>
        /// Set by Suspend to end a pending theme-group wait. Because it auto-resets, one waiter
        /// consumes it. If nobody is waiting, it stays signalled until the next wait.
        /// </summary>
        readonly AutoResetEvent cancelEvent = new AutoResetEvent(false);
        readonly AutoResetEvent receiptEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set by OnPickThemeGroupResponse only after pickThemeGroupResponse has been stored.
        /// </summary>
        readonly AutoResetEvent pickThemeGroupResponseEvent = new AutoResetEvent(false);
        /// <summary>
        /// Null means suspended. Resume and Suspend use this as their on/off flag.
        /// </summary>
        List<NSObject>? observers;
        /// <summary>
        /// Keys are message ids that have not yet been acknowledged. Values are always null; only
        /// the presence of a key matters.
        /// </summary>
        ConcurrentDictionary<string, NSNotification> receipts = new ConcurrentDictionary<string, NSNotification>();
        string pickThemeGroupResponse = string.Empty;

        /// <summary>
        /// Milliseconds that WaitForReceipt waits before throwing.
        /// </summary>
        public int receiptTimeout = 1000;
        /// <summary>
        /// Milliseconds between heartbeats while waiting for a theme-group response.
        /// </summary>
        public int heartBeatTimeout = 1000;

        public AppleDNCClient()
        {
            Resume();
        }

        /// <summary>
        /// Has an empty body, so members that call it return their defaults without posting
        /// anything.
        /// </summary>
        private static void NotImplemented(string name)
        {
        }

        public void Resume()
        {
            // The guard keeps repeated Resume calls from registering a second observer.
            if (observers == null)
            {
                observers = new List<NSObject>();
                var center = NSDistributedNotificationCenter.DefaultCenter;
                // A null name with this process's key as the object receives every notification
                // addressed to this process, whatever its name.
                observers.Add(center.AddObserver(null, OnNotification, new NSString(thisProcessReceiverKey)));
            }
        }

        public void Suspend()
        {
            if (observers != null)
            {
                // Signalled before the observer is removed, so a wait in progress returns an empty
                // group.
                cancelEvent.Set();
                var center = NSDistributedNotificationCenter.DefaultCenter;
                center.RemoveObservers(observers);
                observers.Clear();
                observers = null;
            }
        }

        protected void OnNotification(NSNotification n)
        {
            // Notifications with any other name are ignored.
            switch (n.Name)
            {
                case "Receipt":
                    OnReceipt(n);
                    break;

                case "PickThemeGroupResponse":
                    OnPickThemeGroupResponse(n);
                    break;
            }
        }

        protected virtual void OnReceipt(NSNotification n)
        {
            var messageId = n.UserInfo?[messageIdKey] as NSString;
            // Unknown or missing ids are ignored. Removing the id is what ends both the
            // WaitForReceipt loop and a heartbeat wait.
            if (messageId != null && receipts.TryRemove(messageId!.ToString(), out var _))
            {
                receiptEvent.Set();
            }
        }

        public int ProcessId()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
            return 0;
        }

        public string GetInstanceHash()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
            return string.Empty;
        }

        public void Activate()
        {
            Post("Activate");
        }

        public void MapiSendMail(string filename)
        {
            Post("MapiSendMail", "filename", filename);
        }

        public void NewContact()
        {
            Post("NewContact");
        }

        public void NewEvent()
        {
            Post("NewEvent");
        }

        public void NewMessage(string mailto)
        {
            Post("NewMessage", "mailto", mailto);
        }

        public void NewTask()
        {
            Post("Newtask");
        }

        public void NewNote()
        {
            Post("NewNote");
        }

        public void NewFormMain(UIElement uiElement)
        {
            // The enum travels as an integer NSNumber.
            Post("NewFormMain", "uiElement", (int)uiElement);
        }

        public void OpenFile(string filename)
        {
            Post("OpenFile", "filename", filename);
        }

        public void OpenFiles(string[] filenames)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void OpenMessage(string filename)
        {
            Post("OpenMessage", "filename", filename);
        }

        public void OpenUrl(string url)
        {
            Post("OpenUrl");
        }

        public void StartBackup()
        {
            Post("StartBackup");
        }

        public void OpenCustomUrl(string url)
        {
            Post("OpenCustomUrl", "url", url);
        }

        public void Subscribe(string url)
        {
            Post("Subscribe", "url", url);
        }

        public void ProcessToastNotification(string args)
        {
            Post("ProcessToastNotification", "args", args);
        }

        public string Ping()
        {
            Post("Ping");
            return null!;
        }

        public void ApplyTheme(string themeFile)
        {
            Post("ApplyTheme", "themeFile", themeFile);
        }

        public System.Threading.Tasks.Task<string> PickThemeGroup()
        {
            // Keys and values pair by position. They tell the receiver to answer with a
            // "PickThemeGroupResponse" notification that carries the result under "group". This
            // post blocks for its receipt before the task starts, so a TimeoutException reaches
            // the caller directly.
            Post("PickThemeGroup", new object[] { "responseNotificationName", "resultKey" }, new object[] { "PickThemeGroupResponse", "group" });
            // The wait runs off the calling thread. Only the app activation afterwards is sent
            // back to the main thread.
            return Task.Run(new Func<string>(() =>
            {
                var group = WaitForPickThemeGroupResponse();
                NSApplication.SharedApplication.BeginInvokeOnMainThread(() => {
                    NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
                });
                return group;
            }));
        }

        public void Import(string file, string folder)
        {
            Post("Import");
        }

        /// <summary>
        /// Each round posts a heartbeat without blocking, then waits up to heartBeatTimeout for
        /// either the response (index 0) or a cancel (index 1). On timeout, if the heartbeat was
        /// already acknowledged, TryRemove fails and the loop goes on. If it is still pending, it
        /// is removed and an empty string is returned. With 1000 ms, a peer that acknowledges every
        /// heartbeat but never answers keeps this loop going indefinitely.
        /// </summary>
        protected string WaitForPickThemeGroupResponse()
        {
            int result;
            while (true)
            {
                var messageId = Post("HeartBeat", reuireReceipt: false);
                result = WaitHandle.WaitAny(new WaitHandle[] { pickThemeGroupResponseEvent, cancelEvent }, heartBeatTimeout);
                if (result == WaitHandle.WaitTimeout)
                {
                    if (!receipts.TryRemove(messageId, out var _))
                    {
                        continue;
                    }
                    return string.Empty;
                }
                break;
            }
            return result == 0 ? pickThemeGroupResponse : string.Empty;
        }

        protected void OnPickThemeGroupResponse(NSNotification n)
        {
            // A missing "group" key yields an empty string. The value is stored before the event
            // is set so that the woken waiter reads it.
            pickThemeGroupResponse = n.GetString("group", string.Empty)!;
            pickThemeGroupResponseEvent.Set();
        }

        protected string Post(string name, string? key = null, string? value = null, bool reuireReceipt = true)
        {
            // With no key, no dictionary is built, and PostInternal creates an empty one.
            var info = key != null ? NSMutableDictionary.FromObjectAndKey(new NSString(value!), new NSString(key)) : null;
            return PostInternal(name, renriVelReceiverKey, info!, reuireReceipt);
        }

        protected string Post(string name, object[] keys, object[] values, bool rquireReceipt = true)
        {
            var info = NSMutableDictionary.FromObjectsAndKeys(values, keys);
            return PostInternal(name, renriVelReceiverKey, info, rquireReceipt);
        }

        protected string Post(string name, string key, int value, bool requireReceipt = true)
        {
            var info = NSMutableDictionary.FromObjectAndKey(new NSNumber(value), new NSString(key));
            return PostInternal(name, renriVelReceiverKey, info, requireReceipt);
        }

        /// <summary>
        /// Tags the payload with a 32-hex-digit id ("N" format) and the reply key. It posts with
        /// immediate delivery, records the id as pending, and returns the id so that callers can
        /// check or wait on it.
        /// </summary>
        protected virtual string PostInternal(string name, string renriVelReceiverKey, NSDictionary info, bool requireReceipt = true)
        {
            var center = NSDistributedNotificationCenter.DefaultCenter;
            // A mutable dictionary that is passed in is changed in place. An immutable one is
            // copied, and null gets a new dictionary.
            NSMutableDictionary newInfo = info as NSMutableDictionary ?? info?.MutableCopy() as NSMutableDictionary ?? new NSMutableDictionary();
            var messageId = Guid.NewGuid().ToString("N");
            newInfo[messageIdKey] = new NSString(messageId);
            newInfo["receiverKey"] = new NSString(thisProcessReceiverKey);
            center.PostNotificationName(name, renriVelReceiverKey, newInfo, true);
            receipts.TryAdd(messageId, null!);
            if (requireReceipt)
            {
                WaitForReceipt(messageId);
            }
            return messageId;
        }

        /// <summary>
        /// Runs the AppKit event loop in 0.1 s slices so the UI keeps handling events while it
        /// waits. With receiptTimeout 1000 and no events, that is about ten polls.
        /// </summary>
        protected void WaitForReceipt(string id)
        {
            var app = NSApplication.SharedApplication;
            var until = DateTime.UtcNow.AddMilliseconds(receiptTimeout);
            while (DateTime.UtcNow < until && receipts.ContainsKey(id))
            {
                var ev = app.NextEvent(NSEventMask.AnyMask, new NSDate().AddSeconds(0.1), NSRunLoopMode.EventTracking, true);
                if (ev != null)
                {
                    app.SendEvent(ev);
                }
            }

            // An id that is still pending at the deadline is dropped, so a late receipt for it is
            // ignored.
            if (receipts.TryRemove(id, out NSNotification? _))
            {
                throw new TimeoutException();
            }
        }
    }
}
