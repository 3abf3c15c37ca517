namespace RenriVel;

/// <summary>
/// The user's profile as an account's server keeps it: name, e-mail address and avatar; a field left
/// null is not part of a change (see IServerProfileAccount.SetProfile and its CanEdit flags).
/// </summary>
public sealed record Profile(string? Name, string? Email, byte[]? Avatar);
