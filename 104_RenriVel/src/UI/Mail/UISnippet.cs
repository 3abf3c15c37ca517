using System;
using RenriVel.Storage.Application.Snippet;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// A quick text or signature as a list shows it: by name, read-only ones marked, sorted by
	/// name.
	/// </summary>
	public class UISnippet : IComparable<UISnippet>, IComparable
	{
		public UISnippet(Snippet snippet)
		{
			Snippet = snippet;
		}

		public Snippet Snippet { get; }

		public string Name => Snippet.AllowEdit ? Snippet.Name : $"{Snippet.Name} ({Resources.UI.Mail.ReadOnly})";

		/// <summary>A snippet the user may not edit or remove (shown in italics).</summary>
		public bool IsReadonly => !Snippet.AllowEdit;

		public int CompareTo(UISnippet other)
		{
			if (other == null)
				return 1;

			return string.Compare(Name, other.Name, StringComparison.CurrentCulture);
		}

		public int CompareTo(object obj) => CompareTo(obj as UISnippet);

		public override string ToString() => Name;
	}
}
