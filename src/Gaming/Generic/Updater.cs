/*
 * Callback for a core's update and render events, given the frame's delta.
 */
namespace SelbeVel.Gaming.Generic
{
    public delegate void Updater(float aDeltaTime);

}
