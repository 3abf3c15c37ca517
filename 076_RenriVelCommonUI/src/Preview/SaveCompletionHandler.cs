/*
 * Callback receiving the path saved to and an Exception value.
 */
using System;

namespace RenriVel.Common.UI.Preview
{
	public delegate void SaveCompletionHandler(string path, Exception error);
}
