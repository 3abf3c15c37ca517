/*
 * One contact URL entry with a description and purpose.
 */
namespace RenriVel.Contact
{
    public interface IContactHomepage
    {
        string Description { get; set; }
        string Purpose { get; set; }
        string Url { get; set; }
    }
}
