using System;
namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// Itip context flags.
    /// </summary>
    [Flags]
    public enum ItipContextFlags
    {
        /// <summary>
        /// Do not update the store.
        /// </summary>
        None = 0,
        NoStoreUpdate = 1,
        ImplicitServerScheduling = 2
    }
    }
