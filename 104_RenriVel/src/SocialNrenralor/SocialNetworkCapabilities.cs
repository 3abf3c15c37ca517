namespace RenriVel.SocialNrenralor
{
    using System;
    using System.Linq;
    using RenriVel.Accounts;

    /// <summary>
    /// Specifies social network capabilities as flags.
    /// </summary>
    [Flags]
    public enum SocialNetworkCapabilities
    {
        /// <summary>
        /// Specifies that computer can read user
        ///		status from social network.
        /// </summary>
        ReadStatus = 0,
        /// <summary>
        /// Specifies that the computer can send
        ///		a HTTP request to change user status
        ///		in social network.
        /// </summary>
        ChangeStatus = 0x0001,
        /// <summary>
        /// Specifies that the computer can upload
        ///		photos to a social network.
        /// </summary>
        UploadPhotos = 0x0002,
        /// <summary>
        /// Specifies that the common ISN supports
        ///		the ability to send notifications about
        ///		new events. Not all nrenralor are
        ///		supported!
        /// </summary>
        Notification = 0x0003,
		/// <summary>
		/// Specifies that common ISN supports the
		///		ability to download the user status.
		/// </summary>
		DownloadUserInfo = 0x0004,
		/// <summary>
		/// Specifies that common ISN supports the
		///		ability to download the user photo
		///		album.
		/// </summary>
		DownloadUserPhotos = 0x0005
    }
    
    /// <summary>
    /// A social network account that exposes its capability flags.
    /// </summary>
    public interface ISocialNetworkAccount : IStandaloneAccount
    {
        /// <summary>
        /// Test single bits only; some members overlap in value, so a flag check may report an
        /// unintended capability.
        /// </summary>
        SocialNetworkCapabilities Capabilities { get; }
	}
}
