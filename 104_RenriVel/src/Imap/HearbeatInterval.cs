/*
 * Learns how long a connection may sit idle before it is dropped, and gives that value as the
 * heartbeat to each connection registered afterwards. Each completed command records its
 * connection's last activity. A gap that ended in a completed command raises lowerBound, and an
 * unplanned disconnect shrinks upperBound to the idle gap before it. The interval is the midpoint
 * of the two bounds, never under 50 seconds, and all bookkeeping happens under a lock on
 * lastActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Imap.Base;

namespace RenriVel.Imap
{
    class HearbeatInterval
    {
        TimeSpan lowerBound, upperBound;
        /// <summary>
        /// Handed out only in AddConnection, so a recalculated value reaches connections added
        /// later, not ones already registered.
        /// </summary>
        TimeSpan noopInterval;

        Dictionary<object,DateTime> lastActivity;

        public HearbeatInterval(bool withIdle)
        {
            noopInterval = withIdle ? TimeSpan.FromMinutes(10) : TimeSpan.FromMinutes(5);
            lowerBound = TimeSpan.Zero;
            upperBound = TimeSpan.FromMinutes(29);

            lastActivity = new Dictionary<object,DateTime>();
        }

        public void AddConnection(ConnectionPoolEntry connectionPoolEntry)
        {
            connectionPoolEntry.HeartbeatInterval = noopInterval;
            connectionPoolEntry.CommandCompleted += Connection_CommandCompleted;
            connectionPoolEntry.Disconnected += Connection_Disconnected;
        }

        void Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            var now = DateTime.UtcNow;

            var source = (ConnectionPoolEntry)sender;
            source.CommandCompleted -= Connection_CommandCompleted;
            source.Disconnected -= Connection_Disconnected;

            DateTime val;

            lock (lastActivity)
            {
                if (lastActivity.TryGetValue(sender, out val))
                {
                    if (!e.Deliberate)
                    {
                        var diff = now - val;

                        if (diff < upperBound)
                        {
                            upperBound = diff;

                            if (lowerBound > upperBound)
                                lowerBound = upperBound;

                            // Example: with bounds 0 and 29 minutes, a drop after 20 idle minutes
                            // gives upperBound 20 and an interval of 10 minutes. 500000000 ticks
                            // is 50 seconds, the floor.
                            this.noopInterval = TimeSpan.FromTicks(Math.Max((upperBound + lowerBound).Ticks / 2, 500000000));
                        }
                    }


                    lastActivity.Remove(source);
                }
            }
        }

        void Connection_CommandCompleted(object sender, CommandCompletedEventArgs e)
        {
            // A BYE response is not counted as activity, so the gap measured at the coming
            // disconnect still starts at the last real command.
            if (e.Response.Status == "BYE")
                return;

            lock(lastActivity)
            {
                var now = DateTime.UtcNow;
                DateTime val;
                if (lastActivity.TryGetValue(sender, out val))
                {
                    if (now - val > lowerBound)
                    {
                        // Gaps longer than upperBound are ignored, so lowerBound never passes
                        // upperBound.
                        if (now - val <= upperBound)
                            lowerBound = now - val;
                    }

                }

                lastActivity[sender] = now;
            }
        }

        public override string ToString()
        {
            return string.Format("lowerBound: {0} upperBound: {1} noopInterval: {2}", lowerBound, upperBound, noopInterval);
        }
    }
}
