/*
 * default(Gender) is Male, not Unknown, because Male is 0.
 */
namespace RenriVel.Contact
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
