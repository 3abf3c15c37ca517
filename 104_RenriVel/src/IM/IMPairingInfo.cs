using RenriVel.Accounts;

namespace RenriVel.IM
{
	/// <summary>
	/// Class used to pass information to a form that pair another account up with an IM account.
	/// </summary>
	public class IMPairingInfo
	{
		/// <summary>
		/// The IM account the form should pair with.
		/// </summary>
		public IIMAccount Account
		{
			get;
			set;
		}
	}
}
