namespace RenriVel.UI.Forms
{
    public partial class formEvent
    {
        /// <summary>
        /// Whether an event is an online meeting: a standard event, an online meeting (with the
        /// provider chosen in the form, or the default provider), or an online meeting that the
        /// form cannot change. The value is what the default meeting type setting stores (1 and 2,
        /// as DefaultMeetingTypeOptions numbers them).
        /// </summary>
        public enum OnlineMeetingMode
        {
            StandardEvent = 1,
            Online = 2,
            WithDefaultProvider = 3,
            ReadOnly = 4
        }
    }
}
