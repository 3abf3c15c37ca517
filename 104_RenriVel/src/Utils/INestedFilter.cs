/*
 * Processes input text, writes XML output, and returns a sequence of strings.
 */
using System.Collections.Generic;
using System.Xml;

namespace RenriVel.Utils;

public interface INestedFilter
{
	IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter);
}
