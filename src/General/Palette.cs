/*
 * Named colours with full alpha and components from 0 to 1.
 */
namespace SelbeVel.General
{
    public static class Palette
    {
        public static readonly Color WHITE = new Color(1, 1, 1, 1);
        public static readonly Color DARK_GRAY = new Color(0.25f, 0.25f, 0.25f, 1);
    }

}
