/*
 * Produces copies of registration requests in which credentials are replaced by fixed placeholder
 * strings: each account password becomes "password", and each OAuth refresh token and dynamic
 * OAuth value becomes "token". All other fields are carried over as they are. Add and sync
 * requests are rebuilt with every account masked, and remove requests are copied without masking.
 */
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Accounts.Push;

internal static class RegistrationRequestBaseExtensions
{
    private const string ClearedPassword = "password";
    private const string ClearedToken = "token";

    /// <summary>
    /// Dispatches on the concrete request type; any other subtype of RegistrationRequestBase throws
    /// InvalidOperationException.
    /// </summary>
    public static RegistrationRequestBase Clear(this RegistrationRequestBase request)
    {
        ArgumentNullException.ThrowIfNull(request);
        return request switch
        {
            AddRegistrationRequest addRequest => new AddRegistrationRequest
            {
                Registration = addRequest.Registration.Clear(),
            },
            SyncRegistrationRequest syncRequest => new SyncRegistrationRequest
            {
                Registration = syncRequest.Registration.Clear(),
            },
            RemoveRegistrationRequest removeRequest => new RemoveRegistrationRequest
            {
                Unregistration = removeRequest.Unregistration.Copy(),
            },
            _ => throw new InvalidOperationException($"Unexpected registration request type {request.GetType()}."),
        };
    }

    private static RegistrationWithNoStateDto Clear(this RegistrationWithNoStateDto registration)
    {
        return new RegistrationWithNoStateDto
        {
            FirebaseToken = registration.FirebaseToken,
            Platform = registration.Platform,
            Device = registration.Device,
            BundleId = registration.BundleId,
            ApplicationId = registration.ApplicationId,
            Options = registration.Options.Copy(),
            Accounts = registration.Accounts.Select(account => account.Clear()).ToArray(),
        };
    }

    /// <summary>
    /// The password is replaced even when it was null or empty, so the copy always shows
    /// "password".
    /// </summary>
    private static AccountWithNoStateDto Clear(this AccountWithNoStateDto account)
    {
        return new AccountWithNoStateDto
        {
            Type = account.Type,
            Host = account.Host,
            Port = account.Port,
            Options = account.Options.Copy(),
            Email = account.Email,
            Id = account.Id,
            AuthType = account.AuthType,
            UserName = account.UserName,
            Password = ClearedPassword,
            OAuth = account.OAuth.Copy(),
            OAuthDynamic = account.OAuthDynamic.Copy(),
        };
    }

    /// <summary>
    /// The spread puts the account entries in a new collection, so changing the copy's list leaves
    /// the original list unchanged.
    /// </summary>
    private static UnregistrationDto Copy(this UnregistrationDto unregistration)
    {
        return new UnregistrationDto
        {
            FirebaseToken = unregistration.FirebaseToken,
            Platform = unregistration.Platform,
            Device = unregistration.Device,
            BundleId = unregistration.BundleId,
            ApplicationId = unregistration.ApplicationId,
            Accounts = [.. unregistration.Accounts],
            Options = unregistration.Options.Copy(),
        };
    }

    /// <summary>
    /// A null OAuth stays null; otherwise the name is kept and the refresh token is replaced.
    /// </summary>
    private static OAuthDto? Copy(this OAuthDto? oAuth)
    {
        return oAuth is null ? null : new OAuthDto
        {
            Name = oAuth.Name,
            RefreshToken = ClearedToken,
        };
    }

    private static OAuthDynamicDto? Copy(this OAuthDynamicDto? oAuth)
    {
        return oAuth is null ? null : new OAuthDynamicDto
        {
            Name = oAuth.Name,
            Value = ClearedToken,
        };
    }

    /// <summary>
    /// ToDictionary builds a new dictionary with the same keys and values, but the value objects
    /// themselves, such as string arrays, stay shared with the original.
    /// </summary>
    private static Dictionary<string, object> Copy(this Dictionary<string, object> options)
    {
        return options.ToDictionary();
    }
}
