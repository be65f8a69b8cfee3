using System.Collections.Generic;

using SelbeVel.General;

namespace SelbeVel.Graphics
{
    /// <summary>
    /// A fixed-size bitmap font: one image a character, each CharSize big.
    /// </summary>
    public class ImageFont
    {
        private Vector2D mCharSize;
        private IDictionary<char, IImage> mGlyphs;

        public ImageFont(Vector2D aCharSize, IDictionary<char, IImage> aGlyphs)
        {
            mCharSize = aCharSize;
            mGlyphs = aGlyphs;
        }

        public Vector2D CharSize
        {
            get
            {
                return mCharSize;
            }
        }

        /// <summary>
        /// Null where the font has no image for the character.
        /// </summary>
        public IImage GetGlyph(char aChar)
        {
            IImage glyph;
            mGlyphs.TryGetValue(aChar, out glyph);
            return glyph;
        }
    }

}
