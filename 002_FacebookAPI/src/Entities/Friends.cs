/*
 * Holds a friend list as a data list of id/name entries.
 */
using System.Collections.Generic;

namespace FacebookAPI.Entities
{
    public class Friends
    {
        public List<UserID> data { get; set; }
    }
}
