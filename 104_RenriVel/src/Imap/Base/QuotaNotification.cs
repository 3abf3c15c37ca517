/*
 * Parses a QUOTA response into its quota root and a list of named usage and limit values, and
 * exposes both through read-only properties.
 */
using System.Collections.Generic;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
	public sealed class QuotaNotification : Notification
	{
		public string QuotaRoot
		{
			get { return quotaRoot; }
		}

        // Read-only wrapper
        public IList<Quota> Quotas
        {
            get { return quotas.AsReadOnly(); }
        }

		public class Quota
		{
            private readonly string name;
			private readonly ulong usage;
			private readonly ulong limit;

			public Quota(string name, ulong usage, ulong limit)
			{
				this.name = name;
				this.usage = usage;
				this.limit = limit;
			}

            public string Name
			{
				get { return name; }
			}

			public ulong Usage
			{
				get { return usage; }
			}

			public ulong Limit
			{
				get { return limit; }
			}
		}

		private readonly string quotaRoot;
		
        /// <summary>
        /// Only the constructor fills this list; each get of Quotas returns a new read-only view of
        /// it.
        /// </summary>
        private List<Quota> quotas = new List<Quota>();

	    /// <summary>
	    /// The line starts with the quota root. FolderNameParameter.FromStream reads it, takes the
	    /// reader and the line by reference, and moves position past the root.
	    /// </summary>
	    public QuotaNotification(string line, UnbufferedTextReader reader) : base("QUOTA")
        {
            ListParameter listParameter;
            int position = 0;
            
            quotaRoot = FolderNameParameter.FromStream(reader, ref line, ref position);
            
            // Skips the single character after the root; if nothing follows, Quotas stays empty.
            position++;
            
            if (position >= line.Length)
                return;
            
            listParameter = ListParameter.FromStream(reader, ref line, ref position);

            if (listParameter != null)
            {
                // The list is read in triples of name, usage and limit, so (STORAGE 10 512) gives
                // one Quota with usage 10 and limit 512. A triple whose numbers do not parse as
                // ulong is skipped, and one or two leftover items are ignored.
                for (int i = 0; i <= listParameter.Count - 3; i += 3)
                {
                    ulong usage, limit;
                    if (ulong.TryParse(listParameter[i + 1].ToString(), out usage) &&
                        ulong.TryParse(listParameter[i + 2].ToString(), out limit))
                    {
                        quotas.Add(new Quota(listParameter[i].ToString(), usage, limit));
                    }
                }
            }
        }
    }
}
