/*
 * Declares a class with no members except an empty parameterless constructor.
 */
using System.Xml.XPath;

using jabber.connection;

namespace RenriVel.Facebook
{
	public class Utils
	{
		public Utils()
		{
		}
	}
}
