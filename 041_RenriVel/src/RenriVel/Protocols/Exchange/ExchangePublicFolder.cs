/*
 * Carries one public folder's id, display name, child flag and subscription flag, all set once by
 * the constructor and read-only to callers.
 */
using RenriVel.Mail;

namespace RenriVel.Protocols.Exchange
{
    public class ExchangePublicFolder
    {
        #region Properties

        public string UniqueId { get; private set; }

        public string DisplayName { get; private set; }

        public bool HasChildren { get; private set; }

        public bool IsSubscribedTo { get; private set; }

        #endregion

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks.
        /// </summary>
        public ExchangePublicFolder(
            string uniqueId, string displayName, bool hasChildren, bool isSubscribedTo)        
        {
            this.UniqueId = uniqueId;
            this.DisplayName = displayName;
            this.HasChildren = hasChildren;
            this.IsSubscribedTo = isSubscribedTo;
        }
    }
}
