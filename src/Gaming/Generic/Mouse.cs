namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The mouse of this frame, as App processed it.
    /// </summary>
    public static class Mouse
    {
        private static MouseState mState;

        public static MouseState State
        {
            get
            {
                return mState;
            }
        }

        public static void Process(MouseState aState)
        {
            mState = aState;
        }
    }

}
