using System.CodeDom.Compiler;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial struct SIZE
{
    public int cx;

    public int cy;

    /// <summary>
    /// Initializes a new instance of the <see cref="SIZE" /> structure.
    /// </summary>
    /// <param name="value">The given <see cref="Size" />.</param>
    public SIZE(Size value)
        : this(value.Width, value.Height)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SIZE" /> structure.
    /// </summary>
    /// <param name="width">The width of the new <see cref="SIZE" />.</param>
    /// <param name="height">The height of the new <see cref="SIZE" />.</param>
    public SIZE(int width, int height)
    {
        cx = width;
        cy = height;
    }
}

partial struct SIZE
{
    /// <summary>
    /// Gets the width, in pixels, of the <see cref="SIZE" />.
    /// </summary>
    public readonly int Width => cx;
}

partial struct SIZE
{
    /// <summary>
    /// Gets the height, in pixels, of the <see cref="SIZE" />.
    /// </summary>
    public readonly int Height => cy;
}

partial struct SIZE
{
    /// <summary>
    /// Tests whether the width and height of the current <see cref="SIZE" />
    /// is zero.
    /// </summary>
    public readonly bool IsEmpty => cx == 0 && cy == 0;
}

partial struct SIZE
{
    /// <summary>
    /// Converts the given <see cref="SIZE" /> into a <see cref="Size" />.
    /// </summary>
    /// <param name="value">The <see cref="SIZE" /> to convert.</param>
    /// <returns>A <see cref="Size" /> representing the value of the given <see cref="SIZE" />.</returns>
    public static implicit operator Size(SIZE value) => new Size(value.cx, value.cy);

    /// <summary>
    /// Converts the given <see cref="Size" /> into a <see cref="SIZE" />.
    /// </summary>
    /// <param name="value">The <see cref="Size" /> to convert.</param>
    /// <returns>A <see cref="SIZE" /> representing the value of the given <see cref="Size" />.</returns>
    public static implicit operator SIZE(Size value) => new SIZE(value);
}
