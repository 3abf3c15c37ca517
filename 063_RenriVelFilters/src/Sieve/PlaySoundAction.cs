using System;

using RenriVel.Storage.Application;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Sieve Play sound action. Plays sound specified by <see cref="Filename"/>.
/// </summary>
/// <param name="filename">Filename of sound.</param>
internal class PlaySoundAction(string filename) : ISieveAction {
	/// <summary>
	/// Gets filename of sound to play by this action.
	/// </summary>
	public string Filename { get; init; } = filename;

	/// <inheritdoc />
	public void Perform(Func<string, Folder> getFolderByPath) {
	}

	/// <inheritdoc />
	public override string ToString() => "play-sound";
}
