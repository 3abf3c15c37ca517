/*
 * An account configuration with no state of its own; the constructor passes nulls, false flags and
 * priority zero.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [System.Serializable]
    public class OXLicensingAccountConfiguration : AccountConfiguration
    {
        public OXLicensingAccountConfiguration() : base(null, null, null, false, false, 0)
        {

        }
    }
}
