/*
 * IsKeyDown does a linear search of the array given at construction; Empty, built with no
 * arguments, holds a zero-length array and so reports no key down.
 */
using System;

namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The keys down in one frame.
    /// </summary>
    public class KeyboardState
    {
        public static readonly KeyboardState Empty = new KeyboardState();

        private ConsoleKey[] mKeysDown;

        public KeyboardState(params ConsoleKey[] aKeysDown)
        {
            mKeysDown = aKeysDown;
        }

        public bool IsKeyDown(ConsoleKey aKey)
        {
            return Array.IndexOf(mKeysDown, aKey) >= 0;
        }
    }

}
