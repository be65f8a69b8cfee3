/*
 * How a surface blends what is drawn; NORMAL is its only mode.
 */
namespace SelbeVel.Graphics
{
    public enum BLEND_MODE
    {
        NORMAL
    }

}
