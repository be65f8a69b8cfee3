namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The mouse in one frame; X and Y are on the main surface.
    /// </summary>
    public struct MouseState
    {
        public int X;
        public int Y;
        public bool LeftButton;
    }

}
