/*
 * A Sieve filter action, performed with a callback that resolves folder paths to folders.
 */
using RenriVel.Protocols.SieveScriptCompilerLib.Syntax;
using RenriVel.Storage.Application;
using System;

namespace RenriVel.Filters.Sieve
{
	public interface ISieveAction
	{
		void Perform(Func<string, Folder> getFolderByPath);
		string ToString();
	}
}
