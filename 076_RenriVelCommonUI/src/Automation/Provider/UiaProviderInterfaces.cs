/*
 * Declares the UI Automation provider contracts as COM interfaces, so that managed objects can be
 * handed to the native automation core and called through their interface ids. An element first
 * exposes IRawElementProviderSimple, which answers property queries and hands out pattern objects,
 * both by numeric id of the kind AutomationPropertyIds and AutomationPatternIds list. Elements
 * inside a tree also implement IRawElementProviderFragment to navigate and report bounds, and the
 * tree's root adds IRawElementProviderFragmentRoot for hit testing and focus. The remaining
 * interfaces are the pattern objects that GetPatternProvider returns, and the enums at the end
 * carry the numbers the text and navigation calls pass.
 */
using System.Runtime.InteropServices;

// The UI Automation provider interfaces as UIAutomationCore.dll declares them (the code's own interop
// copy: BoundingRectangle is the native UiaRect, not a WPF Rect). Members are in vtable order.
namespace System.Windows.Automation.Provider
{
	/// <summary>
	/// The native UiaRect: a rectangle in screen coordinates.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct UiaRect
	{
		/// <summary>
		/// Sequential layout keeps these four doubles in this order, which the native UiaRect
		/// expects. The last two are a size, not a far corner, so a rectangle with left 10 and
		/// width 30 ends at 40.
		/// </summary>
		public double left;
		public double top;
		public double width;
		public double height;

		/// <summary>
		/// Left at its default value, so every field is zero.
		/// </summary>
		public static readonly UiaRect Empty;
	}

