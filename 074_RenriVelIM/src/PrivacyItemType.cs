namespace RenriVel.IM{
	/// <summary>
	/// Specifies IM privacy item type.
	/// </summary>
	public enum PrivacyItemType{

		/// <summary>
		/// Specifies resource is UIN.
		/// </summary>
		UIN = 0,

		/// <summary>
		/// Specifies resource is group.
		/// </summary>
		Group = 1,

		/// <summary>
		/// Specifies resource is subscription.
		/// </summary>
		Subscription = 2,
		ResourceIdentifier = 3,
	}
}
