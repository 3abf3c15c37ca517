/*
 * Declares an item that carries categories, their relations, and the CategoryParentTypes kind it
 * belongs to.
 */
namespace RenriVel.Categories
{
    using System.Collections.Generic;

    public interface ICategorizableItem
    {
        ItemCategoryCollection Categories { get; }

        ICollection<ICategoryRelation> CategoryRelations { get; }

        CategoryParentTypes CategoryParentType { get; }
    }
}