	/// <summary>
	/// The Guid is the interface id the native side asks for, and IUnknown-based means the
	/// interface has no IDispatch methods.
	/// </summary>
	[ComVisible(true)]
	[Guid("d6dd68d1-86fd-4332-8666-9abedea2d24c")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRawElementProviderSimple
	{
		ProviderOptions ProviderOptions { get; }

		/// <summary>
		/// Returned as a bare IUnknown pointer, so any pattern object can be handed back. Null
		/// means the element does not support that pattern.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object? GetPatternProvider(int patternId);

		/// <summary>
		/// The value crosses as a VARIANT. Null means the property is not supported here, and the
		/// core falls back to its default.
		/// </summary>
		object? GetPropertyValue(int propertyId);

		IRawElementProviderSimple? HostRawElementProvider { get; }
	}

	[ComVisible(true)]
	[Guid("f7063da8-8359-439c-9297-bbc5299a7d87")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRawElementProviderFragment : IRawElementProviderSimple
	{
		/// <summary>
		/// Returns null when no element lies in that direction, for example Parent on the root.
		/// </summary>
		IRawElementProviderFragment? Navigate(NavigateDirection direction);

		int[]? GetRuntimeId();

		UiaRect BoundingRectangle { get; }

		IRawElementProviderSimple[]? GetEmbeddedFragmentRoots();

		void SetFocus();

		IRawElementProviderFragmentRoot? FragmentRoot { get; }
	}

	[ComVisible(true)]
	[Guid("620ce2a5-ab8f-40a9-86cb-de3c75599b58")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
	{
		/// <summary>
		/// The point is in screen coordinates, the same space as BoundingRectangle.
		/// </summary>
		IRawElementProviderFragment? ElementProviderFromPoint(double x, double y);

		IRawElementProviderFragment? GetFocus();
	}

	[ComVisible(true)]
	[Guid("1d5df27c-8947-4425-b8d9-79787bb460b8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRawElementProviderHwndOverride : IRawElementProviderSimple
	{
		IRawElementProviderSimple? GetOverrideProviderForHwnd(IntPtr hwnd);
	}

	[ComVisible(true)]
	[Guid("54fcb24b-e18e-47a2-b4d3-eccbe77599a2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInvokeProvider
	{
		void Invoke();
	}

	[ComVisible(true)]
	[Guid("fb8b03af-3bdf-48d4-bd36-1a65793be168")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISelectionProvider
	{
		/// <summary>
		/// Returns an empty array rather than null when nothing is selected.
		/// </summary>
		IRawElementProviderSimple[] GetSelection();

		bool CanSelectMultiple { get; }

		bool IsSelectionRequired { get; }
	}

	[ComVisible(true)]
	[Guid("2acad808-b2d4-452d-a407-91ff1ad167b2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISelectionItemProvider
	{
		/// <summary>
		/// Select replaces the current selection, while AddToSelection and RemoveFromSelection
		/// change it by one item.
		/// </summary>
		void Select();

		void AddToSelection();

		void RemoveFromSelection();

		bool IsSelected { get; }

		IRawElementProviderSimple? SelectionContainer { get; }
	}

	[ComVisible(true)]
	[Guid("c7935180-6fb3-4201-b174-7df73adbf64a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IValueProvider
	{
		/// <summary>
		/// The string crosses as a null-terminated UTF-16 pointer.
		/// </summary>
		void SetValue([MarshalAs(UnmanagedType.LPWStr)] string value);

		string? Value { get; }

		bool IsReadOnly { get; }
	}

	[ComVisible(true)]
	[Guid("36dc7aef-33e6-4691-afe1-2be7274b3d33")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRangeValueProvider
	{
		void SetValue(double value);

		double Value { get; }

		bool IsReadOnly { get; }

		double Maximum { get; }

		double Minimum { get; }

		double LargeChange { get; }

		double SmallChange { get; }
	}

	[ComVisible(true)]
	[Guid("b38b8077-1fc3-42a5-8cae-d40c2215055a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IScrollProvider
	{
		void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount);

		/// <summary>
		/// Takes percentages from 0 to 100; the UI Automation value -1 leaves that axis unscrolled.
		/// </summary>
		void SetScrollPercent(double horizontalPercent, double verticalPercent);

		double HorizontalScrollPercent { get; }

		double VerticalScrollPercent { get; }

		double HorizontalViewSize { get; }

		double VerticalViewSize { get; }

		bool HorizontallyScrollable { get; }

		bool VerticallyScrollable { get; }
	}

	[ComVisible(true)]
	[Guid("2360c714-4bf1-4b26-ba65-9b21316127eb")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IScrollItemProvider
	{
		void ScrollIntoView();
	}

	[ComVisible(true)]
	[Guid("d847d3a5-cab0-4a98-8c32-ecb45c59ad24")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IExpandCollapseProvider
	{
		void Expand();

		void Collapse();

		ExpandCollapseState ExpandCollapseState { get; }
	}

	[ComVisible(true)]
	[Guid("56d00bd0-c4f4-433c-a836-1a52a57e0892")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IToggleProvider
	{
		void Toggle();

		ToggleState ToggleState { get; }
	}

	[ComVisible(true)]
	[Guid("b17d6187-0907-464b-a168-0ef17a1572b1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGridProvider
	{
		/// <summary>
		/// Row and column count from zero.
		/// </summary>
		IRawElementProviderSimple? GetItem(int row, int column);

		int RowCount { get; }

		int ColumnCount { get; }
	}

	[ComVisible(true)]
	[Guid("d02541f1-fb81-4d64-ae32-f520f8a6dbd1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGridItemProvider
	{
		int Row { get; }

		int Column { get; }

		int RowSpan { get; }

		int ColumnSpan { get; }

		IRawElementProviderSimple? ContainingGrid { get; }
	}

	[ComVisible(true)]
	[Guid("9c860395-97b3-490a-b52a-858cc22af166")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITableProvider : IGridProvider
	{
		IRawElementProviderSimple[] GetRowHeaders();

		IRawElementProviderSimple[] GetColumnHeaders();

		RowOrColumnMajor RowOrColumnMajor { get; }
	}

	[ComVisible(true)]
	[Guid("5347ad7b-c355-46f8-aff5-909033582f63")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITextRangeProvider
	{
		ITextRangeProvider Clone();

		bool Compare(ITextRangeProvider range);

		/// <summary>
		/// Returns a negative number, zero or a positive number as this endpoint lies before, at or
		/// after the target endpoint.
		/// </summary>
		int CompareEndpoints(Text.TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, Text.TextPatternRangeEndpoint targetEndpoint);

		void ExpandToEnclosingUnit(Text.TextUnit unit);

		ITextRangeProvider? FindAttribute(int attribute, object value, bool backward);

		ITextRangeProvider? FindText(string text, bool backward, bool ignoreCase);

		object? GetAttributeValue(int attribute);

		/// <summary>
		/// Holds four values per line of text in UiaRect order (left, top, width, height), so two
		/// lines give eight values.
		/// </summary>
		double[] GetBoundingRectangles();

		IRawElementProviderSimple? GetEnclosingElement();

		/// <summary>
		/// A maxLength of -1 asks for the whole text.
		/// </summary>
		string GetText(int maxLength);

		/// <summary>
		/// Returns how many units the range actually moved, which can be fewer than count at the
		/// document's ends.
		/// </summary>
		int Move(Text.TextUnit unit, int count);

		int MoveEndpointByUnit(Text.TextPatternRangeEndpoint endpoint, Text.TextUnit unit, int count);

		void MoveEndpointByRange(Text.TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, Text.TextPatternRangeEndpoint targetEndpoint);

		void Select();

		void AddToSelection();

		void RemoveFromSelection();

		void ScrollIntoView(bool alignToTop);

		IRawElementProviderSimple[] GetChildren();
	}
}

namespace System.Windows.Automation.Provider.Text
{
	/// <summary>
	/// The native TextUnit: the units a text range moves and expands by.
	/// </summary>
	public enum TextUnit
	{
		/// <summary>
		/// These numbers are sent as integers across the interop boundary, so they must match the
		/// native values; units run from smallest to largest.
		/// </summary>
		Character = 0,
		Format = 1,
		Word = 2,
		Line = 3,
		Paragraph = 4,
		Page = 5,
		Document = 6,
	}

	/// <summary>
	/// The native TextPatternRangeEndpoint: the start or the end of a text range.
	/// </summary>
	public enum TextPatternRangeEndpoint
	{
		Start = 0,
		End = 1,
	}
}

namespace System.Windows.Automation
{
	/// <summary>
	/// The native NavigateDirection: where <see cref="Provider.IRawElementProviderFragment.Navigate"/> moves.
	/// </summary>
	public enum NavigateDirection
	{
		/// <summary>
		/// The numbers must match the native NavigateDirection values, which the core passes as
		/// integers.
		/// </summary>
		Parent = 0,
		NextSibling = 1,
		PreviousSibling = 2,
		FirstChild = 3,
		LastChild = 4,
	}
}
