using System;

namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The buttons of one pad down in one frame, by number.
    /// </summary>
    public class JoypadState
    {
        private int[] mButtonsDown;

        public JoypadState(params int[] aButtonsDown)
        {
            mButtonsDown = aButtonsDown;
        }

        public bool IsButtonDown(int aButton)
        {
            return Array.IndexOf(mButtonsDown, aButton) >= 0;
        }
    }

}
