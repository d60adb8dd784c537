/*
 * Serializes a MemorySave snapshot as six length-prefixed byte blocks and reads them back. Save
 * writes EWRam, IWRam, IORam, OamRam, PaletteRam and VideoRam in that order, each preceded by a
 * 4-byte length from GetColorByte. Load reads the same sequence and decodes the lengths with
 * GetColorInteger, so the two methods must change together. Neither method opens, seeks or closes
 * the stream; the caller positions and disposes of it.
 */
using System.IO;
using CJToolkit.Util;
using GarboDev;

namespace GBAExtentionLib
{
    public class GameSaveHandler
    {
        /// <summary>
        /// 保存到存储
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="save"></param>
        public static void Save(Stream stream, MemorySave save)
        {
            var length = save.EWRam.Length;
            // Each block takes 4 + length bytes; a 1024-byte region, for example, adds 1028 bytes.
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.EWRam, 0, length);
            length = save.IWRam.Length;
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.IWRam, 0, length);
            length = save.IORam.Length;
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.IORam, 0, length);
            length = save.OamRam.Length;
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.OamRam, 0, length);
            length = save.PaletteRam.Length;
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.PaletteRam, 0, length);
            length = save.VideoRam.Length;
            stream.Write(length.GetColorByte(), 0, 4);
            stream.Write(save.VideoRam, 0, length);

            // Pushes buffered writes to the underlying store; the stream stays open for the
            // caller.
            stream.Flush();
        }

        /// <summary>
        /// 从存储恢复
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static MemorySave Load(Stream stream)
        {
            var saveData = new MemorySave();

            var bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            // Each block's array is sized from its stored prefix, so region sizes come from the
            // data rather than from fixed constants.
            var length = bytes.GetColorInteger();
            saveData.EWRam = new byte[length];
            stream.Read(saveData.EWRam, 0, length);

            bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            length = bytes.GetColorInteger();
            saveData.IWRam = new byte[length];
            stream.Read(saveData.IWRam, 0, length);

            bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            length = bytes.GetColorInteger();
            saveData.IORam = new byte[length];
            stream.Read(saveData.IORam, 0, length);

            bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            length = bytes.GetColorInteger();
            saveData.OamRam = new byte[length];
            stream.Read(saveData.OamRam, 0, length);

            bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            length = bytes.GetColorInteger();
            saveData.PaletteRam = new byte[length];
            stream.Read(saveData.PaletteRam, 0, length);


            bytes = new byte[4];
            stream.Read(bytes, 0, 4);
            length = bytes.GetColorInteger();
            saveData.VideoRam = new byte[length];
            stream.Read(saveData.VideoRam, 0, length);
            return saveData;
        }
    }
}
