/*
 * The messaging networks a contact identity can use; Unknown comes last.
 */
namespace RenriVel.Contact
{
    public enum IMType
    {
        Skype,
        Jabber, 
        ICQ, 
        IRC, 
        AIM, 
        GoogleTalk, 
        GaduGadu,
        MSN, 
        Yahoo,
        Unknown
    }
}
