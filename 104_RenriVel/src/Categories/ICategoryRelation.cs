/*
 * Links an item to a category; the two flags mark it as a category, a label, or both.
 */
namespace RenriVel.Categories
{
    public interface ICategoryRelation
    {
        ICategory Category { get; }

        bool IsCategory { get; set; }

        bool IsLabel { get; set; }
    }
}
