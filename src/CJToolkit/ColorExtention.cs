/*
 * Converts between an ARGB int and its four bytes, high byte first, and turns a 0x00RRGGBB
 * renderer pixel into an opaque colour.
 */
namespace CJToolkit.Util
{
    public static class ColorExtention
    {
        /// <summary>
        /// 整数的四个字节，高位在前(A, R, G, B)
        /// </summary>
        public static byte[] GetColorByte(this int color)
        {
            // Each cast keeps the low 8 bits of its shift, so 0x12345678 gives { 0x12, 0x34, 0x56,
            // 0x78 }.
            return new[] { (byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color };
        }

        /// <summary>
        /// 四个字节(高位在前)还原为整数
        /// </summary>
        public static int GetColorInteger(this byte[] bytes)
        {
            // Needs at least four bytes; only the first four are read.
            return bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
        }

        /// <summary>
        /// 渲染器像素(0x00RRGGBB)转为不透明的 ARGB
        /// </summary>
        public static uint GetColorInteger(this uint color)
        {
            // Any existing top byte is overwritten with 0xFF.
            return 0xFF000000 | color;
        }
    }
}
