// A stand-in for the GarboDev core's software renderer: it draws VideoRam as a mode-3 bitmap,
// 240x160 pixels of 16-bit little-endian BGR555, each as 0x00RRGGBB.
namespace GarboDev
{
    public class Renderer
    {
        private const int Width = 240;
        private const int Height = 160;

        public void Initialize(object data)
        {
            // The software renderer draws into its own frames and needs no device.
        }

        internal uint[] Render(byte[] videoRam)
        {
            var frame = new uint[Width * Height];
            for (var i = 0; i < frame.Length; i++)
            {
                var pixel = videoRam[2 * i] | videoRam[2 * i + 1] << 8;
                frame[i] = (uint)((pixel & 0x1F) << 19 | (pixel >> 5 & 0x1F) << 11 | (pixel >> 10 & 0x1F) << 3);
            }
            return frame;
        }
    }
}
