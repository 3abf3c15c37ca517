/*
 * Pairs a name with a string value; both default to empty.
 */
namespace RenriVel.Push.Api.Contracts;

public class OAuthDynamicDto
{
    public string Name { get; set; } = string.Empty;
    public string Value { get; set; } = string.Empty;
}
