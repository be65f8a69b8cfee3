namespace SelbeVel.General
{
    /// <summary>
    /// A colour with its components in the range 0 to 1.
    /// </summary>
    public struct Color
    {
        public static readonly Color Black = new Color(0, 0, 0, 1);

        public float R;
        public float G;
        public float B;
        public float A;

        public Color(float aR, float aG, float aB, float aA)
        {
            R = aR;
            G = aG;
            B = aB;
            A = aA;
        }

        /// <summary>
        /// Keeps the RGB of aColor and sets the alpha.
        /// </summary>
        public Color(Color aColor, float aAlpha)
        {
            R = aColor.R;
            G = aColor.G;
            B = aColor.B;
            A = aAlpha;
        }
    }

}
