namespace RenriVel.Utils.Text;

/// <summary>
/// The format arguments handed to <see cref="TextWriterExtensions"/>'s WriteFormat: up to three
/// single arguments without an array, or an array of any length.
/// </summary>
internal readonly struct ParamsArray
{
	private readonly object? arg0;
	private readonly object? arg1;
	private readonly object? arg2;
	private readonly object?[]? args;

	public ParamsArray(object? arg0)
	{
		this.arg0 = arg0;
		this.Length = 1;
	}

	public ParamsArray(object? arg0, object? arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.Length = 2;
	}

	public ParamsArray(object? arg0, object? arg1, object? arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.Length = 3;
	}

	public ParamsArray(object?[] args)
	{
		this.args = args;
		this.Length = args.Length;
	}

	public int Length { get; }

	public object? this[int index] => this.args != null ? this.args[index] : index switch
	{
		0 => this.arg0,
		1 => this.arg1,
		2 => this.arg2,
		_ => throw new IndexOutOfRangeException(),
	};
}
