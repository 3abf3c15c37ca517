/*
 * Two filter kinds: no filter, or filtering by tag.
 */
namespace RenriVel.Storage.Filter;

public enum FilterType 
{
    None,
    Tag
}
