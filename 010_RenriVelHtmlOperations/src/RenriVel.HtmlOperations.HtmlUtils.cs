using System;

namespace RenriVel.HtmlOperations;

/// <summary>
/// Helpers for the HTML the editors insert.
/// </summary>
public static class HtmlUtils
{
	/// <summary>
	/// A new id for an element that scopes inserted styles (used as a CSS #id selector, so it starts
	/// with a letter).
	/// </summary>
	public static string GetRandomTagId()
	{
		return "id" + Guid.NewGuid().ToString("N");
	}
}
