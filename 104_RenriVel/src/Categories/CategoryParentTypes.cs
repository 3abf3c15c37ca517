/*
 * The item kinds a category can apply to; All is 0xF000, which is the four kind bits combined.
 */
namespace RenriVel.Categories
{
    using System;

    [Serializable]
    [Flags]
    public enum CategoryParentTypes
    {
        None = 0x0000,
        All = 0xF000,
        Email = 0x1000,
        Task = 0x2000,
        Calendar = 0x4000,
        Contact = 0x8000
    }
}
