namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// How a scheduling response is processed, with the comment the user adds to it.
	/// </summary>
	public class ItipOptions
	{
		public ItipOptions(ItipProcessingOptions options = 0, string? comment = null)
		{
			Options = options;
			Comment = comment;
		}

		public ItipProcessingOptions Options { get; set; }

		public string? Comment { get; set; }
	}
}
