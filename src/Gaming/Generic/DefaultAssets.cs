using SelbeVel.General;
using SelbeVel.Graphics;

namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// Assets made through the core engine while App runs.
    /// </summary>
    public static class DefaultAssets
    {
        public static class Images
        {
            private static IImage mPixel;
            /// <summary>
            /// A 1x1 white image; null while App is not started.
            /// </summary>
            public static IImage Pixel
            {
                get
                {
                    return mPixel;
                }
                internal set
                {
                    mPixel = value;
                }
            }
        }

        public static void Initialize(ICoreEngine aCore)
        {
            Images.Pixel = aCore.DisplayEngine.CreateImage(1, 1, Palette.WHITE);
        }

        public static void Dispose()
        {
            Images.Pixel = null;
        }
    }

}
