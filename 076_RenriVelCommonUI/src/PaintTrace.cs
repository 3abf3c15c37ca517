using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace RenriVel.Common.UI;

/// <summary>
/// Optional process-wide tap on invalidations. Set <see cref="Sink"/> to receive
/// each event; the Control is passed when available to attribute blame.
/// </summary>
public static class PaintTrace
{
  public static Action<Control, string>? Sink { get; set; }

  /// <summary>Optional second sink, used by ControlLib's expensive-paint
  /// watchdog to highlight known-suspect invalidations (e.g. Form.Refresh).</summary>
  public static Action<Control, string>? WarningSink { get; set; }

  /// <summary>
  /// Optional sink that records a pending WindowState transition.
  /// </summary>
  public static Action<Form, FormWindowState, string>? WindowStateChanging { get; set; }

  /// <summary>
  /// Only Sink is checked; WarningSink and WindowStateChanging may be set while this is false.
  /// </summary>
  public static bool IsEnabled => Sink != null;

  /// <summary>
  /// General-purpose diagnostic line into the same sink. Silent when no sink is wired.
  /// </summary>
  public static void Mark(string text) => Sink?.Invoke(null, text);

  public static void Mark(Control control, string text)
    => Sink?.Invoke(control, text);

  /// <summary>
  /// Like <see cref="Mark(Control, string)"/> but appends a short caller
  /// stack. Skips this method's own frames, then prints
  /// the next <paramref name="frameCount"/> frames outward.
  /// </summary>
  public static void MarkWithStack(Control control, string text, int frameCount = 12)
  {
    // The sink is read once into a local so a concurrent reset to null between the check and the
    // call cannot throw.
    var sink = Sink;
    if (sink == null)
      return;
    sink(control, text + Callers(frameCount));
  }

  /// <summary>
  /// Surface an invalidation that would be a candidate trigger for an
  /// expensive-paint cascade — for instance, a global Refresh().
  /// Emits the text with a caller stack to <see cref="WarningSink"/> when wired.
  /// </summary>
  public static void Warn(Control control, string text, int frameCount = 30)
  {
    var sink = WarningSink;
    if (sink == null)
      return;
    sink(control, text + Callers(frameCount));
  }

  private static string Callers(int frameCount)
  {
    var sb = new StringBuilder();
    // Skipping two frames drops Callers and the public MarkWithStack or Warn that called it, so
    // the list starts at their caller.
    var st = new StackTrace(skipFrames: 2, fNeedFileInfo: false);
    foreach (var f in st.GetFrames())
    {
      // Post-decrement lets exactly frameCount frames through; zero yields an empty suffix, and a
      // negative count never reaches zero so every frame is listed.
      if (frameCount-- == 0)
        break;
      var m = f.GetMethod();
      sb.Append(sb.Length == 0 ? " at " : " < ")
        .Append(m?.DeclaringType?.Name)
        .Append('.')
        .Append(m?.Name);
    }
    return sb.ToString();
  }
}
