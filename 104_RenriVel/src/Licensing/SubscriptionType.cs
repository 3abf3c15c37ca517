/*
 * Kinds of subscription; Unknown is zero, so it is the default value.
 */
namespace RenriVel.Licensing
{
    public enum SubscriptionType
    {
        Unknown = 0,
        V8Trial = 1,
        V9Trial = 2,
        Regular = 3,
    }
}
