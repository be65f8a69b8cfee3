/*
 * Text anchoring for Painter.DrawText; LEFT_TOP is its only value.
 */
namespace SelbeVel.Graphics
{
    public enum Alignment
    {
        LEFT_TOP
    }

}
