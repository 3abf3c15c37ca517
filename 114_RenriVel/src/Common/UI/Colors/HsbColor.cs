using System;
using System.Drawing;
using System.Text;

namespace RenriVel.Common.UI.Colors;

/// <summary>
/// Hue/saturation/brightness colour with alpha. Hue is 0–359, S and B are 0–1, and A is 0–255.
/// </summary>
public struct HsbColor
{
    // ====== Fields =====
    private int _alpha;
    private double _hue;
    private bool _isEmpty;
    private double _brightness;
    private double _saturation;
    // ====== Public static members ======

    public static readonly HsbColor Empty = new() { IsEmpty = true };

    // ====== Constructors ======

    public HsbColor(double hue, double saturation, double brightness)
        : this(255, hue, saturation, brightness)
    {
    }

    public HsbColor(int alpha, double hue, double saturation, double brightness)
    {
        // The constructor only caps values upwards. Negative inputs and alpha pass unclamped,
        // unlike the property setters.
        _hue = Math.Min(359, hue);
        _saturation = Math.Min(1, saturation);
        _brightness = Math.Min(1, brightness);
        _alpha = alpha;
        _isEmpty = false;
    }

    public HsbColor(Color color)
    {
        _alpha = color.A;
        _hue = color.GetHue();
        var max = Math.Max(color.R, Math.Max(color.G, color.B));
        var min = Math.Min(color.R, Math.Min(color.G, color.B));
        // Black gets saturation 0 to avoid dividing by zero. Example: (200, 100, 100) gives S =
        // 0.5 and B ≈ 0.78.
        _saturation = max == 0 ? 0 : 1.0 - (1.0 * min / max);
        _brightness = max / 255.0;
        _isEmpty = false;
    }

    // ====== Overriding operators ======

    /// <summary>
    /// Test for value equality between two <see cref="HsbColor"/> instances.
    /// </summary>
    public static bool operator ==(HsbColor a, HsbColor b)
    {
        // IsEmpty is ignored, so Empty equals default(HsbColor) and any other all-zero instance.
        return a.H == b.H && a.B == b.B && a.S == b.S && a.A == b.A;
    }

    /// <summary>
    /// Implicitly converts a Color to a new HsbColor.
    /// </summary>
    public static implicit operator HsbColor(Color color)
    {
        return new HsbColor(color);
    }

    /// <summary>
    /// Implicitly converts an HsbColor to a new Color, including the alpha value.
    /// </summary>
    public static implicit operator Color(HsbColor color)
    {
        return color.ToRgbColor();
    }

    public static bool operator !=(HsbColor a, HsbColor b)
    {
        return !(a == b);
    }

    // ====== Overriding methods ======

    public override bool Equals(object obj)
    {
        if (obj is HsbColor)
        {
            var color = (HsbColor)obj;
            return this == color;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override string ToString()
    {
        // Alpha is not included in the text.
        var sb = new StringBuilder();
        sb.Append(GetType().Name);
        sb.Append(" [");
        sb.Append("H=");
        sb.Append(H);
        sb.Append(", S=");
        sb.Append(S);
        sb.Append(", B=");
        sb.Append(B);
        sb.Append("]");
        return sb.ToString();
    }
    // ***********************************************************************
    // Public properties
    // ***********************************************************************

    /// <summary>
    /// Gets or sets a value indicating the alpha component of the <see cref="HsbColor"/> Hue.
    /// </summary>
    public int A
    {
        get => _alpha;
        set => _alpha = Math.Min(255, Math.Max(0, value));
    }

    /// <summary>
    /// Gets or sets a value indicating the Hue component of the <see cref="HsbColor"/> Hue.
    /// </summary>
    public double H
    {
        get => _hue;
        // Hue wraps by jumping rather than by modulo. For example, 370 becomes 0 and -10 becomes
        // 359.
        set
        {
            _hue = value;
            if (_hue > 359)
            {
                _hue = 0;
            }

            if (_hue < 0)
            {
                _hue = 359;
            }
        }
    }

    public bool IsEmpty
    {
        get => _isEmpty;
        internal set => _isEmpty = value;
    }

    /// <summary>
    /// Gets or sets a value indicating the Brightness component of the <see cref="HsbColor"/> Hue.
    /// </summary>
    public double B
    {
        get => _brightness;
        set => _brightness = Math.Min(1, Math.Max(0, value));
    }

    /// <summary>
    /// Gets or sets a value indicating the Saturation component of the <see cref="HsbColor"/> Hue.
    /// </summary>
    public double S
    {
        get => _saturation;
        set => _saturation = Math.Min(1, Math.Max(0, value));
    }

    /// <summary>
    /// Converts the instance to Color, including opacity.
    /// </summary>
    public Color ToRgbColor()
    {
        return ToRgbColor(A);
    }

    /// <summary>
    /// Converts the instance to Color, and sets the Color.A to the given value.
    /// </summary>
    public Color ToRgbColor(int alpha)
    {
        // Hi is the 60° sector (0–5) and f is the fraction within it. Example: H = 90 and S = B =
        // 1 give Hi 1 and f 0.5. Then q = Convert.ToInt32(127.5) = 128, so the result is (128,
        // 255, 0).
        var Hi = Convert.ToInt32(Math.Floor(H / 60)) % 6;
        var f = (H / 60) - Math.Floor(H / 60);

        var value = B * 255;
        // Convert.ToInt32 rounds half to even instead of truncating.
        var v = Convert.ToInt32(value);
        var p = Convert.ToInt32(value * (1 - S));
        var q = Convert.ToInt32(value * (1 - (f * S)));
        var t = Convert.ToInt32(value * (1 - ((1 - f) * S)));

        if (Hi == 0)
        {
            return Color.FromArgb(alpha, v, t, p);
        }
        else if (Hi == 1)
        {
            return Color.FromArgb(alpha, q, v, p);
        }
        else if (Hi == 2)
        {
            return Color.FromArgb(alpha, p, v, t);
        }
        else if (Hi == 3)
        {
            return Color.FromArgb(alpha, p, q, v);
        }
        else if (Hi == 4)
        {
            return Color.FromArgb(alpha, t, p, v);
        }
        else
        {
            return Color.FromArgb(alpha, v, p, q);
        }
    }
}
