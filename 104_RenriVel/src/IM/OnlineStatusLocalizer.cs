/*
 * Turns an OnlineStatus value into the localized display text from the IM_base resources, through
 * one shared instance whose private constructor stops other code from creating more.
 */
using RenriVel.Resources.IM;

namespace RenriVel.IM
{
    public sealed class OnlineStatusLocalizer : IOnlineStatusLocalizer
    {
        /// <summary>
        /// Created once when the type initializes; the class keeps no state, so one instance serves
        /// all callers.
        /// </summary>
        public static OnlineStatusLocalizer Instance { get; } = new OnlineStatusLocalizer();

        private OnlineStatusLocalizer() { }

        public string GetLocalizedOnlineStatus(OnlineStatus status)
        {
            switch (status)
            {
                case OnlineStatus.Offline:
                    return IM_base.Offline;

                case OnlineStatus.NotAuthorized:
                    return IM_base.NotAuthorized;

                case OnlineStatus.CallOut:
                    return IM_base.CallOut;

                case OnlineStatus.DoNotDisturb:
                    return IM_base.DoNotDisturb;

                case OnlineStatus.NotAvailable:
                    return IM_base.NotAvailable;

                case OnlineStatus.Away:
                    return IM_base.Away;

                case OnlineStatus.Online:
                    return IM_base.Online;

                case OnlineStatus.FreeForChat:
                    return IM_base.FreeForChat;

                // Any unlisted status, including integers cast outside the enum, falls back to the
                // Offline text.
                default:
                    return IM_base.Offline;
            }
        }
    }
}
