/*
 * Shows one DirectoryWatcher as a modal picker for ".gba" files over the app's root frame and
 * reports the result once, through a stored callback. Start wires up the control, the back key and
 * the callback. A file pick or the back key both end in Stop, which unhooks the back key, hides
 * the control and clears the callback, so each Start gets at most one callback. All state is
 * static, so a second Start replaces the first session after hiding its control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Phone.Controls;
using GBAExtentionLib;

namespace GBAEmulator
{
    public class GBAWatcherService
    {
        private const string FileExtention = "gba";

        private static PhoneApplicationFrame _frame;
        private static DirectoryWatcher _watcher;
        private static Action<FileSelectorEvent> FileSelectedAction { get; set; }

        public static bool IsOpen
        {
            get
            {
                return _watcher != null && _watcher.Visibility == Visibility.Visible;
            }
        }

        public static void Start(DirectoryWatcher watcher, Action<FileSelectorEvent> action)
        {
            if (_watcher != null)
                _watcher.Visibility = Visibility.Collapsed;

            _watcher = watcher;
            _watcher.FileExtention = FileExtention;
            _watcher.FileSelected += WatcherFileSelected;
            FileSelectedAction = action;
            _frame = Application.Current.RootVisual as PhoneApplicationFrame;
            if (_frame != null)
            {
                _frame.BackKeyPress += GBAWatcherServiceBackKeyPress;
            }
            _watcher.Visibility = Visibility.Visible;
        }

        private static void Stop()
        {
            if (_frame != null)
                _frame.BackKeyPress -= GBAWatcherServiceBackKeyPress;
            if (_watcher != null)
                _watcher.Visibility = Visibility.Collapsed;
            _watcher = null;
            FileSelectedAction = null;
        }

        private static void WatcherFileSelected(object sender, FileSelectorEvent e)
        {
            if (FileSelectedAction != null) FileSelectedAction(e);
            Stop();
        }

        private static void GBAWatcherServiceBackKeyPress(object sender, CancelEventArgs e)
        {
            if (IsOpen)
            {
                e.Cancel = true;
                // Pressing back while the picker is open cancels navigation and closes it through
                // the same path as a pick, passing null, so the callback must cope with a null
                // event.
                WatcherFileSelected(_watcher, null);
            }
        }
    }
}
