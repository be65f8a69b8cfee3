/*
 * Position and scale for one image draw; by default unscaled at the origin.
 */
namespace SelbeVel.Graphics
{
    public class Transformation
    {
        public float X = 0;
        public float Y = 0;
        public float ScaleX = 1;
        public float ScaleY = 1;
    }

}
