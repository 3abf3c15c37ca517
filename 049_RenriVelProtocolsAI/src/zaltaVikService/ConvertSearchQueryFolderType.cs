/*
 * Folder scope choices, from the current folder up to all folders or the account; JSON carries
 * member names as strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>))]
public enum ConvertSearchQueryFolderType
{
    CurrentFolder,
    CurrentFolderAndSubfolders,
    AllFolders,
    CustomFolder,
    CurrentAccount
}
