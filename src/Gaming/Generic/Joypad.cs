namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The pads of this frame, as App processed them.
    /// </summary>
    public static class Joypad
    {
        private static JoypadState[] mStates;

        public static JoypadState[] States
        {
            get
            {
                return mStates;
            }
        }

        public static void Initialize()
        {
            mStates = new JoypadState[0];
        }

        public static void Process(JoypadState[] aStates)
        {
            mStates = aStates;
        }
    }

}
