/*
 * A pair of float coordinates, used for positions and sizes.
 */
namespace SelbeVel.General
{
    public struct Vector2D
    {
        public float X;
        public float Y;

        public Vector2D(float aX, float aY)
        {
            X = aX;
            Y = aY;
        }
    }

}
