namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The keyboard of this frame, as App processed it.
    /// </summary>
    public static class Keyboard
    {
        private static KeyboardState mState = KeyboardState.Empty;

        public static KeyboardState State
        {
            get
            {
                return mState;
            }
        }

        public static void Process(KeyboardState aState)
        {
            mState = aState;
        }
    }

}
