using SelbeVel.General;

namespace SelbeVel.Graphics
{
    public class Painter
    {
        private IDrawableSurface mSurface;

        public Painter(IDrawableSurface aSurface)
        {
            mSurface = aSurface;
        }

        /// <summary>
        /// Draws character i at (aPos.X + i * CharSize.X, aPos.Y); LEFT_TOP means aPos is the
        /// text's top-left corner. A character without a glyph draws nothing but takes its place.
        /// </summary>
        public void DrawText(string aText, ImageFont aFont, Vector2D aPos, Alignment aAlignment, Color aColor, float aAlpha)
        {
            mSurface.Color = new Color(aColor, aAlpha);

            for (int i = 0; i < aText.Length; i++)
            {
                IImage glyph = aFont.GetGlyph(aText[i]);
                if (glyph != null)
                {
                    glyph.Draw(mSurface,
                        new Transformation()
                        {
                            X = aPos.X + i * aFont.CharSize.X,
                            Y = aPos.Y
                        });
                }
            }
        }
    }

}
