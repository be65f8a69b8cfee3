using SelbeVel.General;
using SelbeVel.Graphics;

namespace SelbeVel.Gaming.Generic
{
    public interface IDisplayEngine
    {
        IDrawableSurface MainSurface { get; }

        /// <summary>
        /// A solid image of one colour.
        /// </summary>
        IImage CreateImage(int aWidth, int aHeight, Color aColor);
    }

}
