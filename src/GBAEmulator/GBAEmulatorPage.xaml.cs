/*
 * Runs the emulator page. On load it builds a GbaManager, attaches a software renderer that
 * presents frames through Render2D, loads the BIOS and starts emulation, while a background thread
 * keeps feeding button states to the manager. Choosing a ROM loads it and records its name, which
 * then keys a per-game save file in isolated storage. Handlers that change the manager's data halt
 * it first and resume it afterwards.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using GBAExtentionLib;
using Microsoft.Phone.Controls;
using GarboDev;
using Renderer = GarboDev.Renderer;

namespace GBAEmulator
{
    public partial class GBAEmulatorPage : PhoneApplicationPage
    {
        /// <summary>
        /// Root folder in isolated storage; each game gets a subfolder holding game.sav, for
        /// example GameSave\Pokemon\game.sav.
        /// </summary>
        private const string SavePath = "GameSave";
        private GbaManager _gbaManager;
        /// <summary>
        /// Stays empty until a ROM is chosen.
        /// </summary>
        private string _gameName = string.Empty;

        // Constructor
        public GBAEmulatorPage()
        {
            InitializeComponent();
            // LoadBios uses _gbaManager, so the manager must be created before it.
            Loaded += (sender, e) => {
                InitialGBAManager();
                LoadBios();
            };
        }

        private void InitialGBAManager()
        {
            _gbaManager = new GbaManager();

            SetRender();

            // Polls input about every 20 ms, around 50 times a second, in an endless loop.
            new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        CheckKeyHit();
                        Thread.Sleep(20);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }).Start();
        }

        private void SetRender()
        {
            // The prior halted state is captured so that the presenter and renderer are swapped
            // while stopped, and emulation resumes only if it was running before.
            var isHalted = _gbaManager.Halted;
            _gbaManager.Halt();
            _gbaManager.VideoManager.Presenter = Render2D;
            var soft = new Renderer();
            soft.Initialize(null);
            _gbaManager.VideoManager.Renderer = soft;
            if (!isHalted)
            {
                _gbaManager.Resume();
            }
        }

        private void LoadBios()
        {
            try
            {
                using (Stream bios = Application.GetResourceStream(new Uri("/GBAEmulator;component/bios.bin", UriKind.Relative)).Stream)
                {
                    var data = new byte[bios.Length];
                    bios.Read(data, 0, (int)bios.Length);
                    _gbaManager.LoadBios(data);
                }
                // This call is inside the try, so a failed BIOS load skips the resume and only
                // shows the message.
                _gbaManager.Resume();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load bios file, disabling bios (irq's will not work)\n" + ex.Message);
            }
        }

        [Obsolete("测试使用", true)]
        private void LoadRom()
        {
            using (Stream stream = Application.GetResourceStream(new Uri("/GBAEmulator;component/Game.gba", UriKind.Relative)).Stream)
            {
                var size = 1;
                while (size < stream.Length)
                {
                    size <<= 1;
                }
                var data = new byte[size];
                stream.Read(data, 0, (int)stream.Length);
                _gbaManager.LoadRom(data);
            }
            _gbaManager.Resume();
        }

        
        private void LoadRom(Stream stream)
        {
            // Rounds the buffer up to the next power of two: a 3,000,000-byte ROM gets a
            // 4,194,304-byte (2^22) array, and the bytes after the ROM stay zero.
            var size = 1;
            while (size < stream.Length)
            {
                size <<= 1;
            }
            var data = new byte[size];
            stream.Read(data, 0, (int)stream.Length);
            _gbaManager.LoadRom(data);
            // Resumes the emulator that LoadGameClick halted before showing the file chooser.
            _gbaManager.Resume();
        }

        //选择游戏
        private void LoadGameClick(object sender, RoutedEventArgs e)
        {
            _gbaManager.Halt();
            GBAWatcherService.Start(GBAFileChooser, (fileSelectorEvent) =>
             {
                 // A null event means no file was chosen, so the halted emulator resumes with no
                 // ROM change.
                 if (fileSelectorEvent == null)
                 {
                     _gbaManager.Resume();
                     return;
                 }
                 using (var stream = new IsolatedStorageFileStream(fileSelectorEvent.SelectedFile.FullName, FileMode.Open, IsolatedStorageFile.GetUserStoreForApplication()))
                 {
                     LoadRom(stream);
                 }

                 // Strips a trailing .gba to form the save folder name; for example, Pokemon.gba
                 // becomes Pokemon.
                 _gameName = Regex.Replace(fileSelectorEvent.SelectedFile.Name, ".gba$", "");
             });
        }

        // 保存进度
        private void SaveClick(object sender, RoutedEventArgs e)
        {
            // Without a game name there is no folder to save into, so the click is ignored.
            if(string.IsNullOrEmpty(_gameName)) return;

            _gbaManager.Halt();
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if( !storage.DirectoryExists(SavePath) )storage.CreateDirectory(SavePath);
                
                if( !storage.DirectoryExists( string.Format("{0}\\{1}",SavePath,_gameName))) storage.CreateDirectory(string.Format("{0}\\{1}", SavePath, _gameName));

                if( storage.FileExists(string.Format("{0}\\{1}\\{2}", SavePath, _gameName, "game.sav")))storage.DeleteFile(string.Format("{0}\\{1}\\{2}", SavePath, _gameName, "game.sav"));

                using (var file = storage.OpenFile(string.Format("{0}\\{1}\\{2}", SavePath, _gameName, "game.sav"), FileMode.Create))
                {
                    // The manager's state is taken while it is halted, so it is captured with
                    // emulation stopped.
                    var data = _gbaManager.Save();
                    
                    GameSaveHandler.Save(file, data);

                    file.Flush();
                    file.Close();
                    file.Dispose();
                }

            }

            _gbaManager.Resume();
        }

        // 读取进度
        private void LoadClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_gameName)) return;

            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Returns before Halt, so a missing save file never leaves the emulator stopped.
                if (!storage.FileExists(string.Format("{0}\\{1}\\{2}", SavePath, _gameName, "game.sav"))) return;

                _gbaManager.Halt();

                using (var stream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(string.Format("{0}\\{1}\\{2}", SavePath, _gameName, "game.sav"), FileMode.Open))
                {
                    var data = GameSaveHandler.Load(stream);
                    
                    stream.Flush();
                    stream.Close();

                    _gbaManager.LoadSave(data);

                    stream.Dispose();
                }

            }
            

            _gbaManager.Resume();
        }

        private void Render2D(object data)
        {
            // A null frame is skipped; otherwise the data must be a uint array, or the cast
            // throws.
            if(data == null) return;
            var realData = (uint[])data;
            
            new Thread(() =>
            {
                // Color conversion runs on a worker thread; only creating and assigning the bitmap
                // goes through the Dispatcher, since UI elements belong to the UI thread.
                var pixels = new int[realData.Length];

                for (var i = 0; i < realData.Length; i++)
                {
                    pixels[i] = (int)CJToolkit.Util.ColorExtention.GetColorInteger(realData[i]);
                }

                Dispatcher.BeginInvoke(() =>
                {
                    // A new 240×160 bitmap is made for each frame; Array.Copy fills its 38,400
                    // pixels from the start of the converted array.
                    var writeableBitmap = new WriteableBitmap(240, 160);

                    Array.Copy(pixels, writeableBitmap.Pixels, writeableBitmap.Pixels.Length);

                    Monitor.Source = writeableBitmap;
                });
            }).Start();
        }

        private void CheckKeyHit()
        {
            // Replaces the whole key state on each poll with the latest snapshot from
            // GameButtonKeyService.
            _gbaManager.KeyState = GameButtonKeyService.GetInstance().GetKeyStates();
        }
    }
}
