using System;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The corners of a rectangle that <see cref="Shapes.GetRectanglePath"/> rounds.
    /// </summary>
    [Flags]
    public enum Corners
    {
        BottomLeft = 0x01,
        BottomRight = 0x02,
    }
}
