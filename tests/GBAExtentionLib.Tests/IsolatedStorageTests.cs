/*
 * Tests the isolated-storage helpers and the save-file format against the user store for the
 * application. The helpers are tested as a folder tree of game files and as a flat listing, each
 * with an extension filter and without one. Other cases are a missing root folder and a save state
 * written and read back. Each test builds its own files, and Dispose deletes the whole store
 * afterwards. The Collection attribute makes xUnit run these tests one at a time with the rest of
 * that collection rather than in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using GarboDev;
using Xunit;

namespace GBAExtentionLib.Tests
{
    [Collection("IsolatedStorage")]
    public class IsolatedStorageTests : IDisposable
    {
        private readonly IsolatedStorageFile _storage = IsolatedStorageFile.GetUserStoreForApplication();

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards, so removing the
            // store here gives every test an empty store.
            _storage.Remove();
            _storage.Dispose();
        }

        private void CreateGames()
        {
            _storage.CreateDirectory("Games/Gba");
            // Two files sit at the root, one of them not a game, and two sit in the nested folder;
            // Games itself holds only a folder.
            foreach (var file in new[] { "Root.gba", "Notes.txt", "Games/Gba/A.gba", "Games/Gba/B.gba" })
            {
                _storage.CreateFile(file).Dispose();
            }
        }

        [Fact]
        public void GetFileTreeGroupsGamesByFolder()
        {
            CreateGames();

            // An empty path means the store root; "gba" keeps only files with that extension.
            var tree = IsolatedStorageExtentions.GetFileTree("", "gba");

            // Notes.txt is filtered out, and at the root the folder is expected before the file.
            Assert.Equal(new[] { "Games", "Root.gba" }, tree.Children.Select(node => node.NodeElement.Name));
            var games = tree.Children[0];
            Assert.Equal(IsolatedStorageFileNodeType.Directory, games.NodeType);
            var gba = Assert.Single(games.Children);
            Assert.Equal(IsolatedStorageFileNodeType.Directory, gba.NodeType);
            // Order within the folder is not asserted, hence the sort.
            Assert.Equal(new[] { "A.gba", "B.gba" }, gba.Children.Select(node => node.NodeElement.Name).OrderBy(name => name));
            var game = gba.Children.Single(node => node.NodeElement.Name == "A.gba");
            Assert.Equal(IsolatedStorageFileNodeType.File, game.NodeType);
            Assert.Equal("Games/Gba/A.gba", game.NodeElement.FullName);
            // A file's RootDirectory is the folder that contains it.
            Assert.Equal("Games/Gba", game.NodeElement.RootDirectory.FullName);
            Assert.Same(gba, game.Parent);
            // A null filter keeps every file, so Notes.txt now appears.
            Assert.Equal(new[] { "Games", "Notes.txt", "Root.gba" }, IsolatedStorageExtentions.GetFileTree("", null).Children.Select(node => node.NodeElement.Name).OrderBy(name => name));
        }

        [Fact]
        public void GetFileListsGamesFlat()
        {
            CreateGames();
            var directories = new List<IsolatedStorageDirectoryInfo>();
            var files = new List<IsolatedStorageFileInfo>();

            // Both lists are filled in place: folders with their full paths, and files from every
            // depth.
            IsolatedStorageExtentions.GetFile("", "gba", ref directories, ref files);

            Assert.Equal(new[] { "Games", "Games/Gba" }, directories.Select(directory => directory.FullName));
            Assert.Equal(new[] { "Games/Gba/A.gba", "Games/Gba/B.gba", "Root.gba" }, files.Select(file => file.FullName).OrderBy(name => name));
            // Only files is cleared, so the second call adds to directories again, which is not
            // checked.
            files.Clear();
            IsolatedStorageExtentions.GetFile("", null, ref directories, ref files);
            Assert.Equal(new[] { "Games/Gba/A.gba", "Games/Gba/B.gba", "Notes.txt", "Root.gba" }, files.Select(file => file.FullName).OrderBy(name => name));
        }

        [Fact]
        public void GetFileTreeOfAnAbsentFolderThrows()
        {
            // A root folder that does not exist throws rather than giving an empty tree.
            Assert.Throws<DirectoryNotFoundException>(() => IsolatedStorageExtentions.GetFileTree("Missing", "gba"));
        }

        [Fact]
        public void SavedStateLoadsBackByteForByte()
        {
            // A fixed seed makes the block contents the same on every run.
            var random = new Random(7);
            // The sizes include a zero-length block and a 1000-byte block instead of the stub's
            // 1024, so loading must restore each block's own length rather than assume fixed
            // sizes.
            var blocks = new[] { 256 * 1024, 32 * 1024, 0, 1024, 1000, 96 * 1024 }.Select(size =>
            {
                var block = new byte[size];
                random.NextBytes(block);
                return block;
            }).ToArray();
            var save = new MemorySave { EWRam = blocks[0], IWRam = blocks[1], IORam = blocks[2], OamRam = blocks[3], PaletteRam = blocks[4], VideoRam = blocks[5] };

            // Create truncates any earlier file; Open below requires the file to exist.
            using (var file = _storage.OpenFile("game.sav", FileMode.Create))
            {
                GameSaveHandler.Save(file, save);
            }
            MemorySave loaded;
            using (var file = _storage.OpenFile("game.sav", FileMode.Open))
            {
                loaded = GameSaveHandler.Load(file);
            }

            // The block arrays are compared in order and byte for byte.
            Assert.Equal(blocks, new[] { loaded.EWRam, loaded.IWRam, loaded.IORam, loaded.OamRam, loaded.PaletteRam, loaded.VideoRam });
        }
    }
}
