namespace RenriVel.Schedule
{
    /// <summary>
    /// A <see cref="CategoriesParentTypes"/>-indexed collection of boolean values.
    /// </summary>
    public interface ICategoriesParentTypeCollection
    {
        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="parentType">The <see cref="CategoriesParentTypes"/> key of the value to get or set.</param>
        bool this[CategoriesParentTypes parentType] { get; set; }
    }
}
