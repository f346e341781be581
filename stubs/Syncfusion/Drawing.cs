// Stand-in for Syncfusion Essential Windows Forms: brushes used to paint panels and grid cells.
using System.Drawing;

namespace Syncfusion.Drawing
{
    /// <summary>Direction of a two-colour fill.</summary>
    public enum GradientStyle
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        ForwardDiagonal = 3,
        BackwardDiagonal = 4,
        PathEllipse = 5,
        PathRectangle = 6,
    }

    /// <summary>A solid colour, or a gradient from BackColor to GradientColor.</summary>
    public class BrushInfo
    {
        public BrushInfo(Color color) { Style = GradientStyle.None; BackColor = color; GradientColor = color; }

        public BrushInfo(GradientStyle style, Color from, Color to) { Style = style; BackColor = from; GradientColor = to; }

        public GradientStyle Style { get; private set; }
        public Color BackColor { get; private set; }
        public Color GradientColor { get; private set; }
    }
}
