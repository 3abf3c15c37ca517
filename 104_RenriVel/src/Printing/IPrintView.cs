/*
 * Base print view contract holding the sort order, whose options mix date, progress and text
 * fields.
 */
namespace RenriVel.Printing
{
    public interface IPrintView
    {
        SortParameter SortBy { get; set; }
    }

    public enum SortParameter
    {
        Start,
        Due,
        Percentage,
        Location,
        Summary,
        Company,
        FiledAs,
	    Name,
        Department,
        Office,
        Profession
    }
}
