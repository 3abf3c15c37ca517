using System;

using RenriVel.Contact;

namespace RenriVel.IM{
	/// <summary>
	/// Implements IM privacy item.
	/// </summary>
	public class PrivacyItem{

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PrivacyItem(PrivacyItemType type,string resourceIdentifier,PrivacyItemFlags flags) {
			// The constructor performs no validation, so a null or empty resource identifier is
			// stored as given and any enum value, including undefined ones, is accepted.
			Type = type;
			// Its meaning follows Type: an account, a group name, or a subscription state such as
			// both, from, to or none.
			ResourceIdentifier = resourceIdentifier;
			Flags = flags;
		}

		/// <summary>
		/// Gets privacy item type. 
		/// </summary>
		/// <remarks>
		/// When type is <see cref="PrivacyItemType.Subscription"/> then <see cref="ResourceIdentifier"/> is:
		///		*) <b>both</b> - applies to both inbound and outbound presence on my server notifications.
		///		*) <b>from</b> - applies to inbound presence on my server notifications.
		///		*) <b>to</b> - applies to outbound presence on my server notifications.
		///		*) <b>none</b> - applies to neither inbound nor outbound presence on my server notifications.
		/// </remarks>
		public PrivacyItemType Type { get; private set; }

		/// <summary>
		/// Gets privacy item resource identifier.
		/// </summary>
		/// <remarks>
		/// Depends on what <see cref="Type"/> property contains:
		/// <list type="table">
		///		<listheader>
		///			<term>Value</term>
		///			<description>Description</description>
		///		</listheader>
		///		<item>
		///			<term><see cref="PrivacyItemType.UIN"/></term>
		///			<description>UIN (user account e-mail) as resource ID.</description>
		///		</item>
		///		<item>
		///			<term><see cref="PrivacyItemType.Group"/></term>
		///			<description>Contains group name as resource ID.</description>
		///		</item>
		/// </list>
		/// </remarks>
		public string ResourceIdentifier { get; private set; }

		/// <summary>
		///  Gets privacy item flags.
		/// </summary>
		public PrivacyItemFlags Flags { get; private set; }

		/// <summary>
		/// Clones this privacy item and returns new copy which has specified flags.
		/// </summary>
		/// <param name="flags">New privacy item flags to use.</param>
		/// <returns>Returns a copy of this  privacy item.</returns>
		public PrivacyItem WithFlags(PrivacyItemFlags flags){
			// Builds a new instance instead of mutating, because the setters are private and items
			// are otherwise immutable; the original keeps its flags. Type and identifier are
			// shared as is, so the copy matches the source on everything except flags.
			return new PrivacyItem(Type,ResourceIdentifier,flags);
		}
	}
}
