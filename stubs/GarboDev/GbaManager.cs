// A stand-in for the GarboDev emulator core (ARM CPU, memory, video). It runs no game code: it keeps
// the BIOS, the ROM and the GBA's memory blocks, and while resumed presents VideoRam as mode-3 frames.
using System.Threading;

namespace GarboDev
{
    public class GbaManager
    {
        private readonly VideoManager _videoManager = new VideoManager();
        private volatile bool _halted = true;
        private Thread _thread;
        private byte[] _bios;
        private byte[] _rom;
        private byte[] _ewRam;
        private byte[] _iwRam;
        private byte[] _ioRam;
        private byte[] _oamRam;
        private byte[] _paletteRam;
        private byte[] _videoRam;

        public GbaManager()
        {
            ClearMemory();
        }

        public bool Halted
        {
            get { return _halted; }
        }

        public VideoManager VideoManager
        {
            get { return _videoManager; }
        }

        /// <summary>
        /// In this stub nothing reads the value, so key presses change nothing on screen; the real
        /// core feeds it to the emulated key input register.
        /// </summary>
        public ushort KeyState { get; set; }

        public void LoadBios(byte[] bios)
        {
            _bios = bios;
        }

        public void LoadRom(byte[] rom)
        {
            _rom = rom;
            ClearMemory();
        }

        public MemorySave Save()
        {
            return new MemorySave
            {
                EWRam = (byte[])_ewRam.Clone(),
                IWRam = (byte[])_iwRam.Clone(),
                IORam = (byte[])_ioRam.Clone(),
                OamRam = (byte[])_oamRam.Clone(),
                PaletteRam = (byte[])_paletteRam.Clone(),
                VideoRam = (byte[])_videoRam.Clone()
            };
        }

        public void LoadSave(MemorySave save)
        {
            _ewRam = (byte[])save.EWRam.Clone();
            _iwRam = (byte[])save.IWRam.Clone();
            _ioRam = (byte[])save.IORam.Clone();
            _oamRam = (byte[])save.OamRam.Clone();
            _paletteRam = (byte[])save.PaletteRam.Clone();
            _videoRam = (byte[])save.VideoRam.Clone();
        }

        public void Halt()
        {
            _halted = true;
            var thread = _thread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
            _thread = null;
        }

        public void Resume()
        {
            if (!_halted) return;
            _halted = false;
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        private void ClearMemory()
        {
            _ewRam = new byte[256 * 1024];
            _iwRam = new byte[32 * 1024];
            _ioRam = new byte[1024];
            _oamRam = new byte[1024];
            _paletteRam = new byte[1024];
            _videoRam = new byte[96 * 1024];
        }

        private void Run()
        {
            while (!_halted)
            {
                var presenter = _videoManager.Presenter;
                var renderer = _videoManager.Renderer;
                if (presenter != null && renderer != null)
                {
                    presenter(renderer.Render(_videoRam));
                }
                Thread.Sleep(16);
            }
        }
    }
}
