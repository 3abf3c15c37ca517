using System;
using System.Diagnostics;

namespace BugMe.Report
{
	/// <summary>
	/// Represents a stack frame.
	/// </summary>
	public class StackFrameInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StackFrameInformation"/> class.
		/// </summary>
		/// <param name="frame">The stack frame.</param>
		public StackFrameInformation(StackFrame frame)
		{
			// A frame without a method cannot be described, so it is rejected instead of producing
			// a partial record.
			this.Method = new MethodInformation(frame.GetMethod() ?? throw new ArgumentNullException("frame.GetMethod()"));
			this.ILOffset = frame.GetILOffset();
			this.NativeOffset = frame.GetNativeOffset();
			// A missing source file becomes an empty string; line and column are then zero.
			this.FileName = frame.GetFileName() ?? "";
			this.FileLine = frame.GetFileLineNumber();
			this.FileColumn = frame.GetFileColumnNumber();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StackFrameInformation"/> class.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="ilOffset">The MSIL byte offset within the method used to generate the current call stack frame.</param>
		/// <param name="nativeOffset">The native offset used to generate the current call stack frame.</param>
		/// <param name="fileName">Filename of the execution point.</param>
		/// <param name="fileLine">Line number of the execution point.</param>
		/// <param name="fileColumn">Column number of the execution point.</param>
		public StackFrameInformation(MethodInformation method, int ilOffset, int nativeOffset, string fileName, int fileLine, int fileColumn)
		{
			// Only the method is required; the offsets and file position are stored unchecked.
			this.Method = method ?? throw new ArgumentNullException("method");
			this.ILOffset = ilOffset;
			this.NativeOffset = nativeOffset;
			this.FileName = fileName;
			this.FileLine = fileLine;
			this.FileColumn = fileColumn;
		}

		/// <summary>
		/// Gets the method.
		/// </summary>
		public MethodInformation Method { get; private set; }
		
		/// <summary>
		/// Gets the MSIL byte offset within the method used to generate the current call stack frame.
		/// </summary>
		public int ILOffset { get; private set; }
		
		/// <summary>
		/// Gets the native offset used to generate the current call stack frame.
		/// </summary>
		public int NativeOffset { get; private set; }
		
		/// <summary>
		/// Gets the filename of the execution point.
		/// </summary>
		public string FileName { get; private set; }
		
		/// <summary>
		/// Gets the line number of the execution point.
		/// </summary>
		public int FileLine { get; private set; }
		
		/// <summary>
		/// Gets the column number of the execution point.
		/// </summary>
		public int FileColumn { get; private set; }
	}
}
