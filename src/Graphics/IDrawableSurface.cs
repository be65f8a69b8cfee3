using SelbeVel.General;

namespace SelbeVel.Graphics
{
    /// <summary>
    /// A surface to draw on. Color is the tint of what is drawn next. The core engine implements
    /// it.
    /// </summary>
    public interface IDrawableSurface
    {
        int Width { get; }
        int Height { get; }
        Color Color { get; set; }
        BLEND_MODE BlendMode { get; set; }
        bool Smoothing { get; set; }

        void Clear(Color aColor);
        void ResetMatrix();
    }

}
