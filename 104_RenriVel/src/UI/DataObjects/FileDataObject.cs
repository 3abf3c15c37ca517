// The files a drag-and-drop or the clipboard carries beside plain paths: virtual files (a FileGroupDescriptor with
// one FileContents entry per file, as a mail program drags its messages) and promised files ("FilePromise").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;
using WinApi;
using IDataObject = System.Windows.Forms.IDataObject;
using ComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace RenriVel.UI.DataObjects;

public class FileDataObject
{
	private const string FileGroupDescriptorW = "FileGroupDescriptorW";
	private const string FileGroupDescriptor = "FileGroupDescriptor";
	private const string FileContents = "FileContents";
	private const string FilePromise = "FilePromise";

	// FILEDESCRIPTORW / FILEDESCRIPTORA: 72 bytes of fields, then the name of MAX_PATH characters.
	private const int DescriptorFieldsSize = 72;
	private const int MaxPath = 260;

	private readonly IDataObject dataObject;
	private readonly string[] fileNames;

	public FileDataObject(IDataObject dataObject)
	{
		this.dataObject = dataObject;
		this.fileNames = ReadFileNames(dataObject);
	}

	/// <summary>The names of the virtual files, in the order of their contents.</summary>
	public IReadOnlyList<string> FileNames => fileNames;

	/// <summary>Whether the virtual files are Outlook messages (.msg), all of them.</summary>
	public bool IsValidMsgData =>
		fileNames.Length > 0 && fileNames.All(n => UIUtils.GetItemType(n) == UIUtils.FileItemType.OutlookMessage);

	/// <summary>The data in <paramref name="format"/>; for FileContents the contents of every virtual file (a Stream[]).</summary>
	public object GetData(string format)
	{
		if (format == FileContents)
			return Enumerable.Range(0, fileNames.Length).Select(i => GetFileContents(dataObject, i)).ToArray();

		return dataObject.GetData(format);
	}

	public static bool IsFileDataObject(IDataObject dataObject) =>
		dataObject != null && (dataObject.GetDataPresent(FileGroupDescriptorW) || dataObject.GetDataPresent(FileGroupDescriptor));

	public static bool IsFilePromise(IDataObject dataObject) =>
		dataObject != null && dataObject.GetDataPresent(FilePromise);

	/// <summary>Whether any virtual file is of one of the <paramref name="types"/> (told by its name).</summary>
	public static bool ContainsFileOfType(IDataObject dataObject, params UIUtils.FileItemType[] types) =>
		IsFileDataObject(dataObject) && ReadFileNames(dataObject).Any(n => types.Contains(UIUtils.GetItemType(n)));

	/// <summary>
	/// Hands each promised file (its path) to <paramref name="onFile"/>; false when the data holds no promised files.
	/// </summary>
	public static bool ReceivePromisedFiles(IDataObject dataObject, Action<string> onFile)
	{
		if (!IsFilePromise(dataObject))
			return false;

		string[] paths = dataObject.GetData(FilePromise) switch
		{
			string[] many => many,
			string one => new[] { one },
			_ => Array.Empty<string>()
		};

		foreach (string path in paths)
			onFile(path);

		return paths.Length > 0;
	}

	/// <summary>
	/// Writes the virtual files to a new temporary folder under their own names and returns their paths (files
	/// whose contents cannot be read are left out).
	/// </summary>
	public static string[] SaveFilesToTemp(IWin32Window owner, IDataObject dataObject)
	{
		string[] names = ReadFileNames(dataObject);
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);

		var paths = new List<string>();
		for (int i = 0; i < names.Length; i++)
		{
			using Stream contents = GetFileContents(dataObject, i);
			if (contents == null)
				continue;

			string name = string.Concat(Path.GetFileName(names[i]).Split(Path.GetInvalidFileNameChars()));
			if (name.Length == 0)
				name = "file" + i;

			string path = Path.Combine(folder, name);
			// Two virtual files of one name get distinct temporary files.
			for (int n = 2; File.Exists(path); n++)
				path = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + " (" + n + ")" + Path.GetExtension(name));

			using (var file = File.Create(path))
				contents.CopyTo(file);
			paths.Add(path);
		}

		return paths.ToArray();
	}

	private static string[] ReadFileNames(IDataObject dataObject)
	{
		bool unicode = dataObject.GetDataPresent(FileGroupDescriptorW);
		if (!(dataObject.GetData(unicode ? FileGroupDescriptorW : FileGroupDescriptor) is MemoryStream stream))
			return Array.Empty<string>();

		byte[] data = stream.ToArray();
		if (data.Length < 4)
			return Array.Empty<string>();

		int count = BitConverter.ToInt32(data, 0);
		int nameSize = unicode ? MaxPath * 2 : MaxPath;
		int descriptorSize = DescriptorFieldsSize + nameSize;
		var names = new List<string>(Math.Max(0, count));

		for (int i = 0; i < count && 4 + (i + 1) * descriptorSize <= data.Length; i++)
		{
			int nameOffset = 4 + i * descriptorSize + DescriptorFieldsSize;
			string name = unicode
				? Encoding.Unicode.GetString(data, nameOffset, nameSize)
				: Encoding.Default.GetString(data, nameOffset, nameSize);
			int end = name.IndexOf('\0');
			names.Add(end >= 0 ? name.Substring(0, end) : name);
		}

		return names.ToArray();
	}

	/// <summary>The contents of the virtual file at <paramref name="index"/> read into memory; null when not available.</summary>
	private static Stream GetFileContents(IDataObject dataObject, int index)
	{
		if (dataObject is not ComDataObject comDataObject)
			return index == 0 ? dataObject.GetData(FileContents) as Stream : null;

		var format = new FORMATETC
		{
			cfFormat = (short)DataFormats.GetFormat(FileContents).Id,
			dwAspect = DVASPECT.DVASPECT_CONTENT,
			lindex = index,
			ptd = IntPtr.Zero,
			tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_HGLOBAL
		};

		STGMEDIUM medium;
		try
		{
			comDataObject.GetData(ref format, out medium);
		}
		catch (COMException)
		{
			return null;
		}

		try
		{
			var result = new MemoryStream();
			if (medium.tymed == TYMED.TYMED_ISTREAM)
			{
				var comStream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
				var buffer = new byte[64 * 1024];
				IntPtr readPtr = Marshal.AllocCoTaskMem(sizeof(int));
				try
				{
					while (true)
					{
						comStream.Read(buffer, buffer.Length, readPtr);
						int read = Marshal.ReadInt32(readPtr);
						if (read <= 0)
							break;
						result.Write(buffer, 0, read);
					}
				}
				finally
				{
					Marshal.FreeCoTaskMem(readPtr);
					Marshal.ReleaseComObject(comStream);
				}
			}
			else if (medium.tymed == TYMED.TYMED_HGLOBAL)
			{
				IntPtr pointer = Win32.GlobalLock(medium.unionmember);
				try
				{
					var bytes = new byte[(int)Win32.GlobalSize(medium.unionmember).ToUInt32()];
					Marshal.Copy(pointer, bytes, 0, bytes.Length);
					result.Write(bytes, 0, bytes.Length);
				}
				finally
				{
					Win32.GlobalUnlock(medium.unionmember);
				}
			}
			else
			{
				return null;
			}

			result.Position = 0;
			return result;
		}
		finally
		{
			ReleaseStgMedium(ref medium);
		}
	}

	[DllImport("ole32.dll")]
	private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);
}
