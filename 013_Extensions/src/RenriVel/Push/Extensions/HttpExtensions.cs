/*
 * Treats any status code from 200 through 299 as success.
 */
namespace RenriVel.Push.Extensions;

public static class HttpExtensions
{
    public static bool IsSuccess(this System.Net.HttpStatusCode code) => (int)code is >= 200 and < 300;
}
