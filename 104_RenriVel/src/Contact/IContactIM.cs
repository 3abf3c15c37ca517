/*
 * Declares a contact's instant-messaging identity: network type, identifiers, display data,
 * presence, avatar, group and the account it is bound to.
 */
namespace RenriVel.Contact
{
    using System;

    using RenriVel.IM;
    using RenriVel.Accounts;

    public interface IContactIM
    {
        string DisplayName { get; set; }
        IMType IMType { get; set; }
        string Uin { get; set; }
        string Uri { get; set; }

        /// <summary>
        /// SpecificUin is set separately from Uin; IIMAccount.GetSpecificUIN derives such a value
        /// from a uin and an IMType.
        /// </summary>
        string SpecificUin { get; set; }

        IIMAccount BoundAccount { get; set; }
        OnlineStatus Status { get; set; }
        string Purpose { get; set; }
        string Description { get; set; }
        System.Drawing.Image Avatar { get; set; }
        string AvatarHash { get; set; }
        bool AvatarRetrieved { get; set; }
        string Group { get; set; }
    }
}
