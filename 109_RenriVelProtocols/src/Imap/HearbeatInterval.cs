/*
 * Estimates how long a connection may stay silent before the server drops it, and uses that as the
 * heartbeat interval for connections added later. Each completed command records a per-sender
 * timestamp and may raise the lower bound. Each unexpected disconnect lowers the upper bound to
 * the silence that preceded it and sets the interval to the midpoint of the bounds. The shared
 * bounds are guarded by locking the activity dictionary.
 */
namespace RenriVel.Protocols.Imap
{
  using System;
  using System.Collections.Generic;

  using RenriVel.Imap.Base;

  internal class HearbeatInterval
  {
    private TimeSpan lowerBound;
    private TimeSpan upperBound;
    private TimeSpan noopInterval;
    private Dictionary<object, DateTime> lastActivity;

    /// <summary>
    /// The interval starts at 10 minutes with IDLE and 5 without, and the bounds start at 0 and 29
    /// minutes.
    /// </summary>
    public HearbeatInterval(bool withIdle)
    {
      this.noopInterval = withIdle ? TimeSpan.FromMinutes(10) : TimeSpan.FromMinutes(5);
      this.lowerBound = TimeSpan.Zero;
      this.upperBound = TimeSpan.FromMinutes(29);

      this.lastActivity = new Dictionary<object, DateTime>();
    }

    /// <summary>
    /// Only the current estimate is copied; connections already added keep their interval.
    /// </summary>
    public void AddConnection(ConnectionPoolEntry connectionPoolEntry)
    {
      connectionPoolEntry.HeartbeatInterval = this.noopInterval;
      connectionPoolEntry.CommandCompleted += Connection_CommandCompleted;
      connectionPoolEntry.Disconnected += Connection_Disconnected;
    }

    private void Connection_Disconnected(object sender, DisconnectEventArgs e)
    {
      DateTime currentTime = DateTime.UtcNow;
      DateTime lastTime;

      var connectionPoolEntry = (ConnectionPoolEntry)sender;

      connectionPoolEntry.CommandCompleted -= Connection_CommandCompleted;
      connectionPoolEntry.Disconnected -= Connection_Disconnected;

      lock (this.lastActivity)
      {
        if (this.lastActivity.TryGetValue(sender, out lastTime))
        {
          if (!e.Deliberate)
          {
            TimeSpan timeExpired = (currentTime - lastTime);

            if (timeExpired < this.upperBound)
            {
              this.upperBound = timeExpired;
              if (this.lowerBound > this.upperBound)
                this.lowerBound = this.upperBound;

              // Example: with the upper bound at 29 minutes, a drop after 20 silent minutes and a
              // lower bound of 4 minutes gives (20+4)/2 = 12 minutes.
              this.noopInterval = TimeSpan.FromTicks(Math.Max(((this.upperBound + this.lowerBound).Ticks / 2), /* 50 s */ 500000000L));
            }
          }

          this.lastActivity.Remove(connectionPoolEntry);
        }
      }
    }

    private void Connection_CommandCompleted(object sender, CommandCompletedEventArgs e)
    {
      if (e.Response.Status != "BYE")
      {
        lock (this.lastActivity)
        {
          DateTime currentTime = DateTime.UtcNow;
          DateTime lastTime;

          if (this.lastActivity.TryGetValue(sender, out lastTime))
          {
            // A gap above the lower bound but within the upper bound shows that the server
            // tolerated that much silence, so the gap becomes the new lower bound.
            if (currentTime - lastTime > this.lowerBound && currentTime - lastTime <= this.upperBound)
              this.lowerBound = (currentTime - lastTime);
          }

          this.lastActivity[sender] = currentTime;
        }
      }
    }

    public override string ToString()
    {
      return string.Format("lowerBound: {0} upperBound: {1} noopInterval: {2}", this.lowerBound, this.upperBound, this.noopInterval);
    }
  }
}
