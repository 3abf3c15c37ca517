/*
 * A settable email address for an account configuration.
 */
using RenriVel.Collections;

namespace RenriVel;

public interface IAccountConfigurationWithEmailAddress
{
    string EmailAddress
    {
        get;
        set;
    }
}
