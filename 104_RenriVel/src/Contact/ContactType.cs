namespace RenriVel.Contact
{
    /// <summary>
    /// Kind of contact entry.
    /// </summary>
    public enum ContactType
    {
        Contact,
        DistributionList,
        Organization,
        // The names the protocols and contact views use for an ordinary contact.
        Normal = Contact,
        Regular = Contact
    }
}
