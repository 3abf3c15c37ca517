/*
 * One suggestion row: a caption, an editable detail, the bound value, and a score used for
 * ordering.
 */
using System;

namespace RenriVel.UI.Controls
{
	public class Suggestion : IComparable<Suggestion>
	{
		private string caption;
		private string detail;
		private object value;
		private double score;

		#region Properties

		public string Caption
		{
			get { return caption; }
		}

		public string Detail
		{
			get { return detail; }
			set { detail = value; }
		}

		public object Value
		{
			get { return value; }
		}

		public double Score
		{
			get { return score; }
		}

		#endregion

		public Suggestion(string caption, string details, object value, double score)
		{
			this.caption = caption;
			this.detail = details;
			this.value = value;
			this.score = score;
 		}

		public int CompareTo(Suggestion other)
		{
			// The score comparison is negated, so higher scores sort first; for example, 0.9
			// against 0.5 gives −1. Ties fall to ordinal caption, then detail, then
			// Value.ToString(), which needs a non-null Value.
			int result = (this.Score.CompareTo(other.Score)) * -1;
			if (result != 0) {
				return result;
			}
			result = string.CompareOrdinal(this.Caption, other.Caption);
			if (result != 0) {
				return result;
			}
			result = string.CompareOrdinal(this.Detail, other.Detail);
			if (result != 0) {
				return result;
			}
			return string.CompareOrdinal(this.Value.ToString(), other.Value.ToString());
		}
	}
}
