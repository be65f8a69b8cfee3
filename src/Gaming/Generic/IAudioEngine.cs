/*
 * Sound side of a core engine; it declares no members.
 */
namespace SelbeVel.Gaming.Generic
{
    public interface IAudioEngine
    {
    }

}
