/*
 * Parameterless exception type derived from ApplicationException, carrying no extra data.
 */
using System;

namespace RenriVel.Utils
{
    public class ApplicationHangedException : ApplicationException
    {
        public ApplicationHangedException()
        {
        }
    }
}
