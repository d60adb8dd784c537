// A stand-in for the GarboDev core's save state: copies of its six memory blocks.
namespace GarboDev
{
    public class MemorySave
    {
        public byte[] EWRam { get; set; }
        public byte[] IWRam { get; set; }
        public byte[] IORam { get; set; }
        public byte[] OamRam { get; set; }
        public byte[] PaletteRam { get; set; }
        public byte[] VideoRam { get; set; }
    }
}
