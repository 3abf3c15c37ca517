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

	/// <summary>
	/// Keeps runs of spaces in HTML text: every second space of a run becomes &amp;nbsp;, so the
	/// browser does not fold them into one.
	/// </summary>
	public static string ReplaceMultipleSpaces(string html)
	{
		return html.Replace("  ", " &nbsp;");
	}

	/// <summary>
	/// The HTML laid out for reading (an element a line, indented by nesting), as the source editor
	/// shows it.
	/// </summary>
	public static string FormatHtml(string html)
	{
		var document = new AngleSharp.Html.Parser.HtmlParser().ParseDocument("<body>" + html + "</body>");
		var formatter = new AngleSharp.Html.PrettyMarkupFormatter();
		var builder = new System.Text.StringBuilder();
		foreach (var node in document.Body!.ChildNodes)
		{
			builder.Append(AngleSharp.FormatExtensions.ToHtml(node, formatter));
		}
		return builder.ToString().Trim();
	}
}
