using System.Threading;

namespace RenriVel.Import
{
	/// <summary>
	/// Base of every importer: reads one source (a file, a folder tree, another program's store)
	/// and puts its items into the folders an <see cref="IImportTarget"/> names, reporting to an
	/// <see cref="IImportProgress"/>.
	/// </summary>
	public abstract class Importer
	{
		/// <summary>
		/// Runs the import.
		/// </summary>
		public abstract void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress);

		/// <summary>
		/// The amount of work this importer will do, in the units its progress reports use. A job
		/// with several importers shares its progress bar out by these estimates. An importer
		/// that cannot tell counts as one unit.
		/// </summary>
		public virtual long GetCountEstimate()
		{
			return 1;
		}
	}
}
