namespace RenriVel.Categories
{
    /// <summary>Represents category relationship.</summary>
    public class CategoryRelation : ICategoryRelation
    {
        /// <summary>Initializes a new instance of <see cref="CategoryRelation"/>.</summary>
        /// <param name="category"><see cref="ICategory"/>.</param>
        public CategoryRelation(ICategory category)
            : this(category, true, false)
        {
        }

        /// <summary>Initializes a new instance of <see cref="CategoryRelation"/>.</summary>
        /// <param name="relation"><see cref="ICategoryRelation"/>.</param>
        public CategoryRelation(ICategoryRelation relation)
            : this(relation.Category, relation.IsCategory, relation.IsLabel)
        {
        }
        
        /// <summary>Initializes a new instance of <see cref="CategoryRelation"/>.</summary>
        /// <param name="category"><see cref="ICategory"/>.</param>
        /// <param name="isCategory">Specifies whether <paramref name="category"/> is an actual category.</param>
        /// <param name="isLabel">Specifies whether <paramref name="category"/> is a actual label.</param>
        public CategoryRelation(ICategory category, bool isCategory, bool isLabel)
        {
            // The single-category constructor marks the relation as a category only: categories
            // carry no label flag.
            this.Category = category;
            // IsCategory and IsLabel stay settable after construction while Category is fixed, so
            // a relation can change role without changing its category.
            this.IsCategory = isCategory;
            this.IsLabel = isLabel;
        }

        /// <summary>Gets the <see cref="ICategory"/>.</summary>
        public ICategory Category { get; private set; }

        /// <summary><see langword="true"/> if <see cref="Category"/> represents a category, otherwise <see langword="false"/>.</summary>
        public bool IsCategory { get; set; }

        /// <summary><see langword="true"/> if <see cref="Category"/> represents a label, otherwise <see langword="false"/>.</summary>
        public bool IsLabel { get; set; }
    }
}
