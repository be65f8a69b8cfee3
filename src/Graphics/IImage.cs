namespace SelbeVel.Graphics
{
    /// <summary>
    /// An image made by the core engine's display.
    /// </summary>
    public interface IImage
    {
        /// <summary>
        /// Draws the image at X, Y scaled by ScaleX, ScaleY, with the surface's current Color and
        /// BlendMode.
        /// </summary>
        void Draw(IDrawableSurface aSurface, Transformation aTransformation);
    }

}
