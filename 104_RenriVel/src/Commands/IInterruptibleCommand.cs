namespace RenriVel.Commands
{
	using RenriVel.Data;
	
	public interface IInterruptibleCommand
	{
		/// <summary>
		/// Command that continues the interrupted work.
		/// </summary>
		Command GetContinuation();
	}
}
