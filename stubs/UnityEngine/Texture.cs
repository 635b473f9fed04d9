// Stand-in for Unity's textures, sprites, materials and renderers: the renderer is a plain stand-in (blank pixels),
// PNG files are real through StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine {
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture {
        int channels;
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            channels = format == TextureFormat.RGB24 ? 3 : 4;
            Resize(width, height);
        }

        public bool Resize(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * channels];
            return true;
        }

        // The renderer stand-in draws nothing: the pixels read are blank (opaque black).
        public void ReadPixels(Rect source, int destX, int destY) {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++) {
                    int i = (y * width + x) * channels;
                    Array.Clear(pixels, i, channels);
                    if (channels == 4) pixels[i + 3] = 255;
                }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG() {
            // Unity's rows run bottom-up, PNG rows top-down.
            byte[] flipped = new byte[pixels.Length];
            int row = width * channels;
            for (int y = 0; y < height; y++) Array.Copy(pixels, y * row, flipped, (height - 1 - y) * row, row);
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(flipped, width, height,
                channels == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        public bool LoadImage(byte[] data) {
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            channels = 4;
            width = img.Width;
            height = img.Height;
            int row = width * 4;
            pixels = new byte[img.Data.Length];
            for (int y = 0; y < height; y++) Array.Copy(img.Data, y * row, pixels, (height - 1 - y) * row, row);
            return true;
        }
    }

    public class RenderTexture : Texture {
        public static RenderTexture active;
        /// <summary>
        /// The depth argument is ignored here, while Unity keeps it as the depth-buffer size.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here, unlike Unity, which stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object {
        internal Renderer owner;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material sharedMaterial;
        // As in Unity, reading .material gives this renderer its own copy of the shared material.
        public Material material {
            get {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                    sharedMaterial = new Material(sharedMaterial ?? new Material()) { owner = this };
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }
}
