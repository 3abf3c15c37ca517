/*
 * Outcomes of license activation, numbered from 1, so zero has no name; marked serializable.
 */
using System;

namespace RenriVel.Remote
{
    [Serializable]
    public enum LicenseActivationResult
    {
        Success = 1,
        InvalidActivationKey = 2,
        MissingRequiredFields = 3,
        MaxUsersReached = 4,
        InternalError = 5,
        Banned = 6,
    }
}
