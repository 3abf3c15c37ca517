/*
 * JSON naming policy that lowercases names, so ContentVersionId becomes contentversionid.
 */
using System.Text.Json;

namespace RenriVel.Protocols.Common.JSON;

public class LowerCaseNamingPolicy : JsonNamingPolicy
{
    /// <summary>
    /// ToLower applies the current culture's casing rules.
    /// </summary>
    public override string ConvertName(string name) => name.ToLower();
}
