/*
 * Classifies decoded account configurations for the deserializer. It checks whether a bindable
 * configuration has no binding, whether it is of the deprecated licensing type, and whether it is
 * CalDAV, handing back the typed instance.
 */
using RenriVel.BinaryAccountConfiguration.Dto;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.BinaryAccountConfiguration
{
    public static class AccountConfigurationExtensions
    {
        public static bool IsOrphan(this IAccountConfiguration conf)
        {
            // Non-bindable configurations are never orphans; only bindable ones whose binding UID
            // is null are.
            return conf is IBindableAccountConfiguration bindable
                && bindable.BindingConfigurationUID is null;
        }

        public static bool IsDeprecated(this IAccountConfiguration conf)
        {
            return conf is OXLicensingAccountConfiguration;
        }

        /// <summary>
        /// NotNullWhen(true) tells the compiler that caldav is non-null whenever this returns true.
        /// </summary>
        public static bool IsCalDav(this IAccountConfiguration conf, [NotNullWhen(true)] out CalDavAccountConfiguration caldav)
        {
            if (conf is CalDavAccountConfiguration cDav)
            {
                caldav = cDav;
                return true;
            }

            caldav = null;
            return false;
        }
    }
}
