/*
 * Feeds the text of a nested input through the shared EmoticonManager, yielding plain text pieces
 * to the caller and writing emoticon markup straight to the given XmlWriter. The caller must
 * handle each yielded piece before the enumeration continues, or the output order is lost.
 */
using RenriVel.Common.UI;
using RenriVel.Utils;
using System.Xml;

namespace RenriVel.Emoticons.Emoticons;

public class EmoticonsNestedFilter : INestedFilter
{
	private Control parentControl;

	public EmoticonsNestedFilter(Control parentControl)
	{
		this.parentControl = parentControl;
	}

	public IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter)
	{
		var temp = text + " ";
		var lastSpaceIndex = -1;

		// Leading spaces are yielded first as one piece; otherwise the > 0 test below would stop
		// at a space at index 0.
		if (temp.Length > 0 && temp[0] == ' ')
		{
			var numberOfSpaces = temp.Length - temp.TrimStart().Length;
			yield return temp[..numberOfSpaces];
			temp = temp[numberOfSpaces..];
		}

		var scaleFactor = parentControl.GetScaleFactor();
		int spaceIndex;

		while ((spaceIndex = temp.IndexOf(" ", lastSpaceIndex + 1, StringComparison.Ordinal)) > 0)
		{
			// if the last submitted char is a space, just move to the last char of the substring
			var index = spaceIndex == temp.Length - 1 ? spaceIndex - 1 : spaceIndex;

			foreach (var part in Program.EmoticonManager.SplitWordIntoParts(temp[(lastSpaceIndex + 1)..(index + 1)], scaleFactor))
			{
				if (part.Type == EmoticonManager.TextPartType.Xml)
					xmlWriter.WriteRaw(part.Text);
				else
					yield return part.Text;
			}

			lastSpaceIndex = spaceIndex;
		}
	}
}
