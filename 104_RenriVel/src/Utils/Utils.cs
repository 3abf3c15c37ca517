using System.IO;
using System.Security.Principal;

namespace RenriVel.Utils
{
    /// <summary>
    /// General helpers of the program (streams, the current user).
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// Copies the rest of the source stream into the target stream, from their current positions.
        /// </summary>
        public static void CopyStream(Stream source, Stream target)
        {
            source.CopyTo(target);
        }

        /// <summary>
        /// The security identifier of the user the program runs as, or null where there is none.
        /// </summary>
        public static string GetCurentUserSID()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                return identity.User?.Value;
        }
    }
}
