/*
 * Provides a per-kind on/off indexer over CategoryParentTypes, plus the combined set.
 */
namespace RenriVel.Categories
{
    public interface ICategoriesParentTypeCollection
    {
        bool this[CategoryParentTypes parentType] { get; set; }

        CategoryParentTypes ContainTypes { get; }
    }
}
