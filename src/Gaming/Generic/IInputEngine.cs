/*
 * Reports a core's keyboard, joypad and mouse states when queried.
 */
namespace SelbeVel.Gaming.Generic
{
    public interface IInputEngine
    {
        KeyboardState GetKeyboardState();
        JoypadState[] GetJoyPadStates();
        MouseState GetMouseState();
    }

}
