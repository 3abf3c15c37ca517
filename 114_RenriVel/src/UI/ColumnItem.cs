/*
 * Holds a column's name and width, fixed once constructed.
 */
namespace RenriVel.UI;

public class ColumnItem
{
	public string Name { get; private set; }
	public int Width { get; private set; }

	public ColumnItem(string name, int width)
	{
		Name = name;
		Width = width;
	}
}
