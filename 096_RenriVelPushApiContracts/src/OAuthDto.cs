/*
 * Carries a named OAuth refresh token; both fields default to empty.
 */
namespace RenriVel.Push.Api.Contracts;

public class OAuthDto
{
    public string Name { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}
