// Stand-in for OpenTK 1.x's TextPrinter and TextQuality (OpenTK.Compatibility), a separate assembly not in the OpenTK 2.0.0 package nor served here:
// written from its callers in ContamRV. Text is rasterised with System.Drawing into an alpha texture (cached per text
// and font) and drawn as a textured quad in the wanted colour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using OpenTK.Graphics.OpenGL;

namespace OpenTK.Graphics
{
    /// <summary>
    /// How smooth the printed text is.
    /// </summary>
    public enum TextQuality
    {
        High
    }

    /// <summary>
    /// Prints text with OpenGL at the origin of the current model-view matrix (top-left of the text, y downward).
    /// Needs a current GL context when Print is called.
    /// </summary>
    public class TextPrinter
    {
        #region Types
        private class CachedText
        {
            public int Texture;
            public int Width;
            public int Height;
        }
        #endregion

        #region Data
        private const int MaxCached = 512;   // textures kept before the cache is emptied
        private readonly Dictionary<string, CachedText> cache = new Dictionary<string, CachedText>();
        #endregion

        #region Constructor
        public TextPrinter(TextQuality quality)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Draws the text at the current model-view origin (its top-left corner), in the colour given.
        /// </summary>
        public void Print(string text, Font font, Color color)
        {
            if (string.IsNullOrEmpty(text) || font == null)
            {
                return;
            }
            GL.PushAttrib(AttribMask.EnableBit | AttribMask.TextureBit | AttribMask.ColorBufferBit | AttribMask.CurrentBit);
            CachedText entry = GetTexture(text, font);
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.BindTexture(TextureTarget.Texture2D, entry.Texture);
            GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)TextureEnvMode.Modulate);
            GL.Color4(color.R, color.G, color.B, color.A);
            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0f, 0f);
            GL.Vertex2(0f, 0f);
            GL.TexCoord2(1f, 0f);
            GL.Vertex2((float)entry.Width, 0f);
            GL.TexCoord2(1f, 1f);
            GL.Vertex2((float)entry.Width, (float)entry.Height);
            GL.TexCoord2(0f, 1f);
            GL.Vertex2(0f, (float)entry.Height);
            GL.End();
            GL.PopAttrib();
        }

        /// <summary>
        /// The texture of this text in this font, made and uploaded on first use.
        /// </summary>
        private CachedText GetTexture(string text, Font font)
        {
            string key = font.Name + "|" + font.SizeInPoints.ToString("R") + "|" + ((int)font.Style).ToString() + "|" + text;
            CachedText entry;
            if (cache.TryGetValue(key, out entry))
            {
                return entry;
            }
            if (cache.Count >= MaxCached)
            {
                foreach (CachedText old in cache.Values)
                {
                    GL.DeleteTexture(old.Texture);
                }
                cache.Clear();
            }

            byte[] alpha;
            int width;
            int height;
            using (StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF size;
                using (Bitmap probe = new Bitmap(1, 1))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(probe))
                {
                    size = g.MeasureString(text, font, PointF.Empty, format);
                }
                width = Math.Max(1, (int)Math.Ceiling(size.Width) + 2);
                height = Math.Max(1, (int)Math.Ceiling(size.Height) + 2);
                using (Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Transparent);
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        g.DrawString(text, font, Brushes.White, 1f, 1f, format);
                    }
                    BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    byte[] argb = new byte[data.Stride * height];
                    Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                    alpha = new byte[width * height];
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            alpha[y * width + x] = argb[y * data.Stride + x * 4 + 3];   // BGRA in memory
                        }
                    }
                    bmp.UnlockBits(data);
                }
            }

            entry = new CachedText { Width = width, Height = height, Texture = GL.GenTexture() };
            GL.BindTexture(TextureTarget.Texture2D, entry.Texture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.PushClientAttrib(ClientAttribMask.ClientPixelStoreBit);
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Alpha, width, height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Alpha, PixelType.UnsignedByte, alpha);
            GL.PopClientAttrib();
            cache[key] = entry;
            return entry;
        }
        #endregion
    }
}
