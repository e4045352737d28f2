// Part of the stand-in for Unity's engine (not Unity's code): textures hold a size and, for
// Texture2D, the pixels that GetPixel reads; nothing is uploaded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        internal Texture() { }

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels = new Color[0];

        /// <summary>A blank texture, as a placeholder art file gives: no pixels.</summary>
        internal Texture2D() { }

        /// <summary>
        /// The pixel at (x, y), counted from the bottom left; coordinates outside the texture
        /// repeat it. A texture without pixels reads clear.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0)
                return new Color(0, 0, 0, 0);
            x = ((x % m_Width) + m_Width) % m_Width;
            y = ((y % m_Height) + m_Height) % m_Height;
            return pixels[y * m_Width + x];
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    public class Cubemap : Texture
    {
        internal Cubemap() { }
    }
}
