using System;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Exception indicating problem with Sieve.
/// </summary>
public class SieveException : Exception {
	/// <summary>
	/// Initializes new instance of <see cref="SieveException"/> class.
	/// </summary>
	/// <param name="str">Description or message explaining problem that occured.</param>
	public SieveException(string str) : base(str) {
	}

	/// <summary>
	/// Initializes new instance of <see cref="SieveException"/> class.
	/// </summary>
	/// <param name="str">Description or message explaining problem that occured.</param>
	/// <param name="e">Parsing exception that occurred while processing script.</param>
	public SieveException(string str, Exception e) : base(str, e) {
	}

	/// <summary>
	/// Initializes new instance of <see cref="SieveException"/> class.
	/// </summary>
	/// <param name="script">Sieve script that was being processed.</param>
	/// <param name="str">Description or message explaining problem that occured.</param>
	/// <param name="e">Parsing exception that occurred while processing script.</param>
	public SieveException(string script, string str, Exception e) : base(str + "(code: \n" + script + "\n)", e) {
	}

	/// <summary>
	/// Initializes new instance of <see cref="SieveException"/> class.
	/// </summary>
	/// <param name="script">Sieve script that was being processed.</param>
	/// <param name="str">Description or message explaining problem that occured.</param>
	public SieveException(string script, string str) : base(str + "(code: \n" + script + "\n)") {
	}
}
